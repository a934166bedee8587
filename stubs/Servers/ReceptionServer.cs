// Stand-in for the game's reception (lobby) server on the in-process Photon transport: accounts in
// memory, each operation the client sends answered from the request and the account, events pushed
// through Push. Its prices and offers equal the client's static data (002_UI/Resources/StaticDb.json).
using System;
using System.Collections.Generic;

using ExitGames.Client.Photon;
using MMO.Common;
using MMO.Common.NetData;
using MMO.Common.Operations;
using UnityEngine.Purchasing.Security;

namespace Servers
{
	public class ReceptionServer : InProcessServer
	{
		public class Account
		{
			public int Id;
			public string Login;
			public string Password;
			public string Guid;
			public string Name;
			public int Money;
			public int Golds;
			/// <summary>Items by item id; a vehicle's equipment set id is its item id.</summary>
			public Dictionary<int, SItemInfo> Items = new Dictionary<int, SItemInfo>();
			/// <summary>Equipment ids in each item's slots (-1: empty), by item id.</summary>
			public Dictionary<int, List<int>> Slots = new Dictionary<int, List<int>>();
			/// <summary>Stored equipment: count by equipment id.</summary>
			public Dictionary<int, int> Equipments = new Dictionary<int, int>();
			public List<int> VehicleSlots = new List<int>();
			/// <summary>When each ads chain step may be watched again (UTC).</summary>
			public Dictionary<int, DateTime> ViewAds = new Dictionary<int, DateTime>();
			public HashSet<string> AdsTokens = new HashSet<string>();
			/// <summary>Ads watched to the end and not yet awarded.</summary>
			public int FinishedAds;
		}

		// Configuration: static data's ads_chain (id: coins, money) and server variables.
		public Dictionary<int, int[]> AdsChain = new Dictionary<int, int[]> { { 1, new[] { 10, 500 } }, { 2, new[] { 20, 1000 } }, { 3, new[] { 50, 2500 } } };
		public int AdsCooldownSeconds = 3600;
		public Dictionary<string, object> Variables = new Dictionary<string, object>
		{
			{ "ammo_slot_coins_price", 50 }, { "ammo_slot_money_price", 5000 }, { "ammo_slot_money_price_2", 10000 },
		};
		/// <summary>Static data's starter_pack 1 and its entries (the goods entry is not kept here).</summary>
		public int StarterPackId = 1;
		public int StarterPackMoney = 10000;
		public int StarterPackGolds = 100;
		public int StarterPackVehicle = 2;
		public int StarterPackSeconds = 86400;
		public int ChangeNamePrice = 45;
		public int[] Stocks = { 1 };
		public int StocksSeconds = 86400;
		/// <summary>The largest value of each characteristic, by EUpgradeType.</summary>
		public Dictionary<byte, int> UpgradeMaxima = new Dictionary<byte, int> { { 0, 10 }, { 1, 10 }, { 2, 10 }, { 3, 10 } };
		public int StartMoney = 10000;
		public int StartGolds = 100;
		public int StartVehicle = 1;
		public int MaxEquipmentSlots = 4;
		/// <summary>The protocol id the server speaks; a login with another one is refused.</summary>
		public string ProtocolId = MMO.Common.Operations.Login.PROTOCOL_ID;

		private readonly List<Account> m_accounts = new List<Account>();
		private int m_lastItemId;

		/// <summary>Listens on an address like "127.0.0.1:5055"; Stop ends it.</summary>
		public void Start(string address)
		{
			Listen(address);
		}

		/// <summary>An account for a password login.</summary>
		public Account AddAccount(string login, string password)
		{
			Account account = NewAccount(login);
			account.Login = login;
			account.Password = password;
			return account;
		}

		public Account FindAccount(int id)
		{
			return m_accounts.Find(a => a.Id == id);
		}

		/// <summary>Sends an event (Rc2Cl_AddFriendRequest, Rc2Cl_GroupRequest, Rc2Cl_ChangeItemUpgrade,
		/// Rc2Cl_JoinGame...) to the account's connection; false when it is not connected.</summary>
		public bool Push(int accountId, Data data)
		{
			foreach (ServerConnection connection in Connections)
			{
				Account account = connection.UserData as Account;
				if (account != null && account.Id == accountId)
				{
					// The game server lets in only the players the reception sent to it.
					Rc2Cl_JoinGame join = data as Rc2Cl_JoinGame;
					if (join != null)
					{
						GameServer.AddToken(join.m_token, account.Id, account.Name);
					}
					EventData eventData = new EventData();
					eventData.Code = data.EventDataId;
					eventData.Parameters = data.To();
					connection.SendEvent(eventData);
					return true;
				}
			}
			return false;
		}

		protected override void OnConnect(ServerConnection connection)
		{
		}

