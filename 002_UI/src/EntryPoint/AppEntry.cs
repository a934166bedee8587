/*
 * AppEntry is the persistent root object that drives periodic updates. The first instance survives
 * scene loads, while later copies remove themselves. It pumps RcClient every 0.5 s and Game every
 * 0.05 s, and tells Game to disconnect when the Rc connection is seen to drop.
 */
using UnityEngine;
using System;

namespace EntryPoint
{
    public class AppEntry : MonoBehaviour
    {
        private bool m_bIsConnected;
        private static AppEntry s_appEntry = null;

        void Start()
        {
            // A later copy, for example from reloading the starting scene, is deactivated and
            // destroyed so only one timer pair runs.
            if (s_appEntry != null)
            {
                gameObject.SetActive(false);
                DestroyGameObject(gameObject);
                return;
            }

            s_appEntry = this;
            // Reading Instance here loads the Game asset at startup.
            Core.Game gm = Core.Game.Instance;
            DontDestroyOnLoad(gameObject);
            this.InvokeRepeating("RcNetUpdate", 0.5f, 0.5f);
            this.InvokeRepeating("NetUpdate", 0.05f, 0.05f);

            // Ловим ошибки
            Application.logMessageReceived += HandleLog;
        }

        void HandleLog(string logString, string stackTrace, LogType type)
        {
            if (type == LogType.Error || type == LogType.Exception)
            {
                // Any logged error or exception is rethrown as an Exception carrying the message
                // and stack trace, including Game.LogError's "NET_ERROR:" lines.
                throw new Exception(logString + "\n" + stackTrace);
            }
        }

        public static void DestroyGameObject(GameObject obj, float fTimeDelay = 0.0f)
        {
            // Objects carrying a LevelObjects.Bullet are refused with an exception instead of
            // being destroyed.
            if (obj.GetComponent<LevelObjects.Bullet>() != null)
            {
                throw new NullReferenceException("OMG!");
            }

            Destroy(obj, fTimeDelay);
        }
        
        // Обновляем состояние сетевого профиля Rc
        private void RcNetUpdate()
        {
            Reseption.RcClient.Instance.OnUpdate();
    
            if (
                Reseption.RcClient.Instance != null && Reseption.RcClient.Instance.Rc != null
            )
            {
                // Latches to true the first time Rc reports connected. After that, a false
                // IsConnected triggers the disconnect below.
                if (m_bIsConnected == false && Reseption.RcClient.Instance.Rc.IsConnected == true)
                {
                    m_bIsConnected = Reseption.RcClient.Instance.Rc.IsConnected;
                }

                if (m_bIsConnected == true && Reseption.RcClient.Instance.Rc.IsConnected == false)
                {
                    // Goes through the same OnApplicationQuit path as a real quit, so Game
                    // disconnects the network session.
                    OnApplicationQuit();
                }
            }
        }

        // Обновляем состояние миров
        private void NetUpdate()
        {
            Core.Game.Instance.OnUpdate();
        }

        // Проверяем не отключился ли адрес
        private void OnApplicationPause(bool paused)
        {
            if (paused == false)   
            {
                // On resume, a connection that existed before the pause but is gone now ends the
                // session.
                if (m_bIsConnected == true && Reseption.RcClient.Instance.Rc.IsConnected == false)
                {
                    OnApplicationQuit();
                }
            }
            else
            {
                // On pause, records the current connection state for the resume check.
                m_bIsConnected = Reseption.RcClient.Instance.Rc.IsConnected;
            }
        }

        // Отключаемся
        private void OnApplicationQuit()
        {
            Core.Game.Instance.OnApplicationQuit();
        }
    }
}
