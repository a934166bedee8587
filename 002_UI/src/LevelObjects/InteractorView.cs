using UnityEngine;

namespace LevelObjects
{
    /// <summary>
    /// Base of the trigger zones that act on other objects (AntiMinesInteractorView).
    /// </summary>
    public class InteractorView : MonoBehaviour
    {
    }
}
