using UnityEngine;

namespace UI
{
	/// <summary>
	/// Vehicle list panel ("replacement") of the hangar.
	/// </summary>
	public class VehicleLevelListContoller : MonoBehaviour
	{
	}
}
