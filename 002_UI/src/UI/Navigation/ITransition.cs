using UnityEngine;

namespace UI.Navigation
{
	/// <summary>
	/// A panel that shows and hides itself when the navigator opens or leaves it.
	/// </summary>
	public interface ITransition
	{
		/// <summary>
		/// Shows the panel; fading is the panel shown before it, or null.
		/// </summary>
		void FadeIn(INavigator navigator, Transform fading);

		void FadeOut();

		/// <summary>
		/// Called when the panel is opened again while it is already shown.
		/// </summary>
		void FadeInSameView();
	}
}
