using UnityEngine;

namespace UI.Navigation
{
	/// <summary>
	/// Opens the hangar's panels and sets their header and back button.
	/// </summary>
	public interface INavigator
	{
		void SetPanelHeaderName(GameObject panelObject, string headerName);

		void OpenPanel(string panelName);

		void OpenPanel(GameObject panelObject);

		void SetupBackNavigation(string backButtonName, string panelName);
	}
}
