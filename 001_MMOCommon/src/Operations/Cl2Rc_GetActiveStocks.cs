/*
 * Cl2Rc_GetActiveStocks operation with an empty request; the response returns an int array of
 * stocks and the seconds left.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_GetActiveStocks : BaseOperation
    {
        public override EType OpType => EType.Cl2Rc_GetActiveStocks;

        public class Request : OperationData
        {
        }

        public class Response : OperationData
        {
            public int[] m_stocks;
            public int m_secondsLeft;
        }
    }
}
