using UnityEngine;

namespace UI
{
	/// <summary>
	/// Collections panel of the hangar.
	/// </summary>
	public class CollectionsController : MonoBehaviour
	{
	}
}
