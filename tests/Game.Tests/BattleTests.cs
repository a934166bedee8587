using System.Collections.Generic;
using System.Linq;

using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

using Core;
using LevelObjects;
using MMO.Client.Unity;
using MMO.Client.Unity.GameStates;
using MMO.Client.Unity.Operations;
using MMO.Client.Unity.Reseption;
using MMO.Common.NetData;
using Reseption;
using Servers;
using UI;

namespace Game.Tests
{
	/// <summary>
	/// A battle on the game-server stand-in: the reception's Rc2Cl_JoinGame starts it, the level's
	/// objects (UI manager, factory, rules, enter-to-world listener) come with the level.
	/// </summary>
	public class BattleTests : ClientTest
	{
		const string Address = "127.0.0.1:5056";

		readonly GameServer m_server = new GameServer("INGAME.NONAME");
		readonly Dictionary<string, Item> m_players = new Dictionary<string, Item>();
		Rules.GameRules m_rules;

		public BattleTests()
		{
			m_server.Listen(Address);
			Core.Game.Instance.OnConnectPlayer = item => m_players[item.Id] = item;
		}

		public override void Dispose()
		{
			Core.Game game = Core.Game.Instance;
			if (game.NetGame != null)
			{
				game.EndGame();
			}
			game.OnConnectPlayer = null;
			game.GameRules_OnKill = null;
			game.OnGameEndResult = null;
			m_server.Stop();
			base.Dispose();
		}

		[Fact]
		public void SubscribedItems_GetViewsFromTheFactory_AndLoseThemOnUnsubscribe()
		{
			NetGame game = JoinBattle();
			Assert.Equal(GameState.InWorld, game.State);
			Assert.Same(m_rules.LocalPlayer, ViewOf<Player>(game.Avatar));
			ForeignPlayer bot = ViewOf<ForeignPlayer>(m_players[m_server.Bot.m_id]);
			Assert.Same(m_players[m_server.Bot.m_id], bot.Item);

			GameServer.Unit drop = m_server.AddDrop(0, new float[] { 1, 0, 1 });
			Pump();
			DropView dropView = Object.FindObjectOfType<DropView>();
			Assert.Equal(drop.m_id, dropView.Item.Id);

			// Picked up, the drop's view goes back to its pool; the bot's (not pooled) is destroyed.
			TryPickUp.SendRequest(game, game.Avatar, drop.m_id);
			m_server.Remove(m_server.Bot, false);
			Pump();
			Assert.Null(dropView.Item);
			Assert.False(dropView.gameObject.activeSelf);
			Assert.True(bot == null);

			m_server.AddDrop(0, new float[] { 2, 0, 2 });
			Pump();
			Assert.Same(dropView, Object.FindObjectOfType<DropView>());
		}

		[Fact]
		public void Kills_ReachTheRulesWithAiNamesLocalised_TenInARowAskForTheAchievement()
		{
			NetGame game = JoinBattle();
			Item bot = m_players[m_server.Bot.m_id];
			List<string> kills = new List<string>();
			Core.Game.Instance.GameRules_OnKill = (killer, target) => kills.Add(killer + ">" + target);
			bool died = false;
			Core.Game.Instance.OnLocalPlayerDeath = () => died = true;

			// The AI's name is a text key ("Player" in English).
			Explode(bot, game.Avatar);
			Assert.Equal(new[] { "Player>Tester" }, kills);
			Assert.True(died);

			for (int i = 1; i <= 10; i++)
			{
				Assert.Null(Object.FindObjectOfType<UM_GameServiceManager>());
				Explode(game.Avatar, bot);
			}
			Assert.Equal("Tester>Player", kills[10]);
			Assert.NotNull(Object.FindObjectOfType<UM_GameServiceManager>());

			// A death resets the count: the next kill does not ask.
			Object.Destroy(Object.FindObjectOfType<UM_GameServiceManager>().gameObject);
			Explode(bot, game.Avatar);
			Explode(game.Avatar, bot);
			Assert.Equal(13, kills.Count);
			Assert.Null(Object.FindObjectOfType<UM_GameServiceManager>());
			Core.Game.Instance.OnLocalPlayerDeath = null;
		}

		[Fact]
		public void GameEnd_ReachesTheResults_CountsTheBattle_AndReturnsToTheHangar()
		{
			JoinBattle();
			int battles = StocksController.BattleCounter;
			List<PlayerInfo> results = null;
			Core.Game.Instance.OnGameEndResult = (winner, players) => results = winner == 1 ? players : null;

			m_server.EndGame(1);
			Pump();
			Assert.Equal(50, results.Single(p => p.m_name == "Tester").m_money);
			Assert.Equal(battles + 1, StocksController.BattleCounter);
			Assert.Null(Core.Game.Instance.NetGame);
			Assert.Equal("MainHangar", SceneManager.GetActiveScene().name);
		}

		NetGame JoinBattle()
		{
			Rc rc = RcClient.Instance.Rc;
			rc.UserName = "Tester";
			new GameObject("UI").AddComponent<UIManager>();
			GameServer.AddToken("battle-token", rc.AccountId, rc.UserName);
			rc.OnEvent(new EventData { Parameters = new Rc2Cl_JoinGame(Address, "battle-token", "Level1").To() });

			Factory factory = new GameObject("Factory").AddComponent<Factory>();
			factory.m_objectPrefabs = new[] { Prefab<Player>("Player_Module", false), Prefab<ForeignPlayer>("ForeignPlayer", false) };
			factory.m_bulletPrefabs = new[] { null, Prefab<LevelObjects.Bullet>("Bullet", true) };
			factory.m_dropPrefabs = new[] { Prefab<DropView>("Drop", true) };
			new GameObject("UI").AddComponent<UIManager>();
			m_rules = new GameObject("Rules").AddComponent<Rules.GameRules>();
			m_rules.m_miniMap = new GameObject("MiniMap").AddComponent<UI.MiniMap.View>();
			new GameObject("Enter").AddComponent<EnterToWorldListener>();
			Pump();
			return Core.Game.Instance.NetGame;
		}

		// caster's bullet explodes at target
		void Explode(Item caster, Item target)
		{
			GameServer.Unit bullet = m_server.Shoot(m_server.Units.Single(u => u.m_id == caster.Id), 1);
			Pump();
			if (caster == caster.Game.Avatar)
			{
				caster.Game.Avatar.TryCreateExplosion(target.Position, bullet.m_id, false);
			}
			else
			{
				CreateExplosion.SendRequest(caster.Game, caster, target.Position, bullet.m_id, false);
			}
			Pump();
		}

		static Transform Prefab<T>(string name, bool pooled) where T : Component
		{
			GameObject prefab = new GameObject(name);
			prefab.SetActive(false);
			prefab.AddComponent<T>();
			if (pooled)
			{
				prefab.AddComponent<ObjectInPool>();
			}
			return prefab.transform;
		}

		static T ViewOf<T>(Item item) where T : Component
		{
			return ((ItemUserData)item.UserData).m_unityObject.GetComponent<T>();
		}

		// AppEntry's NetUpdate runs the game's connection between the frames.
		static void Pump()
		{
			for (int i = 0; i < 3; i++)
			{
				Core.Game.Instance.OnUpdate();
				Step();
			}
		}
	}
}
