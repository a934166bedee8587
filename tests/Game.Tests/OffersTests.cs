using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using LevelObjects;
using Managers;
using MMO.Client.Unity;
using MMO.Client.Unity.Operations;
using MMO.Client.Unity.Reseption;
using MMO.Common.NetData;
using MMO.DbProxy;
using Reseption;
using Servers;
using StaticData;
using UI;
using UI.Arsenal;
using UI.DailyRewards;
using UI.Hangar;
using UI.StarterPacks;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Xunit;
using EType = MMO.Common.Operations.EType;
using EUpgradeType = MMO.Common.Operations.EUpgradeType;
using OperationData = MMO.Common.Operations.OperationData;

namespace Game.Tests
{
	/// <summary>Offers, invitations and cards of the hangar, logged in to the reception stand-in.</summary>
	public class OffersTests : ClientTest
	{
		const string Address = "127.0.0.1:5065";

		readonly Reception m_server = new Reception();
		readonly ReceptionServer.Account m_account;
		readonly UIManager m_ui;
		readonly Transform m_prefabs;

		public OffersTests()
		{
			AimReception(Address);
			m_server.Listen(Address);
			m_account = m_server.AddAccount("offers", "secret");

			m_ui = Scene<UIManager>(null);
			// The process indicator starts hidden; the ads test relies on that to see it turn on
			// while an award is claimed and off once the answer arrives.
			m_ui.m_process.gameObject.SetActive(false);
			// Prefabs are built under this inactive node, so they are not active in the scene
			// themselves.
			m_prefabs = Node("Prefabs", null).transform;
			m_prefabs.gameObject.SetActive(false);
		}

		public override void Dispose()
		{
			m_server.Stop();
			// One client update runs after the server stops, before the base cleanup.
			RcClient.Instance.OnUpdate();
			base.Dispose();
		}

		[Fact]
		public void StarterPackButtonCountsDown_ItsWindowShowsThePack_AndThePurchaseEndsUnpaid()
		{
			LogIn("offers", "secret");
			InitStore();
			NewFactory();
			StarterPackInfo prefab = Scene<StarterPackInfo>(m_prefabs);
			prefab.gameObject.AddComponent<ModalWindowMember>();
			// Four item slots, one for each of the four sprites the window is expected to show.
			for (int i = 0; i < 4; i++)
			{
				Node("Item", prefab.m_itemsContainer).AddComponent<Image>();
			}
			prefab.m_moneyIcons = Sprites("money1", "money2", "money3");
			prefab.m_coinsIcons = Sprites("coins1", "coins2", "coins3");
			prefab.m_vipIcons = Sprites("gold", "vip");
			StarterPackController controller = Scene<StarterPackController>(null);
			controller.m_windowPrefab = prefab;

			// The reception offers pack 1 for 24 hours.
			Step();
			Assert.False(controller.m_starterPackButton.gameObject.activeSelf);
			// The button stays hidden until the pump brings the reception's offer, whose 24 hours
			// then fill the timer.
			Pump();
			Assert.True(controller.m_starterPackButton.gameObject.activeSelf);
			Assert.Equal("24:00:00", controller.m_timerText.text);
			// Ten frames take the countdown down by one second, from 24:00:00 to 23:59:59.
			Step(10);
			Assert.Equal("23:59:59", controller.m_timerText.text);

			controller.ShowStarterPackWindow();
			StarterPackInfo info = UnityEngine.Object.FindObjectOfType<StarterPackInfo>();
			Assert.Equal("Starter pack|Money, coins, a vehicle and VIP status|BUY    7.5 $", info.m_name.text + "|" + info.m_description.text + "|" + info.m_price.text);
			Assert.Equal(new[] { "money3", "coins1", "howitzer", "vip" }, info.m_itemsContainer.GetComponentsInChildren<Image>().Select(i => i.sprite.name));

			// The window closes, no starter pack request reaches the reception, and money, golds
			// and the single owned item stay as they were.
			info.OnBuy();
			Step();
			Pump();
			Assert.True(info == null);
			Assert.DoesNotContain(m_server.Requests, r => r.OperationCode == (byte)EType.Cl2Rc_TryToBuyStarterPack);
			Assert.Equal(new[] { m_server.StartMoney, m_server.StartGolds, 1 }, new[] { Rc.Money, Rc.Golds, Rc.Items.Count });
		}

