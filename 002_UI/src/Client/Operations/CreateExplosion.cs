using UnityEngine;

using MMO.Common.Operations;

namespace MMO.Client.Unity.Operations
{
	public class CreateExplosion : MMO.Common.Operations.CreateExplosion
	{
		public class Handler : OperationHandler<Request, Response>
		{
		}

		/// <summary>
		/// Asks the game server to explode the bullet itemId, fired by caster, at pos.
		/// </summary>
		public static void SendRequest(NetGame game, Item caster, Vector3 pos, string itemId, bool bSafely)
		{
			Handler handler = new Handler();
			handler.Request.m_itemId = caster.Id;
			handler.Request.m_itemType = (byte)caster.Type;
			handler.Request.m_bulletItemId = itemId;
			handler.Request.m_fPosX = pos.x;
			handler.Request.m_fPosY = pos.y;
			handler.Request.m_fPosZ = pos.z;
			handler.Request.m_isAi = caster.IsAi;
			handler.Request.m_bSafely = bSafely;
			handler.Send(game.Operations, EType.CreateExplosion, null);
		}
	}
}
