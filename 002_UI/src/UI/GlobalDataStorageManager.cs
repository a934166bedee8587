using System.Collections.Generic;

namespace UI
{
	/// <summary>
	/// Values kept by key while the application runs (not saved).
	/// </summary>
	public class GlobalDataStorageManager
	{
		static GlobalDataStorageManager s_instance;

		readonly Dictionary<string, object> m_data = new Dictionary<string, object>();

		public static GlobalDataStorageManager Instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = new GlobalDataStorageManager();
				}
				return s_instance;
			}
		}

		public bool HasData(string key)
		{
			return m_data.ContainsKey(key);
		}

		public void SetData<T>(string key, T value)
		{
			m_data[key] = value;
		}
	}
}
