/*
 * Message describing a player joining: account, tokens, chosen vehicle, name, xp, team, money, VIP
 * flag, owned vehicles and equipment.
 */
using System.Collections;

namespace MMO.Common.NetData
{
	public class Rc2Sv_AddPlayer : Data
	{
		public int    m_accountId;
		public string m_token;
		public int    m_vehicleId;
		public string m_name;
		public string m_gameToken;
		public int    m_xp;
		public int    m_teamId;
		public int    m_money;
		public int[]  m_vehicles;
		public Hashtable m_equipment;
		public bool m_isVip;

		public override EDataType Type => EDataType.Rc2Sv_AddPlayer;

		/// <summary>
		/// Strings default to empty, but the vehicles array and the equipment Hashtable default to
		/// null, so readers must check them.
		/// </summary>
		public Rc2Sv_AddPlayer()
			: this(0, "", 0, "", "", 0, 0, 0, null, null, false)
		{
		}

		public Rc2Sv_AddPlayer(int accountId, string token, int vehicleId, string name, string gameToken, int xp, int teamId, int money, int[] vehicles, Hashtable equipment, bool isVip)
		{
			m_accountId = accountId;
			m_token = token;
			m_vehicleId = vehicleId;
			m_name = name;
			m_gameToken = gameToken;
			m_xp = xp;
			m_teamId = teamId;
			m_money = money;
			// The array and the Hashtable are stored by reference, not copied.
			m_vehicles = vehicles;
			m_equipment = equipment;
			m_isVip = isVip;
		}
	}
}
