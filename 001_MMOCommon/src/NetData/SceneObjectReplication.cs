/*
 * Message giving a scene object's id with two byte-keyed dictionaries, m_properties and
 * m_compaund.
 */
using System.Collections.Generic;

namespace MMO.Common.NetData
{
	public class SceneObjectReplication : Data
	{
		public int m_id;
		public Dictionary<byte, object> m_properties;
		public Dictionary<byte, object> m_compaund;

		public override EDataType Type => EDataType.SceneObjectReplication;

		/// <summary>
		/// The parameterless form creates two separate empty dictionaries.
		/// </summary>
		public SceneObjectReplication() : this(0, new Dictionary<byte, object>(), new Dictionary<byte, object>())
		{
		}

		public SceneObjectReplication(int id, Dictionary<byte, object> prop, Dictionary<byte, object> comp)
		{
			m_id = id;
			m_properties = prop;
			// Both dictionaries are stored by reference.
			m_compaund = comp;
		}
	}
}
