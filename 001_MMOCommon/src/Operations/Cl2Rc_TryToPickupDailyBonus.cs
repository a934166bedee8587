/*
 * Cl2Rc_TryToPickupDailyBonus operation with an empty request. The response reports an
 * EPickupDailyResult, the next gift with its type and count, a pickup time string and the minutes
 * left.
 */
namespace MMO.Common.Operations
{
    /// <summary>
    /// Byte-backed outcomes numbered by position, from EOK as 0 through EError as 3.
    /// </summary>
    public enum EPickupDailyResult : byte
    {
        EOK,
        ETime,
        ENotGot,
        EError
    }
    
    public class Cl2Rc_TryToPickupDailyBonus : BaseOperation
    {
        public override EType OpType => EType.Cl2Rc_TryToPickupDailyBonus;

        public class Request : OperationData
        {
        }

        public class Response : OperationData
        {
            public EPickupDailyResult m_result;
            public int m_nextGift;
            public string m_giftType;
            public int m_giftCount;
            public string m_pickupGiftTime;
            public float m_minutesLeftToPickupGift;
        }
    }
}
