// Stand-in for the Unity UI event system (UnityEngine.UI.dll, UnityEngine.EventSystems).
namespace UnityEngine.EventSystems
{
	/// <summary>Base of the UI components; Unity calls Awake and Start as messages.</summary>
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake()
		{
		}

		protected virtual void Start()
		{
		}
	}

	/// <summary>A pointer press, move or release handed to the UI handlers (built by the caller here).</summary>
	public class PointerEventData
	{
		public int pointerId { get; set; }

		public Vector2 position { get; set; }
	}
}
