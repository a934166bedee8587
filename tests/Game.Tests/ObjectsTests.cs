using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using LevelObjects;
using MMO.Client.Unity;
using MMO.Client.Unity.Operations;
using MMO.Client.Unity.Reseption;
using MMO.Common.NetData;
using Reseption;
using Rules;
using Servers;
using UI;
using UI.Buttons;
using UI.Animations;
using UI.Controls;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utils;
using Utils.Joystick;
using Xunit;

using Object = UnityEngine.Object;

namespace Game.Tests
{
	// Buttons, joysticks, a battle joined through the reception, level objects, effects.
	public class ObjectsTests : ClientTest
	{
		const string c_reception = "127.0.0.1:5255", c_game = "127.0.0.1:5256";
		readonly ReceptionServer m_reception = new ReceptionServer();
		readonly GameServer m_game = new GameServer("INGAME.NONAME");
		TeamVisibleChange m_marker;

		public ObjectsTests()
		{
			AimReception(c_reception);
			m_reception.Listen(c_reception);
			m_game.Listen(c_game);
		}

		public override void Dispose()
		{
			if (Core.Game.Instance.NetGame != null)
			{
				Core.Game.Instance.EndGame();
			}
			Core.Game.Instance.GameRules_OnKill = null;
			Core.Game.Instance.OnLocalPlayerDeath = null;
			Add<UIManager>(); // the dropped reception loads the start scene through it
			m_game.Stop();
			m_reception.Stop();
			RcClient.Instance.OnUpdate();
			base.Dispose();
		}

		// The account has 100 coins (golds) and 10000 cubes (money); a negative price is in cubes.
		[Fact]
		public void BuyButtonChecksTheBalanceAtTheClick_SupportMailsFromTheDevice()
		{
			LogIn("", "");
			Transform prefabs = Add<Transform>();
			prefabs.gameObject.SetActive(false);
			Add<UIManager>().m_textDialogPrefab = Program.TextDialogPrefab(prefabs);
			BuyButton buy = Add<Button>().gameObject.AddComponent<BuyButton>();
			buy.m_coinsIcon = Add<Image>(buy.transform);
			buy.m_moneyIcon = Add<Image>(buy.transform);
			buy.m_count = Add<Text>(buy.transform);
			int paid = 0;

			Assert.Equal(string.Format(LocalizedText.GetText("MSG.NOT_ENOUGH_COINS"), 50), Buy(buy, 150, () => paid = 150));
			Assert.Equal(string.Format(LocalizedText.GetText("MSG.NOT_ENOUGH_CUBES"), 10000), Buy(buy, -20000, () => paid = -20000));
			Assert.Null(Buy(buy, 100, () => paid = 100));
			Assert.Equal(100, paid);
			Assert.Null(Buy(buy, -10000, () => paid = -10000));
			Assert.Equal(-10000, paid);
			Assert.Equal("10000", buy.m_count.text);
			Assert.True(buy.m_moneyIcon.gameObject.activeSelf && !buy.m_coinsIcon.gameObject.activeSelf);

			Support support = Add<Support>();
			support.m_strSubject = "Help";
			Step();
			support.GetComponent<Button>().onClick.Invoke();
			Assert.StartsWith("mailto:support@game-support.example?subject=" + SystemInfo.deviceUniqueIdentifier + "%20%2f%20Help&body=", Application.lastOpenedURL);
			Assert.DoesNotContain("+", Application.lastOpenedURL);
		}

