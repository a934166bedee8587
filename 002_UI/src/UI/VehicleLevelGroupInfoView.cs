/*
 * Renders one vehicle card of a level group from static vehicle data. SetData marks the card as
 * selected when the vehicle is in one of the player's slots. It then fills the icons, name and
 * level, and shows a price only for vehicles not yet owned. ShowLikeNextGroup greys out the icons
 * and removes the info button's listeners. ShowLikeLockedGroup switches to the locked container
 * with its own name text. Both also hide the price and read m_data, so SetData must run first.
 */
using System;
using System.Linq;
using Reseption;
using UI.Hangar.Arsenal;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace UI
{
    public class VehicleLevelGroupInfoView: UIView<StaticData.vehicle>
    {
        public Transform m_selectedContent;
        public Transform m_normalContainer;
        public Transform m_lockedContainer;
        public Transform m_priceContent;
        public Transform m_coinsIcon;
        public Transform m_moneyIcon;
        public Text m_priceText;
        
        public Text m_normalNameText;
        public Text m_normalLevelText;

        public Transform m_lockedLevelContainer;
        public Text m_lockedLevelText;
        public Image m_classIcon;
        public Image m_infoIcon;
        public Image m_vehicleIcon;
        public Text m_lockedNameText;
        public Button m_infoButton;
        public Material m_grayScaleEffect;

        public override void SetData(StaticData.vehicle data)
        {
            base.SetData(data);
            CheckSelected();
            m_vehicleIcon.sprite = LevelObjects.Factory.Instance.GetVehicleSprite(m_data);
            m_classIcon.sprite = LevelObjects.Factory.Instance.GetVehicleClassSprite(m_data);
            m_normalNameText.text = Utils.TextUtils.VehicleName(data.id.Value, data.name.Value).ToUpper();
            m_normalLevelText.text = LevelText();
            CheckForPrice();
        }

        /// <summary>
        /// Finds ownership by scanning Rc.Items for an item whose non-null vehicle_id equals this
        /// vehicle's id; items without a vehicle id are skipped.
        /// </summary>
        private void CheckForPrice()
        {
            bool bought = false;
            foreach (var item in RcClient.Instance.Rc.Items)
            {
                if (item.vehicle_id.IsNull)
                {
                    continue;
                }
                if (item.vehicle_id.Value == m_data.id.Value)
                {
                    bought = true;
                    break;
                }
            }

            if (bought)
            {
                m_priceContent.gameObject.SetActive(false);
                return;
            }
            // Shows the currency with the larger price; e.g. gold 500 and money 300 show coins
            // with 500, while equal prices show money.
            var buyForCoins = m_data.gold_price.Value > m_data.money_price.Value;
            if (buyForCoins)
            {
                m_coinsIcon.gameObject.SetActive(true);
                m_moneyIcon.gameObject.SetActive(false);
                m_priceText.text = Utils.TextUtils.MoneyFormat(m_data.gold_price.Value);
            }
            else
            {
                m_coinsIcon.gameObject.SetActive(false);
                m_moneyIcon.gameObject.SetActive(true);
                m_priceText.text = Utils.TextUtils.MoneyFormat(m_data.money_price.Value);
            }
        }

        public virtual void ShowLikeNextGroup()
        {
            m_priceContent.gameObject.SetActive(false);
            m_normalLevelText.gameObject.SetActive(false);
            m_lockedLevelContainer.gameObject.SetActive(true);
            m_lockedLevelText.text = LevelText();
            m_infoButton.onClick.RemoveAllListeners();
            // The shared grayscale material is applied to all three images.
            m_classIcon.material = m_grayScaleEffect;
            m_infoIcon.material = m_grayScaleEffect;
            m_vehicleIcon.material = m_grayScaleEffect;
        }

        public virtual void ShowLikeLockedGroup()
        {
            m_priceContent.gameObject.SetActive(false);
            m_normalContainer.gameObject.SetActive(false);
            m_lockedContainer.gameObject.SetActive(true);
            m_lockedLevelContainer.gameObject.SetActive(true);
            m_lockedLevelText.text = LevelText();
            m_lockedNameText.text = Utils.TextUtils.VehicleName(m_data.id.Value, m_data.name.Value).ToUpper();
        }

        private void CheckSelected()
        {
            // The card is selected when any vehicle slot id equals this vehicle's id.
            m_selectedContent.gameObject.SetActive(RcClient.Instance.Rc.VehicleSlots.Any(vehicleSlot => vehicleSlot == m_data.id.Value));
        }

        private string LevelText()
        {
            // Upper-cases the whole string; e.g. level 4 gives "4 " followed by the upper-cased
            // level word.
            return (m_data.level.Value.ToString() + " " + LocalizedText.GetText("LABLE.VEHICLE_LIST.LEVEL")).ToUpper();
        }
    }
}
