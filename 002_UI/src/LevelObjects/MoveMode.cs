namespace LevelObjects
{
    // How a DestructibleEnv behaves; NONE stands still.
    public enum MoveMode
    {
        NONE,
        RANDOM_WALK,
        TREE,
        TRASH,
        WATER_TOWER,
    }
}
