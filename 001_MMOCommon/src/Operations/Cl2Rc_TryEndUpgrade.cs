/*
 * Cl2Rc_TryEndUpgrade operation: the request sends an item id, a byte m_upgrateType and an
 * m_useMoney flag; the response returns a byte return code and money.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_TryEndUpgrade : BaseOperation
    {
        public override EType OpType => EType.Cl2Rc_TryEndUpgrade;

        public class Request : OperationData
        {
            public int m_itemId;
            public byte m_upgrateType;
            public bool m_useMoney;
        }
        
        public class Response : OperationData
        {
            public byte m_retCode;
            public int m_money;
        }
    }
}
