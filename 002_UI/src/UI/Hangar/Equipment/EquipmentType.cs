namespace UI.Hangar.Equipment
{
	/// <summary>
	/// Kind of equipment; a slot takes only equipment of its own kind.
	/// </summary>
	public enum EquipmentType
	{
		None,
		Attack,
		Defence,
		Support,
	}
}
