using UI.Extensions;
using UI.Hangar.Equipment;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace UI
{
	/// <summary>
	/// Компонент слота.
	/// </summary>
    public class EquipmentSlotView : MonoBehaviour
	{
		/// <summary>
		/// Контент покупки слота.
		/// </summary>
		public Transform m_buyContent;

		/// <summary>
		/// Контент отображения оборудования.
		/// </summary>
		public Transform m_equipmentContent;

		/// <summary>
		/// Контент пустого слота.
		/// </summary>
		public Transform m_emptyContent;

		/// <summary>
		/// Контент залоченного слота.
		/// </summary>
		public Transform m_lockedContent;

		/// <summary>
		/// Контент выбранного слота.
		/// </summary>
		public Transform m_selectContent;

		/// <summary>
		/// Кнопка покупки слота.
		/// </summary>
		public Button m_buyButton;

		/// <summary>
		/// Иконка денег для покупки.
		/// </summary>
		public Image m_moneyIcon;

		/// <summary>
		/// Иконка монет для покупки.
		/// </summary>
		public Image m_coinsIcon;

		/// <summary>
		/// Текст цены.
		/// </summary>
		public Text m_priceText;

		/// <summary>
		/// Цвет фона оборудования.
		/// </summary>
		public Image m_equipmentBackgroundColor;

		/// <summary>
		/// Иконка оборудования.
		/// </summary>
		public Image m_equipmentIcon;

		/// <summary>
		/// Текст количества оборудования.
		/// </summary>
		public Text m_equipmentCount;

		/// <summary>
		/// Цвет фона покупки.
		/// </summary>
		public Image m_buyBackgroundColor;

		/// <summary>
		/// Цвет фона пустого слота.
		/// </summary>
		public Image m_emptyBackgroundColor;

		/// <summary>
		/// Цвет фона залоченного слота.
		/// </summary>
		public Image m_lockedBackgroundColor;

		/// <summary>
		/// Цвета для пустого слота.
		/// </summary>
		public EquipmentColor[] m_emptySlotColors;

		/// <summary>
		/// Цвета для нормального слота.
		/// </summary>
		public EquipmentColor[] m_normalSlotColors;

		/// <summary>
		/// Тип оборудования, которое устанавливается в данный слот.
		/// </summary>
		public EquipmentType EquipmentType { get; private set; }

		/// <summary>
		/// Оборудование, которое находится в данном слоте.
		/// </summary>
		public EquipmentInfo EquipmentInfo { get; private set; }

		#region Methods

		/// <summary>
		/// Задать тип оборудования.
		/// </summary>
		/// <param name="type">Тип оборудования.</param>
		public void SetType(EquipmentType type)
		{
			// Only the first colour entry with a matching type is used; if none matches, the
			// background keeps its previous colour.
			foreach (EquipmentColor equipmentColor in m_emptySlotColors)
			{
				if (equipmentColor.m_type == type)
				{
					m_emptyBackgroundColor.color = equipmentColor.m_color;
					break;
				}
			}

			// The buy and locked backgrounds share the normal-slot colour for the type.
			foreach (EquipmentColor equipmentColor in m_normalSlotColors)
			{
				if (equipmentColor.m_type == type)
				{
					m_buyBackgroundColor.color = equipmentColor.m_color;
					m_lockedBackgroundColor.color = equipmentColor.m_color;
					break;
				}
			}

			EquipmentType = type;
		}

		/// <summary>
		/// Просто отобразить слот.
		/// </summary>
		public void Show()
		{
			// Show and Hide only toggle the locked overlay; the other content states are left
			// unchanged.
			m_lockedContent.gameObject.SetActive(false);
		}

		/// <summary>
		/// Просто спрятать слот.
		/// </summary>
		public void Hide()
		{
			m_lockedContent.gameObject.SetActive(true);
		}

		/// <summary>
		/// Отобразить слот на покупку.
		/// </summary>
		/// <param name="money">Валюта.</param>
		/// <param name="count">Колиество.</param>
		public void ShowBuy(bool money, int count)
		{
			// The buy, equipment and empty contents are mutually exclusive; each Show method sets
			// all three.
			m_buyContent.gameObject.SetActive(true);
			m_equipmentContent.gameObject.SetActive(false);
			m_emptyContent.gameObject.SetActive(false);

			m_moneyIcon.gameObject.SetActive(money);
			m_coinsIcon.gameObject.SetActive(!money);
			m_priceText.text = TextUtils.MoneyFormat(count);
		}

		/// <summary>
		/// Отобразить слот с оборудованием.
		/// </summary>
		/// <param name="equipment">Информация про оборудование.</param>
		public void ShowEquipment(EquipmentInfo equipment)
		{
			// A null item shows the empty state and clears EquipmentInfo.
			if (equipment == null)
			{
				m_emptyContent.gameObject.SetActive(true);
				m_buyContent.gameObject.SetActive(false);
				m_equipmentContent.gameObject.SetActive(false);
				EquipmentInfo = null;

				return;
			}

			m_emptyContent.gameObject.SetActive(false);
			m_buyContent.gameObject.SetActive(false);
			m_equipmentContent.gameObject.SetActive(true);

			m_equipmentBackgroundColor.color = LevelObjects.Factory.Instance.GetEquipmentBackgroundColor(equipment.m_type);
			m_equipmentIcon.sprite = LevelObjects.Factory.Instance.GetEquipmentSprite(equipment.EquipmentEntry);
			m_equipmentCount.text = equipment.m_baseCount.ToString();

			EquipmentInfo = equipment;
		}
		#endregion
	}
}
