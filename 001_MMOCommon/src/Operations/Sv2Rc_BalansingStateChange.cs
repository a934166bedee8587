/*
 * Sv2Rc_BalansingStateChange operation: the request sends a byte new state and a game token; the
 * response has no fields.
 */
namespace MMO.Common.Operations
{
    public class Sv2Rc_BalansingStateChange : BaseOperation
    {
        public override EType OpType => EType.Sv2Rc_BalansingStateChange;

        public class Request : OperationData
        {
            public byte m_newState;
            public string m_gameToken;
        }
        
        public class Response : OperationData
        {
        }
    }
}
