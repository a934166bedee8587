using System;
using UI.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
	/// <summary>
	/// The player's vehicle slots: one card per occupied slot; a click selects that slot.
	/// </summary>
	public class VehicleSlotsView : MonoBehaviour
	{
		public Transform m_container;
		public VehicleInfoShortView m_slotPrefab;

		/// <summary>
		/// Raised after a click selected another slot.
		/// </summary>
		public Action OnChangedSlot;

		public void UpdateSlots()
		{
			m_container.ClearContainer();
			var slots = Reseption.RcClient.Instance.Rc.VehicleSlots;
			for (int i = 0; i < slots.Count; i++)
			{
				int slot = i;
				if (slots[slot] < 0)
				{
					continue;
				}

				m_container.AddToContainer(m_slotPrefab, view =>
				{
					view.SetData(StaticDb.Instance.vehicle[slots[slot]]);
					view.GetComponent<Button>().onClick.AddListener(() =>
					{
						HangarController.SelectedSlot = slot;
						if (OnChangedSlot != null)
						{
							OnChangedSlot();
						}
					});
				});
			}
		}
	}
}
