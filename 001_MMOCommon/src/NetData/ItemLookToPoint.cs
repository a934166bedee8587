/*
 * Message payload with an item id and type plus an x, y, z target point.
 */
namespace MMO.Common.NetData
{
    public class ItemLookToPoint : Data
    {
        public string m_itemId;
        public byte m_itemType;
        public float m_fTargetX;
        public float m_fTargetY;
        public float m_fTargetZ;

        public override EDataType Type { get { return EDataType.ItemLookToPoint; } }

        public ItemLookToPoint () : this(0, "", 0.0f, 0.0f, 0.0f){}

        /// <summary>
        /// Takes the type before the id, the reverse of the field order, so callers must match this
        /// parameter order.
        /// </summary>
        public ItemLookToPoint (byte itemType, string itemId, float x, float y, float z)
        {
            m_itemId = itemId;
            m_itemType = itemType;
            m_fTargetX = x;
            m_fTargetY = y;
            m_fTargetZ = z;
        }
    }
}
