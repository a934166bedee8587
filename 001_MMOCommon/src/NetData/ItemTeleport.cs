/*
 * Message giving an item's id and type together with the target position and rotation it teleports
 * to.
 */
using MMO.Common.Mathv;

namespace MMO.Common.NetData
{
	public class ItemTeleport : Data
	{
		public string m_itemId;
		public byte m_itemType;
		public float m_fTargetX;
		public float m_fTargetY;
		public float m_fTargetZ;
		public float m_fRotation;

		public override EDataType Type
		{
			get
			{
				return EDataType.ItemTeleport;
			}
		}

		/// <summary>
		/// The parameterless form gives type 0, an empty id, and zero for position and rotation.
		/// </summary>
		public ItemTeleport() : this(0, "", 0, 0, 0, 0)
		{
		}

		public ItemTeleport(byte itemType, string itemId, float x, float y, float z, float fRotate)
		{
			m_itemId = itemId;
			m_itemType = itemType;
			m_fTargetX = x;
			m_fTargetY = y;
			m_fTargetZ = z;
			m_fRotation = fRotate;
		}
	}
}
