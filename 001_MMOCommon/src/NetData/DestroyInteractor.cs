/*
 * Message payload with an instance id and item id strings, kept as an array.
 */
using System.Collections.Generic;

namespace MMO.Common.NetData
{
    public class DestroyInteractor : Data
    {
        public int                        m_instanceId;
        public string[]                   m_arItemsId;

        public override EDataType Type { get { return EDataType.DestroyInteractor; } }

        public DestroyInteractor ()
            : this(0, new List<string>())
        {}
        
        public DestroyInteractor(int instanceId, List<string>  itemsId)
        {
            m_instanceId = instanceId;
            // A null list becomes an empty array, so the field is non-null after construction.
            m_arItemsId = (itemsId != null) ? itemsId.ToArray() : new string[0];
        }
    }
}
