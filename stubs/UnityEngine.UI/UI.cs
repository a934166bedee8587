// Stand-in for Unity UI (UnityEngine.UI.dll): the widgets hold their state and raise their events; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		private Color m_color = Color.white;
		private Material m_material;

		public virtual Color color
		{
			get { return m_color; }
			set { m_color = value; }
		}

		public virtual Material material
		{
			get { return m_material; }
			set { m_material = value; }
		}
	}

	public class Text : Graphic
	{
		private string m_text = string.Empty;

		public virtual string text
		{
			get { return m_text; }
			set { m_text = value ?? string.Empty; }
		}
	}

	public class Image : Graphic
	{
		private float m_fillAmount = 1f;

		public Sprite sprite { get; set; }

		public float fillAmount
		{
			get { return m_fillAmount; }
			set { m_fillAmount = Mathf.Clamp01(value); }
		}
	}

	public struct ColorBlock
	{
		public Color normalColor { get; set; }

		public Color pressedColor { get; set; }
	}

	public class Selectable : UIBehaviour
	{
		public enum Transition
		{
			None,
			ColorTint,
			SpriteSwap
		}

		private Transition m_transition = Transition.ColorTint;
		private ColorBlock m_colors = new ColorBlock { normalColor = Color.white, pressedColor = new Color(0.78f, 0.78f, 0.78f) };
		private Graphic m_targetGraphic;
		private bool m_interactable = true;

		public Transition transition
		{
			get { return m_transition; }
			set { m_transition = value; }
		}

		public ColorBlock colors
		{
			get { return m_colors; }
			set { m_colors = value; }
		}

		public Graphic targetGraphic
		{
			get { return m_targetGraphic; }
			set { m_targetGraphic = value; }
		}

		public bool interactable
		{
			get { return m_interactable; }
			set { m_interactable = value; }
		}

		// As in Unity, a selectable without a target graphic takes the one on its own object.
		protected override void Awake()
		{
			if (m_targetGraphic == null)
			{
				m_targetGraphic = GetComponent<Graphic>();
			}
		}

		/// <summary>
		/// Empty in this stub: Unity's Selectable, on a press while interactable, selects its
		/// object and, with the ColorTint transition, tints targetGraphic with colors.pressedColor,
		/// whereas here neither state nor colour changes.
		/// </summary>
		public virtual void OnPointerDown(PointerEventData eventData)
		{
		}

		public virtual void OnPointerUp(PointerEventData eventData)
		{
		}

		public virtual void OnPointerEnter(PointerEventData eventData)
		{
		}

		public virtual void OnPointerExit(PointerEventData eventData)
		{
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		private readonly ButtonClickedEvent m_onClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick
		{
			get { return m_onClick; }
		}
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		public ToggleEvent onValueChanged = new ToggleEvent();

		private bool m_isOn;
		private ToggleGroup m_group;

		public ToggleGroup group
		{
			get { return m_group; }
			set
			{
				if (m_group != null)
				{
					m_group.UnregisterToggle(this);
				}

				m_group = value;
				if (m_group != null)
				{
					m_group.RegisterToggle(this);
					if (m_isOn)
					{
						m_group.NotifyToggleOn(this);
					}
				}
			}
		}

		/// <summary>Setting a new value raises onValueChanged; turning on turns the rest of the group off.</summary>
		public bool isOn
		{
			get { return m_isOn; }
			set
			{
				if (m_isOn == value)
				{
					return;
				}

				m_isOn = value;
				// Turning off always succeeds here, so a group can be left with no toggle on;
				// Unity keeps the last toggle of a group on unless the group's allowSwitchOff is
				// set.
				if (m_isOn && m_group != null)
				{
					m_group.NotifyToggleOn(this);
				}

				onValueChanged.Invoke(m_isOn);
			}
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		private readonly List<Toggle> m_toggles = new List<Toggle>();

		public void RegisterToggle(Toggle toggle)
		{
			if (!m_toggles.Contains(toggle))
			{
				m_toggles.Add(toggle);
			}
		}

		public void UnregisterToggle(Toggle toggle)
		{
			m_toggles.Remove(toggle);
		}

		public void NotifyToggleOn(Toggle toggle)
		{
			foreach (Toggle other in m_toggles.ToArray())
			{
				if (other != toggle && other != null)
				{
					other.isOn = false;
				}
			}
		}
	}

	public class InputField : Selectable
	{
		public class OnChangeEvent : UnityEvent<string>
		{
		}

		private readonly OnChangeEvent m_onValueChanged = new OnChangeEvent();
		private string m_text = string.Empty;

		/// <summary>Setting a different text raises onValueChanged, as typing does.</summary>
		public string text
		{
			get { return m_text; }
			set
			{
				value = value ?? string.Empty;
				if (m_text == value)
				{
					return;
				}

				m_text = value;
				m_onValueChanged.Invoke(m_text);
			}
		}

		public OnChangeEvent onValueChanged
		{
			get { return m_onValueChanged; }
		}
	}

	public class LayoutElement : UIBehaviour
	{
		private float m_preferredWidth = -1f;
		private float m_preferredHeight = -1f;

		public virtual float preferredWidth
		{
			get { return m_preferredWidth; }
			set { m_preferredWidth = value; }
		}

		public virtual float preferredHeight
		{
			get { return m_preferredHeight; }
			set { m_preferredHeight = value; }
		}
	}
}
