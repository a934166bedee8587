/*
 * Pinch-zooms a container with two touches. Each LateUpdate compares the distance between the
 * fingers now and one frame earlier, and scales the container evenly by a fixed step. The step
 * depends only on the direction of the change, not on how far the fingers moved.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Controls
{
    public class UIZoomController : MonoBehaviour
    {
        public Transform m_zoomContainer;
        public Vector2 m_zoomBounds = new Vector2(0.5f,2.35f);
        public float m_zoomStep = 0.05f;

        private void LateUpdate()
        {
            Zoom();
        }

        private void Zoom()
        {
            //если два пальца, то zoom.
            if (Input.touchCount == 2)
            {
                // get current touch positions
                Touch tZero = Input.GetTouch(0);
                Touch tOne = Input.GetTouch(1);
                // get touch position from the previous frame
                Vector2 tZeroPrevious = tZero.position - tZero.deltaPosition;
                Vector2 tOnePrevious = tOne.position - tOne.deltaPosition;

                float oldTouchDistance = (tZeroPrevious - tOnePrevious).magnitude;
                float currentTouchDistance = (tZero.position - tOne.position).magnitude;

                // get offset value
                float deltaDistance = oldTouchDistance - currentTouchDistance;

                // Fingers moving apart make the delta negative and zoom in; an unchanged distance
                // does nothing.
                if (deltaDistance < 0)
                {
                    ZoomIn();
                }
                else if (deltaDistance > 0)
                {
                    ZoomOut();
                }
            }
        }

        private void ZoomIn()
        {
            ZoomContainer(m_zoomStep);
        }

        private void ZoomOut()
        {
            ZoomContainer(-m_zoomStep);
        }

        private void ZoomContainer(float step)
        {
            // Reads only the x scale and clamps the result to the bounds, so 2.33 + 0.05 = 2.38
            // becomes 2.35.
            float scale = m_zoomContainer.localScale.x + step;
            scale = Mathf.Clamp(scale, m_zoomBounds.x, m_zoomBounds.y);
            m_zoomContainer.localScale = new Vector3(scale, scale, scale);
        }
    }
}
