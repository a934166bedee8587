/*
 * Message giving a scene object's id, an event id and a byte-keyed parameter dictionary.
 */
using System.Collections.Generic;

namespace MMO.Common.NetData
{
	public class SceneObjectEvent : Data
	{
		public int m_id;
		public int m_eventId;
		public Dictionary<byte, object> m_params;

		public override EDataType Type => EDataType.SceneObjectEvent;

		/// <summary>
		/// The parameterless form gives a new empty dictionary, so m_params is non-null.
		/// </summary>
		public SceneObjectEvent() : this(0,0,new Dictionary<byte, object>())
		{
		}

		public SceneObjectEvent(int id, int eventId, Dictionary<byte, object> prop)
		{
			m_id = id;
			m_eventId = eventId;
			m_params = prop;
		}
	}
}
