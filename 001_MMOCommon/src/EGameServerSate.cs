/*
 * Int-valued states numbered 0 to 4, running from IDLE through WAIT_PLAYERS and GAME to
 * GAME_FINISHED.
 */
namespace MMO.Common
{
	public enum EGameServerSate : int
	{
		IDLE = 0,
		WAIT_PLAYERS = 1,
		REDY_TO_START_GAME = 2,
		GAME = 3,
		GAME_FINISHED = 4,
	}
}
