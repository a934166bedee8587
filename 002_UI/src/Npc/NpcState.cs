namespace Npc
{
	/// <summary>
	/// One state of an NpcStateMachine: Enter when it becomes current, Update while current, Exit
	/// when the machine leaves it.
	/// </summary>
	public abstract class NpcState
	{
		public virtual void Enter() { }
		public virtual void Exit() { }
		public virtual void Update() { }
	}
}
