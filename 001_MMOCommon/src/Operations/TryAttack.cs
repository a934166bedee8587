/*
 * TryAttack operation. The request sends an item id and type, a spawn position and direction as x,
 * y, z floats, a weapon id and an m_isAi flag. The response returns a success flag.
 */
namespace MMO.Common.Operations
{
    public class TryAttack : BaseOperation
    {
        public override EType OpType => EType.TryAttack;

        public class Request : OperationData
        {
            public string m_itemId;
            public byte m_itemType;
            public float m_fSpawnPosX;
            public float m_fSpawnPosY;
            public float m_fSpawnPosZ;
            public float m_fSpawnDirX;
            public float m_fSpawnDirY;
            public float m_fSpawnDirZ;

            public int m_iWeaponId;
            public bool  m_isAi;
        }

        public class Response : OperationData
        {
            public bool m_bSuccess;
        }
    }
}
