/*
 * Abstract type-to-factory map. Subclasses fill it through Config and RegisterType, and Resolve
 * then calls the stored callback and casts its result to T.
 */
using System;
using System.Collections.Generic;

namespace MMO.Common.IoC
{
	public abstract class Container : IContainer   
	{
		private readonly Dictionary<Type, Func<object>> m_registredTypes = new Dictionary<Type, Func<object>>();

		protected Container()
		{
		}

		protected abstract void Config();

		public void RegisterType<T>(Func<object> registerCallback)
		{
			// The first registration for a type is kept, and later registrations for the same T
			// are ignored without error.
			if (m_registredTypes.ContainsKey(typeof(T)))
			{
				return;
			}
			m_registredTypes.Add(typeof(T), registerCallback);
		}

		public T Resolve<T>()
		{ 
			Type type = typeof(T);
			if (!m_registredTypes.ContainsKey(type))
			{
				// An unregistered type yields null for reference types and zero for value types.
				return default(T);
			}

			// The callback runs on every Resolve, so the factory decides whether each call gets a
			// new or a shared object.
			return (T)m_registredTypes[type].Invoke();
		}
	}
}
