using MMO.Common;

namespace MMO.Client.Unity.Items
{
	/// <summary>
	/// A pick-up lying in the world; m_dropType selects its prefab.
	/// </summary>
	public class Drop : Item
	{
		public int m_dropType;

		public Drop(NetGame game, string id, int dropType)
			: base(game, id, EItemType.Drop, false)
		{
			m_dropType = dropType;
		}
	}
}
