namespace UI.Navigation
{
	/// <summary>
	/// Sets the hangar's back button for a panel.
	/// </summary>
	public interface INavigator
	{
		void SetupBackNavigation(string backButtonName, string panelName);
	}
}
