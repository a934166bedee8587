using MMO.Common.Operations;

namespace MMO.Client.Unity.Operations
{
	public class TryPickUp : MMO.Common.Operations.TryPickUp
	{
		public class Handler : OperationHandler<Request, Response>
		{
		}

		/// <summary>
		/// Asks the game server to let item pick up the drop pickupItemId.
		/// </summary>
		public static void SendRequest(NetGame game, Item item, string pickupItemId)
		{
			Handler handler = new Handler();
			handler.Request.m_itemId = item.Id;
			handler.Request.m_itemType = (byte)item.Type;
			handler.Request.m_pickupItemId = pickupItemId;
			handler.Request.m_isAi = item.IsAi;
			handler.Send(game.Operations, EType.TryPickUp, null);
		}
	}
}
