using MMO.Client.Unity;
using UnityEngine;

namespace Managers
{
	/// <summary>
	/// Keeps each struct as JSON in PlayerPrefs under its key.
	/// </summary>
	public class LocalStorageImpl : ILocalStorage
	{
		public T LoadStruct<T>(string key, T defaultValue) where T : struct
		{
			string json = PlayerPrefs.GetString(key, string.Empty);
			return string.IsNullOrEmpty(json) ? defaultValue : JsonUtility.FromJson<T>(json);
		}

		public void SaveStruct<T>(string key, T value) where T : struct
		{
			PlayerPrefs.SetString(key, JsonUtility.ToJson(value));
			PlayerPrefs.Save();
		}
	}
}
