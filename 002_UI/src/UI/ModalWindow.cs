using UnityEngine;
using UnityEngine.UI;

namespace UI
{
	/// <summary>
	/// A modal dialog opened by UIManager; the dialog's content is its child.
	/// </summary>
	public class ModalWindow : MonoBehaviour
	{
		/// <summary>
		/// Hides the window at once and destroys it with its content.
		/// </summary>
		public void Close()
		{
			gameObject.SetActive(false);
			Destroy(gameObject);
		}

		/// <summary>
		/// Lets a click on the window's free area (the window's own button) close it.
		/// </summary>
		public void SetAreaClosable()
		{
			Button area = GetComponent<Button>();
			if (area == null)
			{
				area = gameObject.AddComponent<Button>();
			}

			area.onClick.RemoveListener(Close);
			area.onClick.AddListener(Close);
		}
	}
}