		[Fact]
		public void ButtonAnimationsAndTheAccordion()
		{
			// A button blinks between its sprite and the animation sprite every 0.5 s.
			Image blinking = Add<Image>();
			Sprite normal = blinking.sprite = new Sprite(), lit = new Sprite();
			blinking.gameObject.AddComponent<AnimateBtn>().m_animSprite = lit;
			Step(5);
			Assert.Same(lit, blinking.sprite);
			// Hidden while lit and shown again, it blinks back to its own sprite.
			blinking.gameObject.SetActive(false);
			blinking.gameObject.SetActive(true);
			Step(10);
			Assert.Same(normal, blinking.sprite);

			// A fade-in started while a fade-out runs wins: the object stays shown.
			AlphaFadeInOut fade = Add<AlphaFadeInOut>();
			fade.FadeOut();
			Step(2);
			fade.FadeIn();
			Step(10);
			Assert.True(fade.gameObject.activeSelf);
			Assert.Equal(1f, fade.GetComponent<CanvasGroup>().alpha);

			// A pressed button's content drops 9, rises when the pointer leaves, drops when it is back.
			Add<Factory>();
			ButtonContentAnimator pressed = Add<ButtonContentAnimator>();
			pressed.transition = Selectable.Transition.SpriteSwap;
			RectTransform content = Add<RectTransform>(pressed.transform);
			Func<Action<PointerEventData>, float> point = handler => { handler(new PointerEventData()); return content.localPosition.y; };
			Assert.Equal(new[] { -9f, 0f, -9f, 0f },
				new[] { point(pressed.OnPointerDown), point(pressed.OnPointerExit), point(pressed.OnPointerEnter), point(pressed.OnPointerUp) });

			// A click moves the container by the delta, the next one back; a click while it moves is dropped.
			Transform node = Add<Transform>();
			node.gameObject.SetActive(false);
			ButtonEasyMover mover = node.gameObject.AddComponent<ButtonEasyMover>();
			mover.m_button = Add<Button>(node);
			mover.m_container = Add<RectTransform>(node);
			mover.m_deltaMoving = new Vector2(0, 100);
			node.gameObject.SetActive(true);
			mover.m_button.onClick.Invoke();
			mover.m_button.onClick.Invoke();
			Step(8);
			Assert.Equal(100f, mover.m_container.anchoredPosition.y);
			mover.m_button.onClick.Invoke();
			Step(8);
			Assert.Equal(0f, mover.m_container.anchoredPosition.y);

			// Accordion 600 high, three headers of 80: an opened element takes the 360 left, opening
			// one closes the others, a click on an open one closes it.
			RectTransform box = Add<RectTransform>();
			box.sizeDelta = new Vector2(100, 600);
			box.gameObject.SetActive(false);
			HarmonyController harmony = box.gameObject.AddComponent<HarmonyController>();
			harmony.m_container = box;
			harmony.m_elements = new HarmonyElement[3];
			for (int i = 0; i < 3; i++)
			{
				RectTransform header = Add<RectTransform>(box);
				header.sizeDelta = new Vector2(100, 80);
				HarmonyElement element = harmony.m_elements[i] = header.gameObject.AddComponent<HarmonyElement>();
				element.m_button = Add<Button>(header);
				element.m_contentContainer = Add<RectTransform>(header);
				element.m_contentContainer.gameObject.AddComponent<LayoutElement>().preferredHeight = 0;
			}
			int opened = -1;
			harmony.onElementOpened = index => opened = index;
			box.gameObject.SetActive(true);
			Step();
			Func<int, float[]> click = index =>
			{
				harmony.m_elements[index].m_button.onClick.Invoke();
				Step(10);
				return harmony.m_elements.Select(e => e.LayoutElement.preferredHeight).ToArray();
			};
			Assert.Equal(new[] { 360f, 0f, 0f }, click(0));
			Assert.Equal(new[] { 0f, 360f, 0f }, click(1));
			Assert.Equal(1, opened);
			Assert.Equal(new[] { 0f, 0f, 0f }, click(1));
		}

