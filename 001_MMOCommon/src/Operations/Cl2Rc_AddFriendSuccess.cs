namespace MMO.Common.Operations
{
    public class Cl2Rc_AddFriendSuccess : BaseOperation
    {
        public override EType OpType { get { return EType.Cl2Rc_AddFriendSuccess; } }

        public class Request : OperationData
        {
            /// <summary>
            /// Account id of the player whose friend request is accepted.
            /// </summary>
            public int m_accountId;
        }

        public class Response : OperationData
        {
        }
    }
}
