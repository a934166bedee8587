/*
 * Checks rules of the UI framework on components built in code rather than loaded from assets. The
 * constructor creates a UIManager with a canvas and an inactive Prefabs node, where tests put
 * their templates. Tests show copies through UIManager and step frames so destroyed objects
 * compare equal to null under Unity's overloaded equality. The equipment test adds rows to the
 * shared StaticDb table and removes them in a finally block. It feeds upgrade levels through the
 * connection's OnEvent, as the server's event would arrive, so the same EquipmentInfoRoot is seen
 * to react.
 */
using System.Collections.Generic;
using MMO.Common.NetData;
using MMO.Common.Operations;
using Reseption;
using Sql2Cs;
using StaticData;
using UI;
using UI.Arsenal;
using UI.Hangar;
using UI.Hangar.Equipment;
using UI.Hangar.Warehouse;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Rules of the UI framework: dialogs in modal windows, the yes/no text dialog, the hangar's
	/// panel navigation and a vehicle's equipment model.
	/// </summary>
	public class UiTests : ClientTest
	{
		readonly UIManager m_ui;
		readonly Transform m_prefabs;

		public UiTests()
		{
			m_ui = Node("UIManager", null).AddComponent<UIManager>();
			m_ui.m_canvas = Node("Canvas", null).AddComponent<Canvas>();
			m_prefabs = Node("Prefabs", null).transform;
			// Templates under this node stay inactive, while the copies shown from them are
			// active, as the first test checks.
			m_prefabs.gameObject.SetActive(false);
		}

		[Fact]
		public void ShownDialogIsCalledBackAtOnceAndClosesWithItsWindow()
		{
			ModalWindowMember prefab = Node("Dialog", m_prefabs).AddComponent<ModalWindowMember>();
			ModalWindowMember dialog = null;
			ModalWindow window = null;
			// The callback runs inside ShowDialog, so dialog and window are set by the next line.
			UIManager.Instance().ShowDialog(prefab, (d, w) => { dialog = d; window = w; });

			// What is shown is a copy of the template, placed in a new window on the canvas.
			Assert.NotSame(prefab, dialog);
			Assert.True(dialog.gameObject.activeInHierarchy);
			Assert.Same(window.transform, dialog.transform.parent);
			Assert.Same(m_ui.Canvas.transform, window.transform.parent);
			dialog.CloseWindow();
			// Destruction takes effect at the end of the frame; after one step both references
			// compare equal to null.
			Step();
			Assert.True(window == null && dialog == null);

			// The GameObject form hands back the component it found; the newest window is the current one.
			ModalWindow second = null;
			// This overload instantiates the GameObject and returns the ModalWindowMember found on
			// the copy.
			ModalWindowMember found = m_ui.ShowDialog<ModalWindowMember>(prefab.gameObject, "Title", w => second = w);
			Assert.Same(second.transform, found.transform.parent);
			// Closes the newest window, the one just opened.
			m_ui.CloseCurrentModalWindow();
			Step();
			Assert.True(second == null && found == null);
		}

		[Fact]
		public void YesNoTextDialogRunsTheChosenHandlerAndCloses()
		{
			m_ui.m_textDialogPrefab = Program.TextDialogPrefab(m_prefabs);

			foreach (bool yes in new[] { false, true })
			{
				string chosen = null;
				// The first handler belongs to "Yes" and m_button, the second to "No" and
				// m_secondButton.
				m_ui.ShowTextDialog("Header", "Sure?", () => chosen = "yes", "Yes", () => chosen = "no", "No");
				TextDialog dialog = Object.FindObjectOfType<TextDialog>();
				Assert.Equal("Sure?", dialog.m_text.text);
				Assert.Equal("No", dialog.m_secondButtonText.text);
				(yes ? dialog.m_button : dialog.m_secondButton).onClick.Invoke();
				Assert.Equal(yes ? "yes" : "no", chosen);
				// The dialog closes itself after running the handler and is gone one frame later.
				Step();
				Assert.True(dialog == null);
			}
		}

		[Fact]
		public void NavigationOpensPanelsStepsBackAndGoesHome()
		{
			NavigationController nav = Node("Navigation", null).AddComponent<NavigationController>();
			nav.m_leftButton = Node("Left", null).AddComponent<Button>();
			nav.m_rightButton = Node("Right", null).AddComponent<Button>();
			nav.m_leftButtonText = Node("LeftText", null).AddComponent<Text>();
			nav.m_rightButtonText = Node("RightText", null).AddComponent<Text>();
			nav.m_headerText = Node("Header", null).AddComponent<Text>();
			nav.m_deepPanel = Node("Deep", null).AddComponent<CanvasGroup>();
			nav.m_upgradeController = Build<UpgradesController>(null);
			nav.m_vehicleLevelController = Build<VehicleLevelListContoller>(null);
			nav.m_shopPanel = Build<ShopPanel>(null);
			nav.m_collectionsController = Build<CollectionsController>(null);
			nav.m_equipmentController = Build<EquipmentController>(null);
			nav.m_warehouseController = Build<WarehouseController>(null);
			nav.m_mainScreenElements = Node("Main", null).AddComponent<ToggleContainer>();
			RectTransform main = Node("MainContainer", nav.m_mainScreenElements.transform).AddComponent<RectTransform>();
			// The main container is 40 high; opening a panel slides it to y -40, and closing all
			// panels returns it to 0.
			main.sizeDelta = new Vector2(100, 40);
			GameObject shop = nav.m_shopPanel.gameObject, upgrades = nav.m_upgradeController.gameObject, collections = nav.m_collectionsController.gameObject;

			// The stack keeps two panels: the shop, opened first, drops out.
			nav.OpenPanel("shop");
			// Five frames let the slide finish before the position is read.
			Step(5);
			Assert.Equal(-40f, main.anchoredPosition.y);
			nav.OpenPanel("upgrades");
			nav.OpenPanel("collections");
			// Only the newest panel is active; earlier ones hide while they stay on the stack.
			Assert.Equal(new[] { false, false, true }, new[] { shop.activeSelf, upgrades.activeSelf, collections.activeSelf });

			// Back closes collections and reopens upgrades, with its header.
			nav.m_leftButton.onClick.Invoke();
			Assert.Equal(new[] { false, true, false }, new[] { shop.activeSelf, upgrades.activeSelf, collections.activeSelf });
			Assert.Equal(LocalizedText.GetText("HEADER.UPGRADES").ToUpper(), nav.m_headerText.text);
			nav.m_leftButton.onClick.Invoke();
			// With the shop dropped from the stack there is nothing to go back to, so navigation
			// itself hides.
			Assert.False(upgrades.activeSelf || nav.gameObject.activeSelf);
			Step(5);
			Assert.Equal(0f, main.anchoredPosition.y);

			// Home closes every open panel at once.
			nav.OpenPanel("shop");
			nav.OpenPanel("upgrades");
			// The right button goes home from any depth.
			nav.m_rightButton.onClick.Invoke();
			Step(5);
			Assert.False(shop.activeSelf || upgrades.activeSelf || nav.gameObject.activeSelf || nav.m_deepPanel.gameObject.activeSelf);
			Assert.Equal(0f, main.anchoredPosition.y);
			// Home sets the header back to the hangar label.
			Assert.Equal(LocalizedText.GetText("LABEL.HANGAR").ToUpper(), nav.m_headerText.text);
		}

		[Fact]
		public void EquipmentAvailabilityFollowsUpgradesAndSlotsTakeKindsInTurn()
		{
			const int vehicleId = 7001;
			// StaticDb.Instance is shared, so these test rows are removed in the finally block.
			Dictionary<long, equipment> table = StaticDb.Instance.equipment;
			// Armor needs level 2, cannon level 0, tower level 1.
			table[700101] = Row(700101, vehicleId, EquipmentType.Defence, EUpgradeType.eARMOR, 2);
			table[700102] = Row(700102, vehicleId, EquipmentType.Attack, EUpgradeType.eCANNON, 0);
			table[700103] = Row(700103, vehicleId, EquipmentType.Defence, EUpgradeType.eTOWER, 1);
			try
			{
				ChangeUpgrades(vehicleId, 0, 0, 0);
				EquipmentInfoRoot root = new EquipmentInfoRoot(vehicleId);
				// Slot kinds alternate Defence, Attack from slot 0, and slot 3 continues the
				// pattern past the three rows.
				Assert.Equal(new[] { EquipmentType.Defence, EquipmentType.Attack, EquipmentType.Defence, EquipmentType.Attack },
					new[] { root.GetSlotType(0), root.GetSlotType(1), root.GetSlotType(2), root.GetSlotType(3) });
				// A vehicle with no equipment rows has no slot kind.
				Assert.Equal(EquipmentType.None, new EquipmentInfoRoot(7002).GetSlotType(0));
				// m_baseCount comes from the row's count, which Row fixes at 3.
				Assert.Equal(3, root.FindEquipment(700102).m_baseCount);
				Assert.Null(root.FindEquipment(-1));

				EquipmentInfo armor = root.FindEquipment(700101);
				// With every level 0, only the cannon item, which needs level 0, is available.
				Assert.Equal(new[] { false, true, false }, root.m_equipments.ConvertAll(e => e.Avaliable).ToArray());
				// Tower 1 unlocks the tower item; armor 1 is still below the 2 the armor item
				// needs.
				ChangeUpgrades(vehicleId, 1, 0, 1);
				Assert.Equal(new[] { false, true, true }, root.m_equipments.ConvertAll(e => e.Avaliable).ToArray());
				ChangeUpgrades(vehicleId, 1, 0, 2);
				// Armor level 2 now meets the row's condition, read back through
				// ConditionUpgradeType and ConditionUpgradeValue.
				Assert.True(armor.Avaliable);
				Assert.Equal(EUpgradeType.eARMOR, armor.ConditionUpgradeType);
				Assert.Equal(2, armor.ConditionUpgradeValue);
			}
			finally
			{
				table.Remove(700101);
				table.Remove(700102);
				table.Remove(700103);
			}
		}

		/// <summary>The reception server's upgrade event for the vehicle, as the connection delivers it.</summary>
		static void ChangeUpgrades(int vehicleId, byte tower, byte gun, byte armor)
		{
			// Builds the Photon EventData from the message's To() parameters and hands it straight
			// to Rc.OnEvent, with no server involved; the last field is 0.
			RcClient.Instance.Rc.OnEvent(new ExitGames.Client.Photon.EventData { Parameters = new Rc2Cl_ChangeItemUpgrade(vehicleId, tower, gun, armor, 0).To() });
		}

		static equipment Row(int id, int vehicleId, EquipmentType type, EUpgradeType upgrade, int level)
		{
			// Every field is wrapped in Variant<int>; enum values are stored as their integers.
			return new equipment
			{
				id = new Variant<int>(id), vehicle_id = new Variant<int>(vehicleId), equipment_type = new Variant<int>((int)type),
				count = new Variant<int>(3), upgrade_type = new Variant<int>((int)upgrade), upgrade_value = new Variant<int>(level),
			};
		}
	}
}
