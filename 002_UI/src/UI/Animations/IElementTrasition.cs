namespace UI.Animations
{
	/// <summary>
	/// An element that shows and hides itself with an animation.
	/// </summary>
	public interface IElementTrasition
	{
		void FadeIn();

		void FadeOut();
	}
}
