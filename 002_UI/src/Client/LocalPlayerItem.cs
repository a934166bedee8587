using UnityEngine;

using MMO.Common;
using MMO.Client.Unity.Operations;

namespace MMO.Client.Unity
{
	/// <summary>
	/// The local player's own item (NetGame.Avatar): what it asks the game server to do.
	/// </summary>
	public class LocalPlayerItem : Item
	{
		public LocalPlayerItem(NetGame game, string id)
			: base(game, id, EItemType.Avatar, true)
		{
		}

		/// <summary>Asks the server to explode this player's bullet itemId at pos.</summary>
		public void TryCreateExplosion(Vector3 pos, string itemId, bool bSafely)
		{
			CreateExplosion.SendRequest(Game, this, pos, itemId, bSafely);
		}
	}
}
