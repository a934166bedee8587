// Stand-in for Stan's Assets' Ultimate Mobile plug-in (SA_Singleton<T>, UM_*): game services are never
// connected and its ads are not supported.
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T s_instance;

	/// <summary>The one in the scene, or a new GameObject holding it.</summary>
	public static T Instance
	{
		get
		{
			if (s_instance == null) { s_instance = Object.FindObjectOfType<T>(); }
			if (s_instance == null) { s_instance = new GameObject(typeof(T).Name).AddComponent<T>(); }
			return s_instance;
		}
	}
}

public enum UM_ConnectionState
{
	DISCONNECTED,
	CONNECTED
}

public class UM_GameServiceManager : SA_Singleton<UM_GameServiceManager>
{
	public bool IsConnected { get { return false; } }

	public UM_ConnectionState ConnectionSate { get { return UM_ConnectionState.DISCONNECTED; } }

	public void UnlockAchievement(string id)
	{
		Debug.Log("UM_GameServiceManager: not connected, achievement " + id + " not unlocked");
	}
}

public static class UM_AdManager
{
	public static void Init()
	{
		Debug.Log("UM_AdManager: not supported");
	}

	public static void LoadInterstitialAd()
	{
		Debug.Log("UM_AdManager: interstitial ads not supported");
	}
}
