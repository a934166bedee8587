/*
 * LookToPoint operation: the request sends an item id and type, an x, y, z target and an m_isAi
 * flag; the response returns a success flag.
 */
namespace MMO.Common.Operations
{
    public class LookToPoint : BaseOperation
    {
        public override EType OpType => EType.LookToPoint;

        public class Request : OperationData
        {
            public string m_itemId;
            public byte m_itemType;
            public float m_fTargetPosX;
            public float m_fTargetPosY;
            public float m_fTargetPosZ;
            public bool  m_isAi;
        }

        public class Response : OperationData
        {
            public bool m_bSuccess;
        }
    }
}
