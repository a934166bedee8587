using StaticData;

using MMO.Common;

namespace MMO.Client.Unity.Items
{
	/// <summary>
	/// A shot in flight: its definition row and the item that fired it.
	/// </summary>
	public class Bullet : Item
	{
		public Bullet(NetGame game, string id, bool isMine, bullet dbRecord, Item caster)
			: base(game, id, EItemType.Bullet, isMine)
		{
			DbRecord = dbRecord;
			Caster = caster;
		}

		public bullet DbRecord { get; private set; }
		public Item Caster { get; private set; }
	}
}
