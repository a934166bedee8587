/*
 * Drives the login screen. Start initialises billing, crash reporting, sound and ads, subscribes
 * to RcClient connection-state changes, and fetches a version check and a server message over
 * HTTP. A native login goes through OnUMConnect, which waits for the server IP, shows the
 * connecting dialog and connects. When the state becomes CS_CONNECTED,
 * RcClient_OnChangeConnectState sends the login request and Login_Response handles the answer. On
 * success, MainHangar loads at once if billing is ready, and otherwise after billing initialises
 * or a 3 s delay. SetConnectionState manages the connecting dialog kept in m_connectingWindow.
 * AutoLogin, stored through GameSettings, is set on success and read on the next Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Core;
using GoogleAnalytics;
using LevelObjects;
using Managers;
using MMO.Client.Unity;
using MMO.Client.Unity.Operations;
using MMO.Client.Unity.Reseption;
using MMO.Common;
using MMO.Common.Operations;
using StaticData;
using UI;
using UI.Extensions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace UI
{
/// <summary>
/// Контроллер экрана логина
/// </summary>
public class StartScreen : MonoBehaviour
{
	public Transform                m_startState;
	public Transform                m_loginFauled;
	public Transform                m_optionsDlgPref;
	public Transform                m_message;
	public Text                     m_messageText;
	public Transform                m_connectFauledDlg;
	public LoginPasswordView        m_loginPasswordPrefab;
	public TextDialog 				m_textDialogPrefab;

	private readonly HashSet<string> m_regularHosts = new HashSet<string> { "region-one.example", "region-two.example" };

    /// <summary>
    /// Способ логина
    /// </summary>
	private MMO.Common.Operations.Login.ELoginFrom    m_eLoginFrom = MMO.Common.Operations.Login.ELoginFrom.FROM_NONE;    

    /// <summary>
    /// Ожидание биллинга
    /// </summary>
    private bool                m_bWaitBiling = false;

	/// <summary>
	/// This field is static, so the value set in UM_OnPlayerDisconnected outlives the scene reload
	/// that follows it.
	/// </summary>
	private static EError s_error = EError.SUCCESS;

    /// <summary>
    /// Магазин
    /// </summary>
    private Utils.IAP m_inapp;
    public Utils.IAP InApp
    {
        get
        {
            return m_inapp;
        }
    }

    private string m_strLogin;

    private string m_strPassword;

    private ModalWindow m_connectingWindow;

	#region Settings
	/// <summary>
	/// The host is kept in PlayerPrefs under REGION_HOST_NAME, with a default host when no value is
	/// stored. The setter saves at once instead of waiting for a later flush.
	/// </summary>
	private static string RegionHost
	{
		get { return PlayerPrefs.GetString("REGION_HOST_NAME", "region-one.example"); }
		set
		{
			PlayerPrefs.SetString("REGION_HOST_NAME", value);
			PlayerPrefs.Save();
		}
	}

	public static bool AutoLogin
	{
		// The setting is stored as a byte: 1 for true, 0 for false. Any value above zero reads as
		// true.
		get { return GameSettings.SettingsDataStorage.m_autoLogin > 0; }
		set { GameSettings.SaveSetting(data => { data.m_autoLogin = value ? (byte)1 : (byte)0; return data; }); }
	}

	#endregion

	/// <summary>
	/// Нажать вход из нативного приложения
	/// </summary>
	public void OnPressLoginFromNative()
	{
	    StartCoroutine(OnUMConnect());
	}

	public void OnCloseInternetError()
	{
		m_connectFauledDlg.gameObject.SetActive(false);
	}

	/// <summary>
	/// If the IP is not known yet, resolution is started and a looking-for-server dialog is shown
	/// for 1.5 s. The IP is then polled each frame for up to 25 s; on timeout the connection-failed
	/// dialog opens and the coroutine ends. After that, the connecting dialog is shown and the
	/// connection starts.
	/// </summary>
	private IEnumerator OnUMConnect()
	{
		if(!ServerManager.Instance.IpIsDeterminated)
		{
			ServerManager.Instance.DeterminateIp();

			yield return null;

			UIManager.Instance().ShowTextDialog(LocalizedText.GetText("SERVER").ToUpper(), LocalizedText.GetText("SERVER.LOOKING").ToUpper());

			yield return new WaitForSeconds(1.5f);

			const float waitForResolveIp = 25f;

			var timeToResolveIp = waitForResolveIp;

			while(!ServerManager.Instance.IpIsDeterminated)
			{
				if (timeToResolveIp <= 0f)
				{
					m_connectFauledDlg.gameObject.SetActive(true);
					m_connectFauledDlg.SetAsLastSibling();

					yield break;
				}

				yield return null;

				// smoothDeltaTime is a smoothed frame delta, so the 25 s limit is approximate.
				timeToResolveIp -= UnityEngine.Time.smoothDeltaTime;
			}

			UIManager.Instance().CloseCurrentModalWindow();

			yield return null;
		}

		yield return null;

		SetConnectionState(true);

		ConnectToServerFromNative();

		// Unity stops a GameObject's coroutines when the object is deactivated, which the success
		// path of Login_Response or WaitingBilingDelay does. If this screen is still active after
		// 25 s, the failure dialog appears.
		float timeToConnect = 25f;

		while(timeToConnect > 0f) 
		{
			yield return null;

			timeToConnect -= UnityEngine.Time.smoothDeltaTime;
		}

		m_connectFauledDlg.gameObject.SetActive(true);
		m_connectFauledDlg.SetAsLastSibling();
	}

    /// <summary>
    /// Нажать вход с логином и паролем
    /// </summary>
    public void OnPressShowLoginFromPassword()
    {
		// Unsubscribing first means a later CS_CONNECTED no longer makes this screen send its own
		// login request with m_strLogin and m_strPassword.
		Reseption.RcClient.Instance.OnChangeConnectState -= RcClient_OnChangeConnectState;

		UIManager.Instance().ShowDialog(m_loginPasswordPrefab, LocalizedText.GetText("START_SCREEN.BTN.ENTER_WITH_PASSWORD"), (passwordView, window) =>
		{
			passwordView.Show(window, this);
		});
    }

	public void OnPressCloseMessage()
	{
		m_message.gameObject.SetActive(false);
	}

    /// <summary>
    /// Нажать посетить ФБ
    /// </summary>
	public void OnOpenFB()
	{
		Application.OpenURL("https://www.facebook.com/examplegame/");		
	}
    /// <summary>
    /// Нажать посетить VK
    /// </summary>
	public void OnOpenVK()
	{
		Application.OpenURL("https://vk.com/examplegame");		
	}
    /// <summary>
    /// Нажать посетить TW 
    /// </summary>
	public void OnOpenTW()
	{
		Application.OpenURL("https://twitter.com/examplegame");		
	}
    /// <summary>
    /// Нажать посетить INSTAGRAMM
    /// </summary>
	public void OnOpenInstagram()
	{
		Application.OpenURL("https://www.instagram.com/examplegame/");		
	}
    /// <summary>
    /// Нажать посетить EVERYPLAY
    /// </summary>
	public void OnOpenEveryPlay()
	{
#pragma warning disable CS0618 // Suppress 'not supported' warning
		// When Everyplay is not supported, the game's Everyplay web page opens instead.
		if(Everyplay.IsSupported())
		{
			Everyplay.Show();
		}
		else
		{
			Application.OpenURL("https://everyplay.com/examplegame/home");
		}
#pragma warning restore CS0618
	}

	public void OnPressRefrash()
	{
		UIManager.Instance().LoadScene(Application.loadedLevelName);
	}

	public void OnPressUpdate()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.examplegame");
	}

    public void OnPressCancelLogin()
    {
        // The scene is reloaded only when the native game service is not connected. The RC
        // connection is dropped in both cases.
        if(SA_Singleton<UM_GameServiceManager>.Instance.ConnectionSate != UM_ConnectionState.CONNECTED)
        {
            UIManager.Instance().LoadScene(Application.loadedLevelName);
        }

        Reseption.RcClient.Instance.Disconnect();
    }

	public void ShowOptionsDlg()
	{
	    UIManager.Instance().ShowOptions();
	}

    /// <summary>
    /// Начальные установки скриптов
    /// </summary>
    private void Start()
	{
	    // Billing is initialised only once. OnBilingInited is hooked before Init so that a
	    // completion during the call is not missed.
	    m_inapp = Utils.IAP.Instance;

        if (!m_inapp.Inited)
        {
            m_inapp.onInitComplite += OnBilingInited;
            m_inapp.Init();
        }

	    // Caps rendering at 25 frames per second for the whole app.
	    Application.targetFrameRate = 25;

        UnityEngine.CrashLog.CrashReporting.Init("YOUR_CRASH_REPORTING_PROJECT_ID", Application.version, SystemInfo.deviceUniqueIdentifier);

		m_loginFauled.gameObject.SetActive(false);
		m_connectFauledDlg.gameObject.SetActive(false);

		// This subscription is paired with the unsubscribe in OnDestroy and in
		// OnPressShowLoginFromPassword.
		Reseption.RcClient.Instance.OnChangeConnectState += RcClient_OnChangeConnectState;

		StartCoroutine(CheckVersion()); 
		StartCoroutine(CheckMessage());

        GameSettings.ApplySound();
        GameSettings.ApplyRenderQuality();

        UM_AdManager.Init();
        UM_AdManager.LoadInterstitialAd();

        StocksManager.Instance.Init();

        ServerManager.Instance.TryToShowHostChooseWindow();

        StartCoroutine(AutoLoginCor());
    }

    private IEnumerator AutoLoginCor()
    { 
        if (!AutoLogin)
        {
            yield break; 
        }
        // The flag is cleared before the attempt. A start whose login does not succeed leaves it
        // false, so the next start waits for a button press, and only a successful login sets it
        // again.
        AutoLogin = false;

        yield return new WaitForSeconds(0.03f);

        OnPressLoginFromNative();        
    }

	private IEnumerator CheckVersion()
	{
        // A network error opens the connection-failed dialog. Any response text other than exactly
        // PROTOCOL_ID opens m_loginFauled.
        WWW www = new WWW("http://region-one.example/rest/10/versionex.php?v=" + MMO.Common.Operations.Login.PROTOCOL_ID);

		while (!www.isDone)
			yield return www;

		if (www.error != null)
		{
            Client.SendEventHit("Error", "WWW", www.error);
			m_connectFauledDlg.gameObject.SetActive(true);
		}
		else if(MMO.Common.Operations.Login.PROTOCOL_ID != www.text)
		{
            Client.SendEventHit("Error", "PROTOCOL", MMO.Common.Operations.Login.PROTOCOL_ID);
            m_loginFauled.gameObject.SetActive(true);
		}
                
		www.Dispose();
	}

	private IEnumerator CheckMessage()
	{
		
		WWW www = new WWW("http://region-one.example/rest/10/message");

		while(!www.isDone)
			yield return www;

		// A response of zero or one character counts as no message; anything longer is shown as
		// the message text.
		if(www.text.Length > 1)
		{
			m_message.gameObject.SetActive(true);
			m_messageText.text = www.text;		
		}
		www.Dispose();
	}

	/// <summary>
	/// Player подключен
	/// </summary>
	private void UM_OnPlayerConnected()
	{
		Debug.Log("UM-Player Connected");
	}

	/// <summary>
	/// When already connected, Connect is skipped and the handler is called directly, so the login
	/// request is still sent.
	/// </summary>
	private void ConnectToServerFromNative()
	{
		if(Reseption.RcClient.Instance.ConnectState != ERcConnectState.CS_CONNECTED)
			Reseption.RcClient.Instance.Connect();
		else
			RcClient_OnChangeConnectState(ERcConnectState.CS_CONNECTED);
	}

	/// <summary>
	/// Отключение Player
	/// </summary>
	private void UM_OnPlayerDisconnected()
	{
		Debug.Log("UM-Player Disconnected");
		// The error is recorded before the reload, in the static field that survives it.
		s_error = EError.PG_DISCONNECT;
		UIManager.Instance().LoadScene(Application.loadedLevelName);
	}

	private void OnDestroy()
	{
        if (m_inapp != null)
        {
            m_inapp.onInitComplite -= this.OnBilingInited;
        }

		Reseption.RcClient.Instance.OnChangeConnectState -= RcClient_OnChangeConnectState;
	}

    /// <summary>
    /// CS_CONNECTED sends the login request. CS_DISCONNECTED closes the connecting dialog, and
    /// CS_CONNECTING opens it. Other states are ignored.
    /// </summary>
    public void RcClient_OnChangeConnectState(ERcConnectState state)
	{
		switch(state)
		{
            case ERcConnectState.CS_CONNECTED:
                Client.SendEventHit("Start", "StartLogin", "StartLogin");

			    SetConnectionState(true);
				// Device info is packed as model, memory in MB and OS, joined with '|'; for
				// example, a device with 3000 MB gives "model|3000|os".
				MMO.Client.Unity.Operations.Login.SendRequest(Reseption.RcClient.Instance.Rc, Reseption.RcClient.Instance.Rc.Guid, m_strLogin, m_strPassword, SystemInfo.deviceUniqueIdentifier, SystemInfo.deviceModel+"|"+ SystemInfo.systemMemorySize+"|"+ SystemInfo.operatingSystem, m_eLoginFrom, Login_Response);
                break;
			case ERcConnectState.CS_DISCONNECTED:
				SetConnectionState(false);
				break;
			case ERcConnectState.CS_CONNECTING:
				SetConnectionState(true);
				break;
		}
	}

    /// <summary>
    /// Биллинг инициализирован
    /// </summary>
    private void OnBilingInited(bool bInited)
    {
        // This only acts after a successful login has set m_bWaitBiling; a billing init before
        // that is ignored.
        if (m_bWaitBiling)
        {
            UIManager.Instance().LoadScene("MainHangar");
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Ждать биллинг
    /// </summary>
    private IEnumerator WaitingBilingDelay()
    {
        // Limits the wait for billing to 3 s, after which the hangar loads whether or not billing
        // has initialised.
        yield return new WaitForSeconds(3f);

        Client.SendEventHit("Start", "MainHangar", "MainHangar");
        UIManager.Instance().LoadScene("MainHangar");
        gameObject.SetActive(false);
    }

	/// <summary>
	/// Ответ сервера на логин
	/// </summary>
    private void Login_Response(IOperationHandler handler, EOpRet retCode)
    {
		MMO.Client.Unity.Operations.Login.Handler loginHandler = handler as MMO.Client.Unity.Operations.Login.Handler;

		// Only an eNORMAL login type counts as success. SUCCESS with any other type falls to the
		// failure branch.
		if(retCode == EOpRet.SUCCESS && loginHandler.Response.m_eLoginType == ELoginType.eNORMAL)
		{
            Client.SendEventHit("Start", "LoginSuccess", "LoginSuccess");

            Debug.Log("Login SUCCESS");
			m_loginFauled.gameObject.SetActive(false);
			// The next start logs in by itself; a purchase left pending is sent again.
			AutoLogin = true;
			// Called on every successful login, before the hangar loads.
			m_inapp.CompliteAllPurchase();

		    if (m_inapp.Inited)
		    {
                Client.SendEventHit("Start", "MainHangar", "MainHangar");
                UIManager.Instance().LoadScene("MainHangar");
                gameObject.SetActive(false);
            }
            else
            {
                Client.SendEventHit("Start", "LoginSuccess.WaitBilling", "LoginSuccess.WaitBilling");

                Debug.Log("Login SUCCESS - wait billing");
                StartCoroutine(WaitingBilingDelay());
                m_bWaitBiling = true;
            }
		}
		else
		{
            Client.SendEventHit("Start", "LoginFauled", retCode.ToString());

            Debug.Log("Login FAULED, code:" + retCode.ToString());

			// An eFAULED failure closes the connecting dialog and shows the connection-failed one; an
			// ePROTOCOL_ERROR failure shows the update panel. Any other failure type leaves it open.
			if(loginHandler.Response.m_eLoginType == ELoginType.eFAULED)
			{
				SetConnectionState(false);
				m_connectFauledDlg.gameObject.SetActive(true);
			}
			else if (loginHandler.Response.m_eLoginType == ELoginType.ePROTOCOL_ERROR)
			{
				SetConnectionState(false);
				m_loginFauled.gameObject.SetActive(true);
			}
		}

		// The daily-bonus request goes out after every login response, success or failure.
		MMO.Client.Unity.Operations.Cl2Rc_GetDailyBonus.SendRequest(Reseption.RcClient.Instance.Rc, null);
    }

    private void Update()
    {
	    // Escape also matches the Android back button, so pressing back on this screen quits the
	    // app.
	    if (Input.GetKeyDown(KeyCode.Escape))
	    {
            Application.Quit();
	    }
    }

	/// <summary>
	/// Passing true opens one connecting dialog unless one is already stored. Its cancel button
	/// reloads the scene when the native game service is not connected, and always disconnects.
	/// Passing false closes the stored dialog.
	/// </summary>
	private void SetConnectionState(bool connecting)
	{
		if(connecting)
		{
			if(m_connectingWindow == null)
			{
				UIManager.Instance().ShowDialog(m_textDialogPrefab, (textDialog, modalWindow) =>
				{
					textDialog.SetView(string.Empty, LocalizedText.GetText("LABLE.CONNECT_TO_SERVER").ToUpper());
					textDialog.NameAndSetHandlerButton(LocalizedText.GetText("BUTTON.CANCEL"), () =>
					{
						if(SA_Singleton<UM_GameServiceManager>.Instance.ConnectionSate != UM_ConnectionState.CONNECTED)
						{
							UIManager.Instance().LoadScene(SceneManager.GetActiveScene().name);
						}

						Reseption.RcClient.Instance.Disconnect();
					});

					// The window is stored from inside the ShowDialog callback, and that reference
					// is what later lets false close it.
					m_connectingWindow = modalWindow;
				});
			}
		}
		else
		{
			if(m_connectingWindow != null)
			{
                m_connectingWindow.Close();
			}

			// The field is cleared even when it was already null, so the next true call opens a
			// new dialog.
			m_connectingWindow = null;
		}
	}
}
}
