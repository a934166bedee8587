/*
 * Fills a starter-pack dialog with the pack's name, description, one icon per entry and a buy
 * label with its price, and starts the in-app purchase when buying. StarterPackController supplies
 * the pack and its entries to SetData. Each entry's icon is chosen by its entry_type string: coins
 * and money pick from three-sprite arrays by amount, and goods match a sprite by name. The icon
 * Images come from m_itemsContainer on first use. OnEnable fetches the ModalWindowMember that
 * OnBuy closes.
 */
using System.Collections.Generic;
using System.Linq;
using GoogleAnalytics;
using LevelObjects;
using StaticData;
using UI.Extensions;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace UI.StarterPacks
{
    public class StarterPackInfo : MonoBehaviour
    {
        public const string STARTER_PACK_ENTRY_MONEY = "money";
        public const string STARTER_PACK_ENTRY_COINS = "coins";
        public const string STARTER_PACK_ENTRY_VEHICLE = "vehicle";
        public const string STARTER_PACK_ENTRY_LVL = "level";
        public const string STARTER_PACK_ENTRY_GOODS = "goods";

        public Text m_name;
        public Text m_description;
        public Transform m_itemsContainer;
        public Text m_price;
        public Sprite[] m_moneyIcons;
        public Sprite[] m_coinsIcons;
        public Sprite[] m_vipIcons;

        private ModalWindowMember m_windowMember;
        private starter_pack m_pack;
        private List<Image> m_itemImages = new List<Image>();

        /// <summary>
        /// Images are collected on first access. If the container holds none, the list stays empty
        /// and the scan repeats on every access.
        /// </summary>
        private List<Image> ItemImages
        {
            get
            {
                if (m_itemImages.Count <= 0)
                {
                    TransfromExtensions.ForEach<Image>(m_itemsContainer, (image, i) =>
                    {
                        m_itemImages.Add(image);
                    });
                }
                return m_itemImages;
            }
        }

        public void SetData(starter_pack pack, List<starter_pack_entry> entries)
        {
            m_pack = pack;
            m_name.text = TextUtils.GetEntryText("STARTER_PACK.NAME_", pack.id.Value, pack.name.Value);
            m_description.text = TextUtils.GetEntryText("STARTER_PACK.DESCRIPTION_", pack.id.Value, pack.name.Value);

            if (entries.Count == 1)
            {
                ResolveIconForEntry(ItemImages[0], entries[0]);
            }
            else
            {
                // Only the smaller count is filled. For example, 5 entries and 3 images fill
                // images 0 to 2 and drop the last two entries. Images beyond the entry count keep
                // their previous sprite.
                var count = Mathf.Min(entries.Count, ItemImages.Count);
                for (var i = 0; i < count; i++)
                {
                    var entry = entries[i];
                    var image = ItemImages[i];
                    ResolveIconForEntry(image, entry);
                }
            }

            var price = IAP.Instance.GetPriceStr(m_pack.inapp_id.Value);
            // When the store gives no price string, a fixed fallback price text is shown.
            if (string.IsNullOrEmpty(price))
            {
                price = "7.5 $";
            }
            // The text is the upper-cased buy label and the price, separated by four spaces.
            m_price.text = string.Format("{0}    {1}", LocalizedText.GetText("LABEL.BUY").ToUpper(), price);
        }

        private void ResolveIconForEntry(Image iconImage, starter_pack_entry entry)
        {
            // Entry types without a case here, including STARTER_PACK_ENTRY_LVL, leave the image's
            // sprite unchanged.
            switch (entry.entry_type.Value)
            {
                case STARTER_PACK_ENTRY_VEHICLE:
                    iconImage.sprite = Factory.Instance.GetVehicleSprite(StaticDb.Instance.vehicle[entry.external_id.Value]);
                    break;
                case STARTER_PACK_ENTRY_COINS:
                    iconImage.sprite = GetCoinsIcon(entry.count.Value);
                    break;
                case STARTER_PACK_ENTRY_MONEY:
                    iconImage.sprite = GetMoneyIcon(entry.count.Value);
                    break;
                case STARTER_PACK_ENTRY_GOODS:
                    iconImage.sprite = GetVipIcon(StaticDb.Instance.goods[entry.external_id.Value].image_icon.Value);
                    break;
            }
        }

        private void OnEnable()
        {
            m_windowMember = GetComponent<ModalWindowMember>();
        }

        public void OnBuy()
        {
            Client.SendEventHit("InApp", "TryBuyStarterPack", "TryBuyStarterPack");
            // The dialog closes before the purchase starts.
            m_windowMember.CloseWindow();
            Debug.Log("Starter pack in-app: " + m_pack.inapp_id.Value);
            IAP.Instance.TryBuy(m_pack.inapp_id.Value);
        }

        private Sprite GetCoinsIcon(int count)
        {
            // An amount of 25000 or more gives index 2, 7500 to 24999 gives index 1, and anything
            // less gives index 0; for example, 10000 coins gives index 1.
            if (count >= 25000)
            {
                return m_coinsIcons[2];
            }
            if (count >= 7500)
            {
                return m_coinsIcons[1];
            }
            return m_coinsIcons[0];
        }

        private Sprite GetMoneyIcon(int count)
        {
            // An amount of 2500 or more gives index 2, 1200 to 2499 gives index 1, and anything
            // less gives index 0; for example, 1200 money gives index 1.
            if (count >= 2500)
            {
                return m_moneyIcons[2];
            }
            if (count >= 1200)
            {
                return m_moneyIcons[1];
            }
            return m_moneyIcons[0];
        }

        private Sprite GetVipIcon(string name)
        {
            // Returns null when no sprite has that exact name, which leaves the image with no
            // sprite.
            return m_vipIcons.FirstOrDefault(icon => icon.name.Equals(name));
        }
    }
}
