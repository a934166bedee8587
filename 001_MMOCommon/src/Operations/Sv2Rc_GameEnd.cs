/*
 * Sv2Rc_GameEnd operation: the request sends a game token, and the response has no fields.
 */
namespace MMO.Common.Operations
{
    public class Sv2Rc_GameEnd : BaseOperation
    {
        public override EType OpType => EType.Sv2Rc_GameEnd;

        public class Request : OperationData
        {
            public string m_gameToken;
        }
        
        public class Response : OperationData
        {
        }
    }
}
