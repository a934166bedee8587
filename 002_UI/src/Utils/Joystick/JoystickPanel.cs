/*
 * A Button area behind a Joystick with two roles. In edit mode, toggled by SwitchEditMode, a press
 * moves the joystick to that point and saves its local position to PlayerPrefs under m_strName,
 * and Start restores it. Outside edit mode with m_bTapControll set, it acts as a tap surface:
 * while it is held, Update writes the pointer's screen position with z 1 into the shared Joystick
 * table under m_strName, and w is always -1.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Utils.Joystick
{
    public class JoystickPanel : Button 
    {
		public Joystick m_joystick;
		public string m_strName;
        public bool m_bTapControll;

        private bool m_bEdit;
        public void SwitchEditMode() { m_bEdit = !m_bEdit; }

        private Vector2 m_value;
        private int m_iPointerId;
        private bool m_bDown;

        public override void OnPointerDown(PointerEventData eventData)
        {
            if (m_bEdit == false)
            {
                if (m_bTapControll == true)
                {
                    m_value = eventData.position;
                    m_iPointerId = eventData.pointerId;
                    m_bDown = true;
                }
                return;
            }

            // The joystick is not moved while it is being held.
            if (m_joystick.IsUsing == false)
            {
                m_joystick.transform.position = new Vector3(eventData.position.x, eventData.position.y, 0);

                PlayerPrefs.SetFloat("Joystick1." + m_strName + ".x", m_joystick.transform.localPosition.x);
                PlayerPrefs.SetFloat("Joystick1." + m_strName + ".y", m_joystick.transform.localPosition.y);
                PlayerPrefs.Save();
            }
        }

        public override void OnPointerEnter(PointerEventData eventData)
        {
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            m_bDown = false;
        }

        protected override void Start()
        {
            base.Start();
            Vector2 savedPosition;
            // When nothing has been saved, the current position is used as the default.
            savedPosition.x = PlayerPrefs.GetFloat("Joystick1." + m_strName + ".x", m_joystick.transform.localPosition.x);
            savedPosition.y = PlayerPrefs.GetFloat("Joystick1." + m_strName + ".y", m_joystick.transform.localPosition.y);
            m_joystick.transform.localPosition = savedPosition;
        }

        public void Update()
        {
            if (m_bTapControll == false) { return; }

            Vector4 vVal = Joystick.GetValue(m_strName);
            if (m_bDown == true)
            {
                // x and y become raw screen coordinates, not a normalized direction. After
                // release, the last stored x and y are kept.
                if (m_iPointerId == -1) { vVal = Input.mousePosition; }
                else { foreach (Touch touch in Input.touches) { if (touch.fingerId == m_iPointerId) { vVal = touch.position; } } }
                vVal.z = 1;
            }
            else
            {
                vVal.z = 0;
            }
            vVal.w = -1;
            Joystick.SetValue(m_strName, vVal);
        }
    }
}
