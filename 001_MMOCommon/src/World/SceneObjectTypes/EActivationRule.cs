/*
 * Int activation rules with implicit values: ANY 0, PLAYERS 1.
 */
namespace MMO.Common.World.SceneObjectTypes
{
	public enum EActivationRule : int
	{
		ANY,
		PLAYERS
	}
}
