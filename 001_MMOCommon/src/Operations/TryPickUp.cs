/*
 * TryPickUp operation: the request sends an item id and type, a scene object id, a pickup item id
 * and an m_isAi flag; the response returns a success flag.
 */
namespace MMO.Common.Operations
{
    public class TryPickUp : BaseOperation
    {
        public override EType OpType { get { return EType.TryPickUp; } }

        public class Request : OperationData
        {
            public string m_itemId;
            public byte m_itemType;
            public int m_iSceneObjectId;
            public string m_pickupItemId;
            public bool  m_isAi;
        }

        public class Response : OperationData
        {
            public bool m_bSuccess;
        }
    }
}
