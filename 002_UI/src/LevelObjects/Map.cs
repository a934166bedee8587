using UnityEngine;

namespace LevelObjects
{
    /// <summary>
    /// The level's map object, referenced by the game rules.
    /// </summary>
    public class Map : MonoBehaviour
    {
    }
}
