/*
 * GetProperties operation: the request sends an item id, a byte type and an int revision; the
 * response returns a success flag.
 */
namespace MMO.Common.Operations
{
    public class GetProperties : BaseOperation
    {
        public override EType OpType => EType.GetProperties;

        public class Request : OperationData
        {
            public string m_itemId;
            public byte m_itemType;
            public int m_revision;
        }

        public class Response : OperationData
        {
            public bool m_bSuccess;
        }
    }
}
