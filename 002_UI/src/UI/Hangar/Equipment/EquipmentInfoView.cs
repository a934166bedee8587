using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using StaticData;
using MMO.Common.Operations;

namespace UI.Hangar.Equipment
{
    /// <summary>
    /// Компонент информации про оборудование.
    /// </summary>
    public class EquipmentInfoView : MonoBehaviour
    {
		#region Public fields

		/// <summary>
		/// Иконка класса машины.
		/// </summary>
		public Image m_vehicleClass;

		/// <summary>
		/// Название машины.
		/// </summary>
		public Text m_vehicleName;

		/// <summary>
		/// Цвет фона оборудования.
		/// </summary>
		public Image m_equipmentBackgroundColor;

		/// <summary>
		/// Иконка оборудования.
		/// </summary>
		public Image m_equipmentIcon;

		/// <summary>
		/// Название оборудования.
		/// </summary>
		public Text m_equipmentName;

		/// <summary>
		/// Описание оборудования.
		/// </summary>
		public Text m_equipmentDescription;
		
		/// <summary>
		/// Текст состояния оборудования.
		/// </summary>
		public Text m_conditionText;
		
		/// <summary>
		/// Детальный текст состояния оборудования.
		/// </summary>
		public Text m_detailedConditionText;

		/// <summary>
		/// Кнопка перехода на апгрейд.
		/// </summary>
		public Button m_upgradeVehicleButton;

		/// <summary>
		/// Кнопка установки на слот.
		/// </summary>
		public Button m_loadButton;

		/// <summary>
		/// Кнопка убирания со слота.
		/// </summary>
		public Button m_unloadButton;

		#endregion

		#region Private fields
		/// <summary>
		/// Контроллер вкладки оборудования.
		/// </summary>
		private EquipmentController m_controller;

		/// <summary>
		/// Информация про оборудование.
		/// </summary>
		private EquipmentInfo m_equipment;

		/// <summary>
		/// Ссылка на модальное окно.
		/// </summary>
		private ModalWindow m_window;

		#endregion

		#region Methods

		/// <summary>
		/// Отобразить информацию об оборудовании.
		/// </summary>
		/// <param name="controller">Контроллер вкладки оборудования.</param>
		/// <param name="equipment">Информация про оборудование.</param>
		/// <param name="window">Ссылка на модальное окно.</param>
		public void Show(EquipmentController controller, EquipmentInfo equipment, ModalWindow window)
		{
			m_controller = controller;
			m_equipment = equipment;
			m_window = window;

			item vehicleItem;
			// If the vehicle item or its slot list is missing, the fields are set but nothing is
			// drawn and the buttons keep their previous state.
			if (!Reseption.RcClient.Instance.Rc.TryToGetVehicleItem(HangarController.CurrentVehicleId, out vehicleItem))
			{
				return;
			}

			if (!Reseption.RcClient.Instance.Rc.VehicleEquipmentSlots.ContainsKey(vehicleItem.id.Value))
			{
				return;
			}

			int selectedSlot = m_controller.m_slots.SelectedSlot;
			List<int> vehicleEquipmentSlots = Reseption.RcClient.Instance.Rc.VehicleEquipmentSlots[vehicleItem.id.Value];
			// True when the selected slot holds a different item, so Load is offered; when it
			// holds this item, Unload is offered instead.
			bool hasNotSameEquipmentSlot = vehicleEquipmentSlots[selectedSlot] != equipment.EquipmentEntry.id.Value;
			bool canBeEquip = equipment.Avaliable;

			vehicle vehicle = StaticDb.Instance.vehicle[equipment.m_vehicleId];
			m_vehicleClass.sprite = LevelObjects.Factory.Instance.GetVehicleClassSprite(vehicle);
			m_vehicleName.text = Utils.TextUtils.VehicleName(equipment.m_vehicleId, vehicle.name.Value);
			m_equipmentBackgroundColor.color = LevelObjects.Factory.Instance.GetEquipmentBackgroundColor(equipment.m_type);
			m_equipmentIcon.sprite = LevelObjects.Factory.Instance.GetEquipmentSprite(equipment.EquipmentEntry);
			m_equipmentName.text = Utils.TextUtils.EquipmentName(equipment.EquipmentEntry);
			// The description is filled only when the item is available; otherwise the unmet
			// condition is formatted from the upgrade type's enum name and the required value. The
			// text not chosen keeps whatever it held before but is hidden below.
			if (canBeEquip)
			{
				m_equipmentDescription.text = Utils.TextUtils.EquipmentDescription(equipment.EquipmentEntry);
			}
			else
			{
				m_detailedConditionText.text = string.Format(
					LocalizedText.GetText("EQUIPMENT.DETAILED_CONDITION"), 
					LocalizedText.GetText("EQUIPMENT.CONDITION." + Enum.GetName(typeof(EUpgradeType), equipment.ConditionUpgradeType)), 
					equipment.ConditionUpgradeValue);
			}

			// Exactly one of Load and Unload is shown for an available item; neither is shown for
			// an unavailable one, which offers the upgrade button instead.
			m_equipmentDescription.gameObject.SetActive(canBeEquip);
			m_conditionText.gameObject.SetActive(!canBeEquip);
			m_detailedConditionText.gameObject.SetActive(!canBeEquip);
			m_upgradeVehicleButton.gameObject.SetActive(!canBeEquip);
			m_loadButton.gameObject.SetActive(canBeEquip && hasNotSameEquipmentSlot);
			m_unloadButton.gameObject.SetActive(canBeEquip && !hasNotSameEquipmentSlot);
		}

		/// <summary>
		/// Установить на выбранный слот.
		/// </summary>
		public void Load()
		{
			// The second argument selects fitting (true) or removing (false) in the currently
			// selected slot.
			m_controller.m_slots.ChangeSlot(m_equipment.EquipmentEntry.id.Value, true);

			m_window.Close();
		}

		/// <summary>
		/// Снять с выбранного слота.
		/// </summary>
		public void Unload()
		{
			m_controller.m_slots.ChangeSlot(m_equipment.EquipmentEntry.id.Value, false);

			m_window.Close();
		}

		/// <summary>
		/// Показать улучение оборудования на этом слоте.
		/// </summary>
		public void ShowUpdage()
		{
			// The upgrade type is stored before navigation so the upgrade screen can open on the
			// condition that blocked this item.
			GlobalDataStorageManager.Instance.SetData("CurrentUpgradeType", m_equipment.ConditionUpgradeType);

			HangarController hangarController = UIManager.Instance().Canvas.GetComponent<HangarController>();
			hangarController.m_navigationController.OnUpgradeButton();

			m_window.Close();
		}
        #endregion
    }
}
