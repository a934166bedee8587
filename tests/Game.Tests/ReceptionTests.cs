/*
 * Tests the client's reception connection end to end against an in-process ReceptionServer
 * listening on loopback. The constructor aims the client at that address, adds a UIManager and
 * starts listening. Dispose stops the server and runs one OnUpdate on the process-wide RcClient so
 * the drop is handled inside this test. Each test logs in through the LogIn helper, then edits the
 * server's account, pushes events or sends requests. It then pumps the client until responses and
 * events arrive, and asserts on Rc's state and on how often its events fired.
 */
using System;
using MMO.Client.Unity.Operations;
using MMO.Client.Unity.Reseption;
using MMO.Common.NetData;
using ELoginType = MMO.Common.Operations.ELoginType;
using EUpgradeType = MMO.Common.Operations.EUpgradeType;
using SItemInfo = MMO.Common.Operations.SItemInfo;
using Reseption;
using Servers;
using StaticData;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	// The reception connection (RcClient, Rc, the operations) against the reception stand-in.
	public class ReceptionTests : ClientTest
	{
		private const string c_address = "127.0.0.1:5055";
		/// <summary>
		/// A fresh server per test, since xUnit builds a new instance of the class for every test.
		/// </summary>
		private readonly ReceptionServer m_server = new ReceptionServer();

		public ReceptionTests()
		{
			AimReception(c_address);
			Add<UI.UIManager>(); // a dropped connection loads the Start scene through it
			m_server.Listen(c_address);
		}

		public override void Dispose()
		{
			m_server.Stop();
			// RcClient.Instance outlives the test, so the drop is handled here and not in
			// whichever test runs next.
			RcClient.Instance.OnUpdate();
			base.Dispose();
		}

		[Fact]
		public void LoginRoundTripFillsTheAccountState()
		{
			// An empty name and password log in as a guest, whose generated name starts with "?".
			LogIn("", "");
			Assert.StartsWith("?", Rc.UserName);

			// The account is set up before the second login, so the login response carries these
			// values.
			ReceptionServer.Account account = m_server.AddAccount("tester", "secret");
			account.Equipments[3] = 2;
			// The ad time lies 100 s ahead; the assertion further down accepts 90 to 101 s for
			// time spent in transit and for rounding.
			account.ViewAds[1] = DateTime.UtcNow.AddSeconds(100);
			foreach (SItemInfo info in account.Items.Values)
			{
				info.m_upgradeArmor = 5;
			}
			int slotEvents = 0, adsEvents = 0;
			// Subscribed before logging in, so each count of 1 means the login raised that event
			// exactly once.
			Rc.OnSlotChanged += () => slotEvents++;
			Rc.OnViewAdsChanged += () => adsEvents++;

			Assert.Equal(ELoginType.eNORMAL, LogIn("tester", "secret").Response.m_eLoginType);
			Assert.Equal("tester", Rc.UserName);
			Assert.Equal(account.Id, Rc.AccountId);
			Assert.Equal(m_server.StartMoney, Rc.Money);
			Assert.Equal(m_server.StartGolds, Rc.Golds);
			// A new account owns only vehicle slot 1, so slot 2 has no vehicle item.
			Assert.Equal(new[] { 1 }, Rc.VehicleSlots);
			item vehicle;
			Assert.True(Rc.TryToGetVehicleItem(1, out vehicle));
			Assert.False(Rc.TryToGetVehicleItem(2, out vehicle));
			Assert.Equal(2, Rc.Equipments[3]);
			Assert.InRange((Rc.ViewAds[1] - DateTime.UtcNow).TotalSeconds, 90, 101);
			Assert.Equal(5, Rc.UpgradeManager.GetLevel(1, EUpgradeType.eARMOR));
			// Armor level 5, as set on every item above, maps to 0.5.
			Assert.Equal(0.5f, Rc.UpgradeManager.CalcPercentageOfCharacteristic(EUpgradeType.eARMOR, 5));
			Assert.Equal(1, slotEvents);
			Assert.Equal(1, adsEvents);
		}

		[Fact]
		public void FailedLoginAndRefusedConnectionReachTheCallbackAndTheListener()
		{
			m_server.AddAccount("tester", "secret");
			// The account exists, so a wrong password yields eFAULED rather than a new guest.
			Assert.Equal(ELoginType.eFAULED, LogIn("tester", "wrong").Response.m_eLoginType);

			m_server.Stop();
			// One update lets the client see the drop, which leaves the active scene as Start.
			RcClient.Instance.OnUpdate();
			Assert.Equal("Start", SceneManager.GetActiveScene().name);
			new UnityEngine.GameObject("UI").AddComponent<UI.UIManager>(); // as the Start scene holds it
			ERcConnectState? told = null;
			// The handler goes on the singleton, so the finally block clears it and no later test
			// inherits it.
			RcClient.Instance.OnChangeConnectState += state => told = state;
			try
			{
				// The server is stopped, so this connect is refused and the listener is told
				// CS_DISCONNECTED.
				RcClient.Instance.Connect();
				Pump();
			}
			finally
			{
				RcClient.Instance.OnChangeConnectState = null;
			}
			Assert.Equal(ERcConnectState.CS_DISCONNECTED, told);
			Assert.False(Rc.IsConnected);
		}

		[Fact]
		public void ReceptionEventsRaiseTheirRcEvents()
		{
			LogIn("", "");
			Rc2Cl_AddFriendRequest friend = null;
			Rc2Cl_ChangeItemUpgrade upgrade = null;
			Rc.OnAddFriendRequest += data => friend = data;
			Rc.OnChangeItemUpgrade += data => upgrade = data;

			// Push reports true here because the logged-in account is connected to the server.
			Assert.True(m_server.Push(Rc.AccountId, new Rc2Cl_AddFriendRequest(7, "Bob")));
			// Arguments run vehicle, tower, gun, armor, last, as in UiTests' ChangeUpgrades
			// helper, so vehicle 1 gets cannon level 2.
			Assert.True(m_server.Push(Rc.AccountId, new Rc2Cl_ChangeItemUpgrade(1, 1, 2, 3, 4)));
			// A single pump delivers both events.
			Pump();

			Assert.Equal(7, friend.m_senderAccId);
			Assert.Equal("Bob", friend.m_senderName);
			Assert.Equal(1, upgrade.m_vehicleId);
			Assert.Equal(2, Rc.UpgradeManager.GetLevel(1, EUpgradeType.eCANNON));
		}

		[Fact]
		public void SlotPurchaseChangesTheVehicleEquipmentSlots()
		{
			LogIn("", "");
			item vehicle;
			Assert.True(Rc.TryToGetVehicleItem(1, out vehicle));
			int itemId = vehicle.id.Value, changes = 0;
			Rc.OnEquipmentSlotChanged += () => changes++;

			// Loading the slots with no callback still raises OnEquipmentSlotChanged, the first of
			// the two changes counted below.
			Cl2Rc_GetEquipmentSlots.SendRequest(Rc, itemId, vehicle.equipment_set_id.Value, null);
			Pump();
			Assert.Single(Rc.GetVehicleSlots(1));

			// As EquipmentSlotsView.OnBuySlot asks: the second slot costs golds.
			bool? success = null;
			// The slot kind is the name of set_type row 2; the callback casts its handler to read
			// m_success.
			Cl2Rc_TryToBuySlot.SendRequest(Rc, StaticDb.Instance.set_type[2L].name.Value, vehicle.equipment_set_id.Value, itemId,
				(h, ret) => success = ((Cl2Rc_TryToBuySlot.Handler)h).Response.m_success);
			Pump();
			Assert.True(success);
			// After the purchase the vehicle holds two slots, both -1, meaning nothing is fitted.
			Assert.Equal(new[] { -1, -1 }, Rc.VehicleEquipmentSlots[itemId]);
			Assert.Equal(2, changes);
			// The purchase costs exactly the server's ammo_slot_coins_price variable in golds.
			Assert.Equal(m_server.StartGolds - (int)m_server.Variables["ammo_slot_coins_price"], Rc.Golds);
		}
	}
}
