/*
 * Logs in with a typed login and password. The enter button runs OnPressEnter, which locks the
 * button and then either sends the login at once or first resolves the region and connects through
 * RcClient. OnChangeConnectState waits through the connecting state, unsubscribes, and then sends
 * the login or unlocks the button. A successful normal login closes the window, hides the start
 * screen and loads the hangar scene. Every failure re-enables the button so the player can try
 * again. Show must run before the first press, since it sets the window and screen that success
 * uses.
 */
using System.Collections;
using Managers;
using MMO.Client.Unity.Reseption;
using MMO.Common;
using MMO.Common.Operations;
using Reseption;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
	/// <summary>
	/// Login with a login and a password: connects to the reseption server if needed, logs in and
	/// on success loads the hangar.
	/// </summary>
	public class LoginPasswordView : MonoBehaviour
	{
		public InputField m_login;
		public InputField m_password;
		public Button m_enterButton;

		private ModalWindow m_window;
		private StartScreen m_startScreen;

		public void Show(ModalWindow window, StartScreen startScreen)
		{
			m_window = window;
			m_startScreen = startScreen;
			// Clearing old listeners keeps a repeated Show from adding a second handler, which
			// would send two logins per click.
			m_enterButton.onClick.RemoveAllListeners();
			m_enterButton.onClick.AddListener(OnPressEnter);
		}

		/// <summary>
		/// An empty login or password is refused before anything is sent.
		/// </summary>
		private void OnPressEnter()
		{
			if (string.IsNullOrEmpty(m_login.text) || string.IsNullOrEmpty(m_password.text))
			{
				return;
			}

			// The button stays locked while a request is in flight, and every failing path below
			// unlocks it again.
			m_enterButton.interactable = false;
			if (RcClient.Instance.ConnectState == ERcConnectState.CS_CONNECTED)
			{
				SendLogin();
				return;
			}

			StartCoroutine(Connect());
		}

		/// <summary>
		/// Resolves the chosen region first, as the start screen does, giving up after 25 seconds.
		/// </summary>
		private IEnumerator Connect()
		{
			if (!ServerManager.Instance.IpIsDeterminated)
			{
				ServerManager.Instance.DeterminateIp();
				// Counts down by frame time; at about 60 fps that is roughly 1500 frames before
				// giving up.
				for (float wait = 25f; !ServerManager.Instance.IpIsDeterminated; wait -= Time.smoothDeltaTime)
				{
					if (wait <= 0f)
					{
						m_enterButton.interactable = true;
						yield break;
					}
					yield return null;
				}
			}

			RcClient.Instance.OnChangeConnectState += OnChangeConnectState;
			RcClient.Instance.Connect();
		}

		private void OnChangeConnectState(ERcConnectState state)
		{
			// Connecting is not a final state, so the handler stays subscribed until connected or
			// failed arrives.
			if (state == ERcConnectState.CS_CONNECTING)
			{
				return;
			}

			RcClient.Instance.OnChangeConnectState -= OnChangeConnectState;
			if (state == ERcConnectState.CS_CONNECTED)
			{
				SendLogin();
			}
			else
			{
				m_enterButton.interactable = true;
			}
		}

		private void SendLogin()
		{
			Rc rc = RcClient.Instance.Rc;
			MMO.Client.Unity.Operations.Login.SendRequest(rc, rc.Guid, m_login.text, m_password.text, SystemInfo.deviceUniqueIdentifier,
				SystemInfo.deviceModel + "|" + SystemInfo.systemMemorySize + "|" + SystemInfo.operatingSystem, Login.ELoginFrom.PASSWORD, OnLoginResponse);
		}

		private void OnLoginResponse(IOperationHandler handler, EOpRet ret)
		{
			MMO.Client.Unity.Operations.Login.Handler login = handler as MMO.Client.Unity.Operations.Login.Handler;
			// Only a successful reply of the normal login type counts as logged in.
			if (ret != EOpRet.SUCCESS || login.Response.m_eLoginType != ELoginType.eNORMAL)
			{
				m_enterButton.interactable = true;
				return;
			}

			m_window.Close();
			m_startScreen.gameObject.SetActive(false);
			UIManager.Instance().LoadScene("MainHangar");
		}

		private void OnDestroy()
		{
			RcClient.Instance.OnChangeConnectState -= OnChangeConnectState;
		}
	}
}