		protected override void OnOperationRequest(ServerConnection connection, OperationRequest request)
		{
			EType type = (EType)request.OperationCode;
			Account account = connection.UserData as Account;
			OperationData response;
			if (type == EType.Login)
			{
				response = Login(connection, Read<Login.Request>(request));
			}
			else if (account == null)
			{
				response = null;
			}
			else
			{
				response = Answer(account, type, request);
			}
			OperationResponse answer = new OperationResponse();
			answer.OperationCode = request.OperationCode;
			answer.ReturnCode = (short)(response == null ? ReturnCode.InvalidOperation : ReturnCode.Ok);
			answer.Parameters = response == null ? null : response.To();
			connection.SendResponse(answer);
		}

		private OperationData Answer(Account account, EType type, OperationRequest request)
		{
			switch (type)
			{
				case EType.Cl2Rc_GetDailyBonus:
					Cl2Rc_GetDailyBonus.Response bonus = new Cl2Rc_GetDailyBonus.Response();
					bonus.m_bonuses = new DailyBonus[0];
					bonus.m_gifts = new DailyGift[0];
					return bonus;
				case EType.Cl2Rc_GetServerVariables:
					Cl2Rc_GetServerVariables.Response variables = new Cl2Rc_GetServerVariables.Response();
					variables.m_variables = new Dictionary<string, object>();
					foreach (string name in Read<Cl2Rc_GetServerVariables.Request>(request).m_variables ?? new string[0])
					{
						if (Variables.ContainsKey(name))
						{
							variables.m_variables[name] = Variables[name];
						}
					}
					return variables;
				case EType.Cl2Rc_GetActiveStocks:
					Cl2Rc_GetActiveStocks.Response stocks = new Cl2Rc_GetActiveStocks.Response();
					stocks.m_stocks = (int[])Stocks.Clone();
					stocks.m_secondsLeft = StocksSeconds;
					return stocks;
				case EType.Cl2Rc_GetEquipmentSlots:
					Cl2Rc_GetEquipmentSlots.Request getSlots = Read<Cl2Rc_GetEquipmentSlots.Request>(request);
					Cl2Rc_GetEquipmentSlots.Response slots = new Cl2Rc_GetEquipmentSlots.Response();
					slots.m_success = HasSet(account, getSlots.m_itemId, getSlots.m_equipmentId);
					slots.m_slots = SlotsOf(account, getSlots.m_itemId);
					slots.m_equipmentSetId = getSlots.m_equipmentId;
					return slots;
				case EType.Cl2Rc_TryToBuySlot:
					return BuySlot(account, Read<Cl2Rc_TryToBuySlot.Request>(request));
				case EType.Cl2Rc_TryToChangeSlot:
					return ChangeSlot(account, Read<Cl2Rc_TryToChangeSlot.Request>(request));
				case EType.Cl2Rc_TryToGetStarterPack:
					Cl2Rc_TryToGetStarterPack.Response offer = new Cl2Rc_TryToGetStarterPack.Response();
					offer.m_starter_pack_id = StarterPackId;
					offer.m_seconds_left = StarterPackSeconds;
					return offer;
				case EType.Cl2Rc_TryToBuyStarterPack:
					Cl2Rc_TryToBuyStarterPack.Request pack = Read<Cl2Rc_TryToBuyStarterPack.Request>(request);
					Cl2Rc_TryToBuyStarterPack.Response packBought = new Cl2Rc_TryToBuyStarterPack.Response();
					packBought.m_bSuccess = pack.m_iStarterPackId == StarterPackId && StoreConfirms(pack.m_strToken);
					packBought.m_vehicles = new Dictionary<int, int>();
					if (packBought.m_bSuccess)
					{
						account.Money += StarterPackMoney;
						account.Golds += StarterPackGolds;
						packBought.m_vehicles.Add(AddVehicle(account, StarterPackVehicle), StarterPackVehicle);
					}
					packBought.m_iGolds = account.Golds;
					packBought.m_iMoney = account.Money;
					return packBought;
				case EType.Cl2Sv_BuyGolds:
					Cl2Sv_BuyGolds.Request buy = Read<Cl2Sv_BuyGolds.Request>(request);
					Cl2Sv_BuyGolds.Response golds = new Cl2Sv_BuyGolds.Response();
					golds.m_bSuccess = StoreConfirms(buy.m_strToken);
					if (golds.m_bSuccess)
					{
						account.Golds += buy.m_iGolds;
					}
					golds.m_iGolds = account.Golds;
					golds.m_iMoney = account.Money;
					return golds;
				case EType.Cl2Rc_StartRevardedAds:
					Cl2Rc_StartRevardedAds.Response started = new Cl2Rc_StartRevardedAds.Response();
					started.m_bSuccess = Read<Cl2Rc_StartRevardedAds.Request>(request).m_options == "chain";
					if (started.m_bSuccess)
					{
						started.m_token = System.Guid.NewGuid().ToString("N");
						account.AdsTokens.Add(started.m_token);
					}
					return started;
				case EType.Cl2Rc_FinishRevardedAds:
					Cl2Rc_FinishRevardedAds.Request view = Read<Cl2Rc_FinishRevardedAds.Request>(request);
					Cl2Rc_FinishRevardedAds.Response finished = new Cl2Rc_FinishRevardedAds.Response();
					finished.m_bSuccess = account.AdsTokens.Remove(view.m_token ?? "");
					finished.m_iGolds = account.Golds;
					// A token given back unwatched (no reward) earns no chain award.
					if (finished.m_bSuccess && !view.m_bNoReward)
					{
						account.FinishedAds++;
					}
					return finished;
				case EType.Cl2Rc_TryToGetChainAward:
					return ChainAward(account, Read<Cl2Rc_TryToGetChainAward.Request>(request).m_step);
				case EType.Cl2Rc_TryChangeName:
					return ChangeName(account, Read<Cl2Rc_TryChangeName.Request>(request).m_name);
				case EType.Cl2Rc_AddFriendSuccess:
					return FindAccount(Read<Cl2Rc_AddFriendSuccess.Request>(request).m_accountId) == null ? null : new Cl2Rc_AddFriendSuccess.Response();
				case EType.Cl2Rc_AddToGroupSuccess:
					return FindAccount(Read<Cl2Rc_AddToGroupSuccess.Request>(request).m_accountId) == null ? null : new Cl2Rc_AddToGroupSuccess.Response();
			}
			return null;
		}

