// Stand-in for the Unity engine (UnityEngine.dll): Application, Debug, PlayerPrefs, Input, SystemInfo, WWW, QualitySettings, scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

namespace UnityEngine
{
	public enum LogType
	{
		Error,
		Log,
		Exception
	}

	public enum SystemLanguage
	{
		English,
		Russian,
		Belarusian,
		Slovenian,
		Ukrainian
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		static string s_persistentDataPath;

		/// <summary>Where PlayerPrefs are saved: a folder "persistent" in the working directory unless set.</summary>
		public static string persistentDataPath
		{
			get { return s_persistentDataPath ?? Path.GetFullPath("persistent"); }
			set { s_persistentDataPath = value; PlayerPrefs.s_values = null; }
		}

		/// <summary>
		/// These three are fixed values in this stub, while Unity returns the identifier, version
		/// and editor state of the running build.
		/// </summary>
		public static string bundleIdentifier { get { return "com.example.tanks"; } }
		public static string version { get { return "1.0"; } }
		public static bool isEditor { get { return false; } }
		public static string loadedLevelName { get { return SceneManagement.SceneManager.s_activeScene; } }
		public static SystemLanguage systemLanguage { get; set; }
		public static int targetFrameRate { get; set; }

		/// <summary>Stand-in: the last URL given to OpenURL (nothing is opened).</summary>
		public static string lastOpenedURL { get; private set; }

		public static void OpenURL(string url)
		{
			lastOpenedURL = url;
			Console.WriteLine("OpenURL: " + url);
		}

		/// <summary>Sends OnApplicationQuit to the behaviours and saves PlayerPrefs.</summary>
		public static void Quit()
		{
			EngineLoop.SendQuit();
			PlayerPrefs.Save();
		}

		internal static void Log(string condition, string stackTrace, LogType type)
		{
			Console.WriteLine(type == LogType.Log ? condition : type + ": " + condition);
			if (logMessageReceived != null)
				logMessageReceived(condition, stackTrace, type);
		}

		internal static void ResetState()
		{
			logMessageReceived = null;
			systemLanguage = SystemLanguage.English;
			lastOpenedURL = null;
			targetFrameRate = 0;
		}

		static Application()
		{
			systemLanguage = SystemLanguage.English;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Application.Log(Text(message), "", LogType.Log); }
		public static void LogError(object message) { Application.Log(Text(message), Environment.StackTrace, LogType.Error); }
		public static void LogException(Exception exception) { Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception); }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}

	/// <summary>Values live in memory; Save() writes them to PlayerPrefs.json under Application.persistentDataPath,
	/// which is read on first use.</summary>
	public sealed class PlayerPrefs
	{
		internal static Dictionary<string, object> s_values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_values == null)
				{
					s_values = new Dictionary<string, object>();
					if (File.Exists(FilePath))
					{
						JsonObject root = JsonNode.Parse(File.ReadAllText(FilePath)).AsObject();
						foreach (KeyValuePair<string, JsonNode> p in root["int"].AsObject())
							s_values[p.Key] = p.Value.GetValue<int>();
						foreach (KeyValuePair<string, JsonNode> p in root["float"].AsObject())
							s_values[p.Key] = p.Value.GetValue<float>();
						foreach (KeyValuePair<string, JsonNode> p in root["string"].AsObject())
							s_values[p.Key] = p.Value.GetValue<string>();
					}
				}
				return s_values;
			}
		}

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void Save()
		{
			JsonObject ints = new JsonObject(), floats = new JsonObject(), strings = new JsonObject();
			foreach (KeyValuePair<string, object> p in Values)
			{
				if (p.Value is int)
					ints[p.Key] = (int)p.Value;
				else if (p.Value is float)
					floats[p.Key] = (float)p.Value;
				else
					strings[p.Key] = (string)p.Value;
			}
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, new JsonObject { ["int"] = ints, ["float"] = floats, ["string"] = strings }.ToJsonString());
		}
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
	}

	/// <summary>No device: no touches, the mouse at zero, no keys, unless a test sets them.</summary>
	public sealed class Input
	{
		internal static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
		static Touch[] s_touches = new Touch[0];

		public static Vector3 mousePosition { get; set; }
		public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } set { s_touches = value ?? new Touch[0]; } }
		public static int touchCount { get { return s_touches.Length; } }
		public static Touch GetTouch(int index) { return s_touches[index]; }
		/// <summary>
		/// True here for as long as the key stays in s_keysDown, until Reset clears it; Unity's
		/// GetKeyDown is true only in the frame the key went down.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }

		internal static void Reset()
		{
			s_keysDown.Clear();
			s_touches = new Touch[0];
			mousePosition = Vector3.zero;
		}
	}

	public sealed class SystemInfo
	{
		/// <summary>Stable for the machine: derived from its name.</summary>
		public static string deviceUniqueIdentifier
		{
			get { return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
		}

		/// <summary>
		/// Model and memory size are fixed here ("PC", 4096 MB), while Unity reports the device's
		/// own values.
		/// </summary>
		public static string deviceModel { get { return "PC"; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static int systemMemorySize { get { return 4096; } }
	}

	public struct LayerMask
	{
		static readonly string[] s_builtin = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		/// <summary>
		/// Knows only the built-in layers 0 to 5 here, so every user layer gives -1; Unity also
		/// finds the layers named in the project's settings.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			int i = Array.IndexOf(s_builtin, layerName);
			return string.IsNullOrEmpty(layerName) ? -1 : i;
		}
	}

	public sealed class QualitySettings
	{
		static int s_level;
		public static void SetQualityLevel(int index) { s_level = index; }
		public static int GetQualityLevel() { return s_level; }
	}

	/// <summary>A real HTTP GET (HttpClient, which honours the HTTP proxy environment settings), started on construction.</summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient s_client = new HttpClient();
		readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
		volatile bool m_isDone;
		string m_error, m_text = "";

		public WWW(string url)
		{
			this.url = url;
			Fetch();
		}

		async void Fetch()
		{
			try
			{
				using (HttpResponseMessage response = await s_client.GetAsync(url, m_cancel.Token))
				{
					m_text = await response.Content.ReadAsStringAsync();
					if (!response.IsSuccessStatusCode)
						m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_error = e.Message;
			}
			m_isDone = true;
		}

		public string url { get; private set; }
		public bool isDone { get { return m_isDone; } }
		public string error { get { return m_isDone ? m_error : null; } }
		public string text { get { return m_isDone ? m_text : ""; } }
		public void Dispose() { m_cancel.Cancel(); }

		/// <summary>Form encoding: UTF-8, space as '+', lower-case hex.</summary>
		public static string EscapeURL(string s) { return HttpUtility.UrlEncode(s, Encoding.UTF8); }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal string m_name;
		public string name { get { return m_name ?? ""; } }
	}

	/// <summary>Scenes are not stored: loading one destroys every root object not kept by DontDestroyOnLoad and
	/// makes its name the active scene's.</summary>
	public class SceneManager
	{
		internal static string s_activeScene = "";

		public static Scene GetActiveScene() { return new Scene { m_name = s_activeScene }; }

		public static void LoadScene(string sceneName)
		{
			// Takes effect during the call here, while Unity completes a scene load in the next
			// frame.
			s_activeScene = sceneName;
			foreach (GameObject go in EngineLoop.s_objects.ToArray())
				if (go.transform.parent == null && !go.m_keep)
					Object.Destroy(go);
		}
	}
}
