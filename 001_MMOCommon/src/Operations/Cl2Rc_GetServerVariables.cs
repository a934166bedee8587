/*
 * Cl2Rc_GetServerVariables operation: the request lists variable names as strings, and the
 * response maps each name to a value of any object type.
 */
using System.Collections.Generic;

namespace MMO.Common.Operations
{
    public class Cl2Rc_GetServerVariables : BaseOperation
    {
        public override EType OpType => EType.Cl2Rc_GetServerVariables;

        public class Request : OperationData
        {
            public string[] m_variables;
        }

        public class Response : OperationData
        {
            public Dictionary<string, object> m_variables;
        }
    }
}
