/*
 * Message payload naming an item by string id and byte type.
 */
namespace MMO.Common.NetData
{
    public class ItemDestroyed : Data
    {
        public string m_itemId;
        public byte   m_itemType;

        public override EDataType Type { get { return EDataType.ItemDestroyed; } }

        /// <summary>
        /// Defaults to an empty id and type 0.
        /// </summary>
        public ItemDestroyed () : this("", 0){}

        public ItemDestroyed (string strId, byte type)
        {
            m_itemId     = strId;
            m_itemType   = type;
        }
    }
}
