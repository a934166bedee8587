/*
 * Sv2Rc_SpentResources operation: the request sends an account id, the spent money and an
 * int-to-int map of spent equipment; the response has no fields.
 */
using System.Collections.Generic;

namespace MMO.Common.Operations
{
    public class Sv2Rc_SpentResources : BaseOperation
    {
        public override EType OpType => EType.Sv2Rc_SpentResources;

        public class Request : OperationData
        {
            public int m_account;
            public int m_spentMoney;
            public Dictionary<int, int> m_spentEquipment;
        }
        
        public class Response : OperationData
        {
        }
    }
}
