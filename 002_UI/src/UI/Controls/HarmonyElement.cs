/*
 * Animates one accordion section: opening rotates its arrow and grows the content's LayoutElement
 * preferred height to the controller's preferred content height, and closing reverses both.
 * m_moving blocks new opens while a tween runs, and m_opened changes only when the height tween
 * completes. RootContainer and Controller must be set before the first open; HarmonyController
 * sets them in its Awake.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI.Controls
{
	public class HarmonyElement : MonoBehaviour
	{
		public Button m_button;
		public InputField m_inputField;
		public RectTransform m_arrowIndicator;
		public RectTransform m_contentContainer;
		public float m_animationTime = .77f;
		public Ease m_easeType = Ease.InOutBack;

		private bool m_opened;
		private bool m_moving;
		private LayoutElement m_layoutElement;
		private HarmonyController m_harmonyController;

		public RectTransform RootContainer { get; set; }

		public HarmonyController Controller { get; set; }

		public LayoutElement LayoutElement
		{
			get { return m_layoutElement; }
		}

		private void Awake()
		{
			m_layoutElement = m_contentContainer.GetComponent<LayoutElement>();
		}

		public void SetClickAction(UnityAction action)
		{
			if (m_button != null)
			{
				m_button.onClick.RemoveAllListeners();
				// The action opens this element unless it is already open; if it was open and not
				// moving, the Close that follows makes the click fold it.
				m_button.onClick.AddListener(() =>
					{
						action();
						if (m_button != null && m_opened && !m_moving)
							Close();
					});
			}
			else
			{
				m_inputField.onValueChanged.RemoveAllListeners();
				// A section driven by an input field opens on each edit and is never toggled
				// closed here.
				m_inputField.onValueChanged.AddListener(value => action());
			}
		}

		public void Open()
		{
			if (m_opened || m_moving)
				return;

			m_moving = true;
			AnimateArrowIndicator(true);
			StartCoroutine(AnimateContainer(true));
			if (onElementOpened != null)
				onElementOpened();
		}

		public void Close()
		{
			// Also allowed during an opening tween, so a close can interrupt an open.
			if (!m_opened && !m_moving)
				return;

			m_moving = true;
			AnimateArrowIndicator(false);
			StartCoroutine(AnimateContainer(false));
		}

		public UnityAction onElementOpened;

		private void AnimateArrowIndicator(bool open)
		{
			if (m_arrowIndicator == null)
				return;

			m_arrowIndicator.transform.DOLocalRotate(open ? new Vector3(0, 0, 180) : Vector3.zero, m_animationTime)
				.SetEase(m_easeType);
		}

		private IEnumerator AnimateContainer(bool open)
		{
			// Read when the coroutine starts, so the height used is whatever the controller had
			// measured by then.
			var resultHeight = open ? Controller.PreferendContentHeight : 0;

			// Waits one frame before the height tween starts.
			yield return null;
			m_layoutElement.DOPreferredSize(new Vector2(m_layoutElement.preferredWidth, resultHeight), m_animationTime).SetEase(m_easeType)
				.OnComplete(() =>
					{
						m_opened = open;
						m_moving = false;
					});
		}
	}
}
