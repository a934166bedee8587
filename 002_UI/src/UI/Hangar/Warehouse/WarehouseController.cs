using System.Collections.Generic;
using MMO.Client.Unity.Reseption;
using Reseption;
using UI.Hangar.Equipment;
using UnityEngine;

namespace UI.Hangar.Warehouse
{
	/// <summary>
	/// Warehouse panel of the hangar: the player's stored equipment (Rc.Equipments, count by
	/// equipment id).
	/// </summary>
	public class WarehouseController : MonoBehaviour
	{
		/// <summary>
		/// The equipment fitted in the current vehicle's slots of which the warehouse holds none,
		/// i.e. what the player needs to buy.
		/// </summary>
		public static List<EquipmentInfo> GetCustomFilteredEquipment()
		{
			Rc rc = RcClient.Instance.Rc;
			int vehicleId = HangarController.CurrentVehicleId;
			List<int> slots = rc.GetVehicleSlots(vehicleId);
			EquipmentInfoRoot root = EquipmentController.GetEquipment(vehicleId);
			if (slots == null || root == null)
			{
				return new List<EquipmentInfo>();
			}

			return root.m_equipments.FindAll(info =>
			{
				int id = info.EquipmentEntry.id.Value;
				int count;
				return slots.Contains(id) && (!rc.Equipments.TryGetValue(id, out count) || count <= 0);
			});
		}

		/// <summary>
		/// How many pieces of equipment the warehouse holds.
		/// </summary>
		public static int TotalEquipment()
		{
			int total = 0;
			foreach (int count in RcClient.Instance.Rc.Equipments.Values)
			{
				total += count;
			}

			return total;
		}
	}
}
