/*
 * Cl2Rc_GetDailyBonus operation with an empty request; the response returns arrays of DailyBonus
 * and DailyGift records, both marked Serializable with public lowercase fields.
 */
using System;

namespace MMO.Common.Operations
{
    [Serializable]
    public class DailyBonus
    {
        public int id;
        public int position;
        public int gift_id;
        public int count;
    }
    
    /// <summary>
    /// A gift record with an int id, type, name and description strings, and an int externalItemId.
    /// </summary>
    [Serializable]
    public class DailyGift
    {
        public int id;
        public string type;
        public string name;
        public string description;
        public int externalItemId;
    }
    
    public class Cl2Rc_GetDailyBonus : BaseOperation
    {
        public override EType OpType { get { return EType.Cl2Rc_GetDailyBonus; } }

        public class Request : OperationData
        {
        }
        
        public class Response : OperationData
        {
            public DailyBonus[] m_bonuses;
            public DailyGift[] m_gifts;
        }
    }
}
