/*
 * Byte platform codes with explicit, non-contiguous values 0, 13 and 26.
 */
namespace MMO.Common.Operations
{
	public enum EGamePlatfrom : byte
	{
		NONE = 0,
		GOOGLE_PLAY = 13,
		GAME_CENTER = 26,
	}
}
