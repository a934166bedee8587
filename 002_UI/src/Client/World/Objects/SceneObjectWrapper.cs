namespace MMO.Client.Unity.World.Objects
{
	// A scene object reported by the game server (Game.OnSceneObjectAdded).
	public class SceneObjectWrapper
	{
	}
}
