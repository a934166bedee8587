/*
 * String constants naming gift kinds, each equal to its lowercase name.
 */
namespace MMO.Common.Operations
{
	public static class GiftType
	{
		public const string coins = "coins";
		public const string money = "money";
		public const string vehicle = "vehicle";
		public const string paint = "paint";
	}
}
