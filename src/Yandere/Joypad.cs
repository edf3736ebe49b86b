using UnityEngine;
using UnityEngine.EventSystems;
namespace Yandere
{
    /// <summary>
    /// On-screen button: isDown while a pointer holds it, isPressed in the frame it went down.
    /// </summary>
    public class Joypad : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool isDown;
        public bool isPressed;

        public void OnPointerDown(PointerEventData eventData)
        {
            isDown = true;
            isPressed = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            isDown = false;
        }

        void LateUpdate()
        {
            isPressed = false;
        }
    }
}
