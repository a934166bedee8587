/*
 * Cl2Rc_TryToBuySlot operation: the request sends two int ids and a type string; the response
 * returns a success flag, a slot array, and money and gold counts.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_TryToBuySlot : BaseOperation
    {
        public override EType OpType => EType.Cl2Rc_TryToBuySlot;

        public class Request : OperationData
        {
            public int m_id;
            public int m_itemId;
            public string m_type;
        }

        public class Response : OperationData
        {
            public bool m_success;
            public int[] m_slots;
            public int m_money;
            public int m_gold;
        }
    }
}
