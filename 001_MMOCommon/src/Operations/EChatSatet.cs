/*
 * Byte values with implicit numbering: ENTER 0, LEAVE 1.
 */
namespace MMO.Common.Operations
{
	public enum EChatSatet : byte
	{
		ENTER = 0,
		LEAVE,
	}
}
