/*
 * Wraps the reception server connection in a lazily created singleton. The first access to
 * Instance builds the Rc protocol object, with this client as its listener, and a UDP Peer.
 * Connect starts the connection, and OnUpdate must be called regularly to pump Rc. The IRcListener
 * callbacks report connection changes through OnChangeConnectState. Any disconnect also sends the
 * game back to the "Start" scene.
 */
using System;

using UnityEngine;
using ExitGames.Client.Photon;

using MMO.Client.Unity;
using MMO.Client.Unity.Reseption;
using MMO.Common;

namespace Reseption
{
    public class RcClient : IRcListener
    {
        private readonly Core.GameSettings m_settings = new Core.GameSettings();
        private Rc m_rc;
        private Peer m_peer;

        public Action<ERcConnectState> OnChangeConnectState;

        private static RcClient s_instance;
        /// <summary>
        /// Init runs once, on the instance created by the first access.
        /// </summary>
        public static RcClient Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new RcClient();
                    s_instance.Init();
                }
                return s_instance;
            }
        }

        /// <summary>
        /// Reads from m_rc, so an instance made with new needs Init before this is used.
        /// </summary>
        public ERcConnectState ConnectState
        {
            get { return m_rc.ConnectState; }
        }

        public Rc Rc
        {
            get { return m_rc; }
        }

        public Core.GameSettings Settings
        {
            get { return m_settings; }
        }

        public void Init()
        {
            // The address is set before Rc is built, because Rc receives this settings object.
            m_settings.ServerAddress = Core.GameSettings.SettingsDataStorage.m_host;

            m_rc = new Rc(this, m_settings);
            m_peer = new Peer(m_rc, ConnectionProtocol.Udp, true);
        }

        public void OnUpdate()
        {
            m_rc.Update();
        }

        #region Connecting/Disconnecting
        public bool Connect()
        {
            Debug.Log(string.Format(
                "Start connecting to <{0}>",
                m_settings.ServerAddress));

            bool res = m_rc.Init(m_peer);

            if (OnChangeConnectState != null)
            {
                // Listeners hear the state right after Init returns, and again from OnConnect or
                // OnDisconnect.
                OnChangeConnectState(ConnectState);
            }

            return res;
        }

        public void OnConnect()
        {
            Debug.Log("Connected to reseption.");

            if (OnChangeConnectState != null)
            {
                OnChangeConnectState(ConnectState);
            }
        }

        public void Disconnect()
        {
            m_peer.Disconnect();
        }

        public void OnDisconnect(StatusCode returnCode)
        {
            Debug.Log("Disconnect from reseption. Code:" + returnCode);

            if (OnChangeConnectState != null)
            {
                OnChangeConnectState(ConnectState);
            }

            // Every disconnect, whatever its status code, returns to the "Start" scene.
            UI.UIManager.Instance().LoadScene("Start");
        }

        public void OnLogining(int iAccountId, string strToken)
        {
        }
        #endregion
    }
}
