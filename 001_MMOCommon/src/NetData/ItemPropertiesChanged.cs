/*
 * Message carrying an item's id, its type byte, a revision number and a byte-keyed dictionary of
 * changed values.
 */
using System.Collections.Generic;

namespace MMO.Common.NetData
{
	public class ItemPropertiesChanged : Data
	{
		public string m_itemId;
		public byte m_itemType;
		public int m_revisionId;
		public Dictionary<byte, object> m_newValues;

		public override EDataType Type => EDataType.ItemPropertiesChanged;

		/// <summary>
		/// The parameterless form gives type 0, an empty id, revision 0 and a new empty dictionary.
		/// </summary>
		public ItemPropertiesChanged() : this(0, "", 0, new Dictionary<byte, object>())
		{
		}

		public ItemPropertiesChanged(byte itemType, string itemId, int iRevisionId, Dictionary<byte, object> prop)
		{
			m_itemId = itemId;
			m_itemType = itemType;
			m_revisionId = iRevisionId;
			// The caller's dictionary is stored by reference, not copied.
			m_newValues = prop;
		}
	}
}
