/*
 * Sv2Rc_GameResult operation. The request sends six int-to-int maps (added golds, money and xp,
 * kills, coins harvest and results) plus a game token. The response has no fields.
 */
using System.Collections.Generic;

namespace MMO.Common.Operations
{
    public class Sv2Rc_GameResult : BaseOperation
    {
        public override EType OpType => EType.Sv2Rc_GameResult;

        public class Request : OperationData
        {
            public Dictionary<int, int> m_arAddGolds;
            public Dictionary<int, int> m_arAddMoney;
            public Dictionary<int, int> m_arAddXp;
            public Dictionary<int, int> m_arKills;
            public Dictionary<int, int> m_arCoinsHarvest;
            public Dictionary<int, int> m_arResults;
            public string               m_gameToken;
        }
        
        public class Response : OperationData
        {
        }
    }
}
