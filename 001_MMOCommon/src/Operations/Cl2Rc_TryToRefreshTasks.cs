/*
 * Cl2Rc_TryToRefreshTasks operation with an empty request; the response returns an int-to-int
 * m_tasks map and the seconds left for tasks.
 */
using System.Collections.Generic;

namespace MMO.Common.Operations
{
    public class Cl2Rc_TryToRefreshTasks : BaseOperation
    {
        public override EType OpType => EType.Cl2Rc_TryToRefreshTasks;

        public class Request : OperationData
        {
        }

        public class Response : OperationData
        {
            public Dictionary<int, int> m_tasks;
            public int m_taskSecondsLeft;
        }
    }
}