		// Slot 0 holds the Scout (with a tower), slot 1 the Howitzer (without).
		[Fact]
		public void PanelTakesTheTowerOrNonTowerJoystick_JoystickValuesFollowThePointer()
		{
			m_reception.AddAccount("tester", "secret").VehicleSlots.Add(2);
			LogIn("tester", "secret");
			JoystickPanel panel = Add<JoystickPanel>();
			JoystickResolver resolver = panel.gameObject.AddComponent<JoystickResolver>();
			Joystick normal = resolver.m_normalJoystick = panel.m_joystick = Stick(panel.transform);
			Joystick stick = resolver.m_sauJoystick = Stick(panel.transform);
			Step();
			Assert.True(normal.gameObject.activeSelf && !stick.gameObject.activeSelf);
			HangarController.SelectedSlot = 1;
			Assert.True(!normal.gameObject.activeSelf && stick.gameObject.activeSelf);
			Assert.Same(stick, panel.m_joystick);
			Step();

			// Reach 100: the pointer 50 to the right is half a push, near the centre it presses (z);
			// released, the stick returns.
			PointerEventData pointer = new PointerEventData { pointerId = -1 };
			Input.mousePosition = new Vector3(150, 100, 0);
			stick.OnPointerDown(pointer);
			Step();
			Assert.Equal(new Vector4(0.5f, 0, 0, 0), Joystick.GetValue("Move"));
			Input.mousePosition = new Vector3(105, 100, 0);
			Step();
			Assert.Equal(new Vector4(0.5f, 0, 1, 0), Joystick.GetValue("Move"));
			stick.OnPointerUp(pointer);
			Step();
			Assert.Equal(Vector4.zero, Joystick.GetValue("Move"));
			Assert.Equal(Vector3.zero, stick.m_stick.transform.localPosition);

			// A tap panel follows its own finger's touch, wherever it stands in the touch list.
			panel.m_bTapControll = true;
			panel.m_strName = "tap";
			panel.OnPointerDown(new PointerEventData { pointerId = 1 });
			Input.touches = new[] { new Touch { fingerId = 1, position = new Vector2(30, 40) } };
			Step();
			Assert.Equal(new Vector4(30, 40, 1, -1), Joystick.GetValue("tap"));
		}

		// From the reception's Rc2Cl_JoinGame through the game server back to the hangar.
		[Fact]
		public void BattleJoinedThroughTheReception_ReportsAKill_EndsInTheHangar()
		{
			LogIn("", "");
			Player player = JoinBattle();

			// The server let in the account the reception sent; the views stand where it put the players.
			Assert.Equal(Rc.UserName, m_game.Units.Single(u => u.m_id == player.Item.Id).m_name);
			Assert.Equal(new Vector3(0, 0, -10), player.transform.position);
			ForeignPlayer bot = Object.FindObjectOfType<ForeignPlayer>();
			Assert.Equal(m_game.Bot.m_id, bot.Item.Id);
			// The player's team (1) reached the minimap and hid the marker meant for team 1's enemies.
			Assert.Equal(1, Core.Game.Instance.Rules.MiniMap.Team);
			Assert.False(m_marker.gameObject.activeSelf);

			// The bot's bullet hits the player: its view asks for the explosion on the AI's behalf.
			List<string> kills = new List<string>();
			Core.Game.Instance.GameRules_OnKill = (killer, target) => kills.Add(killer + ">" + target);
			m_game.Shoot(m_game.Bot, 1);
			Pump(1);
			LevelObjects.Bullet shot = Object.FindObjectOfType<LevelObjects.Bullet>();
			Deliver(shot, "OnCollisionEnter", new Collision(player.GetComponent<Collider>(), new[] { new ContactPoint(player.transform.position) }));
			Pump(2);
			Assert.Equal(new[] { "Player>" + Rc.UserName }, kills);
			Assert.Null(shot.Item);

			// The bot leaves: its view (not pooled) is destroyed.
			m_game.Remove(m_game.Bot, false);
			Pump(1);
			Assert.True(bot == null);

			// The end of the game counts the battle and returns to the hangar.
			int battles = StocksController.BattleCounter;
			m_game.EndGame(1);
			Pump(2);
			Assert.Equal(battles + 1, StocksController.BattleCounter);
			Assert.Equal("MainHangar", SceneManager.GetActiveScene().name);
			Assert.Null(Core.Game.Instance.NetGame);
			Assert.DoesNotContain(m_game.Units, u => u.m_name == Rc.UserName);
			Assert.True(Rc.IsConnected);
		}

