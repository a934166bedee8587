/*
 * TryBuyVehicle operation. The request names a vehicle id with order, transaction and sale token
 * strings. The response returns a success flag, golds, money, an item id and the vehicle id.
 */
namespace MMO.Common.Operations
{
    public class TryBuyVehicle : BaseOperation
    {
        public override EType OpType { get { return EType.TryBuyVehicle; } }

        public class Request : OperationData
        {
            public int    m_iVehicleId;
            
            public string m_strOrder;
            public string m_strTransaction;
            public string m_strSaleToken;

        }

        public class Response : OperationData
        {
            public bool m_bSuccess;
            public int  m_iGolds;
            public int  m_iMoney;
            public int  m_iItemId;
            public int m_iVehicleId;

        }
    }
}
