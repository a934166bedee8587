using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Core;
using ExitGames.Client.Photon;
using Reseption;
using UI;
using UnityEngine;

namespace Managers
{
	/// <summary>
	/// A region the player can choose: its host name (a HostArea value), shown name and ping in ms.
	/// </summary>
	public class HostInfo
	{
		public string m_host;
		public string m_name;
		public int m_ping;
	}

	/// <summary>
	/// The region host chosen on the start screen (stored in PlayerPrefs) and the reception address
	/// resolved from it; the port is the stored host setting's.
	/// </summary>
	public class ServerManager
	{
		/// <summary>The start screen's key of the region host (StartScreen.RegionHost).</summary>
		const string REGION_HOST_KEY = "REGION_HOST_NAME";
		/// <summary>Ping shown for a host that does not answer.</summary>
		const int NO_ANSWER_PING = 999;

		/// <summary>The start screen's regular region hosts (StartScreen.m_regularHosts).</summary>
		static readonly string[] s_regularHosts = { "region-one.example", "region-two.example" };

		static ServerManager s_instance;

		public static ServerManager Instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = new ServerManager();
				}
				return s_instance;
			}
		}

		/// <summary>The chosen region host; a new one must be resolved again.</summary>
		public string HostArea
		{
			get { return PlayerPrefs.GetString(REGION_HOST_KEY, s_regularHosts[0]); }
			set
			{
				PlayerPrefs.SetString(REGION_HOST_KEY, value);
				PlayerPrefs.Save();
				IpIsDeterminated = false;
			}
		}

		/// <summary>True once HostArea has been resolved into the reception address.</summary>
		public bool IpIsDeterminated { get; private set; }

		/// <summary>Resolves HostArea and points RcClient's settings at it.</summary>
		public void DeterminateIp()
		{
			IPAddress ip = Resolve(HostArea);
			if (ip != null)
			{
				RcClient.Instance.Settings.ServerAddress = ip + ":" + Port;
			}
			IpIsDeterminated = ip != null;
		}

		/// <summary>
		/// Measures each known region host (the regular ones and the chosen one) by timing a
		/// connect to its reception port, and hands them over keyed by host.
		/// </summary>
		public void PingServers(Action<Dictionary<string, HostInfo>> onDone)
		{
			List<string> hosts = new List<string>(s_regularHosts);
			if (!hosts.Contains(HostArea))
			{
				hosts.Add(HostArea);
			}
			Dictionary<string, HostInfo> infos = new Dictionary<string, HostInfo>();
			foreach (string host in hosts)
			{
				infos[host] = new HostInfo { m_host = host, m_name = host, m_ping = PingMs(host + ":" + Port) };
			}
			onDone(infos);
		}

		/// <summary>Offers the region choice (in the options) when none was stored yet.</summary>
		public void TryToShowHostChooseWindow()
		{
			if (!PlayerPrefs.HasKey(REGION_HOST_KEY))
			{
				UIManager.Instance().ShowOptions();
			}
		}

		static string Port
		{
			get
			{
				string host = GameSettings.SettingsDataStorage.m_host;
				return host.Substring(host.LastIndexOf(':') + 1);
			}
		}

		static IPAddress Resolve(string host)
		{
			IPAddress ip;
			if (IPAddress.TryParse(host, out ip))
			{
				return ip;
			}
			try
			{
				IPAddress[] addresses = Dns.GetHostAddresses(host);
				foreach (IPAddress address in addresses)
				{
					if (address.AddressFamily == AddressFamily.InterNetwork)
					{
						return address;
					}
				}
				return addresses.Length > 0 ? addresses[0] : null;
			}
			catch (Exception)
			{
				return null;
			}
		}

		static int PingMs(string address)
		{
			PingListener listener = new PingListener();
			PhotonPeer peer = new PhotonPeer(listener, ConnectionProtocol.Udp);
			Stopwatch watch = Stopwatch.StartNew();
			if (!peer.Connect(address, RcClient.Instance.Settings.ApplicationName))
			{
				return NO_ANSWER_PING;
			}
			while (listener.m_status == null && watch.ElapsedMilliseconds < NO_ANSWER_PING)
			{
				peer.Service();
			}
			int ping = (int)watch.ElapsedMilliseconds;
			peer.Disconnect();
			return listener.m_status == StatusCode.Connect ? Math.Min(ping, NO_ANSWER_PING) : NO_ANSWER_PING;
		}

		class PingListener : IPhotonPeerListener
		{
			public StatusCode? m_status;

			public void OnOperationResponse(OperationResponse operationResponse) {}
			public void OnEvent(EventData eventData) {}

			public void OnStatusChanged(StatusCode statusCode)
			{
				if (m_status == null)
				{
					m_status = statusCode;
				}
			}
		}
	}
}
