/*
 * Cl2Sv_BuyGolds operation: the request sends order, transaction and token strings with a golds
 * count; the response returns a success flag with golds and money.
 */
namespace MMO.Common.Operations
{
    public class Cl2Sv_BuyGolds : BaseOperation
    {
        public override EType OpType => EType.Cl2Sv_BuyGolds;

        public class Request : OperationData
        {
            public string m_strOrder;
            public string m_strTransaction;
            public string m_strToken;
            public int    m_iGolds;
        }

        public class Response : OperationData
        {
            public bool m_bSuccess;
            public int  m_iGolds;
            public int  m_iMoney;
        }
    }
}
