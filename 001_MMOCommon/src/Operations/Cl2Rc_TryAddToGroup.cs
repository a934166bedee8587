/*
 * Cl2Rc_TryAddToGroup operation: the request holds one int id, and the response is empty.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_TryAddToGroup : BaseOperation
    {
        public override EType OpType { get { return EType.Cl2Rc_TryAddToGroup; } }

        public class Request : OperationData
        {
            public int m_id;
        }

        public class Response : OperationData
        {
        }
    }
}