		// The AI's name is a text key ("Player" in English); ten kills in a row ask for the
		// achievement, a death resets the count.
		[Fact]
		public void Kills_ReachTheRulesWithAiNamesLocalised_TenInARowAskForTheAchievement()
		{
			LogIn("", "");
			Item avatar = JoinBattle().Item, bot = Object.FindObjectOfType<ForeignPlayer>().Item;
			List<string> kills = new List<string>();
			Core.Game.Instance.GameRules_OnKill = (killer, target) => kills.Add(killer + ">" + target);
			bool died = false;
			Core.Game.Instance.OnLocalPlayerDeath = () => died = true;

			Explode(bot, avatar);
			Assert.Equal(new[] { "Player>" + Rc.UserName }, kills);
			Assert.True(died);

			for (int i = 1; i <= 10; i++)
			{
				Assert.Null(Object.FindObjectOfType<UM_GameServiceManager>());
				Explode(avatar, bot);
			}
			Assert.Equal(Rc.UserName + ">Player", kills[10]);
			Assert.NotNull(Object.FindObjectOfType<UM_GameServiceManager>());

			Object.Destroy(Object.FindObjectOfType<UM_GameServiceManager>().gameObject);
			Explode(bot, avatar);
			Explode(avatar, bot);
			Assert.Equal(13, kills.Count);
			Assert.Null(Object.FindObjectOfType<UM_GameServiceManager>());

			// An NPC's state machine exits the state it leaves at each change.
			List<string> steps = new List<string>();
			Npc.NpcStateMachine machine = new Npc.NpcStateMachine(null, 0.5f);
			machine.RegisterState(1, new State("patrol", steps));
			machine.RegisterState(2, new State("attack", steps));
			machine.ChangeState(1);
			machine.ChangeState(2);
			machine.ChangeState(1);
			Assert.Equal(new[] { "patrol+", "patrol-", "attack+", "attack-", "patrol+" }, steps);
		}

		class State : Npc.NpcState
		{
			readonly string m_name;
			readonly List<string> m_steps;

			public State(string name, List<string> steps)
			{
				m_name = name;
				m_steps = steps;
			}

			public override void Enter() { m_steps.Add(m_name + "+"); }
			public override void Exit() { m_steps.Add(m_name + "-"); }
		}

