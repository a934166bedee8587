namespace MMO.Common.Operations
{
    public class Cl2Rc_AddToGroupSuccess : BaseOperation
    {
        public override EType OpType { get { return EType.Cl2Rc_AddToGroupSuccess; } }

        public class Request : OperationData
        {
            /// <summary>
            /// Account id of the player whose group invitation is accepted.
            /// </summary>
            public int m_accountId;
        }

        public class Response : OperationData
        {
        }
    }
}
