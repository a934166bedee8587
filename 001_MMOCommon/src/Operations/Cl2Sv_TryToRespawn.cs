/*
 * Cl2Sv_TryToRespawn operation with an empty request and a response holding one bool result.
 */
namespace MMO.Common.Operations
{
    public class Cl2Sv_TryToRespawn : BaseOperation
    {
        public override EType OpType => EType.Cl2Sv_TryToRespawn;

        public class Request : OperationData
        {
        }

        public class Response : OperationData
        {
            public bool m_result;
        }
    }
}
