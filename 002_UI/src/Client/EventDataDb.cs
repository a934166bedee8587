using System;
using System.Collections.Generic;

using MMO.Common.NetData;

namespace MMO.Client.Unity
{
	/// <summary>
	/// The event types a connection understands, each with its handler.
	/// </summary>
	public class EventDataDb : IEventDataDb
	{
		private readonly Dictionary<EDataType, IEventHandler> m_handlers = new Dictionary<EDataType, IEventHandler>();

		public void Add<T>(Action<T> handler) where T : MMO.Common.NetData.Data
		{
			IEventHandler eventHandler = new MMO.Common.NetData.EventHandler<T>(handler);
			m_handlers[eventHandler.Data.Type] = eventHandler;
		}

		public IEventHandler Instance(EDataType type)
		{
			IEventHandler handler;
			m_handlers.TryGetValue(type, out handler);
			return handler;
		}

		/// <summary>
		/// Reads an event's parameters into its handler's data and runs the handler; false for an
		/// event of a type nobody handles.
		/// </summary>
		public bool Handle(Dictionary<byte, object> arData)
		{
			object type;
			if (arData == null || !arData.TryGetValue(254, out type) || Instance((EDataType)type) == null)
			{
				return false;
			}
			return MMO.Common.NetData.Data.ReadData(this, arData).Exec();
		}
	}
}
