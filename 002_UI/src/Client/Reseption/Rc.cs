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
				new Cl2Sv_BuyGolds());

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
				if (OnChangeItemUpgrade != null)
				{
					OnChangeItemUpgrade(data);
				}
			});

			UpgradeManager = new UpgradeManager();
			Items = new List<item>();
			VehicleSlots = new List<int>();
			VehicleEquipmentSlots = new Dictionary<int, List<int>>();
			ViewAds = new Dictionary<int, DateTime>();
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

		public string UserName { get; set; }
		public int Golds { get; private set; }
		public int Money { get; private set; }
		public UpgradeManager UpgradeManager { get; private set; }
		/// <summary>The account's own items (vehicles).</summary>
		public List<item> Items { get; private set; }
		/// <summary>The vehicle ids in the hangar's slots.</summary>
		public List<int> VehicleSlots { get; private set; }
		/// <summary>Equipment ids in the slots of each item (by item id), as far as loaded.</summary>
		public Dictionary<int, List<int>> VehicleEquipmentSlots { get; private set; }
		/// <summary>When each rewarded-ads chain step can be watched again (UTC).</summary>
		public Dictionary<int, DateTime> ViewAds { get; private set; }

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
			UserName = response.m_strUserName;
			Money = response.m_iMoney;
			Golds = response.m_iGolds;
			VehicleSlots = new List<int>(response.m_vehicleSlots ?? new int[0]);
			m_listener.OnLogining(response.m_iAccontId, response.m_strConnectionToken);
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

		internal void OnStarterPackBought()
		{
			if (OnStarterPackHasBeenBought != null)
			{
				OnStarterPackHasBeenBought();
			}
		}

		#region IPhotonPeerListener
		public void DebugReturn(DebugLevel level, string message)
		{
			Debug.Log("RC: " + message);
		}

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
