using System;

using UnityEngine;

namespace LevelObjects
{
    /// <summary>
    /// Scene object owned by a Factory pool. onAwake(true) when the pool hands it out again,
    /// onAwake(false) when it goes back.
    /// </summary>
    public class ObjectInPool : MonoBehaviour
    {
        public event Action<bool> onAwake;

        public bool InUse { get; private set; }

        public void Use(Vector3 pos, Quaternion rot)
        {
            CancelInvoke("Release");
            InUse = true;
            transform.position = pos;
            transform.rotation = rot;
            gameObject.SetActive(true);

            if (onAwake != null)
            {
                onAwake(true);
            }
        }

        /// <summary>
        /// After delay seconds the object is deactivated and free for the pool to reuse.
        /// </summary>
        public void SetNoUse(float delay)
        {
            CancelInvoke("Release");
            if (delay > 0.0f)
            {
                Invoke("Release", delay);
            }
            else
            {
                Release();
            }
        }

        void Release()
        {
            InUse = false;
            if (onAwake != null)
            {
                onAwake(false);
            }
            gameObject.SetActive(false);
        }
    }
}
