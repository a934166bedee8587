/*
 * Message payload with an interactor id, an instance id and a string-to-int map. The payload is
 * carried by Data's reflection-based To and From, which number its public fields by position.
 */
using System.Collections.Generic;

namespace MMO.Common.NetData
{
    public class CreateInteractor : Data
    {
        public int                        m_interactorId;
        public int                        m_instanceId;
        public Dictionary<string, int>    m_objects;
        
        public override EDataType Type { get { return EDataType.CreateInteractor; } }

        /// <summary>
        /// Starts with zero ids and an empty map, so m_objects is non-null until From replaces it.
        /// </summary>
        public CreateInteractor ()
            : this(0, 0, new  Dictionary<string, int>())
        {}
        
        public CreateInteractor (int interactorId, int instanceId, Dictionary<string, int>  objects)
        {
            m_interactorId = interactorId;
            m_instanceId = instanceId;
            m_objects = objects;
        }
    }
}
