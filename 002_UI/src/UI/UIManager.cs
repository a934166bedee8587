using System;
using System.Collections.Generic;
using Reseption;
using UI.Extensions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UI
{
	/// <summary>
	/// The scene's UI service: modal dialogs made from the prefabs set in the inspector, the
	/// process indicator and scene loading. Found in the scene.
	/// </summary>
	public class UIManager : MonoBehaviour
	{
		public Canvas m_canvas;
		public TextDialog m_textDialogPrefab;
		public Transform m_optionsPrefab;
		public Transform m_process;

		private static UIManager s_instance;

		private readonly List<ModalWindow> m_windows = new List<ModalWindow>();

		public static UIManager Instance()
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType<UIManager>();
			}

			return s_instance;
		}

		public Canvas Canvas
		{
			get { return m_canvas; }
		}

		public void LoadScene(string sceneName)
		{
			SceneManager.LoadScene(sceneName);
		}

		public void ShowProcess()
		{
			if (m_process != null)
			{
				m_process.gameObject.SetActive(true);
				m_process.SetAsLastSibling();
			}
		}

		public void HideProcess()
		{
			if (m_process != null)
			{
				m_process.gameObject.SetActive(false);
			}
		}

		public void ShowOptions()
		{
			ShowDialog(m_optionsPrefab, (options, window) => window.SetAreaClosable());
		}

		/// <summary>
		/// Closes the most recently opened window that is still open.
		/// </summary>
		public void CloseCurrentModalWindow()
		{
			for (int i = m_windows.Count - 1; i >= 0; i--)
			{
				ModalWindow window = m_windows[i];
				m_windows.RemoveAt(i);
				if (window != null && window.gameObject.activeSelf)
				{
					window.Close();
					return;
				}
			}
		}

		/// <summary>
		/// Says how many coins (Rc.Golds) are missing for the price.
		/// </summary>
		public void ShowDialogOfLackCoins(int price)
		{
			ShowTextDialog(string.Format(LocalizedText.GetText("MSG.NOT_ENOUGH_COINS"), price - RcClient.Instance.Rc.Golds), 3f);
		}

		/// <summary>
		/// Says how many cubes (Rc.Money) are missing for the price.
		/// </summary>
		public void ShowDialogOfLackCubes(int price)
		{
			ShowTextDialog(string.Format(LocalizedText.GetText("MSG.NOT_ENOUGH_CUBES"), price - RcClient.Instance.Rc.Money), 3f);
		}

		public void ShowTextDialog(string header, string text)
		{
			ShowDialog(m_textDialogPrefab, (dialog, window) => dialog.SetView(header, text));
		}

		/// <summary>
		/// A text without buttons that closes itself after closeDelay seconds or on a click.
		/// </summary>
		public void ShowTextDialog(string text, float closeDelay)
		{
			ShowDialog(m_textDialogPrefab, (dialog, window) =>
			{
				dialog.SetView(string.Empty, text);
				window.SetAreaClosable();
				window.Invoke("Close", closeDelay);
			});
		}

		/// <summary>
		/// A question with two buttons; either closes the window, then runs its action.
		/// </summary>
		public void ShowTextDialog(string header, string text, UnityAction yesAction, string yesText, UnityAction noAction, string noText)
		{
			ShowDialog(m_textDialogPrefab, (dialog, window) =>
			{
				dialog.SetView(header, text);
				dialog.NameAndSetHandlerButton(yesText, () =>
				{
					window.Close();
					yesAction();
				});
				dialog.NameAndSetHandlerSecondButton(noText, () =>
				{
					window.Close();
					noAction();
				});
			});
		}

		public void ShowDialog<T>(T prefab, Action<T, ModalWindow> onCreated) where T : Component
		{
			ShowDialog(prefab, string.Empty, onCreated);
		}

		/// <summary>
		/// Instantiates the prefab inside a new window under the canvas and calls back with the
		/// copy and its window before returning.
		/// </summary>
		public void ShowDialog<T>(T prefab, string title, Action<T, ModalWindow> onCreated) where T : Component
		{
			ModalWindow window = CreateWindow(title);
			T view = CreateContent(prefab, window);
			if (onCreated != null)
			{
				onCreated(view, window);
			}
		}

		public T ShowDialog<T>(GameObject prefab, string title, Action<ModalWindow> onCreated) where T : Component
		{
			ModalWindow window = CreateWindow(title);
			Transform view = CreateContent(prefab.transform, window);
			if (onCreated != null)
			{
				onCreated(window);
			}

			return view.GetComponent<T>();
		}

		private ModalWindow CreateWindow(string title)
		{
			ModalWindow window = new GameObject(string.IsNullOrEmpty(title) ? "ModalWindow" : title).AddComponent<ModalWindow>();
			if (m_canvas != null)
			{
				window.transform.SetParent(m_canvas.transform);
			}

			m_windows.Add(window);
			return window;
		}

		/// <summary>
		/// The copy is bound to the window when it carries a ModalWindowMember.
		/// </summary>
		private static T CreateContent<T>(T prefab, ModalWindow window) where T : Component
		{
			T view = null;
			window.transform.AddToContainer(prefab, copy => view = copy);

			ModalWindowMember member = view.GetComponent<ModalWindowMember>();
			if (member != null)
			{
				member.Bind(window);
			}

			return view;
		}
	}
}
