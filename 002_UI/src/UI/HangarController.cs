/*
 * Runs the hangar screen: it shows the tank of the selected vehicle slot, opens dialogs and hands
 * navigation to a NavigationController. The selected slot is kept in a struct in LocaleStorage,
 * reloaded on every read, and mapped to a vehicle id through the client's VehicleSlots list. Slot
 * changes from the slots view or from the client both lead to SelectVehicle, with subscriptions
 * made in Start and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using MMO.Client.Unity;
using MMO.Client.Unity.Operations;
using UI.Navigation;
using System.Linq;
using UI.Arsenal;
using UI.DailyRewards;

namespace UI
{
    public class HangarController : MonoBehaviour, INavigator
    {
        /// <summary>
        /// Instance of object
        /// </summary>
        static HangarController m_instance;

        #region Serialized Fields

        public VehicleChanger m_vehicleChanger;

        public VehicleSlotsView m_slots;

        public Button m_upgradeButton;

        public Button m_changeSlotButton;

        public NavigationController m_navigationController;

        public Transform m_footerContainer;

        public TextDialog m_textForm;

        public DailyRewardsDlg m_dailyRewardsPrefab;

        public TasksController m_tasksPrefab;

        #endregion

        #region Properties

        public static HangarDataInfo HangarDataStorage
        {
            // Each read loads a fresh copy; because it is a value type, changes must be saved
            // back, as the SelectedSlot setter does.
            get
            {
                return LocaleStorage.Instance.LoadStruct<HangarDataInfo>("HANGAR_DATA_STORAGE");
            }
        }

        /// <summary>
        /// Gets instance of object.
        /// </summary>
        /// <value>
        /// Instance of the <see cref="HangarController"/> class
        /// </value>
        public static HangarController Instance
        {
            get
            {
                // Looks the object up in the scene on first use and caches it; OnDestroy clears
                // the cache so the next read searches again.
                if (null == m_instance)
                {
                    m_instance = FindObjectOfType<HangarController>();
                }

                return m_instance;
            }
        }
        public static int SelectedSlot
        {
            get
            {
                return HangarDataStorage.m_selectedSlot;
            }
            set
            {
                // Clamped to 0..3 (e.g. -1 becomes 0), stored with the rest of the struct kept,
                // then announced to static onSelectSlot subscribers.
                value = Mathf.Clamp(value, 0, 3);
                HangarDataInfo info = HangarDataStorage;
                info.m_selectedSlot = value;

                LocaleStorage.Instance.SaveStruct("HANGAR_DATA_STORAGE", info);

                if (null != onSelectSlot)
                {
                    onSelectSlot(value);
                }
            }
        }

        public static int CurrentVehicleId
        {
            get
            {
                // An index past the end falls back to the first entry; e.g. with two vehicle slots
                // and selection 3, VehicleSlots[0] is returned.
                if (SelectedSlot >= Reseption.RcClient.Instance.Rc.VehicleSlots.Count)
                {
                    return Reseption.RcClient.Instance.Rc.VehicleSlots[0];
                }

                return Reseption.RcClient.Instance.Rc.VehicleSlots[SelectedSlot];
            }
        }

        public static UnityAction<int> onSelectSlot;
        #endregion

        #region Unity Messages and Callbacks

        void Awake()
        {
            // Sets the flag only when absent, so an existing value is kept.
            if (!GlobalDataStorageManager.Instance.HasData("NeedToCheckEquipment"))
            {
                GlobalDataStorageManager.Instance.SetData<bool>("NeedToCheckEquipment", true);
            }
        }

        void Start()
        {
            StartCoroutine(StartCor());
        }

        IEnumerator StartCor()
        {
            // Subscribes first, then waits one frame before showing the current vehicle.
            m_slots.OnChangedSlot += OnChangedSlot;

            Reseption.RcClient.Instance.Rc.OnSlotChanged += OnChangedSlot;

            yield return null;

            SelectVehicle();
        }

        void OnDestroy()
        {
            m_instance = null;

            // Both handlers are removed so neither event keeps calling into this object.
            if (null != Reseption.RcClient.Instance)
            {
                Reseption.RcClient.Instance.Rc.OnSlotChanged -= OnChangedSlot;
            }

            if (null != m_slots)
            {
                m_slots.OnChangedSlot -= OnChangedSlot;
            }
        }

        void OnChangedSlot()
        {
            SelectVehicle();
        }

        public void OnOpenDailyRewards()
        {
            UIManager.Instance().ShowDialog<DailyRewardsDlg>(
                m_dailyRewardsPrefab,
                string.Empty,
                (dlg, window) =>
                {
                    dlg.ModalWindow = window;
                    window.SetAreaClosable();
                });
        }

        public void OnOpenTasks()
        {
            UIManager.Instance().ShowDialog<TasksController>(
                m_tasksPrefab,
                string.Empty,
                (view, window) =>
                {
                    view.GetComponent<ModalWindowMember>().Bind(window);
                    window.SetAreaClosable();
                });
        }

        #endregion
        public void OnOpenEquipment()
        {
            // Opens equipment only when the static vehicle table knows the current id; otherwise
            // it shows a text that closes itself after three seconds through Invoke.
            if (StaticDb.Instance.vehicle.ContainsKey(CurrentVehicleId))
            {
                m_navigationController.OnOpenEquipment();
                return;
            }
            UIManager.Instance().ShowDialog<TextDialog>(m_textForm,
                (dialog, window) =>
                {

                    dialog.SetView(string.Empty, LocalizedText.GetText("CHOOSE_TANK"));
                    window.Invoke("Close", 3f);
                    window.SetAreaClosable();
                });
        }

        #region INavigator
        public void SetPanelHeaderName(GameObject panelObject, string headerName)
        {
            m_navigationController.SetPanelHeaderName(panelObject, headerName);
        }
        public void OpenPanel(string panelName)
        {
            m_navigationController.OpenPanel(panelName);
        }
        public void OpenPanel(GameObject panelObject)
        {
            m_navigationController.OpenPanel(panelObject);
        }
        public void SetupBackNavigation(string backButtonName, string panelName)
        {
            m_navigationController.SetupBackNavigation(backButtonName, panelName);
        }
        #endregion

        void SelectVehicle()
        {
            var vehicleId = CurrentVehicleId;

            // A negative id is treated as an empty slot: the tank is hidden and upgrading is
            // disabled.
            if (vehicleId >= 0)
            {
                m_vehicleChanger.ShowTank(vehicleId);

                m_upgradeButton.interactable = true;
            }
            else
            {
                m_vehicleChanger.HideTank();

                m_upgradeButton.interactable = false;
            }
        }

        /// <summary>
        /// Shows the current vehicle and refreshes the slot highlight, without the negative-id
        /// check done by SelectVehicle.
        /// </summary>
        public void ChangeSlot()
        {
            m_vehicleChanger.ShowTank(CurrentVehicleId);
            m_slots.UpdateSlots();
        }

        public void OnPushUnderConstruction()
        {
            UIManager.Instance().ShowDialog<TextDialog>(m_textForm,
               (dialog, window) =>
               {
                   dialog.SetView(string.Empty, LocalizedText.GetText("WIP"));
                   window.Invoke("Close", 3f);
                   window.SetAreaClosable();
               });
        }
        #region Struct

        /// <summary>
        /// Serializable so LocaleStorage can save and load it under one key; the SelectedSlot
        /// setter keeps m_vehicleLevelTab as loaded.
        /// </summary>
        [System.Serializable]
        public struct HangarDataInfo
        {
            public int m_selectedSlot;
            public int m_vehicleLevelTab;
        }

        #endregion
    }
}
