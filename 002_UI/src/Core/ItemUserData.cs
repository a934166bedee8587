/*
 * Game stores this in Item.UserData to link an item to its transform.
 */
using UnityEngine;

namespace Core
{
    public class ItemUserData
    {
        public Transform m_unityObject;
    }
}