		/// <summary>A device login (no login) has the install's account, made on its first login.</summary>
		private Login.Response Login(ServerConnection connection, Login.Request request)
		{
			Login.Response response = new Login.Response();
			Account account;
			if (request.m_protocol != ProtocolId)
			{
				response.m_eLoginType = ELoginType.ePROTOCOL_ERROR;
				return response;
			}
			if (string.IsNullOrEmpty(request.m_strLogin))
			{
				account = m_accounts.Find(a => a.Login == null && a.Guid == request.m_guid);
				if (account == null)
				{
					account = NewAccount(null);
					account.Guid = request.m_guid;
				}
			}
			else
			{
				account = m_accounts.Find(a => a.Login == request.m_strLogin && a.Password == request.m_strPassword);
			}
			if (account == null)
			{
				response.m_eLoginType = ELoginType.eFAULED;
				return response;
			}
			connection.UserData = account;
			response.m_eLoginType = ELoginType.eNORMAL;
			response.m_iAccontId = account.Id;
			response.m_strConnectionToken = System.Guid.NewGuid().ToString("N");
			response.m_iMoney = account.Money;
			response.m_iGolds = account.Golds;
			response.m_strUserName = account.Name;
			response.m_vehicles = new Dictionary<int, object>();
			foreach (KeyValuePair<int, SItemInfo> pair in account.Items)
			{
				response.m_vehicles.Add(pair.Key, pair.Value);
			}
			response.m_equipments = new Dictionary<int, int>(account.Equipments);
			response.m_viewAds = ViewAdsOf(account);
			response.m_upgradeInfo = new Dictionary<byte, int>(UpgradeMaxima);
			response.m_vehicleSlots = account.VehicleSlots.ToArray();
			return response;
		}

		private Account NewAccount(string login)
		{
			Account account = new Account();
			account.Id = m_accounts.Count + 1;
			account.Name = login ?? "?Player" + account.Id;
			account.Money = StartMoney;
			account.Golds = StartGolds;
			AddVehicle(account, StartVehicle);
			account.VehicleSlots.Add(StartVehicle);
			m_accounts.Add(account);
			return account;
		}

		/// <summary>A new vehicle item with one empty equipment slot; its id.</summary>
		private int AddVehicle(Account account, int vehicleId)
		{
			int itemId = ++m_lastItemId;
			SItemInfo vehicle = new SItemInfo();
			vehicle.m_vehicleId = vehicleId;
			vehicle.m_equipmentId = itemId;
			account.Items.Add(itemId, vehicle);
			account.Slots.Add(itemId, new List<int> { -1 });
			return itemId;
		}

		private static bool HasSet(Account account, int itemId, int equipmentSetId)
		{
			SItemInfo item;
			return account.Items.TryGetValue(itemId, out item) && item.m_equipmentId == equipmentSetId && account.Slots.ContainsKey(itemId);
		}

		private static int[] SlotsOf(Account account, int itemId)
		{
			List<int> slots;
			return account.Slots.TryGetValue(itemId, out slots) ? slots.ToArray() : new int[0];
		}

