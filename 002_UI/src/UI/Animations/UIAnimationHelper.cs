/*
 * Swaps a container's contents behind a fade: it fades the CanvasGroup out, calls ClearContainer
 * on its transform, runs the filling action and fades back in.
 */
using DG.Tweening;
using UI.Extensions;
using UnityEngine;
using UnityEngine.Events;

namespace UI.Animations
{
	public static class UIAnimationHelper
	{
		public static void SmoothChangeContainerContent(CanvasGroup container, float animationTime, Ease easeType, UnityAction fillingAction)
		{
			container.DOFade(0, animationTime).SetEase(easeType).OnComplete(() => {

				container.transform.ClearContainer();
				fillingAction();

				container.DOFade(1, animationTime).SetEase(easeType);
			});
		}

		/// <summary>
		/// boundsAlpha.x is the faded-out alpha and boundsAlpha.y the final alpha. The fade-in
		/// waits Time.smoothDeltaTime seconds, read when the fade-out completes.
		/// </summary>
		public static void SmoothChangeContainerContent(CanvasGroup container, float animationTime, Ease easeType, Vector2 boundsAlpha, UnityAction fillingAction)
		{
			container.DOFade(boundsAlpha.x, animationTime).SetEase(easeType).OnComplete(() => {

				container.transform.ClearContainer();
				fillingAction();

				container.DOFade(boundsAlpha.y, animationTime).SetEase(easeType).SetDelay(Time.smoothDeltaTime);
			});
		}
	}
}
