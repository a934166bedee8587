using UnityEngine;

namespace UI
{
	/// <summary>
	/// Account panel of the hangar menu.
	/// </summary>
	public class AccountMainInfoView : MonoBehaviour
	{
	}
}
