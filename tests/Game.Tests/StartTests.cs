/*
 * Drives the client's start scene, built by Program.BuildScene, against an in-process Reception
 * server on loopback and a web responder that serves as the HTTP proxy. The constructor clears
 * what the process-wide RcClient still holds and resets the shared responder's protocol and news.
 * It then starts the server, loads Start and stores the reception address as host. Tests advance
 * frames with Step, or with Run, which sleeps between frames so HTTP answers can land. They assert
 * on scene names, panel visibility and the requests the server recorded. The responder is static
 * and started once, since the proxy must be set before the first web request.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using Core;
using EntryPoint;
using Managers;
using MMO.Client.Unity;
using MMO.DbProxy;
using MMO.Client.Unity.GameStates;
using Reseption;
using Servers;
using UI;
using UI.ChooseServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using EType = MMO.Common.Operations.EType;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	/// <summary>
	/// The client's start: the first scene as examples/Start builds it, against the
	/// reception stand-in and the web stand-in (reached as the HTTP proxy).
	/// </summary>
	public class StartTests : ClientTest
	{
		const string ReceptionAddress = "127.0.0.1:5055";
		/// <summary>
		/// Shared by every test in the class; the static initializer starts it before first use.
		/// </summary>
		static readonly HttpResponder s_web = StartWeb();
		readonly Reception m_server = new Reception();

		public StartTests()
		{
			// RcClient lives for the process: drop what an earlier test left, then aim it at this server.
			new GameObject("UI").AddComponent<UIManager>();
			RcClient.Instance.Disconnect();
			RcClient.Instance.OnUpdate();
			// s_web is shared, so its protocol and news return to defaults here and one test's
			// changes don't leak into the next.
			s_web.ProtocolId = MMO.Common.Operations.Login.PROTOCOL_ID;
			s_web.News = "";
			m_server.Start(ReceptionAddress);
			SceneManager.LoadScene("Start");
			// SaveSetting takes a function that edits the stored settings and returns them.
			GameSettings.SaveSetting(data => { data.m_host = ReceptionAddress; return data; });
			ServerManager.Instance.HostArea = "127.0.0.1";
			// Only the stored region leads to this server: the connection's own address is the default.
			RcClient.Instance.Settings.ServerAddress = new GameSettings().ServerAddress;
		}

		public override void Dispose()
		{
			// A fresh UIManager for the drop that OnUpdate below processes, whatever scenes the
			// test loaded.
			new GameObject("UI").AddComponent<UIManager>();
			m_server.Stop();
			RcClient.Instance.OnUpdate();
			base.Dispose();
		}

		[Fact]
		public void AppEntryKeepsOneCopy_TicksTheNetLoops_EscalatesErrors_AndQuitsTheGameOnADrop()
		{
			new GameObject("UIManager").AddComponent<UIManager>();
			AppEntry first = new GameObject("AppEntry").AddComponent<AppEntry>();
			AppEntry second = new GameObject("AppEntry").AddComponent<AppEntry>();
			// After one frame the second AppEntry has removed itself, keeping only the first.
			Step();
			Assert.True(first != null && second == null);
			// An error log becomes an exception whose message starts with the text and a newline;
			// a plain log does not throw.
			Assert.StartsWith("broken\n", Assert.Throws<Exception>(() => Debug.LogError("broken")).Message);
			Debug.Log("fine");

			GameServer gameServer = new GameServer("INGAME.NONAME");
			gameServer.Listen("127.0.0.1:5056");
			bool? gameConnected = null;
			// The callback records each connect result: true once connected, false after the drop.
			Core.Game.Instance.OnConnectingResult = ok => gameConnected = ok;
			try
			{
				// Nothing but AppEntry's repeating updates services the two connections.
				RcClient.Instance.Settings.ServerAddress = ReceptionAddress;
				RcClient.Instance.Connect();
				Core.Game.Instance.Init(new GameSettings { ServerAddress = "127.0.0.1:5056" });
				Step(10);
				Assert.True(RcClient.Instance.Rc.IsConnected);
				Assert.Equal(GameState.Connected, Core.Game.Instance.NetGame.State);
				Assert.True(gameConnected);

				// Stopping the reception alone takes the game down too: its state turns
				// Disconnected and the game server loses its connection.
				m_server.Stop();
				Step(10);
				Assert.Equal(GameState.Disconnected, Core.Game.Instance.NetGame.State);
				Assert.False(gameConnected);
				Assert.Empty(gameServer.Connections);
			}
			finally
			{
				// Game.Instance is a singleton, so its callback and game are cleared even if an
				// assertion failed.
				Core.Game.Instance.OnConnectingResult = null;
				if (Core.Game.Instance.NetGame != null)
				{
					Core.Game.Instance.EndGame();
				}
				gameServer.Stop();
			}
		}

		[Fact]
		public void DeviceLogin_SendsAPendingPurchase_TheNextStartLogsInByItself_ARefusedAutoLoginClearsIt()
		{
			// A purchase the store took before the app closed: sent once logged in, refused, kept.
			LocaleStorage.Instance.SaveStruct("TRANSACTION_SAFE_LOVELY", new TransactionSafe { inapp = 1, productId = "cube.mediumbox", orderId = "order", signature = "receipt" });
			StartScreen start = Program.BuildScene();
			// Logs in with the device rather than a password, creating a guest whose name starts
			// with "?".
			start.OnPressLoginFromNative();
			Assert.True(Run(() => SceneManager.GetActiveScene().name == "MainHangar"));
			Assert.StartsWith("?", RcClient.Instance.Rc.UserName);
			Assert.Contains(m_server.Requests, r => r.OperationCode == (byte)EType.Cl2Sv_BuyGolds);
			Assert.Equal(1, LocaleStorage.Instance.LoadStruct<TransactionSafe>("TRANSACTION_SAFE_LOVELY").inapp);
			// A successful login turns auto-login on, which the next Reload relies on.
			Assert.True(StartScreen.AutoLogin);

			// The next start logs in by itself.
			Reload();
			Assert.True(Run(() => SceneManager.GetActiveScene().name == "MainHangar"));

			// An auto-login on another protocol is refused: the connecting dialog closes, the update
			// panel shows, auto-login stays cleared, and the screen still reports the failed connection
			// when the wait runs out.
			m_server.ProtocolId = "0";
			start = Reload();
			Assert.True(Run(() => ConnectingDialog() != null));
			Assert.True(Run(() => ConnectingDialog() == null));
			Assert.True(start.m_loginFauled.gameObject.activeSelf);
			Assert.False(StartScreen.AutoLogin);
			Assert.False(start.m_connectFauledDlg.gameObject.activeSelf);
			Assert.True(Run(() => start.m_connectFauledDlg.gameObject.activeSelf));
			Assert.Equal("Start", SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void PasswordLogin_RefusesAnEmptyField_AndEntersWithGoodCredentials()
		{
			m_server.AddAccount("tester", "secret");
			StartScreen start = Program.BuildScene();
			// One frame lets the screen start before the password view is opened.
			Step();
			start.OnPressShowLoginFromPassword();
			LoginPasswordView view = Object.FindObjectOfType<LoginPasswordView>();

			view.m_login.text = "tester";
			view.m_enterButton.onClick.Invoke();
			// With the password empty, ten frames pass without any connection reaching the server
			// and the button stays usable.
			Step(10);
			Assert.Empty(m_server.Connections);
			Assert.True(view.m_enterButton.interactable);

			view.m_password.text = "secret";
			view.m_enterButton.onClick.Invoke();
			Assert.True(Run(() => SceneManager.GetActiveScene().name == "MainHangar"));
			Assert.Equal("tester", RcClient.Instance.Rc.UserName);
		}

		[Fact]
		public void VersionAndNewsChecks_ShowTheirPanels_ARefusedWebConnectionShowsConnectionFailed()
		{
			s_web.News = "Hello, tankers";
			StartScreen start = Program.BuildScene();
			Assert.True(Run(() => start.m_message.gameObject.activeSelf));
			Assert.Equal("Hello, tankers", start.m_messageText.text);
			// Runs 20 frames unconditionally, since the condition never holds, to give a late
			// failure panel time to show.
			Run(() => false, 20);
			Assert.False(start.m_loginFauled.gameObject.activeSelf || start.m_connectFauledDlg.gameObject.activeSelf);

			// With the web reporting protocol "1", the update panel (m_loginFauled) shows instead
			// of news.
			s_web.ProtocolId = "1";
			s_web.News = "";
			start = Reload();
			Assert.True(Run(() => start.m_loginFauled.gameObject.activeSelf));
			Assert.False(start.m_message.gameObject.activeSelf);

			// The web server refuses the connection.
			int port = s_web.Port;
			s_web.Stop();
			try
			{
				start = Reload();
				Assert.True(Run(() => start.m_connectFauledDlg.gameObject.activeSelf));
				start.OnCloseInternetError();
				Assert.False(start.m_connectFauledDlg.gameObject.activeSelf);
			}
			finally
			{
				s_web.Start(port);
			}
		}

		[Fact]
		public void ServerChoice_ListsHostsWithPingColours_AndStoresTheChosenHost()
		{
			Transform prefabs = Node("Prefabs", null).transform;
			// An inactive parent keeps the entry template out of the live UI.
			prefabs.gameObject.SetActive(false);
			ServerInfoEntryView prefab = Node("ServerEntry", prefabs).AddComponent<ServerInfoEntryView>();
			prefab.m_pingText = Node("Ping", prefab.transform).AddComponent<Text>();
			prefab.m_serverName = Node("Name", prefab.transform).AddComponent<Text>();
			prefab.m_toggleButton = Node("Toggle", prefab.transform).AddComponent<Toggle>();
			// Green, yellow and red have red channels 0, 1 and 1, so the red channel alone tells
			// whether an entry's ping was good.
			prefab.m_pingColors = new[] { new Color(0, 1, 0), Color.yellow, new Color(1, 0, 0) };

			GameObject chooser = Node("ServerChoose", null);
			chooser.AddComponent<ToggleGroup>();
			ServerChooseController controller = chooser.AddComponent<ServerChooseController>();
			controller.m_viewPrefab = prefab;
			controller.m_container = Node("List", chooser.transform).transform;
			controller.m_waitingContainer = Node("Waiting", chooser.transform).transform;
			// Three frames let the controller ping the hosts and fill the list.
			Step(3);

			Assert.False(controller.m_waitingContainer.gameObject.activeSelf);
			ServerInfoEntryView[] views = controller.m_container.GetComponentsInChildren<ServerInfoEntryView>();
			Assert.Equal(new[] { "region-one.example", "region-two.example", "127.0.0.1" }, views.Select(v => v.m_serverName.text));
			// Only the local reception answers; the chosen host's entry starts on.
			Assert.Equal(new[] { 1f, 1f, 0f }, views.Select(v => v.m_pingText.color.r));
			// A host that gives no answer shows ping 999.
			Assert.Equal("PING 999", views[0].m_pingText.text);
			Assert.Equal(new[] { false, false, true }, views.Select(v => v.m_toggleButton.isOn));

			// The toggle group switches the local entry off and the controller stores the newly
			// chosen host.
			views[1].m_toggleButton.isOn = true;
			Assert.False(views[2].m_toggleButton.isOn);
			Assert.Equal("region-two.example", PlayerPrefs.GetString("REGION_HOST_NAME"));
		}

		static HttpResponder StartWeb()
		{
			// Must come before the process's first WWW request: the proxy is read then.
			HttpResponder web = new HttpResponder();
			// Port 0 lets the system pick a free port, read back from Port afterwards.
			web.Start(0);
			HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + web.Port);
			return web;
		}

		/// <summary>Steps frames (paced so HTTP answers arrive in between) until the condition holds.</summary>
		static bool Run(Func<bool> until, int frames = 400)
		{
			// The condition is checked before each frame, and once more after the loop, so one
			// that first holds after the last frame still counts.
			for (int i = 0; i < frames && !until(); i++)
			{
				Step();
				// With the default 400 frames, the 5 ms sleeps add up to at least 2 s of waiting.
				Thread.Sleep(5);
			}
			return until();
		}

		static TextDialog ConnectingDialog()
		{
			TextDialog dialog = Object.FindObjectOfType<TextDialog>();
			// Only a TextDialog showing the upper-cased connecting label counts; any other text
			// dialog yields null.
			return dialog != null && dialog.m_text.text == LocalizedText.GetText("LABLE.CONNECT_TO_SERVER").ToUpper() ? dialog : null;
		}

		static StartScreen Reload()
		{
			SceneManager.LoadScene("Start");
			// Loading Start clears the scene, and BuildScene builds the start screen again on top
			// of it.
			return Program.BuildScene();
		}
	}
}
