/*
 * Cl2Rc_TryToFinishTask operation: the request names a task id; the response returns a success
 * flag with coins and money.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_TryToFinishTask : BaseOperation
    {
        public override EType OpType => EType.Cl2Rc_TryToFinishTask;

        public class Request : OperationData
        {
            public int m_taskId;
        }

        public class Response : OperationData
        {
            public bool m_success;
            public int m_coins;
            public int m_money;
        }
    }
}
