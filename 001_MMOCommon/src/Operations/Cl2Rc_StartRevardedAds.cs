/*
 * Cl2Rc_StartRevardedAds operation: the request sends option and token strings; the response
 * returns a success flag and a token string.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_StartRevardedAds : BaseOperation
    {
        public override EType OpType { get { return EType.Cl2Rc_StartRevardedAds; } }

        public class Request : OperationData
        {
            public string m_options;
            public string m_token;
        }

        public class Response : OperationData
        {
            public bool m_bSuccess;
            public string m_token;
        }
    }
}
