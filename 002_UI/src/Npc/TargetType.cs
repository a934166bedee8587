namespace Npc
{
	// What an NPC aims at (NpcStateMachine.TryToGetAimType).
	public enum TargetType
	{
		None,
		Player,
		Npc,
		Base,
	}
}
