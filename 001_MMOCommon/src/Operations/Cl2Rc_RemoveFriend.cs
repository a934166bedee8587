/*
 * Cl2Rc_RemoveFriend operation: the request sends an int id, and the response returns a bool
 * result.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_RemoveFriend : BaseOperation
    {
        public override EType OpType { get { return EType.Cl2Rc_RemoveFriend; } }

        public class Request : OperationData
        {
            public int m_id;
        }

        public class Response : OperationData
        {
            public bool m_result;
        }
    }
}
