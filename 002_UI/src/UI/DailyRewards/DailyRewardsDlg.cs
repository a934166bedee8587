using UnityEngine;

namespace UI.DailyRewards
{
	/// <summary>
	/// Daily rewards dialog.
	/// </summary>
	public class DailyRewardsDlg : MonoBehaviour
	{
		/// <summary>
		/// The window that shows the dialog.
		/// </summary>
		public ModalWindow ModalWindow { private get; set; }
	}
}
