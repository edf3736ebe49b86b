using UnityEngine;
using UnityEngine.EventSystems;
namespace Yandere
{
    /// <summary>
    /// On-screen stick: Horizontal and Vertical (-1..1) are the pointer's offset from the stick's
    /// position over radius, kept inside the unit circle; both return to 0 when released.
    /// </summary>
    public class Joystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        public float Horizontal;
        public float Vertical;
        public float radius = 100f;

        public void OnPointerDown(PointerEventData eventData)
        {
            OnDrag(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            float h = (eventData.position.x - transform.position.x) / radius;
            float v = (eventData.position.y - transform.position.y) / radius;
            float m = (float)System.Math.Sqrt(h * h + v * v);
            if (m > 1f)
            {
                h /= m;
                v /= m;
            }
            Horizontal = h;
            Vertical = v;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            Horizontal = 0f;
            Vertical = 0f;
        }
    }
}
