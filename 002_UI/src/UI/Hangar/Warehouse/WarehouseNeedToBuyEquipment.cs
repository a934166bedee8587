using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI.Hangar.Warehouse
{
	/// <summary>
	/// Dialog that asks to buy equipment; its button closes the window, then runs the buy action.
	/// </summary>
	public class WarehouseNeedToBuyEquipment : MonoBehaviour
	{
		public Text m_totalEquipment;
		public Button m_buyButton;

		public void SetView(int totalEquipment, UnityAction onBuy, ModalWindow window)
		{
			m_totalEquipment.text = totalEquipment.ToString();
			m_buyButton.onClick.RemoveAllListeners();
			m_buyButton.onClick.AddListener(() =>
			{
				window.Close();
				onBuy();
			});
		}
	}
}
