/*
 * Cl2Rc_ChatMessage operation: the request sends a byte type, a channel id, message text and a
 * message id; the response has no fields.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_ChatMessage : BaseOperation
    {
        public override EType OpType { get { return EType.Cl2Rc_ChatMessage; } }

        public class Request : OperationData
        {
            public byte m_type;
            public int  m_iChannelId;
            public string m_message;
            public int m_iMessageId;
        }

        public class Response : OperationData
        {
        }
    }
}
