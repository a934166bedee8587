/*
 * Cl2Rc_TryStartUpgrade operation. The request names a vehicle id, a byte m_upgrateType and an
 * m_checkStatusOnly flag. The response returns an error code, the upgrade time in seconds, the
 * level, an item id and type, coins and money.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_TryStartUpgrade : BaseOperation
    {
        public override EType OpType => EType.Cl2Rc_TryStartUpgrade;

        public class Request : OperationData
        {
            public int m_vehicleId;
            public byte m_upgrateType;
            public bool m_checkStatusOnly;
        }

        public class Response : OperationData
        {
            public byte m_iErrorCode;
            public int m_upgradeTimeSec;
            public int m_upgradeLevel;
            public int m_itemId;
            public byte m_upgradeType;
            public int m_coins;
            public int m_money;
        }
    }
}
