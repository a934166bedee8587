namespace MMO.Common.Operations
{
	/// <summary>
	/// SUCCESS is 0; GET_ALL_GIFTS is 1 and OLD_GIFT_TABLE 2 by position.
	/// </summary>
	public enum EPickupDailyResult : byte
	{
		SUCCESS = 0,
		GET_ALL_GIFTS,
		OLD_GIFT_TABLE,
	}
}
