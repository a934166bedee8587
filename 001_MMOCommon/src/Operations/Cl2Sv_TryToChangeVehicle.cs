/*
 * Cl2Sv_TryToChangeVehicle operation: the request names a vehicle id, and the response returns a
 * success flag.
 */
namespace MMO.Common.Operations
{
    public class Cl2Sv_TryToChangeVehicle : BaseOperation
    {
        public override EType OpType => EType.Cl2Sv_TryToChangeVehicle;

        public class Request : OperationData
        {
            public int m_vehicleId;
        }

        public class Response : OperationData
        {
            public bool m_success;
        }
    }
}
