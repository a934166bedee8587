/*
 * Shows which of two control schemes is selected by fading each scheme's images, and stores the
 * choice in the game settings. Control id 0 means the first scheme, and any other id means the
 * second.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI
{
    public class ControlSelector : MonoBehaviour
    {
        public ToggleContainer m_firstMethod;
        public ToggleContainer m_secondMethod;

        public float m_animationTime = 0.33f;

        public void OnSelect(int iId)
        {
            // The settings callback changes the control id and returns the updated data to be
            // saved.
            Core.GameSettings.SaveSetting(data =>
            {
                data.m_controlId = (byte)iId;
                return data;
            });

            UpdateControls();
        }

        /// <summary>
        /// Sets the alphas at once with no tween, so the panel opens already showing the stored
        /// choice.
        /// </summary>
        void OnEnable()
        {
            var id = Core.GameSettings.SettingsDataStorage.m_controlId;
            bool first = id == 0;

            m_firstMethod.Toggle<Image>(first,
                img =>
                {
                    var color = img.color;
                    color.a = first ? 1 : 0;
                    img.color = color;
                });
            m_secondMethod.Toggle<Image>(!first,
               img =>
               {
                   var color = img.color;
                   color.a = first ? 0.0f : 1.0f;
                   img.color = color;
               });
        }

        private void UpdateControls()
        {
            var id = Core.GameSettings.SettingsDataStorage.m_controlId;
            bool first = id == 0;

            m_firstMethod.Toggle<Image>(first,
                img => img.DOFade(first ? 1 : 0, m_animationTime).SetEase(Ease.InCubic));
            m_secondMethod.Toggle<Image>(!first,
                img =>  img.DOFade(first ? 0.0f : 1.0f, m_animationTime).SetEase(Ease.InCubic));

            // Listeners such as ControlsPanel are told the new id, but only when at least one is
            // subscribed.
            if (Core.Game.Instance.OnChangeControlsMode != null)
            {
                Core.Game.Instance.OnChangeControlsMode(id);
            }
        }
    }
}
