using System;
using UnityEngine;

namespace UI.Hangar.Equipment
{
	/// <summary>
	/// Colour shown for a kind of equipment (set in the inspector).
	/// </summary>
	[Serializable]
	public class EquipmentColor
	{
		public EquipmentType m_type;
		public Color m_color;
	}
}
