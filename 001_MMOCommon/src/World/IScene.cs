/*
 * Scene contract exposing a name, objects and rules, with load, update and conversion to and from
 * a serialize wrapper.
 */
namespace MMO.Common.World
{
	public interface IScene
	{
        string         Name    { get; }
        ISceneObject[] Objects { get; }
        ISceneRules Rules { get; }

		bool Load(string strFileName);

		void Update();

		SceneSerializeWrapper ToSerialize();

		void FromSerialize(SceneSerializeWrapper wrapper);
	}
}