		[Fact]
		public void CoinPackEndsUnpaid_APendingPurchaseGoesToTheReceptionAndStaysWhenRefused()
		{
			LogIn("offers", "secret");
			InitStore();
			IAP.Instance.TryBuy(IAP.Instance.GOLDS_PACK_SMALL);
			Pump();
			// Nothing is left pending after the small gold pack.
			Assert.Equal(0, Pending().inapp);

			// Purchases the store took before the app closed: the reception refuses their receipts.
			foreach (string product in new[] { "cube.mediumbox", "cube.starterpack" })
			{
				// Each saved transaction stands for a purchase the store already took;
				// CompliteAllPurchase sends it, and since the reception refuses the receipt, the
				// stored record keeps inapp at 1.
				LocaleStorage.Instance.SaveStruct("TRANSACTION_SAFE_LOVELY", new TransactionSafe { inapp = 1, productId = product, orderId = "order", signature = "receipt" });
				IAP.Instance.CompliteAllPurchase();
				Pump();
				Assert.Equal(1, Pending().inapp);
			}
			// The medium box goes out as 1200 golds with its order and receipt; the starter pack
			// goes out with pack id 1. Neither changes the golds or grants VIP.
			Cl2Sv_BuyGolds.Request golds = Sent<Cl2Sv_BuyGolds.Request>(EType.Cl2Sv_BuyGolds);
			Assert.Equal(new object[] { 1200, "order", "receipt" }, new object[] { golds.m_iGolds, golds.m_strOrder, golds.m_strToken });
			Cl2Rc_TryToBuyStarterPack.Request pack = Sent<Cl2Rc_TryToBuyStarterPack.Request>(EType.Cl2Rc_TryToBuyStarterPack);
			Assert.Equal(new object[] { 1, "receipt" }, new object[] { pack.m_iStarterPackId, pack.m_strToken });
			Assert.Equal(m_server.StartGolds, Rc.Golds);
			Assert.False(IAP.Instance.IsVipUser());
		}

		[Fact]
		public void AdsButtonsEnableTheNextStepAndCountDownTheOthers_AFinishedViewClaimsTheAward()
		{
			// Step 1's cooldown ends 100 s from now; by the time the buttons read it a moment has
			// passed, so its timer shows 00:01:39.
			m_account.ViewAds[1] = DateTime.UtcNow.AddSeconds(100);
			LogIn("offers", "secret");
			AdsViewButton prefab = Scene<AdsViewButton>(m_prefabs);
			AdsButtonsController ads = Scene<AdsButtonsController>(null, c => c.m_prefab = prefab);
			AdsViewButton[] buttons = ads.m_container.GetComponentsInChildren<AdsViewButton>();

			// Step 1 cools down, step 2 is next, step 3 waits.
			Assert.Equal(new[] { false, true, false }, buttons.Select(b => b.m_button.interactable));
			Assert.Equal(new[] { "00:01:39", "", "" }, buttons.Select(b => b.m_timer.text));
			// The reward of step 3: 50 coins and 2500 money.
			Assert.Equal("50 2500", buttons[2].m_coins.text + " " + buttons[2].m_money.text);
			Pump();
			Step(10);
			Assert.Equal("00:01:38", buttons[0].m_timer.text);
			// Loading shows on the cooling and waiting steps but not on the next step, whose video
			// is ready.
			Assert.Equal(new[] { true, false, true }, buttons.Select(b => b.m_loadingContainer.gameObject.activeSelf));
			// A video is ready: the next step stays tappable.
			Assert.True(buttons[1].m_button.interactable);

			// Closed unwatched, the next step gives its token back with no reward; shown again, it takes a new one.
			ads.Close();
			// Closing sends FinishRevardedAds flagged with no reward, giving back the token of the
			// unwatched step.
			Pump(1);
			Assert.True(Sent<Cl2Rc_FinishRevardedAds.Request>(EType.Cl2Rc_FinishRevardedAds).m_bNoReward);
			ads.Show();
			Pump();

			// The next step's view, watched to the end: its token goes back to the reception, then the award.
			buttons[1].ShowAds();
			// The first update shows the process indicator while the claim is sent, the second
			// handles the answer and hides it.
			RcClient.Instance.OnUpdate();
			Assert.True(m_ui.m_process.gameObject.activeSelf);
			RcClient.Instance.OnUpdate();
			Assert.False(m_ui.m_process.gameObject.activeSelf);
			// The award of step 2 is 20 golds and 1000 money; step 2 then cools down for an hour
			// and step 3 becomes tappable.
			Assert.Equal(new[] { m_server.StartGolds + 20, m_server.StartMoney + 1000 }, new[] { Rc.Golds, Rc.Money });
			Assert.Equal(new[] { false, false, true }, buttons.Select(b => b.m_button.interactable));
			Assert.Equal("00:59:59", buttons[1].m_timer.text);
		}

