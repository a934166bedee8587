/*
 * Defines cell passability, FREE or NOT_PASS, and a cell contract with positions, an index and a
 * point-containment test.
 */
using MMO.Common.Mathv;

namespace MMO.Common.World
{
	public enum ECellType : int
	{
		FREE,
		NOT_PASS
	}

	public interface ICell
	{
		Vec3  Center   { get; }
		Vec3  WorldPos { get; }
		Vector Index   { get; }
		ECellType Type { get; }

		bool IsInside(Vec3 vPoint);
	}
}
