/*
 * Grid contract with dimensions, cell size, an origin and a three-dimensional cell array. It looks
 * up cells by point, tests whether two cells neighbor each other, and reports save and load
 * success as a bool.
 */
using MMO.Common.Mathv;

namespace MMO.Common.World
{
	public interface IGrid
    {
        int Width { get; }
        int Height { get; }
        float CellSize { get; }
        Vec3 Pos { get; }

		ICell[,,] Cells { get; }

		bool Save(string strFileName);
		bool Load(string strFileName);
        ICell GetCell(Vec3 vPoint);

        bool IsNeighboring(ICell first, ICell second);
	}
}
