using System.Collections.Generic;

namespace MMO.Common.Operations
{
	/// <summary>
	/// Base of every Request and Response. The wire form is the one of NetData.Data: the public
	/// fields in declaration order under the keys 0..n.
	/// </summary>
	public abstract class OperationData
	{
		private static readonly System.Type s_hashTableType = typeof(System.Collections.Hashtable);

		public Dictionary<byte, object> To()
		{
			Dictionary<byte, object> netData = new Dictionary<byte, object>();

			byte fieldNumber = 0;
			foreach (var field in GetType().GetFields())
			{
				netData.Add(fieldNumber, field.GetValue(this));
				fieldNumber++;
			}
			return netData;
		}

		/// <summary>
		/// A key that is missing leaves its field as it is, so a refused operation's empty
		/// response reads back as the defaults.
		/// </summary>
		public bool From(Dictionary<byte, object> netData)
		{
			if (netData == null)
				return false;

			byte fieldNumber = 0;
			foreach (var field in GetType().GetFields())
			{
				object value;
				if (netData.TryGetValue(fieldNumber, out value))
				{
					field.SetValue(this, MapHashtable(field, value));
				}
				fieldNumber++;
			}
			return true;
		}

		private static object MapHashtable(System.Reflection.FieldInfo field, object data)
		{
			if (data == null || field.FieldType == data.GetType() || field.FieldType != s_hashTableType)
				return data;

			System.Collections.Hashtable arKeyValueList = new System.Collections.Hashtable();
			foreach (KeyValuePair<object, object> value in (Dictionary<object, object>)data)
			{
				arKeyValueList.Add(value.Key, value.Value);
			}
			return arKeyValueList;
		}
	}
}
