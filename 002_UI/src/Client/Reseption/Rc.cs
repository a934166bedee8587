using System;
using System.Collections.Generic;

using ExitGames.Client.Photon;
using UnityEngine;

using MMO.Common;
using MMO.Common.NetData;
using MMO.Client.Unity.Operations;
using StaticData;

namespace MMO.Client.Unity.Reseption
{
	/// <summary>
	/// The connection to the reseption (lobby) server and the account logged in through it,
	/// kept current by the responses and events the server sends.
	/// </summary>
	public class Rc : IPhotonPeerListener
	{
		private static Rc s_instance;

		private readonly IRcListener m_listener;
		private readonly NetSettings m_settings;
		private readonly OperationsManager m_operations;
		private readonly EventDataDb m_events = new EventDataDb();
		private Peer m_peer;

		public event Action OnViewAdsChanged;
		public event Action OnSlotChanged;
		public event Action OnEquipmentSlotChanged;
		public event Action OnStarterPackHasBeenBought;
		public event Action<Rc2Cl_AddFriendRequest> OnAddFriendRequest;
		public event Action<Rc2Cl_GroupRequest> OnGroupRequest;
		public event Action<Rc2Cl_ChangeItemUpgrade> OnChangeItemUpgrade;

		public Rc(IRcListener listener, NetSettings settings)
		{
			m_listener = listener;
			m_settings = settings;
			m_operations = new OperationsManager(new Login(), new Cl2Rc_AddFriendSuccess(),
				new Cl2Rc_AddToGroupSuccess(), new Cl2Rc_FinishRevardedAds(), new Cl2Rc_GetDailyBonus(),
				new Cl2Rc_GetEquipmentSlots(), new Cl2Rc_GetServerVariables(), new Cl2Rc_StartRevardedAds(),
				new Cl2Rc_TryChangeName(), new Cl2Rc_TryToBuySlot(), new Cl2Rc_TryToBuyStarterPack(),
				new Cl2Rc_TryToChangeSlot(), new Cl2Rc_TryToGetChainAward(), new Cl2Rc_TryToGetStarterPack(),
				new Cl2Sv_BuyGolds(), new Cl2Rc_GetActiveStocks());

			// The handler's data object is reused for the next event: the requests, which the UI
			// keeps until the player answers, are handed on as copies.
			m_events.Add<Rc2Cl_AddFriendRequest>(data =>
			{
				if (OnAddFriendRequest != null)
				{
					OnAddFriendRequest(new Rc2Cl_AddFriendRequest(data.m_senderAccId, data.m_senderName));
				}
			});
			m_events.Add<Rc2Cl_GroupRequest>(data =>
			{
				if (OnGroupRequest != null)
				{
					OnGroupRequest(new Rc2Cl_GroupRequest(data.m_accId, data.m_name));
				}
			});
			m_events.Add<Rc2Cl_ChangeItemUpgrade>(data =>
			{
				UpgradeManager.SetLevels(data.m_vehicleId, data.m_upgradeTower, data.m_upgradeGun, data.m_upgradeArmor, data.m_upgradeEngine);
				if (OnChangeItemUpgrade != null)
				{
					OnChangeItemUpgrade(data);
				}
			});
			// A battle starts: its level is loaded and the game connects to the host, entering the
			// world with GameToken once the level is ready.
			m_events.Add<Rc2Cl_JoinGame>(data =>
			{
				GameToken = data.m_token;
				Core.GameSettings settings = new Core.GameSettings();
				settings.ServerAddress = data.m_host;
				settings.WorldName = data.m_levelName;
				UI.UIManager.Instance().LoadScene(data.m_levelName);
				Core.Game.Instance.Init(settings);
			});

			UpgradeManager = new UpgradeManager();
			Items = new List<item>();
			VehicleSlots = new List<int>();
			VehicleEquipmentSlots = new Dictionary<int, List<int>>();
			ViewAds = new Dictionary<int, DateTime>();
			Equipments = new Dictionary<int, int>();
			s_instance = this;
		}

		/// <summary>The Rc made last.</summary>
		public static Rc Instance
		{
			get { return s_instance; }
		}

		public ERcConnectState ConnectState { get; private set; }

		public bool IsConnected
		{
			get { return ConnectState == ERcConnectState.CS_CONNECTED; }
		}

