using UnityEngine;

namespace Example
{
    /// <summary>The scene the started code looks up, built by hand as the host's scene file would hold it.</summary>
    public static class Scene
    {
        static Transform walker;
        static Collider walkerCollider;
        static Yandere.DoorOpen door;

        public static void Build()
        {
            Host.Reset();
            door = new GameObject("EntranceDoor").AddComponent<Yandere.DoorOpen>();
            door.transform.position = new Vector3(0, 0, 3);
            door.doorL = Child(door.gameObject, "doorL").gameObject;
            door.doorR = Child(door.gameObject, "doorR").gameObject;
            var bike = new GameObject("mountine_bike2");
            foreach (var n in new[] { "Cylinder098", "PedalPivot", "HandleSet" }) Child(bike, n);
            bike.AddComponent<bikeTear>();
            walkerCollider = new GameObject("p_Sakura").AddComponent<CapsuleCollider>();
            walker = walkerCollider.transform;
            Host.Step();
        }

        public static Transform Child(GameObject parent, string name)
        {
            var t = new GameObject(name).transform;
            t.SetParent(parent.transform, false);
            return t;
        }

        /// <summary>w/a/s/d move the walker a step; the host reports the door's trigger.</summary>
        public static void Frame(string keys)
        {
            foreach (char k in keys)
                walker.position += k switch { 'w' => Vector3.forward, 's' => Vector3.back, 'a' => Vector3.left, 'd' => Vector3.right, _ => Vector3.zero } * 0.5f;
            door.SendMessage(Vector3.Distance(walker.position, door.transform.position) < 1.5f ? "OnTriggerStay" : "OnTriggerExit", walkerCollider);
            Host.Step(1f / 30);
        }

        public static string Hud() =>
            $"at {walker.position}  door L {door.doorL.transform.localPosition.x:F2} R {door.doorR.transform.localPosition.x:F2}";
    }
}
