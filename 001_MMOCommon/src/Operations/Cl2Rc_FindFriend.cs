/*
 * Cl2Rc_FindFriend operation: the request sends a name string, and the response returns names
 * keyed by int.
 */
using System.Collections.Generic;

namespace MMO.Common.Operations
{
    public class Cl2Rc_FindFriend : BaseOperation
    {
        public override EType OpType => EType.Cl2Rc_FindFriend;

        public class Request : OperationData
        {
            public string m_name;
        }

        public class Response : OperationData
        {
            public Dictionary<int, string> m_arNames;
        }
    }
}
