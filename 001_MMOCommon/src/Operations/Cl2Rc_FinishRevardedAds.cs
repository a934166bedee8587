/*
 * Cl2Rc_FinishRevardedAds operation: the request sends a token and an m_bNoReward flag; the
 * response returns a success flag and a golds count.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_FinishRevardedAds : BaseOperation
    {
        public override EType OpType => EType.Cl2Rc_FinishRevardedAds;

        public class Request : OperationData
        {
            public string m_token;
            public bool m_bNoReward;
        }

        public class Response : OperationData
        {
            public bool m_bSuccess;
            public int  m_iGolds;
        }
    }
}
