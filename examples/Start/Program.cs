// The host's part of the first scene ("Start"): builds the objects the scene holds, starts the server
// stand-ins on 127.0.0.1, points the settings at them, presses login and steps frames until the
// hangar scene is loaded.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using Core;
using EntryPoint;
using Servers;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	const string RECEPTION = "127.0.0.1:5055";

	static int Main()
	{
		// Fresh settings for every run, outside the working copy.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "tank-start");
		if (Directory.Exists(Application.persistentDataPath))
		{
			Directory.Delete(Application.persistentDataPath, true);
		}

		// The web server's stand-in is reached as the HTTP proxy; the URLs in the code stay as they are.
		HttpResponder web = new HttpResponder();
		web.Start(0);
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + web.Port);
		ReceptionServer reception = new ReceptionServer();
		reception.Start(RECEPTION);
		GameServer game = new GameServer("INGAME.NONAME");
		game.Listen("127.0.0.1:5056");

		SceneManager.LoadScene("Start");
		new GameObject("IoCContainerConfig").AddComponent<IoCContainerConfig>();
		PlayerPrefs.SetString("REGION_HOST_NAME", "127.0.0.1");
		PlayerPrefs.Save();
		GameSettings.SaveSetting(data => { data.m_host = RECEPTION; return data; });

		StartScreen startScreen = BuildScene();

		// The player looks at the start screen for a moment, then presses login.
		int frame = 0;
		for (; frame < 10; frame++)
		{
			Frame();
		}
		startScreen.OnPressLoginFromNative();
		for (; frame < 600 && SceneManager.GetActiveScene().name != "MainHangar"; frame++)
		{
			Frame();
		}

		bool loaded = SceneManager.GetActiveScene().name == "MainHangar";
		Console.WriteLine(loaded ? "Loaded MainHangar after " + Time.time.ToString("0.0") + " s" : "Timed out in scene \"" + SceneManager.GetActiveScene().name + "\"");
		game.Stop();
		reception.Stop();
		web.Stop();
		return loaded ? 0 : 1;
	}

	/// <summary>One frame of 0.1 s, paced at ten times real time so the HTTP answers arrive in between.</summary>
	static void Frame()
	{
		EngineLoop.Step(0.1f);
		Thread.Sleep(10);
	}

	/// <summary>The first scene's objects; the tests build it the same way.</summary>
	public static StartScreen BuildScene()
	{
		new GameObject("AppEntry").AddComponent<AppEntry>();
		Transform canvas = Node("Canvas", null).AddComponent<Canvas>().transform;
		// Prefabs are assets, not scene objects: they live under an inactive holder.
		Transform prefabs = Node("Prefabs", null).transform;
		prefabs.gameObject.SetActive(false);

		UIManager ui = Node("UIManager", null).AddComponent<UIManager>();
		ui.m_canvas = canvas.GetComponent<Canvas>();
		ui.m_textDialogPrefab = TextDialogPrefab(prefabs);
		ui.m_optionsPrefab = Node("OptionsDlg", prefabs).transform;
		ui.m_process = Panel("ProcessIndicator", canvas);

		LoginPasswordView loginPassword = Node("LoginPasswordDlg", prefabs).AddComponent<LoginPasswordView>();
		loginPassword.m_login = Node("Login", loginPassword.transform).AddComponent<InputField>();
		loginPassword.m_password = Node("Password", loginPassword.transform).AddComponent<InputField>();
		loginPassword.m_enterButton = Node("Enter", loginPassword.transform).AddComponent<Button>();

		StartScreen start = Node("StartScreen", canvas).AddComponent<StartScreen>();
		start.m_startState = Node("StartState", start.transform).transform;
		start.m_loginFauled = Panel("LoginFailed", start.transform);
		start.m_optionsDlgPref = ui.m_optionsPrefab;
		start.m_message = Panel("Message", start.transform);
		start.m_messageText = Node("Text", start.m_message).AddComponent<Text>();
		start.m_connectFauledDlg = Panel("ConnectFailedDlg", start.transform);
		start.m_loginPasswordPrefab = loginPassword;
		start.m_textDialogPrefab = ui.m_textDialogPrefab;
		return start;
	}

	public static TextDialog TextDialogPrefab(Transform prefabs)
	{
		TextDialog dialog = Node("TextDialog", prefabs).AddComponent<TextDialog>();
		dialog.m_header = Node("Header", dialog.transform).AddComponent<Text>();
		dialog.m_text = Node("Text", dialog.transform).AddComponent<Text>();
		dialog.m_button = Node("Button", dialog.transform).AddComponent<Button>();
		dialog.m_buttonText = Node("Text", dialog.m_button.transform).AddComponent<Text>();
		dialog.m_secondButton = Node("SecondButton", dialog.transform).AddComponent<Button>();
		dialog.m_secondButtonText = Node("Text", dialog.m_secondButton.transform).AddComponent<Text>();
		return dialog;
	}

	/// <summary>A panel of the scene, hidden until the code shows it.</summary>
	static Transform Panel(string name, Transform parent)
	{
		GameObject panel = Node(name, parent);
		panel.SetActive(false);
		return panel.transform;
	}

	static GameObject Node(string name, Transform parent)
	{
		GameObject node = new GameObject(name);
		if (parent != null)
		{
			node.transform.SetParent(parent, false);
		}
		return node;
	}
}
