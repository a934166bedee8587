using System.Collections.Generic;
using UnityEngine;

namespace Utils
{
    public class GameObjectKeeper : MonoBehaviour
    {
        public List<GameObject> m_objects = new List<GameObject>();
        public List<string> m_names = new List<string>();

        private Dictionary<string, GameObject> m_objectNames;

        private Dictionary<string, GameObject> ObjectNames
        {
            get
            {
                if (m_objectNames == null)
                {
                    m_objectNames = new Dictionary<string, GameObject>();
                    for(int i = 0; i < m_names.Count; ++i) { m_objectNames.Add(m_names[i], m_objects[i]); }
                }

                return m_objectNames;
            }
        }

        public T GetObjectComponent<T>(string name)
        {
            GameObject gObj;
            if (ObjectNames.TryGetValue(name, out gObj)) { return gObj.GetComponent<T>(); }
            return default(T);
        }
    }
}