		/// <summary>This installation's id, made once and kept in PlayerPrefs.</summary>
		public string Guid
		{
			get
			{
				string guid = PlayerPrefs.GetString("RC_GUID", "");
				if (guid.Length == 0)
				{
					guid = System.Guid.NewGuid().ToString();
					PlayerPrefs.SetString("RC_GUID", guid);
					PlayerPrefs.Save();
				}
				return guid;
			}
		}

		public int AccountId { get; private set; }
		public int AccountType { get; private set; }
		/// <summary>The token of the last Rc2Cl_JoinGame, for entering that game's world.</summary>
		public string GameToken { get; private set; }
		public string UserName { get; set; }
		public int Golds { get; private set; }
		public int Money { get; private set; }
		public UpgradeManager UpgradeManager { get; private set; }
		/// <summary>The account's own items; a vehicle's has vehicle_id, any other item's is null.</summary>
		public List<item> Items { get; private set; }
		/// <summary>The vehicle ids in the hangar's slots.</summary>
		public List<int> VehicleSlots { get; private set; }
		/// <summary>Equipment ids in the slots of each item (by item id), as far as loaded.</summary>
		public Dictionary<int, List<int>> VehicleEquipmentSlots { get; private set; }
		/// <summary>When each rewarded-ads chain step can be watched again (UTC).</summary>
		public Dictionary<int, DateTime> ViewAds { get; private set; }
		/// <summary>The stored equipment: count by equipment id.</summary>
		public Dictionary<int, int> Equipments { get; private set; }

		internal OperationsManager Operations
		{
			get { return m_operations; }
		}

		/// <summary>Starts connecting to the settings' server; false when that cannot start.</summary>
		public bool Init(Peer peer)
		{
			m_peer = peer;
			m_operations.Peer = peer;
			if (!peer.Connect(m_settings.ServerAddress, m_settings.ApplicationName))
			{
				return false;
			}
			ConnectState = ERcConnectState.CS_CONNECTING;
			return true;
		}

		/// <summary>Delivers what has arrived: status changes, responses, events.</summary>
		public void Update()
		{
			if (m_peer != null)
			{
				m_peer.Service();
			}
		}

		public bool TryToGetVehicleItem(int vehicleId, out item vehicleItem)
		{
			foreach (item candidate in Items)
			{
				if (!candidate.vehicle_id.IsNull && candidate.vehicle_id.Value == vehicleId)
				{
					vehicleItem = candidate;
					return true;
				}
			}
			vehicleItem = null;
			return false;
		}

		/// <summary>The equipment slots of the vehicle's item; null while not loaded.</summary>
		public List<int> GetVehicleSlots(int vehicleId)
		{
			item vehicleItem;
			List<int> slots;
			if (TryToGetVehicleItem(vehicleId, out vehicleItem)
				&& VehicleEquipmentSlots.TryGetValue(vehicleItem.id.Value, out slots))
			{
				return slots;
			}
			return null;
		}

		public void TryBuyMoney(int golds, string orderId, string token, Action<IOperationHandler, EOpRet> callback)
		{
			Cl2Sv_BuyGolds.SendRequest(this, golds, orderId, token, callback);
		}

		internal void OnLogin(Login.Response response)
		{
			AccountId = response.m_iAccontId;
			AccountType = response.m_iAccountType;
			UserName = response.m_strUserName;
			SetMoney(response.m_iMoney, response.m_iGolds);
			Items.Clear();
			VehicleEquipmentSlots.Clear();
			UpgradeManager.Reset(response.m_upgradeInfo);
			AddItems(response.m_vehicles);
			Equipments = new Dictionary<int, int>(response.m_equipments ?? new Dictionary<int, int>());
			VehicleSlots = new List<int>(response.m_vehicleSlots ?? new int[0]);
			SetViewAds(response.m_viewAds);
			if (OnSlotChanged != null)
			{
				OnSlotChanged();
			}
			m_listener.OnLogining(response.m_iAccontId, response.m_strConnectionToken);
		}

		internal void SetMoney(int money, int golds)
		{
			Money = money;
			Golds = golds;
		}