		[Fact]
		public void BulletsMinesDropsRadarZonesAndSceneryInABattle()
		{
			LogIn("", "");
			Player player = JoinBattle();
			Collider body = player.GetComponent<Collider>();

			// The player's bullet flies at its speed (40); its life (2 s) over, it asks the server to
			// explode it and its view goes back to the pool.
			GameServer.Unit shot = m_game.Shoot(m_game.Units.Single(u => u.m_id == player.Item.Id), 1);
			Pump(2);
			LevelObjects.Bullet bullet = Object.FindObjectOfType<LevelObjects.Bullet>();
			float z = bullet.transform.position.z;
			Pump(5);
			Assert.Equal(z + 20, bullet.transform.position.z, 2);
			Pump(30);
			Assert.DoesNotContain(shot, m_game.Units);
			Assert.False(bullet.gameObject.activeSelf);

			// The bot's mine (in the pooled view), laid where the player stands, stays there hidden from
			// the other team; the player's anti-mine zone disarms it and nobody is hurt.
			List<string> kills = new List<string>();
			Core.Game.Instance.GameRules_OnKill = (killer, target) => kills.Add(killer + ">" + target);
			m_game.Bot.m_pos = new float[] { 0, 0, -10 };
			GameServer.Unit mine = m_game.Shoot(m_game.Bot, 2);
			Pump(3);
			Assert.Equal(mine.m_id, bullet.Item.Id);
			Assert.False(bullet.gameObject.activeSelf);
			Assert.Equal(new Vector3(0, 0, -10), bullet.transform.position);
			Deliver(player.GetComponentInChildren<AntiMinesInteractorView>(), "OnTriggerEnter", bullet.GetComponent<Collider>());
			Pump(2);
			Assert.DoesNotContain(mine, m_game.Units);
			Assert.Empty(kills);

			GameServer.Unit drop = m_game.AddDrop(0, new float[] { 5, 0, 5 });
			Pump(1);
			DropView dropView = Object.FindObjectOfType<DropView>();
			Deliver(dropView, "OnTriggerEnter", body);
			Pump(1);
			Assert.DoesNotContain(drop, m_game.Units);
			Assert.True(dropView == null);
			// A drop whose prefab has no view is logged and left unshown; the battle goes on.
			m_game.AddDrop(1, new float[] { 5, 0, 5 });
			Pump(1);

			EnamyRadarHideZone zone = Add<EnamyRadarHideZone>();
			Step();
			Assert.True(zone.GetComponent<BoxCollider>().isTrigger);
			Deliver(zone, "OnTriggerEnter", body);
			Assert.False(player.m_radarMark.activeSelf);
			Deliver(zone, "OnTriggerExit", body);
			Assert.True(player.m_radarMark.activeSelf);

			// Scenery registers in cells of 10 and hides; the cells within 5 of the player's show.
			Transform prefabs = Add<Transform>();
			prefabs.gameObject.SetActive(false);
			Core.Game.Instance.m_destructablePoolPerf = Add<DestructibleEnvPoolObj>(prefabs);
			Core.GameSettings.ApplyAdditionalEnviroment();
			DestructibleEnv near = Add<DestructibleEnv>(), far = Add<DestructibleEnv>(), ring = Add<DestructibleEnv>();
			near.transform.position = new Vector3(5, 0, 5);
			far.transform.position = new Vector3(205, 0, 5);
			ring.transform.position = new Vector3(120, 0, 5);
			Pump(10);
			Assert.True(near.gameObject.activeSelf && !far.gameObject.activeSelf);
			player.transform.position = new Vector3(200, 0, 0);
			Pump(10);
			Assert.True(!near.gameObject.activeSelf && far.gameObject.activeSelf);

			// Lag (4 fps) hides it all; once it is over, the ring 5 to 9 cells from the player comes
			// back, and when the player drives off the update job hides it again.
			Step(4, 0.25f);
			Assert.False(far.gameObject.activeSelf || ring.gameObject.activeSelf);
			Step(70);
			Assert.True(ring.gameObject.activeSelf);
			player.transform.position = new Vector3(400, 0, 0);
			Step(10);
			Assert.False(ring.gameObject.activeSelf);
		}

		[Fact]
		public void EffectsRotateAndDestructThemselves_KeeperFindsObjectsByName()
		{
			CFX_AutoRotate rotating = Add<CFX_AutoRotate>();
			rotating.rotation = new Vector3(0, 90, 0);
			Step(10);
			Assert.Equal(90f, rotating.transform.eulerAngles.y, 2);

			// An effect goes when its particle systems, children included, have all stopped.
			ParticleSystem burst = Add<CFX_AutoDestructShuriken>().GetComponent<ParticleSystem>();
			ParticleSystem spark = Add<ParticleSystem>(burst.transform);
			CFX_AutoDestructShuriken pooled = Add<CFX_AutoDestructShuriken>();
			pooled.OnlyDeactivate = true;
			burst.Stop();
			Step(6);
			Assert.True(burst != null);
			spark.Stop();
			pooled.GetComponent<ParticleSystem>().Stop();
			Step(6);
			Assert.True(burst == null && pooled != null && !pooled.gameObject.activeSelf);

			CFX_AutodestructWhenNoChildren holder = Add<CFX_AutodestructWhenNoChildren>();
			Object.Destroy(Add<Transform>(holder.transform).gameObject);
			Assert.True(holder != null);
			Step();
			Assert.True(holder == null);

			GameObjectKeeper keeper = Add<GameObjectKeeper>();
			keeper.m_names.Add("camera");
			keeper.m_objects.Add(Add<Camera>().gameObject);
			Assert.NotNull(keeper.GetObjectComponent<Camera>("camera"));
			Assert.Null(keeper.GetObjectComponent<Camera>("none"));
		}

