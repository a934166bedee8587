/*
 * Shows a header, a text and up to two optional buttons. SetView hides both buttons, so it must
 * run before the naming methods. Each naming call then sets its caption, replaces the handler and
 * shows that button.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI
{
	/// <summary>
	/// Dialog with a header, a text and up to two buttons, which stay hidden until named.
	/// </summary>
	public class TextDialog : MonoBehaviour
	{
		public Text m_header;
		public Text m_text;
		public Button m_button;
		public Text m_buttonText;
		public Button m_secondButton;
		public Text m_secondButtonText;

		public void SetView(string header, string text)
		{
			m_header.text = header;
			m_text.text = text;
			m_button.gameObject.SetActive(false);
			m_secondButton.gameObject.SetActive(false);
		}

		public void NameAndSetHandlerButton(string buttonName, UnityAction handler)
		{
			SetButton(m_button, m_buttonText, buttonName, handler);
		}

		internal void NameAndSetHandlerSecondButton(string buttonName, UnityAction handler)
		{
			SetButton(m_secondButton, m_secondButtonText, buttonName, handler);
		}

		private static void SetButton(Button button, Text caption, string buttonName, UnityAction handler)
		{
			caption.text = buttonName;
			// Clearing first means naming a button again replaces its handler rather than adding a
			// second one.
			button.onClick.RemoveAllListeners();
			button.onClick.AddListener(handler);
			button.gameObject.SetActive(true);
		}
	}
}
