namespace MMO.Client.Unity
{
	/// <summary>
	/// One player's result of a finished battle.
	/// </summary>
	public class PlayerInfo
	{
		public string m_name;
		public int m_kills;
		public int m_deaths;
		public int m_xp;
		public int m_golds;
		public int m_money;
	}
}
