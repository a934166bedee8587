namespace MMO.Client.Unity
{
	/// <summary>
	/// Persistent store of serializable structs by key; LocaleStorage uses the one registered in
	/// the IoC container.
	/// </summary>
	public interface ILocalStorage
	{
		/// <summary>The stored value, or defaultValue when nothing is stored under the key.</summary>
		T LoadStruct<T>(string key, T defaultValue) where T : struct;
		void SaveStruct<T>(string key, T value) where T : struct;
	}
}