		// The reception sends the account to a battle; the level's objects come with its scene.
		Player JoinBattle()
		{
			Add<UIManager>();
			Assert.True(m_reception.Push(RcClient.Instance.Rc.AccountId, new Rc2Cl_JoinGame(c_game, "battle", "Level1")));
			Pump(1);
			Assert.Equal("Level1", SceneManager.GetActiveScene().name);
			Add<UIManager>();
			Factory factory = Add<Factory>();
			Transform player = Prefab<Player>("Player_Module", false), foreign = Prefab<ForeignPlayer>("ForeignPlayer", false);
			player.tag = foreign.tag = "Player";
			player.GetComponent<Player>().m_radarMark = Add<Transform>(player).gameObject;
			Add<AntiMinesInteractorView>(player);
			Transform bullet = Prefab<LevelObjects.Bullet>("Bullet", true);
			bullet.GetComponent<LevelObjects.Bullet>().m_mineBipBipView = Add<Transform>(bullet);
			factory.m_objectPrefabs = new[] { player, foreign };
			factory.m_bulletPrefabs = new[] { null, bullet, bullet };
			factory.m_dropPrefabs = new[] { Prefab<DropView>("Drop", true), Prefab<ObjectInPool>("Crate", false) };
			Add<EnterToWorldListener>();
			Add<GameRules>().m_miniMap = Add<UI.MiniMap.View>();
			// A marker shown to the enemies of team 1 only.
			m_marker = Add<TeamVisibleChange>();
			m_marker.m_iTeamId = 1;
			m_marker.m_bVisibleIfEnamy = true;
			Pump(3);
			return Core.Game.Instance.Rules.LocalPlayer;
		}

		// caster's bullet explodes at target, as the caster's view (the avatar's, or the AI's on its behalf) asks.
		void Explode(Item caster, Item target)
		{
			GameServer.Unit bullet = m_game.Shoot(m_game.Units.Single(u => u.m_id == caster.Id), 1);
			Pump(1);
			if (caster == caster.Game.Avatar)
			{
				caster.Game.Avatar.TryCreateExplosion(target.Position, bullet.m_id, false);
			}
			else
			{
				CreateExplosion.SendRequest(caster.Game, caster, target.Position, bullet.m_id, false);
			}
			Pump(2);
		}

		// The engine stand-in has no physics: the test sends the contact message as physics would.
		static void Deliver(Component target, string message, object argument)
		{
			Type type = target.GetType();
			while (type.GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic) == null)
			{
				type = type.BaseType;
			}
			type.GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, new[] { argument });
		}

		// The price set, the button clicked a frame later: the text of the dialog it opened, if any.
		static string Buy(BuyButton buy, int price, UnityAction handler)
		{
			buy.SetPriceAndHandler(price, handler);
			Step();
			buy.GetComponent<Button>().onClick.Invoke();
			TextDialog dialog = Object.FindObjectOfType<TextDialog>();
			if (dialog == null)
			{
				return null;
			}
			Object.Destroy(dialog.transform.parent.gameObject);
			return dialog.m_text.text;
		}

		// A joystick 120 x 160 (reach 100) at (100, 100) whose stick returns when released.
		static Joystick Stick(Transform parent)
		{
			RectTransform area = Add<RectTransform>(parent);
			area.sizeDelta = new Vector2(120, 160);
			area.localPosition = new Vector3(100, 100, 0);
			Joystick stick = area.gameObject.AddComponent<Joystick>();
			stick.m_stick = Add<RectTransform>(area).gameObject.AddComponent<Image>();
			stick.m_name = "Move";
			stick.m_bReturn = true;
			stick.m_ZThreshold = 0.2f;
			return stick;
		}

		static Transform Prefab<T>(string name, bool pooled) where T : Component
		{
			Transform prefab = Add<BoxCollider>().transform;
			prefab.name = name;
			prefab.gameObject.SetActive(false);
			prefab.gameObject.AddComponent<T>();
			if (pooled)
			{
				prefab.gameObject.AddComponent<ObjectInPool>();
			}
			return prefab;
		}
	}
}
