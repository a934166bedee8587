using System.Collections.Generic;
using MMO.Common.Operations;
using StaticData;

namespace UI.Hangar.Equipment
{
	/// <summary>
	/// A vehicle's equipment (StaticDb's equipment rows of the vehicle, in table order) and the kinds
	/// of its equipment slots.
	/// </summary>
	public class EquipmentInfoRoot
	{
		public List<EquipmentInfo> m_equipments = new List<EquipmentInfo>();

		/// <summary>
		/// The distinct kinds of the vehicle's equipment in order; the slots take them in turn.
		/// </summary>
		private readonly List<EquipmentType> m_slotTypes = new List<EquipmentType>();

		public EquipmentInfoRoot(int vehicleId)
		{
			foreach (equipment row in StaticDb.Instance.equipment.Values)
			{
				if (row.vehicle_id.Value != vehicleId)
				{
					continue;
				}

				EquipmentInfo info = new EquipmentInfo();
				info.EquipmentEntry = row;
				info.m_type = (EquipmentType)row.equipment_type.Value;
				info.m_baseCount = row.count.Value;
				info.m_vehicleId = vehicleId;
				info.ConditionUpgradeType = (EUpgradeType)row.upgrade_type.Value;
				info.ConditionUpgradeValue = row.upgrade_value.Value;
				m_equipments.Add(info);

				if (!m_slotTypes.Contains(info.m_type))
				{
					m_slotTypes.Add(info.m_type);
				}
			}
		}

		/// <summary>
		/// E.g. kinds Attack, Defence, Support give slots Attack, Defence, Support, Attack; a vehicle
		/// without equipment has slots of kind None.
		/// </summary>
		public EquipmentType GetSlotType(int slotIndex)
		{
			return m_slotTypes.Count == 0 ? EquipmentType.None : m_slotTypes[slotIndex % m_slotTypes.Count];
		}

		/// <summary>
		/// The entry with this equipment id, or null (an empty slot holds no id).
		/// </summary>
		public EquipmentInfo FindEquipment(int equipmentId)
		{
			return m_equipments.Find(info => info.EquipmentEntry.id.Value == equipmentId);
		}
	}
}
