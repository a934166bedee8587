namespace UI
{
	/// <summary>Why the start screen was reloaded.</summary>
	public enum EError
	{
		SUCCESS,
		PG_DISCONNECT,
	}
}
