/*
 * Cl2Rc_TryToBuyStarterPack operation. The request sends a starter pack id with order, transaction
 * and token strings. The response returns a success flag, golds, money and an int-to-int
 * m_vehicles map.
 */
using System.Collections.Generic;

namespace MMO.Common.Operations
{
    public class Cl2Rc_TryToBuyStarterPack : BaseOperation
    {
        public override EType OpType => EType.Cl2Rc_TryToBuyStarterPack;

        public class Request : OperationData
        {
            public int m_iStarterPackId;
            public string m_strOrder;
            public string m_strTransaction;
            public string m_strToken;
        }

        public class Response : OperationData
        {
            public bool m_bSuccess;
            public int  m_iGolds;
            public int  m_iMoney;
            public Dictionary<int, int> m_vehicles;
        }
    }
}
