/*
 * Cl2Rc_TryToChangeSlot operation: the request sends a type string, vehicle, equipment and item
 * ids, and a slot number; the response returns a success flag and a slot array.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_TryToChangeSlot : BaseOperation
    {
        public override EType OpType => EType.Cl2Rc_TryToChangeSlot;

        public class Request : OperationData
        {
            public string m_type;
            public int m_vehicleId;
            public int m_equipmentId;
            public int m_slotNumber;
            public int m_itemId;
        }

        public class Response : OperationData
        {
            public bool m_success;
            public int[] m_slots;
        }
    }
}
