/*
 * Converts message objects to byte-keyed dictionaries and back by reflection, and pairs a received
 * message with its handler. To keys each public field by its GetFields position and adds the type
 * tag at key 254. From reads those positions back, so sender and receiver need the same public
 * field layout. ReadData reads the tag, asks eventDb for a handler and fills the Data instance
 * that handler exposes, in place.
 */
using System.Collections.Generic;
using System.Reflection;

namespace MMO.Common.NetData
{
    /// <summary>
    /// Holds one reused T instance, which ReadData refills before Exec passes it to the callback.
    /// </summary>
    public class EventHandler<T> : IEventHandler  where T:Data 
    {
        public T m_data;
        public System.Action<T> m_handler;

        public Data Data { get { return m_data; } }
            
        public EventHandler (System.Action<T> hl)
        {
            m_handler = hl;
            // T needs a public parameterless constructor for CreateInstance to succeed.
            m_data = (T)System.Activator.CreateInstance(typeof(T));
        }

        public bool Exec()
        {
            m_handler(m_data);
            return true;
        }
    }
    
    public abstract class Data
    {
        public abstract EDataType Type { get; }
        
        public byte EventDataId { get { return (byte)Type; } }

        private static System.Type s_hashTableType = typeof(System.Collections.Hashtable);
        
        public static IEventHandler ReadData(IEventDataDb eventDb, Dictionary<byte, object>  arData)
        {
            // With no tag there is no handler to pick, so null is returned.
            if (!arData.ContainsKey(254))
                return null;
            
            EDataType type = (EDataType)arData[254];

            IEventHandler handler = eventDb.Instance(type);

            Data data = handler.Data;
            
            data.From(arData);

            return handler;
        }

        public Dictionary<byte, object> To ()
        {
            Dictionary<byte, object> netData = new Dictionary<byte, object>();

            System.Type type = GetType();
            // A field's key is its index, so a class with at most 254 public fields keeps clear of
            // the tag key 254.
            byte fieldNumber = 0;
            foreach (var field in type.GetFields())
            {
                netData.Add(fieldNumber, field.GetValue(this));
                fieldNumber++;
            }

            netData.Add(254, Type);
            return netData;
        }

        public bool From (Dictionary<byte, object> netData)
        {
            System.Type type = GetType();
            byte fieldNumber = 0;
            foreach (var field in type.GetFields())
            {
                // Every index from 0 up to the last field must be present in netData, or the
                // indexer throws.
                object v = MapHashtable(field, netData[fieldNumber]);
                field.SetValue(this, v);
                fieldNumber++;
            }

            return true;
        }
        
        /// <summary>
        /// Null values and values already of the field's type pass through unchanged. The one
        /// exception is a Hashtable field that receives another type: the value is cast to
        /// Dictionary&lt;object,object&gt; and its pairs are copied into a new Hashtable.
        /// </summary>
        private object MapHashtable (System.Reflection.FieldInfo field, object data)
        {
            if (data == null)
                return null;
            
            if (field.FieldType != data.GetType())
            {
                if (field.FieldType == s_hashTableType)
                {
                    System.Collections.Hashtable arKeyValueList = new System.Collections.Hashtable();
            
                    Dictionary<object,object> arTemp = (Dictionary<object,object>)data;
                    
                    foreach (KeyValuePair<object, object> value in arTemp) 
                    {
                        arKeyValueList.Add(value.Key, value.Value);
                    }

                    return arKeyValueList;
                }
            }
            return data;
        }
    }
}
