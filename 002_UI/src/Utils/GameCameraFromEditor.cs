#if UNITY_EDITOR
using UnityEditor;
#elif PLATFORM_WP81
using WP8Native;
#endif

using UnityEngine;

namespace Utils
{
    public class GameCameraFromEditor : MonoBehaviour
    {
        public bool m_bEnable;
        
        private void Start() 
        {
        }

        private void OnDrawGizmos()
        {
            if (m_bEnable == false) { return; }
        }

        private void Update() 
        {
            if (m_bEnable == false) { return; }
        }
    }
}
