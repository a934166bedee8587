namespace MMO.Client.Unity.GameStates
{
	/// <summary>
	/// The state of the game-server connection.
	/// </summary>
	public enum GameState
	{
		Disconnected,
		Connecting,
		Connected,
		/// <summary>Entered the world: the avatar and the items come.</summary>
		InWorld,
	}
}
