/*
 * Cl2Rc_TryChangeName operation: the request sends a name; the response returns a byte error code
 * and an int money value.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_TryChangeName : BaseOperation
    {
        public override EType OpType { get { return EType.Cl2Rc_TryChangeName; } }

        public class Request : OperationData
        {
            public string m_name;
        }
        
        public class Response : OperationData
        {
            public byte m_iErrorCode;
            public int m_money;
        }
    }
}
