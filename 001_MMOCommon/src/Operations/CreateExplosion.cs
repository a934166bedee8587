/*
 * CreateExplosion operation. The request sends an item id and type, a bullet item id, an x, y, z
 * position, and m_isAi and m_bSafely flags. The response returns a success flag and an item id.
 */
namespace MMO.Common.Operations
{
    public class CreateExplosion : BaseOperation
    {
        public override EType OpType => EType.CreateExplosion;

        public class Request : OperationData
        {
            public string m_itemId;
            public byte m_itemType;
            public string m_bulletItemId;
            public float m_fPosX;
            public float m_fPosY;
            public float m_fPosZ;
            public bool  m_isAi;
            public bool m_bSafely;
        }

        public class Response : OperationData
        {
            public bool m_bSuccess;
            public string m_itemId;
        }
    }
}
