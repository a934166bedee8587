/*
 * Message payload with an item id, a byte type, and new and old int states.
 */
namespace MMO.Common.NetData
{
    public class ItemChangeState : Data
    {
        public string m_itemId;
        public byte   m_itemType;
        public int    m_iNewState;
        public int    m_iOldState;

        public override EDataType Type { get { return EDataType.ItemChangeState; } }

        /// <summary>
        /// Leaves the id null and the numbers zero until From fills them.
        /// </summary>
        public ItemChangeState(){}

        public ItemChangeState(string itemId, byte itemType, int iNewState, int iOldState)
        {
            m_itemId     = itemId;
            m_itemType   = itemType;
            m_iNewState  = iNewState;
            m_iOldState  = iOldState;
        }
    }
}
