/*
 * Cl2Rc_GetUserInfo operation: the request names an account id; the response returns that user's
 * id, name, xp, an online flag and an int m_onlineDateH.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_GetUserInfo : BaseOperation
    {
        public override EType OpType { get { return EType.Cl2Rc_GetUserInfo; } }

        public class Request : OperationData
        {
            public int m_accId;
        }
        
        public class Response : OperationData
        {
            public int    m_id;
            public string m_name;
            public int    m_xp;
            public bool   m_online;
            public int    m_onlineDateH;
        }
    }
}
