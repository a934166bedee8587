/*
 * Cl2Rc_TryToGetStarterPack operation with an empty request; the response returns a starter pack
 * id and the seconds left.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_TryToGetStarterPack : BaseOperation
    {
        public override EType OpType => EType.Cl2Rc_TryToGetStarterPack;

        public class Request : OperationData
        {
        }

        public class Response : OperationData
        {
            public int m_starter_pack_id;
            public int m_seconds_left;
        }
    }
}
