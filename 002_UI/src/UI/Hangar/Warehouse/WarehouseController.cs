using System;
using System.Collections.Generic;
using UI.Hangar.Equipment;
using UnityEngine;

namespace UI.Hangar.Warehouse
{
	/// <summary>
	/// Warehouse panel of the hangar: the player's stored equipment.
	/// </summary>
	public class WarehouseController : MonoBehaviour
	{
		/// <summary>
		/// The stored equipment that passes the warehouse's filter.
		/// </summary>
		public static List<EquipmentInfo> GetCustomFilteredEquipment()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// How many pieces of equipment the warehouse holds.
		/// </summary>
		public static int TotalEquipment()
		{
			throw new NotImplementedException();
		}
	}
}