		/// <summary>Items by item id, each an SItemInfo (vehicle id 0: not a vehicle).</summary>
		private void AddItems(Dictionary<int, object> items)
		{
			if (items == null)
			{
				return;
			}
			foreach (KeyValuePair<int, object> pair in items)
			{
				MMO.Common.Operations.SItemInfo info = (MMO.Common.Operations.SItemInfo)pair.Value;
				item row = new item();
				row.id = new Sql2Cs.Variant<int>(pair.Key);
				row.vehicle_id = new Sql2Cs.Variant<int>(info.m_vehicleId);
				row.vehicle_id.IsNull = info.m_vehicleId <= 0;
				row.equipment_set_id = new Sql2Cs.Variant<int>(info.m_equipmentId);
				Items.Add(row);
				if (info.m_vehicleId > 0)
				{
					UpgradeManager.SetLevels(info.m_vehicleId, info.m_upgradeTower, info.m_upgradeGun, info.m_upgradeArmor, info.m_upgradeEngine);
				}
			}
		}

		/// <summary>Seconds left by chain step, from now.</summary>
		internal void SetViewAds(Dictionary<int, int> secondsLeft)
		{
			ViewAds.Clear();
			if (secondsLeft != null)
			{
				foreach (KeyValuePair<int, int> pair in secondsLeft)
				{
					ViewAds[pair.Key] = DateTime.UtcNow.AddSeconds(pair.Value);
				}
			}
			if (OnViewAdsChanged != null)
			{
				OnViewAdsChanged();
			}
		}

		/// <summary>A chain step's award was given: its reward as the static data holds it.</summary>
		internal void OnChainAward(int step, Dictionary<int, int> viewAds)
		{
			ads_chain chain;
			if (StaticDb.Instance.ads_chain.TryGetValue(step, out chain))
			{
				SetMoney(Money + chain.money_reward.Value, Golds + chain.coins_reward.Value);
			}
			SetViewAds(viewAds);
		}

		internal int VehicleIdOf(int itemId)
		{
			foreach (item candidate in Items)
			{
				if (candidate.id.Value == itemId && !candidate.vehicle_id.IsNull)
				{
					return candidate.vehicle_id.Value;
				}
			}
			return 0;
		}

		internal void SetEquipmentSlots(int itemId, int[] slots)
		{
			VehicleEquipmentSlots[itemId] = new List<int>(slots ?? new int[0]);
			if (OnEquipmentSlotChanged != null)
			{
				OnEquipmentSlotChanged();
			}
		}

		/// <summary>The pack's vehicles come as vehicle id by new item id; as the reception makes
		/// them, an item's equipment set id is its item id.</summary>
		internal void OnStarterPackBought(Cl2Rc_TryToBuyStarterPack.Response response)
		{
			SetMoney(response.m_iMoney, response.m_iGolds);
			if (response.m_vehicles != null && response.m_vehicles.Count > 0)
			{
				Dictionary<int, object> items = new Dictionary<int, object>();
				foreach (KeyValuePair<int, int> pair in response.m_vehicles)
				{
					MMO.Common.Operations.SItemInfo info = new MMO.Common.Operations.SItemInfo();
					info.m_vehicleId = pair.Value;
					info.m_equipmentId = pair.Key;
					items[pair.Key] = info;
				}
				AddItems(items);
				if (OnSlotChanged != null)
				{
					OnSlotChanged();
				}
			}
			if (OnStarterPackHasBeenBought != null)
			{
				OnStarterPackHasBeenBought();
			}
		}

		#region IPhotonPeerListener
		public void OnOperationResponse(OperationResponse operationResponse)
		{
			m_operations.OnOperationResponsed((MMO.Common.Operations.EType)operationResponse.OperationCode,
				operationResponse.Parameters, (ReturnCode)operationResponse.ReturnCode);
		}

		public void OnStatusChanged(StatusCode statusCode)
		{
			if (statusCode == StatusCode.Connect)
			{
				ConnectState = ERcConnectState.CS_CONNECTED;
				m_listener.OnConnect();
			}
			else if (statusCode == StatusCode.Disconnect || statusCode == StatusCode.ExceptionOnConnect)
			{
				ConnectState = ERcConnectState.CS_DISCONNECTED;
				m_operations.Clear();
				m_listener.OnDisconnect(statusCode);
			}
		}

		public void OnEvent(EventData eventData)
		{
			if (!m_events.Handle(eventData.Parameters))
			{
				Debug.Log("RC: unhandled event " + eventData.Code);
			}
		}
		#endregion
	}
}
