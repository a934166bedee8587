/*
 * Slides a container back and forth by a fixed offset on each button click, tweening its anchored
 * position with DOTween. Clicks during a move are ignored, and the direction flips only when a
 * tween completes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class ButtonEasyMover : MonoBehaviour
    {
        public RectTransform m_container;
        public Button m_button;
        public Vector2 m_deltaMoving;

        public float m_movingTime = 0.77f;
        public Ease m_easing = Ease.Flash;
        public bool m_snapping;

        private bool m_moving;
        private bool m_pushed;

        private void Awake()
        {
            // Drops any listeners set up elsewhere, so this toggle is the button's only click
            // action.
            m_button.onClick.RemoveAllListeners();
            m_button.onClick.AddListener(
                () =>
                {
                    if (m_moving)
                    {
                        return;
                    }

                    m_moving = true;

                    // Moves out when not pushed and back when pushed: with a delta of (0,200) from
                    // y=0, the first click ends at 200 and the next at 0.
                    var result = m_pushed
                        ? m_container.DOAnchorPos(m_container.anchoredPosition - m_deltaMoving, m_movingTime, m_snapping)
                        : m_container.DOAnchorPos(m_container.anchoredPosition + m_deltaMoving, m_movingTime, m_snapping);
                    result.SetEase(m_easing);
                    result.OnComplete(
                        () =>
                        {
                            m_moving = false;
                            m_pushed = !m_pushed;
                        });
                });
        }
    }
}
