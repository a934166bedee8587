using UnityEngine;
using UnityEngine.UI;

namespace UI
{
	/// <summary>
	/// A special offer (stock); its button closes the window and opens the hangar's vehicle list.
	/// </summary>
	public class VehicleStockView : MonoBehaviour
	{
		public Text m_description;
		public Button m_showButton;

		public void SetView(int stockId, ModalWindow window, NavigationController navigationController)
		{
			m_description.text = LocalizedText.GetText("STOCK.DESCRIPTION_" + stockId);
			m_showButton.onClick.RemoveAllListeners();
			m_showButton.onClick.AddListener(() =>
			{
				window.Close();
				navigationController.OpenPanel("replacement");
			});
		}
	}
}
