// Stand-in for the Unity engine's UI, navigation, event, scene and ads namespaces: plain holders of
// what the game sets; the NavMeshAgent walks straight to its destination.
using System;

namespace UnityEngine.EventSystems
{
    /// <summary>What the host's input reports to a pointer handler.</summary>
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }
    public class Text : Graphic
    {
        public string text = "";
    }
    public class Image : Graphic { }
    public class InputField : MonoBehaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.AI
{
    public class NavMeshPath { }

    /// <summary>Walks straight to its destination at its speed while enabled, stopping stoppingDistance short of it.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, stoppingDistance;
        public bool updatePosition = true, updateRotation = true, isStopped;
        public Vector3 destination;
        bool hasDestination;
        public void SetDestination(Vector3 target) { destination = target; hasDestination = true; }
        public float remainingDistance => hasDestination ? Vector3.Distance(transform.position, destination) : 0;
        public void Warp(Vector3 position) { transform.position = position; hasDestination = false; }
        void Update()
        {
            if (!hasDestination || isStopped || !updatePosition || remainingDistance <= stoppingDistance) return;
            Vector3 from = transform.position;
            Vector3 to = Vector3.MoveTowards(from, destination, speed * Time.deltaTime);
            if (updateRotation && new Vector3(to.x - from.x, 0, to.z - from.z).sqrMagnitude > 1e-8f)
                transform.rotation = Quaternion.LookRotation(new Vector3(to.x - from.x, 0, to.z - from.z));
            transform.position = to;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}

namespace UnityEngine.Advertisements
{
    /// <summary>Ad service stand-in: plain, nothing is called on it.</summary>
    public static class Advertisement { }
}
