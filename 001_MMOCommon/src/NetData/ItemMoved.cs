/*
 * Message payload with an item's id and type, a 2D position and velocity, and a move flag.
 */
namespace MMO.Common.NetData
{
    public class ItemMoved : Data
    {
        public string m_itemId;
        public byte m_itemType;
        public float m_fSvPosX;
        public float m_fSvPosY;
        public float m_fSvVelX;
        public float m_fSvVelY;
        public bool  m_bMove;

        public override EDataType Type { get { return EDataType.ItemMoved; } }

        public ItemMoved () : this(0, "", 0.0f, 0.0f, 0.0f, 0.0f, false){}

        /// <summary>
        /// Parameter order is type, id, x, y, vx, vy, move; only the first two differ from the
        /// field order.
        /// </summary>
        public ItemMoved (byte itemType, string itemId, float x, float y, float vx, float vy, bool move)
        {
            m_itemId = itemId;
            m_itemType = itemType;
            m_fSvPosX = x;
            m_fSvPosY = y;
            m_fSvVelX = vx;
            m_fSvVelY = vy;
            m_bMove = move;
        }
    }
}
