using System;
using Sql2Cs;

// Rows of the static data tables, one class per table named like it, one field per column.
namespace StaticData
{
	[Serializable]
	public class ads_chain
	{
		public Variant<int> id;
		public Variant<int> coins_reward;
		public Variant<int> money_reward;
	}

	[Serializable]
	public class levelup
	{
		public Variant<int> id;
		public Variant<string> name;
		public Variant<int> xp;
	}

	[Serializable]
	public class vehicle
	{
		public Variant<int> id;
		public Variant<string> name;
		public Variant<int> level;
		public Variant<int> has_tower;
		public Variant<int> gold_price;
		public Variant<int> money_price;
	}

	[Serializable]
	public class set_type
	{
		public Variant<int> id;
		public Variant<string> name;
	}

	[Serializable]
	public class starter_pack
	{
		public Variant<int> id;
		public Variant<string> name;
		public Variant<string> inapp_id;
		public Variant<int> avaliable;
	}

	[Serializable]
	public class starter_pack_entry
	{
		public Variant<int> id;
		public Variant<int> starter_pack_id;
		public Variant<string> entry_type;
		public Variant<int> external_id;
		public Variant<int> count;
	}

	[Serializable]
	public class goods
	{
		public Variant<int> id;
		public Variant<string> image_icon;
	}

	/// <summary>
	/// A bullet definition; bullet_type_id 1 is a shot, 2 a mine. Seconds and units per second.
	/// </summary>
	[Serializable]
	public class bullet
	{
		public Variant<int> id;
		public Variant<int> bullet_type_id;
		public Variant<float> life_time;
		public Variant<float> speed;
	}

	/// <summary>
	/// An equipment definition of a vehicle: its type (UI.Hangar.Equipment.EquipmentType), the
	/// count it gives, and the upgrade (MMO.Common.Operations.EUpgradeType) and level it needs.
	/// </summary>
	[Serializable]
	public class equipment
	{
		public Variant<int> id;
		public Variant<string> name;
		public Variant<string> description;
		public Variant<int> vehicle_id;
		public Variant<int> equipment_type;
		public Variant<int> count;
		public Variant<int> upgrade_type;
		public Variant<int> upgrade_value;
	}

	/// <summary>
	/// An item the player owns (a row of the account, not of StaticDb): a vehicle has vehicle_id,
	/// other items hold NULL there.
	/// </summary>
	[Serializable]
	public class item
	{
		public Variant<int> id;
		public Variant<int> vehicle_id;
		public Variant<int> equipment_set_id;
	}
}
