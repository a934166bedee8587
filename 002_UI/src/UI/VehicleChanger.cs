using UnityEngine;
using UnityEngine.UI;

namespace UI
{
	/// <summary>
	/// Shows the selected vehicle in the hangar.
	/// </summary>
	public class VehicleChanger : MonoBehaviour
	{
		public Image m_vehicle;

		public void ShowTank(int vehicleId)
		{
			m_vehicle.sprite = LevelObjects.Factory.Instance.GetVehicleSprite(StaticDb.Instance.vehicle[vehicleId]);
			m_vehicle.gameObject.SetActive(true);
		}

		public void HideTank()
		{
			m_vehicle.gameObject.SetActive(false);
		}
	}
}
