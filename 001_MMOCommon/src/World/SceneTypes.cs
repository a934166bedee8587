/*
 * Declares one struct, one interface and two classes, all without members.
 */
namespace MMO.Common.World
{
	public struct Vector
	{
	}

	public interface ISceneRules
	{
	}

	public class SceneSerializeWrapper
	{
	}

	public class SceneObjectSerializeWrapper
	{
	}
}
