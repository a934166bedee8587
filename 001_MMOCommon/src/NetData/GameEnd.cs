/*
 * Message payload for a finished game: a winner team id and five string-keyed int maps for gold,
 * money, kills, deaths and xp.
 */
using System.Collections.Generic;

namespace MMO.Common.NetData
{
    public class GameEnd : Data
    {
        public int                        m_iWinnerTeamId;
        public Dictionary<string, int>    m_arAddGolds;
        public Dictionary<string, int>    m_arAddMoney;
        public Dictionary<string, int>    m_arKills;
        public Dictionary<string, int>    m_arDeath;
        public Dictionary<string, int>    m_arXp;

        public override EDataType Type { get { return EDataType.GameEnd; } }
        
        /// <summary>
        /// Leaves all five maps null. From fills them, and a null incoming value stays null because
        /// MapHashtable returns null for it.
        /// </summary>
        public GameEnd () : this(0, null, null, null, null, null){}

        public GameEnd(   int iWinnerTeam, 
                          Dictionary<string, int> golds, 
                          Dictionary<string, int> money, 
                          Dictionary<string, int> kills, 
                          Dictionary<string, int> death,
                          Dictionary<string, int> xp)
        {
            // Keeps the caller's dictionaries by reference rather than copying them.
            m_iWinnerTeamId = iWinnerTeam;
            m_arAddGolds = golds;
            m_arAddMoney = money;
            m_arKills = kills;
            m_arDeath = death;
            m_arXp = xp;
        }
    }
}
