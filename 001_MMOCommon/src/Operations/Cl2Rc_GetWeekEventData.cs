/*
 * Cl2Rc_GetWeekEventData operation with an empty request. The response returns top-list names and
 * xp in two separate int-keyed maps. It also returns the caller's own position, xp and reward,
 * current and maximum progress counts, and an older reward and place.
 */
using System.Collections.Generic;

namespace MMO.Common.Operations
{
    public class Cl2Rc_GetWeekEventData : BaseOperation
    {
        public override EType OpType { get { return EType.Cl2Rc_GetWeekEventData; } }

        public class Request : OperationData
        {
        }

        public class Response : OperationData
        {
            public Dictionary<int, string> m_topNames;
            public Dictionary<int, int>    m_topXp;
            public int                     m_selfPosition;
            public int                     m_selfXp;
            public int                     m_selfRevard;
            public int                     m_currProgressCount;
            public int                     m_maxProgressCount;
            public int                     m_oldReward;
            public int                     m_oldPlace;
        }
    }
}
