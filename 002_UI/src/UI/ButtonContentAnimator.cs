/*
 * Shifts a button's child content down while the button is held and back up when it is released or
 * left, so the content moves along with the sprite swap. The four pointer handlers share two
 * flags: m_bPressed records that the press started on this button, and m_bInAnim records that the
 * children currently sit at the lowered offset. Each handler moves the children only when those
 * flags say an offset must be made or undone. It then calls the base Button, so normal state
 * transitions and clicks still happen.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
	public class ButtonContentAnimator : Button
	{
		private bool m_bPressed;
		private bool m_bInAnim;
		private AudioSource m_audio;

		/// <summary>
		/// Reuses an AudioSource already on this object or adds one, and loads the shared button
		/// clip without letting it play on its own.
		/// </summary>
		protected override void Awake ()
		{
			base.Awake();
			m_audio = gameObject.GetComponent<AudioSource>();

			if (m_audio == null)
			{
				m_audio = gameObject.AddComponent<AudioSource>();
			}
		
			m_audio.playOnAwake = false;
			m_audio.clip = LevelObjects.Factory.Instance.m_audioButton;
		}

		public override void OnPointerDown (PointerEventData eventData)
		{
			// Set only when the content can move, so a later exit or up restores only an offset made.
			m_bPressed = true;
			m_bInAnim = interactable;
			// Only RectTransform children move, and only with the SpriteSwap transition; each one
			// is lowered 9 units in local space.
			for (int i = 0; i < transform.childCount; i++)
			{
				if (!interactable)
				{
					break;
				}

				var childRect = transform.GetChild(i) as RectTransform;
				if (childRect != null)
				{
					if (transition == Transition.SpriteSwap)
					{
						childRect.localPosition += new Vector3(0, -9, 0);
					}
				}
			}
			base.OnPointerDown(eventData);
		}

		public override void OnPointerEnter (PointerEventData eventData)
		{
			// Re-entering while still held lowers the content again, undoing the lift made when
			// the pointer left.
			if (m_bPressed && !m_bInAnim)
			{
				m_bInAnim = true;
				for (int i = 0; i < transform.childCount; i++)
				{
					if (!interactable)
					{
						break;
					}
				
					var childRect = transform.GetChild(i) as RectTransform;
					if (childRect != null)
					{
						if (transition == Transition.SpriteSwap)
						{
							childRect.localPosition += new Vector3(0, -9, 0);
						}
					}
				}
			}
			base.OnPointerEnter(eventData);
		}

		public override void OnPointerExit (PointerEventData eventData)
		{
			// Leaving while held lifts the content by the same 9 units: a press at y=0 goes to -9,
			// an exit returns it to 0, and re-entering drops it to -9 again.
			if (m_bPressed && m_bInAnim)
			{
				m_bInAnim = false;
				for (int i = 0; i < transform.childCount; i++)
				{
					if (!interactable)
					{
						break;
					}
				
					var childRect = transform.GetChild(i) as RectTransform;
					if (childRect != null)
					{
						if (transition == Transition.SpriteSwap)
						{
							childRect.localPosition += new Vector3(0, 9, 0);
						}
					}
				}
			}
			base.OnPointerExit(eventData);
		}

		public override void OnPointerUp (PointerEventData eventData)
		{
			// Release clears the press and restores the content only if it is still lowered, so a
			// release after the pointer has left moves nothing.
			m_bPressed = false;
			if (m_bInAnim)
			{
				m_bInAnim = false;
				for (int i = 0; i < transform.childCount; i++)
				{
					if (!interactable)
					{
						break;
					}
				
					var childRect = transform.GetChild(i) as RectTransform;
					if (childRect != null)
					{
						if (transition == Transition.SpriteSwap)
						{
							childRect.localPosition += new Vector3(0, 9, 0);
						}
					}
				}
			}
			base.OnPointerUp(eventData);
		}
	}
}
