// Stand-in for the Unity engine's physics: bodies move by their velocity, box colliders (axis aligned)
// send trigger and collision messages when they start or stop overlapping, raycasts against boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezeRotation = 112, FreezeAll = 126,
    }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity;
        public RigidbodyConstraints constraints;

        /// <summary>A force along the line from the explosion, falling off to 0 at the radius, over one fixed step
        /// (the body's mass is 1).</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 d = transform.position - explosionPosition;
            float falloff = 1 - d.magnitude / explosionRadius;
            if (falloff > 0) velocity += d.normalized * (explosionForce * falloff * Time.fixedDeltaTime);
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        [NonSerialized] internal int id = ++lastId;
        static int lastId;
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal (Vector3 min, Vector3 max) Bounds()
        {
            Vector3 c = transform.TransformPoint(center);
            Vector3 h = transform.TransformPoint(center + size / 2) - transform.TransformPoint(center - size / 2);
            h = new Vector3(Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z)) / 2;
            return (c - h, c + h);
        }
    }

    public sealed class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        internal static readonly List<Collider> colliders = new List<Collider>();
        static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        internal static void Reset() { colliders.Clear(); contacts.Clear(); }

        static bool Live(Collider c) => !c.destroyed && c.gameObject.activeInHierarchy;

        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in PlayerLoop.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null).ToList())
                rb.transform.position += rb.velocity * dt;

            var boxes = colliders.OfType<BoxCollider>().Where(Live).Select(c => (c, b: c.Bounds(), rb: c.attachedRigidbody)).ToList();
            var events = new List<Action>();
            int protect = LayerMask.NameToLayer("Protect");
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var (a, ab, arb) = boxes[i];
                    var (b, bb, brb) = boxes[j];
                    if (arb == null && brb == null || arb == brb) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && (a.gameObject.layer == protect || b.gameObject.layer == protect)) continue;
                    var key = a.id < b.id ? (a, b) : (b, a);
                    bool overlap = ab.min.x < bb.max.x && bb.min.x < ab.max.x && ab.min.y < bb.max.y && bb.min.y < ab.max.y
                        && ab.min.z < bb.max.z && bb.min.z < ab.max.z;
                    if (overlap && contacts.Add(key))
                    {
                        if (trigger) events.Add(() => { Send(a, arb, "OnTriggerEnter", b); Send(b, brb, "OnTriggerEnter", a); });
                        else
                        {
                            if (arb != null) arb.velocity = Vector3.zero;
                            if (brb != null) brb.velocity = Vector3.zero;
                            events.Add(() =>
                            {
                                Send(a, arb, "OnCollisionEnter", new Collision { gameObject = brb != null ? brb.gameObject : b.gameObject });
                                Send(b, brb, "OnCollisionEnter", new Collision { gameObject = arb != null ? arb.gameObject : a.gameObject });
                            });
                        }
                    }
                    else if (!overlap && contacts.Remove(key) && trigger)
                        events.Add(() => { Send(a, arb, "OnTriggerExit", b); Send(b, brb, "OnTriggerExit", a); });
                }
            contacts.RemoveWhere(k => !Live(k.Item1) || !Live(k.Item2) || (!k.Item1.isTrigger && !k.Item2.isTrigger
                && (k.Item1.gameObject.layer == protect || k.Item2.gameObject.layer == protect)));
            foreach (Action e in events) e();
        }

        /// <summary>To the scripts on the collider's object and on its body's object.</summary>
        static void Send(Collider self, Rigidbody body, string message, object arg)
        {
            var receivers = new List<GameObject> { self.gameObject };
            if (body != null && body.gameObject != self.gameObject) receivers.Add(body.gameObject);
            foreach (GameObject go in receivers)
                if (!go.destroyed)
                    foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) PlayerLoop.Send(mb, message, arg);
        }

        /// <summary>The nearest box on a layer in layerMask that the ray meets within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = ~0)
        {
            hitInfo = default;
            float best = float.MaxValue;
            foreach (BoxCollider box in colliders.OfType<BoxCollider>().Where(b => Live(b) && (layerMask & 1 << b.gameObject.layer) != 0))
            {
                var (min, max) = box.Bounds();
                float near = 0, far = maxDistance;
                bool hit = true;
                for (int k = 0; k < 3 && hit; k++)
                {
                    float o = k == 0 ? ray.origin.x : k == 1 ? ray.origin.y : ray.origin.z;
                    float d = k == 0 ? ray.direction.x : k == 1 ? ray.direction.y : ray.direction.z;
                    float lo = k == 0 ? min.x : k == 1 ? min.y : min.z, hi = k == 0 ? max.x : k == 1 ? max.y : max.z;
                    if (Math.Abs(d) < 1e-8) { hit = o >= lo && o <= hi; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    hit = near <= far;
                }
                if (hit && near < best) { best = near; hitInfo = new RaycastHit { collider = box }; }
            }
            return best < float.MaxValue;
        }
    }
}
