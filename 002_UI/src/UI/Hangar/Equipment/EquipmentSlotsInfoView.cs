/*
 * Shows a small row of the current vehicle's equipment slots: backgrounds tinted by slot type,
 * plus an icon and a count for each filled slot. Hangar selection and server slot-change events
 * all lead to UpdateView. UpdateView resets the row, then starts a coroutine that polls for the
 * slot list before filling icons. The three arrays share one slot index.
 */
using Reseption;
using System.Collections.Generic;
using UI.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Hangar.Equipment
{
    public class EquipmentSlotsInfoView : MonoBehaviour
	{
		#region Public fields

		/// <summary>
		/// Задники слотов.
		/// </summary>
		public Image[] m_backgroundsSlots;

		/// <summary>
		/// Иконки слотов.
		/// </summary>
		public Image[] m_iconsSlots;

		/// <summary>
		/// Количество оборудования.
		/// </summary>
		public Text[] m_countsSlots;

		#endregion

		#region Methods

		/// <summary>
		/// If the root is null, the method returns before subscribing, so the row then never
		/// updates.
		/// </summary>
		private void Awake()
		{
			EquipmentInfoRoot equipment = EquipmentController.GetEquipment(HangarController.CurrentVehicleId);
			if (equipment == null)
			{
				return;
			}

			for (int i = 0; i < m_backgroundsSlots.Length; i++)
			{
				m_backgroundsSlots[i].color = LevelObjects.Factory.Instance.GetEquipmentBackgroundColor(equipment.GetSlotType(i));
			}

			HangarController.onSelectSlot += OnChangeSlot;
			RcClient.Instance.Rc.OnEquipmentSlotChanged += OnChangeSlot;
			RcClient.Instance.Rc.OnSlotChanged += OnChangeSlot;

			UpdateView();
		}

		private void OnDestroy()
		{
			HangarController.onSelectSlot -= OnChangeSlot;
			RcClient.Instance.Rc.OnEquipmentSlotChanged -= OnChangeSlot;
			RcClient.Instance.Rc.OnSlotChanged -= OnChangeSlot;
		}
		private void OnChangeSlot(int slot)
		{
			UpdateView();
		}

		/// <summary>
		/// A parameterless overload exists because the server slot events pass no slot number.
		/// </summary>
		private void OnChangeSlot()
		{
			UpdateView();
		}

		private void UpdateView()
		{
			EquipmentInfoRoot equipment = EquipmentController.GetEquipment(HangarController.CurrentVehicleId);
			if (equipment == null)
			{
				return;
			}

			for (int i = 0; i < m_backgroundsSlots.Length; i++)
			{
				m_backgroundsSlots[i].color = LevelObjects.Factory.Instance.GetEquipmentBackgroundColor(equipment.GetSlotType(i));
				// The alpha is set after the colour because assigning the colour replaces its
				// alpha.
				m_backgroundsSlots[i].SetAlpha(0.7f);
			}

			foreach (Image image in m_iconsSlots)
			{
				image.gameObject.SetActive(false);
			}

			foreach (Text text in m_countsSlots)
			{
				text.gameObject.SetActive(false);
			}

			// Each update stops the earlier wait, so only the current vehicle's slots are shown.
			StopAllCoroutines();
			StartCoroutine(WaitForSlots());
		}

		private System.Collections.IEnumerator WaitForSlots()
		{
			EquipmentInfoRoot equipment = EquipmentController.GetEquipment(HangarController.CurrentVehicleId);
			List<int> slots = RcClient.Instance.Rc.GetVehicleSlots(HangarController.CurrentVehicleId);
			// The slot list is requested again every frame for about five seconds of deltaTime. If
			// it is still null after that, the icons stay hidden.
			float waitTime = 5.0f;
			while (slots == null)
			{
				slots = RcClient.Instance.Rc.GetVehicleSlots(HangarController.CurrentVehicleId);
				yield return null;

				if (waitTime <= 0f)
				{
					break;
				}

				waitTime -= Time.deltaTime;
			}

			if (slots == null)
			{
				yield break;
			}

			for (int i = 0; i < slots.Count; i++)
			{
				// Slot values of zero or below mean an empty slot. The icon and count arrays need
				// at least slots.Count entries.
				if (slots[i] <= 0)
				{
					continue;
				}

				m_iconsSlots[i].gameObject.SetActive(true);
				m_countsSlots[i].gameObject.SetActive(true);

				m_iconsSlots[i].sprite = LevelObjects.Factory.Instance.GetEquipmentSprite(slots[i]);
				m_countsSlots[i].text = equipment.FindEquipment(slots[i]).m_baseCount.ToString();
			}
		}
        #endregion
    }
}
