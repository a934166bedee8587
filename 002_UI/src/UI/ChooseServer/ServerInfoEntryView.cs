/*
 * Shows one server's name and ping, and switches its toggle on when its host is the current
 * ServerManager.HostArea.
 */
using Managers;
using UnityEngine;
using UnityEngine.UI;

namespace UI.ChooseServer
{
	public class ServerInfoEntryView : UIView<HostInfo>
	{
		public Text m_pingText;
		public Text m_serverName;
		public Toggle m_toggleButton;
		public Color[] m_pingColors = new Color[3];

		public override void SetData(HostInfo data)
		{
			base.SetData(data);

			m_pingText.text = string.Format("PING {0}", m_data.m_ping);
			m_serverName.text = m_data.m_name;
			m_pingText.color = PingQualityColor();
			m_toggleButton.isOn = m_data.m_host == ServerManager.Instance.HostArea;
		}

		/// <summary>
		/// Picks a colour by ping: above 200 uses index 2, above 100 index 1, and otherwise index
		/// 0, so a ping of 150 gets index 1.
		/// </summary>
		private Color PingQualityColor()
		{
			if (m_data.m_ping > 200)
			{
				return m_pingColors[2];
			}

			if (m_data.m_ping > 100)
			{
				return m_pingColors[1];
			}

			return m_pingColors[0];
		}
	}
}
