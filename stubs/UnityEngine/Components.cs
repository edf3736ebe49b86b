// Stand-in for the Unity engine (UnityEngine): the built-in components and assets. They hold what
// the game sets; physics is the host's and is not simulated, beyond velocities, moves on a flat
// floor and rays against the colliders' shapes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>A prefab the host registered under the path, else a blank placeholder (missing art).</summary>
        public static Object Load(string path) => Host.LoadPrefab(path);
    }

    public class AudioClip : Object { }
    public class Mesh : Object { }
    public class Texture2D : Object { }
    public class Sprite : Object { }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out var s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string property, float value) => floats[property] = value;
        public float GetFloat(string property) => floats.TryGetValue(property, out var v) ? v : 0;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool loop;
        public AudioClip clip;
        /// <summary>The clips played with PlayOneShot, in order.</summary>
        public readonly List<AudioClip> oneShots = new List<AudioClip>();
        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) => oneShots.Add(clip);
    }

    public class Camera : Behaviour
    {
        public static Camera main =>
            Host.SceneObjects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
                .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public class Light : Behaviour { }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        public Material sharedMaterial
        {
            get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
            set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
        }
        /// <summary>Reading gives a copy of the array, as Unity's does; a material itself is shared.</summary>
        public Material[] materials { get => (Material[])sharedMaterials.Clone(); set => sharedMaterials = value; }
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
    }

    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { }
    public class TrailRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public void SetWidth(float start, float end) { }
    }

    public enum SkinQuality { Auto, Bone1, Bone2, Bone4 }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public SkinQuality quality;
    }

    public enum ForceMode { Force, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float maxAngularVelocity = 7;
        public bool isKinematic, useGravity = true;
        /// <summary>Applies the force to the velocity (mass 1) as one physics step of 0.02 s would.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += mode == ForceMode.Force ? force * 0.02f : force;
        /// <summary>Spin is not simulated.</summary>
        public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) { }
    }

    public class FixedJoint : Component
    {
        public Rigidbody connectedBody;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        /// <summary>Distance along the ray to this collider, or null; in world units.</summary>
        internal virtual float? Cast(Vector3 origin, Vector3 dir) => null;

        /// <summary>Ray against a box in this object's local space (plain geometry).</summary>
        internal float? CastBox(Vector3 origin, Vector3 dir, Vector3 center, Vector3 half)
        {
            Vector3 o = transform.InverseTransformPoint(origin) - center;
            Vector3 d = transform.InverseTransformPoint(origin + dir) - center - o;
            float tmin = 0, tmax = float.MaxValue;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { half.x, half.y, half.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-8f) { if (Math.Abs(os[i]) > hs[i]) return null; continue; }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return null;
            }
            return tmin;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override float? Cast(Vector3 origin, Vector3 dir) => CastBox(origin, dir, center, size / 2);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override float? Cast(Vector3 origin, Vector3 dir)
        {
            Vector3 c = transform.TransformPoint(center) - origin;
            float b = Vector3.Dot(c, dir), disc = b * b - c.sqrMagnitude + radius * radius;
            if (disc < 0) return null;
            float t = b - (float)Math.Sqrt(disc);
            return t < 0 ? null : t;
        }
    }

    /// <summary>Casts as the box around the capsule.</summary>
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2;
        public int direction = 1;
        internal override float? Cast(Vector3 origin, Vector3 dir)
        {
            float h = Math.Max(height / 2, radius);
            Vector3 half = direction == 0 ? new Vector3(h, radius, radius) : direction == 1 ? new Vector3(radius, h, radius) : new Vector3(radius, radius, h);
            return CastBox(origin, dir, center, half);
        }
    }

    /// <summary>Moves its object as told; the floor is y 0, the only contact it knows.</summary>
    public class CharacterController : Collider
    {
        public Vector3 center;
        public float height = 2, radius = 0.5f;
        public bool isGrounded { get; private set; }
        public void Move(Vector3 motion)
        {
            Vector3 p = transform.position + motion;
            isGrounded = p.y <= 0 && motion.y <= 0;
            if (isGrounded) p.y = 0;
            transform.position = p;
        }
        internal override float? Cast(Vector3 origin, Vector3 dir) =>
            CastBox(origin, dir, center, new Vector3(radius, Math.Max(height / 2, radius), radius));
    }

    public class Collision
    {
        /// <summary>For the host (the example or a test) to report a contact with OnCollisionEnter.</summary>
        public Collision(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest enabled collider of the scene along the ray, by plain geometry; as in Unity, a
        /// collider the ray starts inside is not hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            float best = float.MaxValue;
            foreach (var g in Host.SceneObjects())
            {
                if (!g.activeInHierarchy || (layerMask & 1) == 0) continue; // every object is on layer 0
                foreach (var c in g.GetComponents<Collider>())
                {
                    if (!c.enabled) continue;
                    float? t = c.Cast(origin, dir);
                    if (t.HasValue && t.Value > 0 && t.Value <= maxDistance && t.Value < best)
                    {
                        best = t.Value;
                        hitInfo = new RaycastHit { point = origin + dir * t.Value, distance = t.Value };
                    }
                }
            }
            return best < float.MaxValue;
        }

        public static bool Linecast(Vector3 start, Vector3 end) =>
            Raycast(start, end - start, out _, Vector3.Distance(start, end), ~0);
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state == name;
    }

    /// <summary>Records parameters; Play and CrossFade set the current state. Transitions are the host's.</summary>
    public class Animator : Behaviour
    {
        public bool applyRootMotion;
        public string currentState = "";
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        public void Play(string state) => currentState = state;
        public void CrossFade(string state, float transitionDuration) => currentState = state;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = currentState };
    }
}