		[Fact]
		public void StockOfferShowsAfterTheFirstAndSecondBattle_NotAfterTheThird()
		{
			LogIn("offers", "secret");
			StocksManager.Instance.Init();
			Pump();
			VehicleStockView content = Scene<VehicleStockView>(m_prefabs);
			// BattleCounter is static and the battle test counts on it too, so its value is
			// restored in finally even if an assertion fails.
			int battles = StocksController.BattleCounter;
			try
			{
				for (int battle = 1; battle <= 3; battle++)
				{
					// The hangar, loaded after each battle.
					StocksController.BattleCounter = battle;
					// A new hangar is built for each battle count, with StocksController given the
					// stock view as its content.
					GameObject hangar = Scene<HangarController>(null, h => h.gameObject.AddComponent<StocksController>().m_vehicleContent = content.gameObject).gameObject;
					VehicleStockView shown = UnityEngine.Object.FindObjectOfType<VehicleStockView>();
					// The offer opens after battles 1 and 2 only; after battle 3 no stock view is
					// found.
					Assert.Equal(battle < 3, shown != null);
					Assert.Equal(battle < 3 ? "Vehicles at a discount for a limited time" : null, battle < 3 ? shown.m_description.text : null);
					UnityEngine.Object.Destroy(hangar);
					// The opened window is closed so that the next round's search finds only the
					// new one.
					m_ui.CloseCurrentModalWindow();
					Step();
				}
			}
			finally
			{
				StocksController.BattleCounter = battles;
			}
		}

		[Fact]
		public void FriendAndGroupInvitationsAskAndSendTheAcceptance()
		{
			LogIn("offers", "secret");
			ReceptionServer.Account bob = m_server.AddAccount("bob", "pw");
			m_ui.m_textDialogPrefab = Program.TextDialogPrefab(m_prefabs);
			Node("Social", null).AddComponent<SocialController>();

			TextDialog asked = Ask(new Rc2Cl_AddFriendRequest(bob.Id, "Bob"));
			Assert.Equal("Bob wants to be your friend|Add to friends?", asked.m_header.text + "|" + asked.m_text.text);
			// The second button declines: no acceptance is sent. A repeated invitation accepted
			// with the main button sends the inviter's account id.
			asked.m_secondButton.onClick.Invoke();
			Pump();
			Assert.DoesNotContain(m_server.Requests, r => r.OperationCode == (byte)EType.Cl2Rc_AddFriendSuccess);
			Ask(new Rc2Cl_AddFriendRequest(bob.Id, "Bob")).m_button.onClick.Invoke();
			Pump();
			Assert.Equal(bob.Id, Sent<Cl2Rc_AddFriendSuccess.Request>(EType.Cl2Rc_AddFriendSuccess).m_accountId);

			asked = Ask(new Rc2Cl_GroupRequest(bob.Id, "Bob"));
			Assert.Equal("Bob invites you to a group|Accept?", asked.m_header.text + "|" + asked.m_text.text);
			asked.m_button.onClick.Invoke();
			Pump();
			Assert.Equal(bob.Id, Sent<Cl2Rc_AddToGroupSuccess.Request>(EType.Cl2Rc_AddToGroupSuccess).m_accountId);
		}

