/*
 * Byte group actions with implicit values 0 to 3.
 */
namespace MMO.Common.Operations
{
	public enum EGroupAction : byte
	{
		eEXIT = 0,
		eREADY,
		eNOT_READY,
		eSTART_LOBBY
	}
}
