using System;

namespace MMO.DbProxy
{
	/// <summary>
	/// A store purchase kept on the device until the server has taken it: inapp is 1 while one
	/// is pending; impecxcc is 1 once a purchase has gone through (the player is a VIP).
	/// </summary>
	[Serializable]
	public struct TransactionSafe
	{
		public int inapp;
		public string productId;
		public string signature;
		public string orderId;
		public int impecxcc;
	}
}
