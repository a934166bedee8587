using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Core;
using UI;

namespace Managers
{
	/// <summary>
	/// A game server the player can choose: address "host:port", shown name and ping in ms.
	/// </summary>
	public class HostInfo
	{
		public string m_host;
		public string m_name;
		public int m_ping;
	}

	/// <summary>
	/// The game server in use (stored in the settings) and the ones offered to choose from.
	/// </summary>
	public class ServerManager
	{
		/// <summary>Ping shown for a server that does not answer.</summary>
		const int NO_ANSWER_PING = 999;

		// Address -> name of the known servers; the stored address is offered as well.
		static readonly Dictionary<string, string> s_hosts = new Dictionary<string, string> { { "game.example:5040", "RUS" } };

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

		/// <summary>
		/// The chosen server's address; a new one must be resolved again.
		/// </summary>
		public string HostArea
		{
			get { return GameSettings.SettingsDataStorage.m_host; }
			set
			{
				GameSettings.SaveSetting(data => { data.m_host = value; return data; });
				IpIsDeterminated = false;
			}
		}

		/// <summary>True once the chosen server's host name has been resolved to an address.</summary>
		public bool IpIsDeterminated { get; private set; }

		public void DeterminateIp()
		{
			try
			{
				IpIsDeterminated = Dns.GetHostAddresses(HostArea.Split(':')[0]).Length > 0;
			}
			catch (SocketException)
			{
				IpIsDeterminated = false;
			}
		}

		/// <summary>
		/// Pings every offered server and hands them over keyed by address.
		/// </summary>
		public void PingServers(Action<Dictionary<string, HostInfo>> onDone)
		{
			Dictionary<string, HostInfo> hosts = new Dictionary<string, HostInfo>();
			foreach (KeyValuePair<string, string> host in s_hosts)
			{
				hosts[host.Key] = new HostInfo { m_host = host.Key, m_name = host.Value };
			}
			string current = HostArea;
			if (!hosts.ContainsKey(current))
			{
				hosts[current] = new HostInfo { m_host = current, m_name = current };
			}
			foreach (HostInfo host in hosts.Values)
			{
				host.m_ping = PingMs(host.m_host.Split(':')[0]);
			}
			onDone(hosts);
		}

		/// <summary>
		/// The server chooser is in the options: they are shown when the stored server cannot be
		/// found.
		/// </summary>
		public void TryToShowHostChooseWindow()
		{
			if (!IpIsDeterminated)
			{
				DeterminateIp();
			}
			if (!IpIsDeterminated)
			{
				UIManager.Instance().ShowOptions();
			}
		}

		static int PingMs(string host)
		{
			try
			{
				using (Ping ping = new Ping())
				{
					PingReply reply = ping.Send(host, 1000);
					if (reply.Status == IPStatus.Success)
					{
						return (int)reply.RoundtripTime;
					}
				}
			}
			catch (Exception)
			{
				// Unknown host, or no ping on this system.
			}
			return NO_ANSWER_PING;
		}
	}
}
