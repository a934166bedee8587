namespace UI.Hangar.Arsenal
{
	/// <summary>
	/// Keeps the namespace that VehicleInfoShortView and VehicleLevelGroupInfoView import; nothing in it is used.
	/// </summary>
	internal static class ArsenalNamespace
	{
	}
}
