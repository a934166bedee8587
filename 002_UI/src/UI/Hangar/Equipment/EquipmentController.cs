/*
 * Builds the equipment tab for the vehicle in HangarController.CurrentVehicleId: the name and
 * class header, one view per equipment entry, and the slot row. It rebuilds on enable, when the
 * hangar slot selection changes and when the server reports an item upgrade. Equipment data is
 * cached per vehicle in a static dictionary that other components also read through GetEquipment.
 * Clicking an equipment view runs a slot-type check and a duplicate check before the info dialog
 * opens. FadeIn moves the shared footer into this panel and FadeOut returns it to its first
 * parent.
 */
using Reseption;
using StaticData;
using System;
using System.Collections.Generic;
using UI.Extensions;
using UI.Hangar.Shop;
using UI.Navigation;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI.Hangar.Equipment
{
	/// <summary>
	/// Контроллер вкладки оборудования.
	/// </summary>
	public class EquipmentController : MonoBehaviour, ITransition
	{
		#region Public fields

		/// <summary>
		/// Текст названия машины.
		/// </summary>
		public Text m_currentVehicleName;

		/// <summary>
		/// Иконка класса машины.
		/// </summary>
		public Image m_currentVehicleClass;

		/// <summary>
		/// Контейнер оборудования.
		/// </summary>
		public Transform m_equipmentContainer;

		/// <summary>
		/// Префаб представления оборудования.
		/// </summary>
		public EquipmentView m_equipmentViewPrefab;

		/// <summary>
		/// Префаб информации об оборудовании.
		/// </summary>
		public EquipmentInfoView m_equipmentInfoViewPrefab;

		/// <summary>
		/// Слоты.
		/// </summary>
		public EquipmentSlotsView m_slots;

		public Transform m_footer;

		public Transform m_footerContainer;

		#endregion

		#region Private fields

		/// <summary>
		/// Информация про оборудование, полученное от сервера.
		/// </summary>
		private static readonly Dictionary<int, EquipmentInfoRoot> s_equipmentInfos = new Dictionary<int, EquipmentInfoRoot>();

		private Transform m_footerParent;

		#endregion

		#region Properties

		/// <summary>
		/// Навигатор через слои интерфейса.
		/// </summary>
		public INavigator Navigator { get; private set; }

		#endregion

		#region Methods

		/// <summary>
		/// Получает текущее оборудование.
		/// </summary>
		/// <returns></returns>
		public static EquipmentInfoRoot GetEquipment(int vehicleId)
		{
			// A negative id returns null, so callers must check for it. Any other id gets an
			// EquipmentInfoRoot created on first request. Because the dictionary is static, that
			// root is kept for all later calls and shared by every instance.
			if (vehicleId < 0)
			{
				return null;
			}

			if (!s_equipmentInfos.ContainsKey(vehicleId))
			{
				s_equipmentInfos.Add(vehicleId, new EquipmentInfoRoot(vehicleId));
			}

			return s_equipmentInfos[vehicleId];
		}

		/// <summary>
		/// The tab is refreshed before it subscribes, so it is filled even if no event arrives.
		/// OnDisable removes the same two handlers, so a hidden tab does not rebuild.
		/// </summary>
		private void OnEnable()
		{
			ChooseEquipment(HangarController.CurrentVehicleId);
			HangarController.onSelectSlot += OnChangeSlot;
			RcClient.Instance.Rc.OnChangeItemUpgrade += OnChangeItemUpgrade;
		}

		private void OnDisable()
		{
			HangarController.onSelectSlot -= OnChangeSlot;
			RcClient.Instance.Rc.OnChangeItemUpgrade -= OnChangeItemUpgrade;
		}

		/// <summary>
		/// This handler and the upgrade handler both ignore their argument and rebuild for the
		/// current vehicle id.
		/// </summary>
		private void OnChangeSlot(int slot)
		{
			ChooseEquipment(HangarController.CurrentVehicleId);
		}

		private void OnChangeItemUpgrade(MMO.Common.NetData.Rc2Cl_ChangeItemUpgrade data)
		{
			ChooseEquipment(HangarController.CurrentVehicleId);
		}

		private void ChooseEquipment(int vehicleId)
		{
			vehicle vehicle = StaticDb.Instance.vehicle[vehicleId];
			m_currentVehicleName.text = Utils.TextUtils.VehicleName(vehicleId, vehicle.name.Value);
			m_currentVehicleClass.sprite = LevelObjects.Factory.Instance.GetVehicleClassSprite(vehicle);

			// The container is cleared first so that views from the previously shown vehicle do
			// not stay next to the new ones.
			m_equipmentContainer.ClearContainer();

			EquipmentInfoRoot equipmentInfo = GetEquipment(vehicleId);
			m_equipmentContainer.FillContainer(equipmentInfo.m_equipments, m_equipmentViewPrefab, (data, view, index) =>
			{
				view.SetData(data);
				view.SetShowAction(TryToOpenEquipmentInfo);
			});

			item vehicleItem;
			// The slots are refilled only when the client has an item for this vehicle. Otherwise
			// m_slots keeps whatever it showed before.
			if (RcClient.Instance.Rc.TryToGetVehicleItem(vehicleId, out vehicleItem))
			{
				m_slots.FillSlots(vehicleItem);
			}
		}

		private void TryToOpenEquipmentInfo(EquipmentInfo equipment)
		{
			// An item whose type differs from the selected slot's type shows a short timed message
			// and opens nothing.
			EquipmentSlotView currentSlot = m_slots.CurrentSlotView;

			//a) на выбранный слот нельзя поставить данное оборудование (у слота другой тип, чем у оборудования)
			if (currentSlot.EquipmentType != equipment.m_type)
			{
				UIManager.Instance().ShowTextDialog(LocalizedText.GetText("EQUIPMENT.WRONG_SLOT_TYPE"), 3.0f);
				return;
			}

			item vehicleItem;
			if (!RcClient.Instance.Rc.TryToGetVehicleItem(HangarController.CurrentVehicleId, out vehicleItem))
			{
				return;
			}

			if (!RcClient.Instance.Rc.VehicleEquipmentSlots.ContainsKey(vehicleItem.id.Value))
			{
				return;
			}

			int selectedSlot = m_slots.SelectedSlot;
			List<int> vehicleEquipmentSlots = RcClient.Instance.Rc.VehicleEquipmentSlots[vehicleItem.id.Value];

			bool hasSameEquipmentSlot = false;
			// This is a linear scan for the equipment's id among the ids installed on the vehicle.
			foreach (int vehicleEquipment in vehicleEquipmentSlots)
			{
				if (equipment.EquipmentEntry.id.Value == vehicleEquipment)
				{
					hasSameEquipmentSlot = true;
					break;
				}
			}

			//b) машина уже оборудована таким же оборудованием (нельзя устанавливать 2 раза одинаковое оборудование)
			if (hasSameEquipmentSlot)
			{
				// Equipment that is already installed opens only from the slot that holds it, so
				// it can be unloaded there. For example, with slots [12, 0, 0] and id 12,
				// selecting slot 1 returns silently, while selecting slot 0 opens the dialog.
				if (vehicleEquipmentSlots[selectedSlot] != equipment.EquipmentEntry.id.Value)
				{
					return;
				}
			}

			UIManager.Instance().ShowDialog(m_equipmentInfoViewPrefab, (view, window) =>
			{
				view.Show(this, equipment, window);
				window.SetAreaClosable();
			});
		}
		#endregion

		public void ToNextVehicle()
		{
			HangarController.SelectedSlot = DeterminateSlot(+1);
		}

		public void ToPreviousVehicle()
		{
			HangarController.SelectedSlot = DeterminateSlot(-1);
		}

		/// <summary>
		/// The search steps from the current index in the given direction and wraps at both ends.
		/// It returns the first slot whose value is positive. For example, with VehicleSlots [5, 0,
		/// 7], going +1 from index 2 wraps to 0 and returns it; going -1 from 0 wraps to 2 and
		/// returns 2.
		/// </summary>
		private int DeterminateSlot(int direction)
		{
			int index = HangarController.SelectedSlot;
			while (true)
			{
				index += direction;
				if (index < 0)
				{
					index = RcClient.Instance.Rc.VehicleSlots.Count - 1;
				}

				if (index >= RcClient.Instance.Rc.VehicleSlots.Count)
				{
					index = 0;
				}

				if (RcClient.Instance.Rc.VehicleSlots[index] > 0)
				{
					return index;
				}
			}
		}

		public void FadeInSameView()
		{

		}

		#region ITransition implementation

		/// <summary>
		/// Переход из прошлого состояния.
		/// </summary>
		/// <param name="navigator">Навигатор взаимодействия с панелями интерфейса.</param>
		/// <param name="previousPanel">Прошлая панель.</param>
		public void FadeIn(INavigator navigator, Transform previousPanel)
		{
			NavigationHelper.FadeIn(gameObject.transform, previousPanel);
			navigator.SetupBackNavigation(LocalizedText.GetText("SHOP.CATEGORY.STORAGE").ToUpper(), "warehouse");

			// The parent is recorded only once, so a later FadeIn, made while the footer already
			// sits in m_footerContainer, does not overwrite it.
			if (m_footerParent == null)
			{
				m_footerParent = m_footer.parent;
			}

			m_footer.SetParent(m_footerContainer);
			m_footer.SetAsFirstSibling();
		}

		/// <summary>
		/// Переход в другое состояние.
		/// </summary>
		public void FadeOut()
		{
			NavigationHelper.FadeOut(gameObject.transform);

			// If FadeIn never ran, no parent is known and the footer is left where it is.
			if (m_footerParent != null)
			{
				m_footer.SetParent(m_footerParent);
			}
		}

		#endregion
	}
}
