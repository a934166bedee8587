/*
 * Message naming an interest area together with the id and type of an item.
 */
namespace MMO.Common.NetData
{
	public class ItemUnsubscribed : Data
	{
		public int m_interestAreaId;
		public string m_itemId;
		public byte m_itemType;

		public override EDataType Type
		{
			get
			{
				return EDataType.ItemUnsubscribed;
			}
		}

		/// <summary>
		/// This form leaves the id null and the numbers at zero.
		/// </summary>
		public ItemUnsubscribed()
		{
		}

		public ItemUnsubscribed(int interestAreaId, string itemId, byte itemType)
		{
			m_interestAreaId = interestAreaId;
			m_itemId = itemId;
			m_itemType = itemType;
		}
	}
}
