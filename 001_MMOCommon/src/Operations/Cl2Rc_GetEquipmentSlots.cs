/*
 * Cl2Rc_GetEquipmentSlots operation: the request sends item and equipment ids; the response
 * returns a success flag, a slot array and an equipment set id.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_GetEquipmentSlots : BaseOperation
    {
        public override EType OpType => EType.Cl2Rc_GetEquipmentSlots;

        public class Request : OperationData
        {
            public int m_itemId;
            public int m_equipmentId;
        }

        public class Response : OperationData
        {
            public bool m_success;
            public int[] m_slots;
            public int m_equipmentSetId;
        }
    }
}
