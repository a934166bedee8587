using System.Globalization;
using StaticData;
using UI;

namespace Utils
{
	public static class TextUtils
	{
		/// <summary>An amount with its thousands apart, e.g. 25000 -> "25 000".</summary>
		public static string MoneyFormat(int value)
		{
			return value.ToString("#,0", CultureInfo.InvariantCulture).Replace(',', ' ');
		}

		public static string VehicleName(int vehicleId, string name)
		{
			return GetEntryText("VEHICLE.NAME_", vehicleId, name);
		}

		public static string EquipmentName(equipment equipment)
		{
			return GetEntryText("VEHICLE.EQUIPMENT_", equipment.id.Value, equipment.name.Value);
		}

		public static string EquipmentDescription(equipment equipment)
		{
			return GetEntryText("VEHICLE.EQUIPMENT_DESCRIPTION_", equipment.id.Value, equipment.description.Value);
		}

		/// <summary>
		/// The text of key keyPrefix + id, or defaultText (the database's own) when there is none.
		/// </summary>
		public static string GetEntryText(string keyPrefix, int id, string defaultText)
		{
			string key = keyPrefix + id;
			string text = LocalizedText.GetText(key);
			return text == key ? defaultText : text;
		}
	}
}
