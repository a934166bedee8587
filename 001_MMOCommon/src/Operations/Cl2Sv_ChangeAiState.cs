/*
 * Cl2Sv_ChangeAiState operation: the request sends an item id, a byte type and state, and an m_aim
 * string; the response has no fields.
 */
namespace MMO.Common.Operations
{
    public class Cl2Sv_ChangeAiState : BaseOperation
    {
        public override EType OpType => EType.Cl2Sv_ChangeAiState;

        public class Request : OperationData
        {
            public string m_itemId;
            public byte m_type;
            public byte m_state;
            public string m_aim;
        }

        public class Response : OperationData
        {
        }
    }
}
