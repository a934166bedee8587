using System.Collections.Generic;

using UnityEngine;

using StaticData;
using UI.Hangar.Equipment;

namespace LevelObjects
{
    /// <summary>
    /// Scene singleton with the prefabs, sprites, colours and sounds of the game. Effects and the
    /// battle objects whose prefab has an ObjectInPool come from pools: one per prefab, an object
    /// is reused once it is no longer in use.
    /// </summary>
    public class Factory : MonoBehaviour
    {
        public Transform[] m_objectPrefabs;     // found by name ("ForeignPlayer", "Player_Module")
        public Transform[] m_bulletPrefabs;     // index: bullet id
        public Transform[] m_dropPrefabs;       // index: drop type
        public Sprite[] m_vehicleSprites;       // index: vehicle id
        public Sprite[] m_vehicleClassSprites;  // index: vehicle id
        public Sprite[] m_equipmentSprites;     // index: equipment id
        public EquipmentColor[] m_equipmentColors;
        public AudioClip m_audioButton;

        static Factory s_instance;

        readonly Dictionary<Transform, List<ObjectInPool>> m_pools = new Dictionary<Transform, List<ObjectInPool>>();

        public static Factory Instance
        {
            get { return s_instance; }
        }

        void Awake()
        {
            s_instance = this;
        }

        void OnDestroy()
        {
            if (s_instance == this)
            {
                s_instance = null;
            }
        }

        public Transform InstanceObject(string prefabName, Vector3 pos)
        {
            Transform prefab = null;
            if (m_objectPrefabs != null)
            {
                foreach (Transform it in m_objectPrefabs)
                {
                    if (it != null && it.name == prefabName)
                    {
                        prefab = it;
                    }
                }
            }
            return Create(prefab, pos, prefabName);
        }

        public Transform InstanceBullet(int bulletId, Vector3 pos)
        {
            return Create(At(m_bulletPrefabs, bulletId), pos, "bullet " + bulletId);
        }

        public Transform InstanceDrop(int dropType, Vector3 pos)
        {
            return Create(At(m_dropPrefabs, dropType), pos, "drop " + dropType);
        }

        /// <summary>
        /// Shows an effect for lifeTime seconds, then returns it to its pool. No effect: null.
        /// </summary>
        public ObjectInPool SpawnEffect(Transform effect, Vector3 pos, Quaternion rot, float lifeTime)
        {
            if (effect == null)
            {
                return null;
            }

            ObjectInPool obj = Take(effect, pos, rot);
            obj.SetNoUse(lifeTime);
            return obj;
        }

        public void DumpPoolInfo()
        {
            foreach (KeyValuePair<Transform, List<ObjectInPool>> pair in m_pools)
            {
                int iUsed = 0;
                foreach (ObjectInPool it in pair.Value)
                {
                    if (it != null && it.InUse) iUsed++;
                }
                Debug.Log(string.Format("Pool {0}: {1} objects, {2} in use", pair.Key.name, pair.Value.Count, iUsed));
            }
        }

        public Color GetEquipmentBackgroundColor(EquipmentType type)
        {
            if (m_equipmentColors != null)
            {
                foreach (EquipmentColor it in m_equipmentColors)
                {
                    if (it.m_type == type) return it.m_color;
                }
            }
            return Color.white;
        }

        public Sprite GetEquipmentSprite(equipment equipment)
        {
            return GetEquipmentSprite(equipment.id.Value);
        }

        public Sprite GetEquipmentSprite(int equipmentId)
        {
            return At(m_equipmentSprites, equipmentId);
        }

        public Sprite GetVehicleSprite(vehicle vehicle)
        {
            return At(m_vehicleSprites, vehicle.id.Value);
        }

        public Sprite GetVehicleClassSprite(vehicle vehicle)
        {
            return At(m_vehicleClassSprites, vehicle.id.Value);
        }

        Transform Create(Transform prefab, Vector3 pos, string what)
        {
            if (prefab == null)
            {
                throw new System.ArgumentException("Factory has no prefab for " + what);
            }
            // A prefab without ObjectInPool is not pooled: a new object each time.
            if (prefab.GetComponent<ObjectInPool>() == null)
            {
                Transform tr = (Transform)Instantiate(prefab, pos, prefab.rotation);
                tr.gameObject.SetActive(true);
                return tr;
            }
            return Take(prefab, pos, prefab.rotation).transform;
        }

        // A free object of the prefab's pool, or a new instance added to the pool.
        ObjectInPool Take(Transform prefab, Vector3 pos, Quaternion rot)
        {
            List<ObjectInPool> pool;
            if (!m_pools.TryGetValue(prefab, out pool))
            {
                pool = new List<ObjectInPool>();
                m_pools.Add(prefab, pool);
            }

            // Pooled objects destroyed by their scene leave the pool.
            pool.RemoveAll(it => it == null);

            ObjectInPool obj = pool.Find(it => !it.InUse);
            if (obj == null)
            {
                Transform tr = (Transform)Instantiate(prefab);
                obj = tr.GetComponent<ObjectInPool>();
                if (obj == null)
                {
                    obj = tr.gameObject.AddComponent<ObjectInPool>();
                }
                pool.Add(obj);
            }

            obj.Use(pos, rot);
            return obj;
        }

        static T At<T>(T[] array, int index) where T : class
        {
            if (array == null || index < 0 || index >= array.Length)
            {
                return null;
            }
            return array[index];
        }
    }
}
