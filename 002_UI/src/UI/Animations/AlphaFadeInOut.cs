/*
 * Fades a CanvasGroup between m_minAlpha and m_maxAlpha with DOTween. It activates the object
 * before fading in and deactivates it once a fade-out completes.
 */
using DG.Tweening;
using UnityEngine;

namespace UI.Animations
{
	[RequireComponent(typeof (CanvasGroup))]
	public class AlphaFadeInOut : MonoBehaviour, IElementTrasition
	{
		private CanvasGroup m_canvasGroup;

		[Range(0f, 1f)]
		public float m_minAlpha = 0;
		[Range(0f, 1f)]
		public float m_maxAlpha = 1f;
		public float m_animationTime = 0.5f;
		public Ease m_easeType = Ease.InOutBack;

		void Awake()
		{
			m_canvasGroup = GetComponent<CanvasGroup>();
		}

		public void FadeIn()
		{
			gameObject.SetActive(true);
			// Killing the running tweens stops an earlier fade-out from deactivating the object
			// after this fade-in has started.
			m_canvasGroup.DOKill();
			m_canvasGroup.alpha = m_minAlpha;
			m_canvasGroup.DOFade(m_maxAlpha, m_animationTime).SetEase(m_easeType);
		}

		public void FadeOut()
		{
			m_canvasGroup.DOKill();
			m_canvasGroup.DOFade(m_minAlpha, m_animationTime).SetEase(m_easeType).OnComplete(() => {
				gameObject.SetActive(false);
			});
		}
	}
}
