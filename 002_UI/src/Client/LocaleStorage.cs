/*
 * Exposes one shared instance whose load and save calls forward to the ILocalStorage that the
 * client container resolves, resolving it again on every call instead of caching it.
 */
using System;

namespace MMO.Client.Unity
{
	/// <summary>
	/// Loads and saves structs through the ILocalStorage registered in IoC.Container.
	/// </summary>
	public class LocaleStorage
	{
		static readonly LocaleStorage s_instance = new LocaleStorage();

		public static LocaleStorage Instance
		{
			get { return s_instance; }
		}

		static ILocalStorage Storage
		{
			get
			{
				ILocalStorage storage = IoC.Container.Instance.Resolve<ILocalStorage>();
				// A missing registration throws here, so every load and save fails the same way,
				// with a message naming where the registration belongs, instead of with a null
				// dereference.
				if (storage == null)
				{
					throw new InvalidOperationException("No ILocalStorage is registered (Core.IoCContainerConfig)");
				}
				return storage;
			}
		}

		public T LoadStruct<T>(string key) where T : struct
		{
			return Storage.LoadStruct(key, default(T));
		}

		public T LoadStruct<T>(string key, T defaultValue) where T : struct
		{
			return Storage.LoadStruct(key, defaultValue);
		}

		public void SaveStruct<T>(string key, T value) where T : struct
		{
			Storage.SaveStruct(key, value);
		}

		public void SaveStruct<T>(string key, Func<T> valueFactory) where T : struct
		{
			Storage.SaveStruct(key, valueFactory());
		}
	}
}
