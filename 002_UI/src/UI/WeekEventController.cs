using UnityEngine;

namespace UI
{
	/// <summary>
	/// Week event (rating) dialog.
	/// </summary>
	public class WeekEventController : MonoBehaviour
	{
		/// <summary>
		/// Lets a click beside the dialog close its window.
		/// </summary>
		public void Show(ModalWindow window)
		{
			window.SetAreaClosable();
		}
	}
}