		/// <summary>The 2nd slot costs golds, the 3rd and 4th money (prices in Variables, in that order).</summary>
		private Cl2Rc_TryToBuySlot.Response BuySlot(Account account, Cl2Rc_TryToBuySlot.Request request)
		{
			Cl2Rc_TryToBuySlot.Response response = new Cl2Rc_TryToBuySlot.Response();
			if (HasSet(account, request.m_itemId, request.m_id))
			{
				List<int> slots = account.Slots[request.m_itemId];
				if (slots.Count < MaxEquipmentSlots)
				{
					string[] names = { "ammo_slot_coins_price", "ammo_slot_money_price", "ammo_slot_money_price_2" };
					int price = (int)Variables[names[Math.Min(slots.Count, names.Length) - 1]];
					bool golds = slots.Count == 1;
					if ((golds ? account.Golds : account.Money) >= price)
					{
						if (golds)
						{
							account.Golds -= price;
						}
						else
						{
							account.Money -= price;
						}
						slots.Add(-1);
						response.m_success = true;
					}
				}
			}
			response.m_slots = SlotsOf(account, request.m_itemId);
			response.m_money = account.Money;
			response.m_gold = account.Golds;
			return response;
		}

		/// <summary>Puts the equipment (-1: none) in slot m_slotNumber (from 1); one piece fits one slot only.</summary>
		private static Cl2Rc_TryToChangeSlot.Response ChangeSlot(Account account, Cl2Rc_TryToChangeSlot.Request request)
		{
			Cl2Rc_TryToChangeSlot.Response response = new Cl2Rc_TryToChangeSlot.Response();
			List<int> slots;
			int index = request.m_slotNumber - 1;
			if (account.Slots.TryGetValue(request.m_itemId, out slots) && index >= 0 && index < slots.Count
				&& (request.m_equipmentId == -1 || slots.IndexOf(request.m_equipmentId) < 0 || slots[index] == request.m_equipmentId))
			{
				slots[index] = request.m_equipmentId;
				response.m_success = true;
			}
			response.m_slots = SlotsOf(account, request.m_itemId);
			return response;
		}

		/// <summary>A watched ad's award for a chain step whose cool-down is over.</summary>
		private Cl2Rc_TryToGetChainAward.Response ChainAward(Account account, int step)
		{
			Cl2Rc_TryToGetChainAward.Response response = new Cl2Rc_TryToGetChainAward.Response();
			DateTime next;
			if (account.FinishedAds > 0 && AdsChain.ContainsKey(step)
				&& (!account.ViewAds.TryGetValue(step, out next) || next <= DateTime.UtcNow))
			{
				account.FinishedAds--;
				account.Golds += AdsChain[step][0];
				account.Money += AdsChain[step][1];
				account.ViewAds[step] = DateTime.UtcNow.AddSeconds(AdsCooldownSeconds);
				response.m_success = true;
			}
			response.m_viewAds = ViewAdsOf(account);
			return response;
		}

		/// <summary>Error 0: changed; 1: not enough money; 2: invalid name. The first change (a
		/// name starting with '?') is free.</summary>
		private Cl2Rc_TryChangeName.Response ChangeName(Account account, string name)
		{
			Cl2Rc_TryChangeName.Response response = new Cl2Rc_TryChangeName.Response();
			int price = account.Name.StartsWith("?") ? 0 : ChangeNamePrice;
			if (string.IsNullOrEmpty(name) || name.Length > 12 || name.StartsWith("?")
				|| m_accounts.Exists(a => a != account && a.Name == name))
			{
				response.m_iErrorCode = 2;
			}
			else if (account.Money < price)
			{
				response.m_iErrorCode = 1;
			}
			else
			{
				account.Money -= price;
				account.Name = name;
			}
			response.m_money = account.Money;
			return response;
		}

		private static Dictionary<int, int> ViewAdsOf(Account account)
		{
			Dictionary<int, int> secondsLeft = new Dictionary<int, int>();
			foreach (KeyValuePair<int, DateTime> pair in account.ViewAds)
			{
				secondsLeft[pair.Key] = Math.Max(0, (int)Math.Ceiling((pair.Value - DateTime.UtcNow).TotalSeconds));
			}
			return secondsLeft;
		}

		/// <summary>Asks the store whether the purchase was paid: its receipt validation.</summary>
		private static bool StoreConfirms(string receipt)
		{
			try
			{
				new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), "reception").Validate(receipt);
				return true;
			}
			catch (IAPSecurityException)
			{
				return false;
			}
		}

		private static T Read<T>(OperationRequest request) where T : OperationData, new()
		{
			T data = new T();
			data.From(request.Parameters);
			return data;
		}
	}
}
