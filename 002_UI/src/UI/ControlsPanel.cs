/*
 * Shows this panel only while the stored or newly chosen control id equals its own id; at start,
 * panel 0 is also shown for ids other than 0 or 1.
 */
using Core;
using UnityEngine;

namespace UI
{
    public class ControlsPanel : MonoBehaviour
    {
        public int m_iId; //панельки для контролезов

        private void Start()
        {
			var id = Core.GameSettings.SettingsDataStorage.m_controlId;
            gameObject.SetActive(m_iId == id);

            // Subscribed even while hidden, so a later mode change can show the panel again.
            Core.Game.Instance.OnChangeControlsMode += OnChangeControlsMode;
            if(id != 0 && id != 1)
                if (m_iId == 0)
                    gameObject.SetActive(true); //для дефолт панелей
        }

        private void OnDestroy()
        {
            Core.Game.Instance.OnChangeControlsMode -= OnChangeControlsMode;

        }

        void OnChangeControlsMode(int iId)
        {
            gameObject.SetActive(m_iId == iId);
        }
    }
}
