/*
 * Chooses which of two joysticks is active based on the current hangar vehicle: a vehicle with
 * has_tower above zero gets m_normalJoystick, any other gets m_sauJoystick. The JoystickPanel on
 * the same object is pointed at the active one. The choice is re-resolved on every
 * HangarController.onSelectSlot, and the handler is removed in OnDestroy.
 */
using UnityEngine;

using UI;

namespace Utils.Joystick
{
    public class JoystickResolver : MonoBehaviour
    {
        public Utils.Joystick.Joystick m_normalJoystick;
        public Utils.Joystick.Joystick m_sauJoystick;

        private JoystickPanel m_panel;

        void Start()
        {
            // ResolveTower assigns the joystick through this panel, so a JoystickPanel must be on
            // the same GameObject.
            m_panel = GetComponent<JoystickPanel>();

            HangarController.onSelectSlot += OnChangeVehicle; 
            ResolveTower();
        }

        private void ResolveTower()
        {
            var vehicle = StaticDb.Instance.vehicle[UI.HangarController.CurrentVehicleId];
            var hasTower = vehicle.has_tower.Value > 0;

            m_normalJoystick.gameObject.SetActive(hasTower);
            m_sauJoystick.gameObject.SetActive(!hasTower);

            m_panel.m_joystick = (hasTower) ? m_normalJoystick : m_sauJoystick;
        }

        void OnDestroy()
        {
            HangarController.onSelectSlot -= OnChangeVehicle; 
        }

        private void OnChangeVehicle(int slot)
        {
            ResolveTower();
        }
    }
}
