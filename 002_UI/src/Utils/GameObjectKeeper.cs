/*
 * Looks up components on GameObjects assigned in the inspector by name, pairing the two public
 * lists by index into a dictionary that is built on the first lookup.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Utils
{
    public class GameObjectKeeper : MonoBehaviour
    {
        public List<GameObject> m_objects = new List<GameObject>();
        public List<string> m_names = new List<string>();

        private Dictionary<string, GameObject> m_objectsByName;

        private Dictionary<string, GameObject> ObjectsByName
        {
            get
            {
                if (m_objectsByName == null)
                {
                    m_objectsByName = new Dictionary<string, GameObject>();
                    // The dictionary is built once, so later edits to the lists are not seen. A
                    // duplicate name throws from Add, and m_objects must be at least as long as
                    // m_names.
                    for(int i = 0; i < m_names.Count; ++i) { m_objectsByName.Add(m_names[i], m_objects[i]); }
                }

                return m_objectsByName;
            }
        }

        public T GetObjectComponent<T>(string name)
        {
            GameObject gObj;
            // An unknown name returns default(T), which is null for component types.
            if (ObjectsByName.TryGetValue(name, out gObj)) { return gObj.GetComponent<T>(); }
            return default(T);
        }
    }
}
