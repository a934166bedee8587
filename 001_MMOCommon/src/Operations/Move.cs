/*
 * Move operation: the request sends an item id and type, an x, y, z target, two control axis
 * values and a move flag; the response returns a success flag.
 */
namespace MMO.Common.Operations
{
    public class Move : BaseOperation
    {
        public override EType OpType => EType.Move;

        public class Request : OperationData
        {
            public string m_itemId;
            public byte m_itemType;
            public float m_fTargetPosX;
            public float m_fTargetPosY;
            public float m_fTargetPosZ;

            public float m_fControllAxisX;
            public float m_fControllAxisY;
            public bool  m_bMove;
        }

        public class Response : OperationData
        {
            public bool m_bSuccess;
        }
    }
}
