/*
 * Cl2Sv_CheatsDetected operation: the request sends an item id, a byte m_cheatType and an x, y, z
 * position; the response returns one m_bIsCorrect flag.
 */
namespace MMO.Common.Operations
{
    public class Cl2Sv_CheatsDetected : BaseOperation
    {
        public override EType OpType => EType.Cl2Sv_CheatsDetected;

        public class Request : OperationData
        {
            public string m_itemId;
            public byte m_cheatType;
            public float m_fPosX;
            public float m_fPosY;
            public float m_fPosZ;
        }

        public class Response : OperationData
        {
            public bool m_bIsCorrect;
        }
    }
}
