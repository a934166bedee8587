using MMO.Common.Operations;
using Reseption;
using StaticData;

namespace UI.Hangar.Equipment
{
	/// <summary>
	/// One piece of equipment of a vehicle: its definition, kind, count and the upgrade level the
	/// vehicle needs before it can carry it.
	/// </summary>
	public class EquipmentInfo
	{
		public EquipmentType m_type;
		public int m_baseCount;
		public int m_vehicleId;

		public equipment EquipmentEntry { get; internal set; }

		public EUpgradeType ConditionUpgradeType { get; internal set; }

		public int ConditionUpgradeValue { get; internal set; }

		/// <summary>
		/// Whether the vehicle may carry it now: its upgrade of the condition's type has reached
		/// the condition's level.
		/// </summary>
		public bool Avaliable
		{
			get { return RcClient.Instance.Rc.UpgradeManager.GetLevel(m_vehicleId, ConditionUpgradeType) >= ConditionUpgradeValue; }
		}
	}
}
