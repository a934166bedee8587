using UI.Animations;
using UnityEngine;

namespace UI.Hangar.Shop
{
	/// <summary>
	/// Shows and hides hangar panels, through their fade animation when they have one.
	/// </summary>
	public static class NavigationHelper
	{
		/// <summary>
		/// Shows the panel; the previous panel has already been faded out by the navigator.
		/// </summary>
		public static void FadeIn(Transform panel, Transform previousPanel)
		{
			IElementTrasition transition = panel.GetComponent<IElementTrasition>();
			if (transition != null)
			{
				transition.FadeIn();
			}
			else
			{
				panel.gameObject.SetActive(true);
			}
		}

		public static void FadeOut(Transform panel)
		{
			IElementTrasition transition = panel.GetComponent<IElementTrasition>();
			if (transition != null)
			{
				transition.FadeOut();
			}
			else
			{
				panel.gameObject.SetActive(false);
			}
		}
	}
}
