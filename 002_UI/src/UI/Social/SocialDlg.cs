using UnityEngine;

namespace UI.Social
{
	/// <summary>
	/// Chat panel of the hangar menu.
	/// </summary>
	public class SocialDlg : MonoBehaviour
	{
	}
}
