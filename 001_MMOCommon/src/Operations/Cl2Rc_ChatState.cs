/*
 * Cl2Rc_ChatState operation: the request sends a channel id, a byte state and a message id; the
 * response has no fields.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_ChatState : BaseOperation
    {
        public override EType OpType { get { return EType.Cl2Rc_ChatState; } }

        public class Request : OperationData
        {
            public int m_iChatChannelId;
            public byte m_state;
            public int m_iMessageId;
        }

        public class Response : OperationData
        {
        }
    }
}
