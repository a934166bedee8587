/*
 * An on-screen stick built on Button that tracks one pointer or touch and moves the stick image
 * with it. Each frame it publishes its reading into a static table keyed by m_name, which other
 * code reads through GetValue. x and y give direction and deflection, z flags a press, and in push
 * mode w is -1. OnPointerDown captures the pointer id, Update follows that pointer, and
 * OnPointerUp or OnPointerExit release it. m_bReturn chooses between a stick that springs back and
 * scales with deflection and one that stays pinned to the rim.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Utils.Joystick
{
    public class Joystick : Button 
    {
        public static Vector4 GetValue(string name)
        {
            Vector4 val;
            // An unknown name reads as zero.
            if (s_Values.TryGetValue(name, out val)) { return val; }
            return Vector4.zero;
        }

        public static void SetValue(string name, Vector4 val)
        {
            // Inserts or overwrites; JoystickPanel writes its tap readings through this.
            if (s_Values.ContainsKey(name)) { s_Values[name] = val; }
            else { s_Values.Add(name, val); }
        }

		public Image m_stick;
		public string m_name;
		public bool m_bReturn;
		/// <summary>
		/// Compared with the pointer's distance divided by m_fSize when m_bZBorder is false (an
		/// inner zone), or with the magnitude of Value when it is true.
		/// </summary>
		public float m_ZThreshold;
		public bool m_bZBorder;
        public bool m_pushing;

        public Vector3 Value { get; private set; }
        
        private int m_iPointerId;
		private bool m_bDown;
		private float m_fSize;
        private bool m_bLookUpPointer;

        private static Dictionary<string, Vector4> s_Values = new Dictionary<string, Vector4>();

        public bool IsUsing { get { return m_bDown; } }

        public override void OnPointerDown(PointerEventData eventData)
        {
            bool bZAxis = false;
            if (m_bZBorder == false)
            {
                // With m_fSize 100 and threshold 0.3, a touch 20 px from the centre gives 0.2,
                // which sets z and leaves the stick where it is.
                if ((transform.position - new Vector3(eventData.position.x, eventData.position.y, 0)).magnitude / m_fSize < m_ZThreshold) { bZAxis = true; }
            }
            m_bDown = true;

            if (bZAxis == false)
            {
                if (m_bReturn == false)
                { m_stick.transform.position = new Vector3(eventData.position.x, eventData.position.y, 0); }
                else
                {
                    m_stick.transform.position = new Vector3(eventData.position.x, eventData.position.y, 0);
                    // On press in return mode the stick snaps to the rim; Update then only clamps
                    // it.
                    m_stick.transform.localPosition = m_stick.transform.localPosition.normalized * m_fSize;
                }
            }

            m_iPointerId = eventData.pointerId;
            m_bLookUpPointer = false;
            // The button tint follows presses only in push mode.
            if (m_pushing) { targetGraphic.color = colors.pressedColor; }
        }

        public override void OnPointerEnter(PointerEventData eventData)
        {
            if (m_bReturn == true) { return; }

            // For non-return sticks, dragging a pointer onto the stick counts as a press.
            OnPointerDown(eventData);
            m_bLookUpPointer = true;
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            // Leaving the rect ends the interaction only in push mode, so a drag stick keeps
            // tracking outside its bounds.
            if (m_iPointerId == eventData.pointerId && m_pushing) OnEndInteract();
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            if (m_iPointerId == eventData.pointerId) { OnEndInteract(); }
        }

		protected override void Start()
		{
            base.Start();
			RectTransform rect = (transform as RectTransform);
			RectTransform stickRect = (m_stick.transform as RectTransform);
			// The radius of travel is half the rect's diagonal minus a quarter of the stick's
			// diagonal. For example, 200x200 and 80x80 give 141.4 - 28.3, about 113.1.
			m_fSize = rect.sizeDelta.magnitude * 0.5f - stickRect.sizeDelta.magnitude * 0.25f;

            // Registers a zero reading so GetValue finds the name before the first Update.
            if (s_Values.ContainsKey(m_name) == false) { s_Values.Add(m_name, Value); }
        }

        private void OnEndInteract()
        {
            m_bDown = false;

            if (m_bReturn == true)
            { m_stick.transform.localPosition = new Vector3(0, 0, 0); }

            m_bLookUpPointer = false;
            if (m_pushing) { targetGraphic.color = colors.normalColor; }
        }

		public void Update()
		{
            if (m_pushing)
            {
                m_stick.transform.localPosition = Vector3.zero;
                // In push mode the stick stays centred and acts as a button: z is 1 while held and
                // w is -1.
                s_Values[m_name] = new Vector4(0, 0, m_bDown ? 1 : 0, -1);
                return;
            }

			if (m_bDown == true) {
                Vector3 v3Pointer = Vector3.zero;
                // Pointer id -1 is the left mouse button. Touches are matched by fingerId, and if
                // none matches the pointer stays at the screen origin.
                if (m_iPointerId == -1)
                { v3Pointer = Input.mousePosition; }
                else
                {
                    foreach (Touch touch in Input.touches)
                    {
                        if (touch.fingerId == m_iPointerId) { v3Pointer = touch.position; }
                    }
                }

				bool bZAxis = false;
				if (m_bZBorder == false)
				{
					if ((transform.position - v3Pointer).magnitude / m_fSize < m_ZThreshold) { bZAxis = true; }
				}
				
				if (bZAxis == false)
				{
					m_stick.transform.position = v3Pointer;
					if (m_bReturn == true)
					{
                        if (m_stick.transform.localPosition.magnitude > m_fSize) { m_stick.transform.localPosition = m_stick.transform.localPosition.normalized * m_fSize; }
						// The stick is clamped to the radius, so the magnitude is 0..1; 50 px out
						// with m_fSize 100 gives 0.5.
						Value = m_stick.transform.localPosition.normalized * (m_stick.transform.localPosition.magnitude / m_fSize);
					}
					else
					{
						m_stick.transform.localPosition = m_stick.transform.localPosition.normalized * m_fSize;
                        // The stick is forced to the rim, so the magnitude of Value is always
                        // m_fSize rather than 1.
                        Value = m_stick.transform.localPosition.normalized * m_fSize;
					}
				}
				
				if (m_bZBorder)
				{
					// With m_bZBorder, z is set by pushing past the threshold; otherwise it is set
					// by pressing inside the inner zone.
					if (Value.magnitude > m_ZThreshold) { Value = new Vector3(Value.x, Value.y, 1); }
					else { Value = new Vector3(Value.x, Value.y, 0); }
				}
				else
				{
					if (bZAxis) { Value = new Vector3(Value.x, Value.y, 1); }
					else { Value = new Vector3(Value.x, Value.y, 0); }
				}

			} else {
				// On release, a return stick reads zero, while a non-return stick keeps its last
				// direction with z cleared.
				if (m_bReturn == true) { Value = Vector3.zero; }
				else { Value = new Vector3(Value.x, Value.y, 0); }
			}

            s_Values[m_name] = Value;
		}
    }
}
