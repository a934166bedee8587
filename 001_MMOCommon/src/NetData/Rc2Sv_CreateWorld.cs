/*
 * Message holding a level name, a token and an untyped Hashtable of settings.
 */
using System.Collections;

namespace MMO.Common.NetData
{
	public class Rc2Sv_CreateWorld : Data
	{
		public string m_levelName;
		public string m_token;
		public Hashtable m_settings;

		public override EDataType Type => EDataType.Rc2Sv_CreateWorld;

		/// <summary>
		/// Settings default to null, while both strings default to empty.
		/// </summary>
		public Rc2Sv_CreateWorld() : this("","", null)
		{
			
		}

		public Rc2Sv_CreateWorld(string strLevelName, string strToken, Hashtable settings)
		{
			m_levelName = strLevelName;
			m_token = strToken;
			m_settings = settings;
		}
	}
}
