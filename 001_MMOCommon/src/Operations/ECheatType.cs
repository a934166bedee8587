/*
 * Byte cheat kinds; only POSITION exists, with value 0.
 */
namespace MMO.Common.Operations
{
	public enum ECheatType : byte
	{
		POSITION = 0,
	}
}
