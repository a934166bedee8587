/*
 * Cl2Rc_TryToGetChainAward operation: the request sends a step number; the response returns a
 * success flag and an int-to-int m_viewAds map.
 */
using System.Collections.Generic;

namespace MMO.Common.Operations
{
    public class Cl2Rc_TryToGetChainAward : BaseOperation
    {
        public override EType OpType => EType.Cl2Rc_TryToGetChainAward;

        public class Request : OperationData
        {
            public int m_step;
        }

        public class Response : OperationData
        {
            public bool m_success;
            public Dictionary<int, int> m_viewAds;
        }
    }
}
