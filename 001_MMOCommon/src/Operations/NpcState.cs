/*
 * Byte NPC states with implicit values: Idle 0, Follow 1.
 */
namespace MMO.Common.Operations
{
	public enum NpcState : byte
	{
		Idle,
		Follow
	}
}