		[Fact]
		public void VehicleCards_CharacteristicBars_AndGiftTooltip_ShowTheirData()
		{
			LogIn("offers", "secret");
			Factory factory = NewFactory();
			vehicle scout = StaticDb.Instance.vehicle[1], howitzer = StaticDb.Instance.vehicle[2];

			// The account owns vehicle 1, in its hangar slot; vehicle 2 costs 500 coins or 25 000 money.
			VehicleLevelGroupInfoView owned = Card(scout), offered = Card(howitzer);
			// The owned card shows its selected content and no price; the offered one shows a
			// money price, formatted with a space as 25 000.
			Assert.Equal(new[] { true, false }, Active(owned.m_selectedContent, owned.m_priceContent));
			Assert.Equal("SCOUT 1 LEVEL", owned.m_normalNameText.text + " " + owned.m_normalLevelText.text);
			Assert.Equal(new[] { false, true, true, false }, Active(offered.m_selectedContent, offered.m_priceContent, offered.m_moneyIcon, offered.m_coinsIcon));
			Assert.Equal("25 000", offered.m_priceText.text);

			int infoClicks = 0;
			offered.m_infoButton.onClick.AddListener(() => infoClicks++);
			// Shown as the next group, the card hides its price and normal level, shows the locked
			// level, greys its icon, and does not pass info clicks on.
			offered.ShowLikeNextGroup();
			offered.m_infoButton.onClick.Invoke();
			Assert.Equal(0, infoClicks);
			Assert.Equal(new[] { false, false, true }, Active(offered.m_priceContent, offered.m_normalLevelText, offered.m_lockedLevelContainer));
			Assert.Equal("2 LEVEL", offered.m_lockedLevelText.text);
			Assert.Same(offered.m_grayScaleEffect, offered.m_vehicleIcon.material);
			owned.ShowLikeLockedGroup();
			Assert.Equal(new[] { false, true }, Active(owned.m_normalContainer, owned.m_lockedContainer));
			Assert.Equal("SCOUT", owned.m_lockedNameText.text);

			VehicleInfoShortView info = Scene<VehicleInfoShortView>(null);
			info.SetData(howitzer);
			Assert.Equal("Howitzer 2 level", info.m_name.text + " " + info.m_level.text);
			Assert.Same(factory.m_vehicleClassSprites[2], info.m_class.sprite);

			// Armour 5 of the reception's maximum 10; a negative level is one in progress.
			CharacteristicView view = Scene<CharacteristicView>(null);
			Assert.False(view.m_upgradeValueImage.gameObject.activeSelf);
			// A negative level is one in progress: -3 shows as level 2, with its bar near half for
			// value 5 of the maximum 10.
			view.UpdateView(-3, EUpgradeType.eARMOR, 5);
			Step(5);
			Assert.Equal("2 Armour 5", view.m_levelText.text + " " + view.m_nameValueText.text);
			Assert.InRange(view.m_currentValueImage.fillAmount, 0.45f, 0.5f);
			// Level 4 with an upgrade of 2 shows +2, and the upgrade bar reaches just past half.
			view.UpdateView(4, EUpgradeType.eARMOR, 5, 2);
			Step(5);
			Assert.Equal("4 +2", view.m_levelText.text + " " + view.m_updageValueText.text);
			Assert.InRange(view.m_upgradeValueImage.fillAmount, 0.5f, 0.55f);

			DailyGiftTooltip tooltip = Scene<DailyGiftTooltip>(null);
			tooltip.FillData(factory.m_vehicleSprites[2], "Howitzer", "A gift", 3);
			Assert.Equal("Howitzer|A gift|Day 3", tooltip.m_name.text + "|" + tooltip.m_description.text + "|" + tooltip.m_position.text);
		}

		// As StartScreen.Start does it.
		static void InitStore()
		{
			IAP store = IAP.Instance;
			if (!store.Inited)
			{
				Action<bool> inited = ok => Assert.True(ok);
				store.onInitComplite += inited;
				store.Init();
				store.onInitComplite -= inited;
			}
		}

		static TransactionSafe Pending()
		{
			// The pending transaction the store keeps in local storage between sessions.
			return LocaleStorage.Instance.LoadStruct<TransactionSafe>("TRANSACTION_SAFE_LOVELY");
		}

		T Sent<T>(EType type) where T : OperationData, new()
		{
			// The latest request of that operation code; the test fails if none was sent.
			OperationRequest request = m_server.Requests.LastOrDefault(r => r.OperationCode == (byte)type);
			Assert.NotNull(request);
			T data = new T();
			data.From(request.Parameters);
			return data;
		}

		TextDialog Ask(MMO.Common.NetData.Data invitation)
		{
			// A frame first, so the social controller has started before the invitation arrives.
			Step();
			Assert.True(m_server.Push(Rc.AccountId, invitation));
			Pump();
			return UnityEngine.Object.FindObjectOfType<TextDialog>();
		}

		static Factory NewFactory()
		{
			Factory factory = Node("Factory", null).AddComponent<Factory>();
			// Index 0 is a filler, so vehicle ids 1 and 2 index these arrays directly.
			factory.m_vehicleSprites = Sprites("none", "scout", "howitzer");
			factory.m_vehicleClassSprites = Sprites("none", "light", "artillery");
			return factory;
		}

		static VehicleLevelGroupInfoView Card(vehicle data)
		{
			VehicleLevelGroupInfoView card = Scene<VehicleLevelGroupInfoView>(null);
			// Selected content starts hidden so that the test sees SetData turn it on for the
			// owned vehicle.
			card.m_selectedContent.gameObject.SetActive(false);
			card.m_grayScaleEffect = new Material();
			card.SetData(data);
			return card;
		}

		static IEnumerable<bool> Active(params Component[] parts)
		{
			// Whether each part's own object is active, in the order given.
			return parts.Select(p => p.gameObject.activeSelf);
		}

		static Sprite[] Sprites(params string[] names)
		{
			// Named sprites, so assertions can tell which one a view took.
			return names.Select(n => new Sprite { name = n }).ToArray();
		}
	}
}
