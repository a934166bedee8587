using UnityEngine;

namespace UI
{
	/// <summary>
	/// Tasks dialog; shown from the hangar as a prefab.
	/// </summary>
	public class TasksController : MonoBehaviour
	{
	}
}
