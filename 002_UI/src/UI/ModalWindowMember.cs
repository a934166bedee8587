using UnityEngine;

namespace UI
{
	/// <summary>
	/// Put on a dialog's content so it can close the window that shows it.
	/// </summary>
	public class ModalWindowMember : MonoBehaviour
	{
		private ModalWindow m_window;

		public void Bind(ModalWindow window)
		{
			m_window = window;
		}

		public void CloseWindow()
		{
			if (m_window != null)
			{
				m_window.Close();
			}
		}
	}
}
