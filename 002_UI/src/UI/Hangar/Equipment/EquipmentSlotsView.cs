/*
 * Builds the four equipment slot views for one vehicle item and keeps them in step with the
 * server. FillSlots starts FillView, which clears the container and waits for an item. FillView
 * then runs LoadData to fetch the shared slot prices and this vehicle's slot list, creates the
 * views, hides the unused ones, shows the buy slot and the filled slots, and restores the
 * selection. Buying a slot or changing a slot's equipment sends a request whose callback runs
 * OnChangedSlotHandler, which redraws from the client's VehicleEquipmentSlots cache. The m_unload
 * flag carries from a request to that handler so the warehouse dialog is skipped once.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using MMO.Client.Unity;
using MMO.Client.Unity.Operations;
using System.Collections.Generic;
using UI.Hangar.Warehouse;
using UI.Extensions;

namespace UI.Hangar.Equipment
{
    public class EquipmentSlotsView : MonoBehaviour
    {
        #region Constants

        /// <summary>
        /// Fixed number of slot views: CreateSlots builds exactly this many, and SelectedSlot is
        /// clamped to 0..c_slots-1.
        /// </summary>
        const int c_slots = 4;

        #endregion

        #region Static Fields

        /// <summary>
        /// The order of these names is the order of s_prices, which is indexed by the owned slot
        /// count minus one.
        /// </summary>
        static readonly List<string> s_priceVariableNames = new List<string>
        {
            "ammo_slot_coins_price",
            "ammo_slot_money_price",
            "ammo_slot_money_price_2"
        };

        /// <summary>
        /// Shared by all instances and filled once by LoadData; null means not yet received, and
        /// LoadData waits while it stays null.
        /// </summary>
        static List<int> s_prices = null;

        #endregion

        #region Serialized Fields

        public Transform m_slotsContainer;

        public EquipmentSlotView m_slotPrefab;

        public Transform m_processing;

        public Action OnChangedSlot;

        public StaticData.item m_item;

        public WarehouseNeedToBuyEquipment m_warehouseNeedToBuyEquipmentPrefab = null;
        #endregion

        #region Fields

        /// <summary>
        /// Indexed by slot position and built in CreateSlots, so members that index it need
        /// FillView to have run first.
        /// </summary>
        EquipmentSlotView[] m_slots;

        /// <summary>
        /// Set before a request whose reply should not open the warehouse dialog;
        /// OnChangedSlotHandler clears it on its next run.
        /// </summary>
        bool m_unload = false;

        #endregion

        #region Properties

        /// <summary>
        /// Stored in PlayerPrefs, apart from HangarController.SelectedSlot, which keeps the vehicle
        /// slot.
        /// </summary>
        public int SelectedSlot
        {
            get
            {
                return PlayerPrefs.GetInt("EQUIPMENT_SELECTED_SLOT", 0);
            }
            // Clamps (e.g. 7 becomes 3), saves at once, then moves the highlight through
            // OnSelectSlot, which needs m_slots built.
            set
            {
                value = Mathf.Clamp(value, 0, c_slots - 1);
                PlayerPrefs.SetInt("EQUIPMENT_SELECTED_SLOT", value);
                PlayerPrefs.Save();

                OnSelectSlot(value);
            }
        }

        public EquipmentSlotView CurrentSlotView
        {
            get
            {
                return m_slots[SelectedSlot];
            }
        }
        #endregion

        #region Methods

        public void FillSlots(StaticData.item item)
        {
            m_item = item;
            StartCoroutine(FillView());
        }

        IEnumerator FillView()
        {
            TransfromExtensions.ClearContainer(m_slotsContainer);

            yield return null;

            m_processing.gameObject.SetActive(true);

            while (null == m_item)
            {
                yield return null;
            }

            yield return StartCoroutine(LoadData());

            // If the slot request failed, no views are built.
            if (!Reseption.RcClient.Instance.Rc.VehicleEquipmentSlots.ContainsKey(m_item.id.Value))
            {
                yield break;
            }

            m_processing.gameObject.SetActive(false);

            var slots = Reseption.RcClient.Instance.Rc.VehicleEquipmentSlots[m_item.id.Value];
            // Slots beyond the owned ones and the one buy slot are hidden. For example, 2 owned
            // gives 4 - 2 - 1 = 1 hidden (index 3), a buy slot at index 2, and equipment at 0 and
            // 1.
            var hiddenSlotCount = Mathf.Clamp(c_slots - slots.Count - 1, 0, c_slots);

            CreateSlots();
            DeactivateSlots(hiddenSlotCount);
            ActiveBuySlot(slots);
            ActiveEquipmentSlots(slots);
            SelectSlotFirst(slots);
        }

        /// <summary>
        /// Keeps the saved selection when it points at an owned slot and otherwise falls back to 0;
        /// e.g. saved 3 with 2 owned becomes 0.
        /// </summary>
        void SelectSlotFirst(List<int> slots)
        {
            var slot = SelectedSlot;

            if (slot >= slots.Count)
            {
                slot = 0;
            }

            SelectedSlot = slot;
        }

        /// <summary>
        /// Sends the prices request only while the shared list is empty and the slots request only
        /// when the cache lacks this vehicle, then polls each frame until both have answered.
        /// </summary>
        IEnumerator LoadData()
        {
            if (null == s_prices)
            {
                m_processing.gameObject.SetActive(true);

                Cl2Rc_GetServerVariables.SendRequest(
                    Reseption.RcClient.Instance.Rc,
                    s_priceVariableNames.ToArray(),
                    (handler, ret) =>
                    {
                        var h = handler as Cl2Rc_GetServerVariables.Handler;
                        if (null != h)
                        {
                            s_prices = new List<int>
                        {
                            (int)h.Response.m_variables[s_priceVariableNames[0]],
                            (int)h.Response.m_variables[s_priceVariableNames[1]],
                            (int)h.Response.m_variables[s_priceVariableNames[2]]
                        };
                        }
                    });
            }

            // Starts true so cached slots do not block the wait below; the callback captures this
            // local and sets it.
            bool slotsAreLoaded = true;

            if (
                null == Reseption.RcClient.Instance.Rc.VehicleEquipmentSlots
                || !Reseption.RcClient.Instance.Rc.VehicleEquipmentSlots.ContainsKey(m_item.id.Value)
                )
            {
                slotsAreLoaded = false;

                Cl2Rc_GetEquipmentSlots.SendRequest(
                    Reseption.RcClient.Instance.Rc,
                    m_item.id.Value,
                    m_item.equipment_set_id.Value,
                    (handler, ret) =>
                    {
                        var h = handler as Cl2Rc_GetEquipmentSlots.Handler;
                        if (null != h)
                        {
                            // A failed response also ends the wait; FillView then finds no slots.
                            slotsAreLoaded = true;
                            if (h.Response.m_success)
                            {
                                int vehicleListItemId = m_item.vehicle_id.Value;
                                // On success m_item is replaced by the client's vehicle item
                                // looked up by vehicle_id.
                                Reseption.RcClient.Instance.Rc.TryToGetVehicleItem(vehicleListItemId, out m_item);
                            }
                        }
                    });
            }

            while (null == s_prices || !slotsAreLoaded)
            {
                yield return null;
            }

            m_processing.gameObject.SetActive(false);

            yield return null;
        }
        /// <summary>
        /// Redraws the buy and equipment slots after a server reply. If m_unload is set, it clears
        /// the flag and stops. Otherwise it opens the warehouse dialog, but only when the
        /// warehouse's filtered equipment list is not empty.
        /// </summary>
        void OnChangedSlotHandler()
        {
            if (!Reseption.RcClient.Instance.Rc.VehicleEquipmentSlots.ContainsKey(m_item.id.Value))
            {
                Debug.LogError("Can't find slots for vehicle: " + m_item.id.Value);
                return;
            }

            var slots = Reseption.RcClient.Instance.Rc.VehicleEquipmentSlots[m_item.id.Value];
            ActiveBuySlot(slots);
            ActiveEquipmentSlots(slots);
            if (m_unload)
            {
                m_unload = false;
                return;
            }

            if (WarehouseController.GetCustomFilteredEquipment().Count <= 0)
                return;

            var totalEquipment = WarehouseController.TotalEquipment();

            UIManager.Instance().ShowDialog<WarehouseNeedToBuyEquipment>(m_warehouseNeedToBuyEquipmentPrefab,
                (equipment, window) =>
                {
                    equipment.SetView(totalEquipment, () => { }, window);
                });
        }

        /// <summary>
        /// storedIndex gives each callback its own index, since all the lambdas share the loop
        /// variable. The buy button is cleared first so OnBuySlot is its only listener.
        /// </summary>
        void CreateSlots()
        {
            var equipmentInfo = EquipmentController.GetEquipment(m_item.vehicle_id.Value);

            m_slots = new EquipmentSlotView[c_slots];
            for (int i = 0; i < c_slots; i++)
            {
                var storedIndex = i;

                m_slotsContainer.AddToContainer<EquipmentSlotView>(m_slotPrefab, view =>
                {
                    m_slots[storedIndex] = view;
                    view.SetType(equipmentInfo.GetSlotType(storedIndex));

                    view.m_buyButton.onClick.RemoveAllListeners();
                    view.m_buyButton.onClick.AddListener(OnBuySlot);
                });
            }
        }

        /// <summary>
        /// Hides views from the last index downward and stops when the count reaches zero; e.g. 1
        /// hides only index 3. A count of zero never reaches the break, so all four are hidden, and
        /// FillView's following calls show the ones in use again.
        /// </summary>
        void DeactivateSlots(int deactivatedSlots)
        {
            for (int i = c_slots - 1; i >= 0; i--)
            {
                m_slots[i].Hide();
                deactivatedSlots--;

                if (0 == deactivatedSlots)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// The view just after the owned ones becomes the buy slot at price s_prices[count - 1].
        /// For example, 2 owned shows it at index 2 with s_prices[1] and allows money; with all
        /// four owned, nothing is shown.
        /// </summary>
        void ActiveBuySlot(List<int> slots)
        {
            if (slots.Count >= c_slots)
            {
                return;
            }

            bool canUseMoney = slots.Count > 1;

            m_slots[slots.Count].Show();
            m_slots[slots.Count].ShowBuy(canUseMoney, s_prices[slots.Count - 1]);
        }

        /// <summary>
        /// Old listeners are removed before both the filled and the empty buttons are wired to
        /// select this slot, so repeated redraws do not stack them.
        /// </summary>
        void ActiveEquipmentSlots(List<int> slots)
        {
            var equipmentInfo = EquipmentController.GetEquipment(m_item.vehicle_id.Value);
            for (int i = 0; i < slots.Count; i++)
            {
                var equipmentId = slots[i];
                var equipment = equipmentInfo.FindEquipment(equipmentId);
                var slotNumber = i;
                m_slots[i].Show();
                m_slots[i].ShowEquipment(equipment);
                if (SelectedSlot == i)
                {
                    m_slots[i].m_selectContent.gameObject.SetActive(true);
                }

                var equipmentBtn = m_slots[i].m_equipmentContent.GetComponent<Button>();
                var emptyBtn = m_slots[i].m_emptyContent.GetComponent<Button>();

                equipmentBtn.onClick.RemoveAllListeners();
                emptyBtn.onClick.RemoveAllListeners();

                Action selectSlot = () => SelectedSlot = slotNumber;

                equipmentBtn.onClick.AddListener(() => selectSlot());
                emptyBtn.onClick.AddListener(() => selectSlot());
            }
        }

        public void UpdateSlots()
        {
            foreach (var slotView in m_slots)
            {
                slotView.m_selectContent.gameObject.SetActive(false);
            }

            m_slots[SelectedSlot].m_selectContent.gameObject.SetActive(true);
        }

        /// <summary>
        /// With one owned slot, the price s_prices[0] is checked against Golds; with more,
        /// s_prices[count - 1] is checked against Money. A shortfall opens the matching lack dialog
        /// and sends no request.
        /// </summary>
        public void OnBuySlot()
        {
            if (!Reseption.RcClient.Instance.Rc.VehicleEquipmentSlots.ContainsKey(m_item.id.Value))
            {
                Debug.LogError("Can't find slots for vehicle: " + m_item.id.Value);
                return;
            }

            var slots = Reseption.RcClient.Instance.Rc.VehicleEquipmentSlots[m_item.id.Value];

            bool canUseMoney = slots.Count > 1;

            if (canUseMoney)
            {
                if (Reseption.RcClient.Instance.Rc.Money < s_prices[slots.Count - 1])
                {
                    UIManager.Instance().ShowDialogOfLackCubes(s_prices[slots.Count - 1]);
                    return;
                }
            }
            else
            {
                if (Reseption.RcClient.Instance.Rc.Golds < s_prices[slots.Count - 1])
                {
                    UIManager.Instance().ShowDialogOfLackCoins(s_prices[slots.Count - 1]);
                    return;
                }
            }
            
            UIManager.Instance().ShowProcess();
            Cl2Rc_TryToBuySlot.SendRequest(
                Reseption.RcClient.Instance.Rc,
                StaticDb.Instance.set_type[2L].name.Value,
                m_item.equipment_set_id.Value,
                m_item.id.Value,
                (handler, ret) =>
                {
                    UIManager.Instance().HideProcess();
                    m_unload = true;
                    OnChangedSlotHandler();
                });
        }

        public void OnSelectSlot(int slotNumber)
        {
            foreach (var slotView in m_slots)
            {
                slotView.m_selectContent.gameObject.SetActive(false);
            }

            m_slots[slotNumber].m_selectContent.gameObject.SetActive(true);
        }
        /// <summary>
        /// Returns without a request when the equipment type differs from the slot's type. Removing
        /// (wear false) sends -1 as the entry id and sets m_unload. The slot goes one-based, so
        /// index 0 is sent as 1.
        /// </summary>
        public void ChangeSlot(int equipmentId, bool wear)
        {
            var currentSlotView = m_slots[SelectedSlot];
            var equipmentInfo = EquipmentController.GetEquipment(m_item.vehicle_id.Value);
            var equipment = equipmentInfo.FindEquipment(equipmentId);
            if(currentSlotView.EquipmentType != equipment.m_type)
            {
                return;
            }
            if(!wear)
            {
                m_unload = true;
            }
            UIManager.Instance().ShowProcess();

            Cl2Rc_TryToChangeSlot.SendRequest(
                Reseption.RcClient.Instance.Rc,
                StaticDb.Instance.set_type[2L].name.Value,
                wear ? equipment.EquipmentEntry.id.Value : -1,
                SelectedSlot + 1,
                m_item.id.Value,
                (handler, ret) =>
                {
                    UIManager.Instance().HideProcess();
                    OnChangedSlotHandler();
                });

        }
        #endregion
    }
}
