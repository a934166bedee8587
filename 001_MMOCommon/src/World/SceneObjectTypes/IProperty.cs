/*
 * Contract for a property whose value is set from an untyped object.
 */
namespace MMO.Common.World.SceneObjectTypes
{
	public interface IProperty
	{
		void SetValue(object val);
	}
}
