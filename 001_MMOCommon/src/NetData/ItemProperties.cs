/*
 * Message carrying an item's id, its type byte, a revision number and a byte-keyed property
 * dictionary.
 */
using System.Collections.Generic;

namespace MMO.Common.NetData
{
	public class ItemProperties : Data
	{
		public string m_itemId;
		public byte m_itemType;
		public int m_revisionId;
		public Dictionary<byte, object> m_properties;

		public override EDataType Type => EDataType.ItemProperties;

		/// <summary>
		/// The parameterless form gives type 0, an empty id, revision 0 and a new empty dictionary.
		/// </summary>
		public ItemProperties()
			: this(0, "", 0, new Dictionary<byte, object>())
		{
		}

		public ItemProperties(byte itemType, string itemId, int iRevisionId, Dictionary<byte, object> prop)
		{
			m_itemId = itemId;
			m_itemType = itemType;
			m_revisionId = iRevisionId;
			// The dictionary is stored by reference, so later changes to it by the caller show up
			// in this message.
			m_properties = prop;
		}
	}
}
