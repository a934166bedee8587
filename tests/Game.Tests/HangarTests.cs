/*
 * Drives the client UI end to end against a ReceptionServer running in the test process. Each
 * test's constructor points the shared RcClient at c_address, starts the server there, and builds
 * a UIManager with a canvas, an inactive prefab holder, a text dialog prefab and a process
 * indicator. Tests log in to an account the server holds, assemble views with Scene, Prefab and
 * Panel, and advance time with Step (frames only) or Pump (network update, game update and a
 * frame), because a server answer arrives only on a later update. Dispose stops the server and
 * runs one client update before the engine loop resets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core;
using LevelObjects;
using MMO.Client.Unity.Reseption;
using Reseption;
using Servers;
using UI;
using UI.Arsenal;
using UI.DailyRewards;
using UI.Hangar;
using UI.Hangar.Equipment;
using UI.Hangar.Warehouse;
using UIViewParts.ScrollRectImpl;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using SItemInfo = MMO.Common.Operations.SItemInfo;

namespace Game.Tests
{
	/// <summary>
	/// The options, the name change, the hangar and its equipment panel, on a client logged in
	/// to the reception stand-in.
	/// </summary>
	public class HangarTests : ClientTest
	{
		const string c_address = "127.0.0.1:5057";
		readonly ReceptionServer m_server = new ReceptionServer();
		readonly UIManager m_ui;
		readonly Transform m_prefabs, m_canvas;

		public HangarTests()
		{
			// The old connection is dropped and the address set before this server starts
			// listening on it.
			AimReception(c_address);
			m_server.Listen(c_address);

			m_prefabs = Node("Prefabs", null).transform;
			// The holder is inactive, so nothing built under it wakes, as with prefab assets.
			m_prefabs.gameObject.SetActive(false);
			m_ui = Node("UIManager", null).AddComponent<UIManager>();
			m_ui.m_canvas = Node("Canvas", null).AddComponent<Canvas>();
			m_canvas = m_ui.m_canvas.transform;
			m_ui.m_textDialogPrefab = Program.TextDialogPrefab(m_prefabs);
			m_ui.m_process = Node("Process", m_canvas).transform;
		}

		public override void Dispose()
		{
			m_server.Stop();
			// One client update after Stop lets the client handle the lost connection before the
			// scene is reset.
			RcClient.Instance.OnUpdate();
			base.Dispose();
		}

		[Fact]
		public void J6_OptionsApply_LanguageSwitchesTexts_ControlModeSwitchesPanels()
		{
			// off = 1 must give a paused listener, volume 0 and quality level 2; off = 0 must give
			// no pause, volume 1 and quality 0.
			foreach (byte off in new byte[] { 1, 0 })
			{
				GameSettings.SaveSetting(d => { d.m_sound = off; d.m_renderQuality = (byte)(2 * off); return d; });
				GameSettings.ApplySound();
				GameSettings.ApplyRenderQuality();
				Assert.True(AudioListener.pause == (off == 1) && AudioListener.volume == 1 - off && QualitySettings.GetQualityLevel() == 2 * off);
			}

			// The extra environment's listeners hear each change once; it is left on.
			GameSettings.ApplyAdditionalEnviroment();
			List<bool> heard = new List<bool>();
			Action<bool> listener = heard.Add;
			GameSettings.onAdditionalEnviromentChanged += listener;
			try
			{
				// Stored 1 is heard as false and 0 as true. The repeated 1 fires nothing, so 1, 1,
				// 0 gives false, true.
				foreach (byte stored in new byte[] { 1, 1, 0 })
				{
					GameSettings.SaveSetting(d => { d.m_additionalEnvironment = stored; return d; });
					GameSettings.ApplyAdditionalEnviroment();
				}
			}
			finally
			{
				// The event is static: without this removal the list would go on collecting in
				// later tests.
				GameSettings.onAdditionalEnviromentChanged -= listener;
			}
			Assert.Equal(new[] { false, true }, heard);

			// With no language stored a Russian system picks Russian; the list then picks English, and the
			// texts follow.
			Application.systemLanguage = SystemLanguage.Russian;
			ButtonSelectLanguage picker = Scene<ButtonSelectLanguage>(m_canvas, p =>
			{
				p.gameObject.AddComponent<Button>();
				p.m_languagesList.sizeDelta = new Vector2(100, 300);
				p.m_arLanguages = new[]
				{
					new LanguageContentView { m_eName = ELanguage.English, m_view = Node("En", p.transform).transform },
					new LanguageContentView { m_eName = ELanguage.Russian, m_view = Node("Ru", p.transform).transform },
				};
			});
			Step(10);
			Assert.Equal(ELanguage.Russian, LocalizedText.Language);
			Assert.Equal("Да", LocalizedText.GetText("YES"));
			Assert.True(picker.m_arLanguages[1].m_view.gameObject.activeSelf && !picker.m_arLanguages[0].m_view.gameObject.activeSelf);
			Assert.False(picker.m_selectDlg.gameObject.activeSelf);
			picker.GetComponent<Button>().onClick.Invoke();
			Step(10);
			Assert.True(picker.m_selectDlg.gameObject.activeSelf);
			// The open list sits at y = 0 after ten frames.
			Assert.Equal(0f, picker.m_languagesList.anchoredPosition.y);
			picker.OnSelectLanguage((int)ELanguage.English);
			Step(10);
			Assert.Equal(ELanguage.English, LocalizedText.Language);
			Assert.Equal("Yes", LocalizedText.GetText("YES"));
			Assert.True(picker.m_arLanguages[0].m_view.gameObject.activeSelf && !picker.m_arLanguages[1].m_view.gameObject.activeSelf);
			Assert.False(picker.m_selectDlg.gameObject.activeSelf);

			// The control mode shows the panels of its id and fades the selector's marks.
			ControlsPanel first = Scene<ControlsPanel>(m_canvas), second = Scene<ControlsPanel>(m_canvas, p => p.m_iId = 1);
			ControlSelector selector = Scene<ControlSelector>(m_canvas, s =>
			{
				// Each method gets a child Image; the selected method's mark shows at alpha 1 and
				// the other fades to 0.
				Node("Mark", s.m_firstMethod.transform).AddComponent<Image>();
				Node("Mark", s.m_secondMethod.transform).AddComponent<Image>();
			});
			Image secondMark = selector.m_secondMethod.GetComponentInChildren<Image>();
			Step();
			Assert.True(first.gameObject.activeSelf && !second.gameObject.activeSelf);
			Assert.Equal(0f, secondMark.color.a);
			selector.OnSelect(1);
			Step(5);
			Assert.True(!first.gameObject.activeSelf && second.gameObject.activeSelf);
			Assert.Equal(1f, secondMark.color.a);
		}

		[Fact]
		public void J7_NameChange_FirstFree_SecondCharged_BadAndTakenNamesRefused()
		{
			m_server.AddAccount("Taken", "x");
			// The account starts as "?Player1". The test shows its first change costs nothing: no
			// price is shown and the money stays the same.
			ReceptionServer.Account account = LogIn(a => a.Name = "?Player1");
			ChangeNameDlg prefab = Prefab<ChangeNameDlg>(), dialog = null;
			// ShowDialog's callback runs Setup and keeps the dialog, so each open() replaces
			// dialog with the new instance.
			Action open = () => m_ui.ShowDialog(prefab, (d, window) => { d.Setup(window); dialog = d; });
			open();
			Assert.False(dialog.m_priceContainer.gameObject.activeSelf);

			dialog.m_input.text = "bad/name";
			// "bad/name" is refused on the client: an error shows and OK stays, with no request
			// sent.
			dialog.OnPressOk();
			Assert.True(dialog.m_errorMinSym.gameObject.activeSelf && dialog.m_buttonOk.gameObject.activeSelf);

			dialog.m_input.text = "Taken";
			dialog.OnPressOk();
			// A valid name goes to the server: the process indicator shows and OK hides until the
			// answer comes with Pump.
			Assert.True(m_ui.m_process.gameObject.activeSelf && !dialog.m_buttonOk.gameObject.activeSelf);
			Pump();
			Assert.True(dialog.m_errorInvalidName.gameObject.activeSelf && dialog.m_buttonOk.gameObject.activeSelf);
			Assert.False(m_ui.m_process.gameObject.activeSelf);
			Assert.Equal("?Player1", Rc.UserName);

			int money = Rc.Money;
			dialog.m_input.text = "Tanker";
			dialog.OnPressOk();
			Pump();
			// Unity's == treats a destroyed object as null, so this checks that a successful
			// change closed the dialog; Assert.Null compares references and would fail.
			Assert.True(dialog == null);
			Assert.Equal("Tanker", Rc.UserName);
			Assert.Equal(money, Rc.Money);

			open();
			Assert.True(dialog.m_priceContainer.gameObject.activeSelf);
			dialog.m_input.text = "Tanker2";
			dialog.OnPressOk();
			Pump();
			Assert.Equal("Tanker2", account.Name);
			// The second change is charged exactly m_changeNamePrice.
			Assert.Equal(money - dialog.m_changeNamePrice, Rc.Money);
		}

		[Fact]
		public void J8_HangarShowsAndSwitchesVehicles_OpensDialogs_MenuOpensPanels()
		{
			LogIn(a =>
			{
				// Item 99 puts vehicle 2 on the account next to the starting vehicle, and slot 2
				// makes it a second card.
				a.Items[99] = new SItemInfo { m_vehicleId = 2, m_equipmentId = 99 };
				a.VehicleSlots.Add(2);
			});
			HangarController hangar = BuildHangar();
			HangarDroppingMenu menu = Scene<HangarDroppingMenu>(m_canvas, m =>
			{
				m.m_hangarController = hangar;
				m.m_accountPanel = Panel<AccountMainInfoView>();
				m.m_menu.sizeDelta = new Vector2(200, 400);
			});
			Step(2);
			Image tank = hangar.m_vehicleChanger.m_vehicle;
			// Sprites are indexed by vehicle id: vehicle 1 shows m_vehicleSprites[1].
			Assert.Same(Factory.Instance.m_vehicleSprites[1], tank.sprite);

			hangar.ChangeSlot();
			Transform cards = hangar.m_slots.m_container;
			Assert.Equal(2, cards.childCount);
			// Card 1 holds vehicle 2, whose name comes from the static data.
			Assert.Equal("Howitzer", cards.GetChild(1).GetComponent<VehicleInfoShortView>().m_name.text);
			cards.GetChild(1).GetComponent<Button>().onClick.Invoke();
			Assert.Equal(2, HangarController.CurrentVehicleId);
			Assert.Same(Factory.Instance.m_vehicleSprites[2], tank.sprite);

			hangar.OnOpenDailyRewards();
			DailyRewardsDlg rewards = Object.FindObjectOfType<DailyRewardsDlg>();
			// The dialog's parent carries the button that closes it, so tapping there destroys the
			// dialog.
			rewards.transform.parent.GetComponent<Button>().onClick.Invoke(); // a tap beside it
			Assert.True(rewards == null);
			hangar.OnOpenTasks();
			TasksController tasks = Object.FindObjectOfType<TasksController>();
			tasks.GetComponent<ModalWindowMember>().CloseWindow();
			Assert.True(tasks == null);

			// The dropping menu slides in, closes on a tap outside, and its items open panels.
			menu.OnOpenMenu();
			Step(5);
			Assert.True(menu.m_blockingArea.gameObject.activeSelf);
			// Open, the menu sits at y = 0; closed, it is pushed up by its own height, 400, as set
			// in setup.
			Assert.Equal(0f, menu.m_menu.anchoredPosition.y);
			menu.m_blockingArea.onClick.Invoke();
			Step(5);
			Assert.False(menu.m_blockingArea.gameObject.activeSelf);
			Assert.Equal(400f, menu.m_menu.anchoredPosition.y);
			menu.OnOpenMenu();
			Step(5);
			menu.OnAccountSettings();
			Assert.True(menu.m_accountPanel.gameObject.activeSelf);
			// The header shows the ACCOUNT text in upper case.
			Assert.Equal(LocalizedText.GetText("ACCOUNT").ToUpper(), hangar.m_navigationController.m_headerText.text);
			Assert.False(menu.m_blockingArea.gameObject.activeSelf);
		}

		[Fact]
		public void J9_EquipmentListInfoFitAndRemove_SlotPurchase_SlotSummary()
		{
			// The account owns some of equipment 1 and has 1000 cubes (Money).
			LogIn(a => { a.Equipments[1] = 3; a.Money = 1000; });
			HangarController hangar = BuildHangar();
			EquipmentSlotsInfoView summary = Scene<EquipmentSlotsInfoView>(m_canvas, s =>
			{
				s.m_backgroundsSlots = new[] { Node("Bg", s.transform).AddComponent<Image>() };
				s.m_iconsSlots = new[] { Node("Icon", s.transform).AddComponent<Image>() };
				s.m_countsSlots = new[] { Node("Count", s.transform).AddComponent<Text>() };
			});
			Step(2);
			hangar.OnOpenEquipment();
			Pump(5);

			EquipmentController panel = hangar.m_navigationController.m_equipmentController;
			Assert.True(panel.gameObject.activeSelf);
			EquipmentView[] list = Children<EquipmentView>(panel.m_equipmentContainer);
			Assert.Equal(new[] { "Extra shells", "Reactive armour", "Repair kit" }, list.Select(v => v.m_name.text));
			Assert.True(list[0].m_count.gameObject.activeSelf && list[1].m_conditionText.gameObject.activeSelf); // armour needs armour 2
			EquipmentSlotView[] slots = Children<EquipmentSlotView>(panel.m_slots.m_slotsContainer);
			Assert.True(slots[0].m_emptyContent.gameObject.activeSelf && slots[0].m_selectContent.gameObject.activeSelf);
			// Slot 1 can be bought for 50 coins; slots 2 and 3 are locked until the one before is
			// bought.
			Assert.True(slots[1].m_buyContent.gameObject.activeSelf && slots[1].m_coinsIcon.gameObject.activeSelf);
			Assert.Equal("50", slots[1].m_priceText.text);
			Assert.True(slots[2].m_lockedContent.gameObject.activeSelf && slots[3].m_lockedContent.gameObject.activeSelf);

			// Fit from the info dialog, then remove it again; the summary follows.
			foreach (bool fit in new[] { true, false })
			{
				list[0].ShowDialogInfo();
				EquipmentInfoView info = Object.FindObjectOfType<EquipmentInfoView>();
				Assert.Equal("Extra shells", info.m_equipmentName.text);
				Assert.Equal(fit, info.m_loadButton.gameObject.activeSelf);
				Assert.Equal(!fit, info.m_unloadButton.gameObject.activeSelf);
				if (fit)
				{
					// Shown as a buy slot before (a reused view): the fitted item replaces it.
					slots[0].ShowBuy(false, 50);
					info.Load();
				}
				else
				{
					info.Unload();
				}
				Pump();
				Assert.True(info == null);
				// The vehicle's slot list holds the fitted equipment id 1, or -1 once removed.
				Assert.Equal(new[] { fit ? 1 : -1 }, Rc.GetVehicleSlots(1));
				Assert.Equal(fit, slots[0].m_equipmentContent.gameObject.activeSelf);
				Assert.False(slots[0].m_buyContent.gameObject.activeSelf);
				Assert.Equal(fit, summary.m_iconsSlots[0].gameObject.activeSelf);
			}
			Assert.Equal("10", summary.m_countsSlots[0].text);

			// The second slot costs coins (enough); the third costs cubes (not enough).
			slots[1].m_buyButton.onClick.Invoke();
			Pump();
			// Coins are Golds: the purchase takes 50 from the server's starting golds.
			Assert.Equal(m_server.StartGolds - 50, Rc.Golds);
			Assert.True(slots[1].m_emptyContent.gameObject.activeSelf && !slots[1].m_lockedContent.gameObject.activeSelf);
			// Buying slot 1 unlocks slot 2, priced in cubes.
			Assert.True(slots[2].m_buyContent.gameObject.activeSelf && slots[2].m_moneyIcon.gameObject.activeSelf);
			Assert.Equal("5 000", slots[2].m_priceText.text);
			slots[2].m_buyButton.onClick.Invoke();
			Pump();
			// 5000 costs minus the 1000 cubes owned leaves 4000 missing, shown in the TextDialog.
			Assert.Equal(string.Format(LocalizedText.GetText("MSG.NOT_ENOUGH_CUBES"), 4000), Object.FindObjectOfType<TextDialog>().m_text.text);
			// The refused purchase leaves the vehicle with two slots.
			Assert.Equal(2, Rc.GetVehicleSlots(1).Count);
		}

		/// <summary>The hangar scene: the factory, the hangar with its slots and dialogs, the navigation and its panels.</summary>
		HangarController BuildHangar()
		{
			Scene<Factory>(null, f =>
			{
				// Three sprites cover indices 0 to 2, so vehicle ids 1 and 2 index them directly.
				f.m_vehicleSprites = Enumerable.Range(0, 3).Select(i => new Sprite()).ToArray();
				f.m_vehicleClassSprites = f.m_vehicleSprites;
				f.m_equipmentSprites = Enumerable.Range(0, 4).Select(i => new Sprite()).ToArray();
			});
			NavigationController navigation = Scene<NavigationController>(m_canvas, n =>
			{
				n.m_upgradeController = Panel<UpgradesController>();
				n.m_vehicleLevelController = Panel<VehicleLevelListContoller>();
				n.m_shopPanel = Panel<ShopPanel>();
				n.m_collectionsController = Panel<CollectionsController>();
				n.m_warehouseController = Panel<WarehouseController>();
				n.m_equipmentController = Panel<EquipmentController>(e =>
				{
					e.m_equipmentViewPrefab = Prefab<EquipmentView>();
					e.m_equipmentInfoViewPrefab = Prefab<EquipmentInfoView>();
					// The slot prefab is built with Buttons on its equipment and empty contents
					// before it is handed to the slots view.
					e.m_slots = Scene<EquipmentSlotsView>(e.transform, s => s.m_slotPrefab = Prefab<EquipmentSlotView>(v =>
					{
						v.m_equipmentContent.gameObject.AddComponent<Button>();
						v.m_emptyContent.gameObject.AddComponent<Button>();
					}));
				});
			});
			return Scene<HangarController>(m_canvas, h =>
			{
				h.m_navigationController = navigation;
				h.m_vehicleChanger = Scene<VehicleChanger>(h.transform);
				h.m_slots = Scene<VehicleSlotsView>(h.transform, s => s.m_slotPrefab = Prefab<VehicleInfoShortView>(v => v.gameObject.AddComponent<Button>()));
				// The hangar uses the UIManager's text dialog prefab, so its messages appear as
				// the TextDialog found in J9.
				h.m_textForm = m_ui.m_textDialogPrefab;
				h.m_dailyRewardsPrefab = Prefab<DailyRewardsDlg>();
				// The tasks window closes through ModalWindowMember, which J8 calls.
				h.m_tasksPrefab = Prefab<TasksController>(t => t.gameObject.AddComponent<ModalWindowMember>());
			});
		}

		/// <summary>A password login of a new account, changed by edit before it logs in.</summary>
		ReceptionServer.Account LogIn(Action<ReceptionServer.Account> edit)
		{
			// Fixed credentials. edit runs before login, so the server answers the login with the
			// edited account.
			ReceptionServer.Account account = m_server.AddAccount("pilot", "secret");
			edit(account);
			LogIn("pilot", "secret");
			return account;
		}

		static T[] Children<T>(Transform container) where T : Component
		{
			// One entry per child, in child order; a child without T gives null.
			return Enumerable.Range(0, container.childCount).Select(i => container.GetChild(i).GetComponent<T>()).ToArray();
		}

		/// <summary>An asset: under the inactive prefab holder.</summary>
		T Prefab<T>(Action<T> setup = null) where T : Component
		{
			// Built under the inactive holder, so the prefab never wakes.
			return Build(m_prefabs, setup);
		}

		/// <summary>A hidden panel of the canvas.</summary>
		T Panel<T>(Action<T> setup = null) where T : Component
		{
			// Build leaves it inactive under the canvas: hidden until navigation shows it.
			return Build(m_canvas, setup);
		}
	}
}
