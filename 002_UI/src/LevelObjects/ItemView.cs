using UnityEngine;

using MMO.Client.Unity;

namespace LevelObjects
{
    /// <summary>
    /// Scene view of one network item: AttachTo links it (null unlinks), the virtual hooks let
    /// subclasses react to attaching, detaching, start, end and collisions.
    /// </summary>
    public class ItemView : MonoBehaviour
    {
        // Mark shown on the enemies' radar; hidden while the item is in a radar hide zone.
        public GameObject m_radarMark;

        Item m_item;

        public Item Item
        {
            get { return m_item; }
        }

        // Seconds the scene object stays after its item is removed.
        public virtual float DestroyDelay
        {
            get { return 0.0f; }
        }

        /// <summary>
        /// OnDetachItem runs while the old item is still set, OnAttachItem once the new one is.
        /// </summary>
        public void AttachTo(Item item)
        {
            if (m_item != null)
            {
                OnDetachItem();
            }

            m_item = item;

            if (m_item != null)
            {
                OnAttachItem();
            }
        }

        public void HideFromRadar(bool hide)
        {
            if (m_radarMark != null)
            {
                m_radarMark.SetActive(!hide);
            }
        }

        void Start()
        {
            OnStart();
        }

        void OnDestroy()
        {
            OnEnd();
        }

        void OnCollisionEnter(Collision col)
        {
            OnCollision(col);
        }

        protected virtual void OnStart() { }
        protected virtual void OnEnd() { }
        protected virtual void OnAttachItem() { }
        protected virtual void OnDetachItem() { }
        protected virtual void OnCollision(Collision col) { }
    }
}
