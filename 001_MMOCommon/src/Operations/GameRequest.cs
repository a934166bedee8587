/*
 * GameRequest operation: the request names a vehicle id, and the response has no fields.
 */
namespace MMO.Common.Operations
{
    public class GameRequest : BaseOperation
    {
        public override EType OpType => EType.GameRequest;

        public class Request : OperationData
        {
            public int m_iVehicleId;
        }

        public class Response : OperationData
        {
            
        }
    }
}
