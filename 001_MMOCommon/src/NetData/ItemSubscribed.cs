/*
 * Message describing an item seen through an interest area: its ids, type, position, rotation,
 * properties revision and replication dictionary.
 */
using System.Collections.Generic;

using MMO.Common.Mathv;

namespace MMO.Common.NetData
{
	public class ItemSubscribed : Data
	{
		public int m_interestAreaId;
		public string m_itemId;
		public byte m_itemType;
		public float m_positionX;
		public float m_positionY;
		public float m_positionZ;
		public float m_rotation;
		public int m_propertiesRevision;
		public string m_avatarsItemId;
		public Dictionary<byte, object> m_replication;

		public override EDataType Type
		{
			get
			{
				return EDataType.ItemSubscribed;
			}
		}

		/// <summary>
		/// Unlike most messages here, this form leaves every field at its default, so the strings
		/// and the dictionary are null.
		/// </summary>
		public ItemSubscribed()
		{
		}

		public ItemSubscribed(string itemId, int interestAreaId, byte itemType, float[] pos, float rot, int propRev, string avatarsItemId, Dictionary<byte, object> replication)
		{
			m_itemId = itemId;
			m_interestAreaId = interestAreaId;
			m_itemType = itemType;
			// The pos argument must hold at least three entries, read as x, y and z; a shorter
			// array throws IndexOutOfRangeException, and entries past the third are ignored.
			m_positionX = pos[0];
			m_positionY = pos[1];
			m_positionZ = pos[2];
			m_rotation = rot;
			m_propertiesRevision = propRev;
			m_avatarsItemId = avatarsItemId;
			m_replication = replication;
		}
	}
}
