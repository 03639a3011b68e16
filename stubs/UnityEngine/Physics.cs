// Stand-in for the Unity engine (Rigidbody, colliders, Collision, Physics): plain integration and bounds-overlap contact messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        Vector3 force, velocityChange;   // applied in the next fixed step

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 centerOfMass { get; set; }
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: force += f / mass; break;
                case ForceMode.Acceleration: force += f; break;
                case ForceMode.Impulse: velocityChange += f / mass; break;
                default: velocityChange += f; break;
            }
        }
        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);
        /// <summary>
        /// Unlike Unity, where MovePosition takes effect during the next physics step, this stub
        /// sets the transform at once.
        /// </summary>
        public void MovePosition(Vector3 p) => transform.position = p;
        public void MoveRotation(Quaternion r) => transform.rotation = r;
        public bool IsSleeping() => !isKinematic && velocity.sqrMagnitude < 1e-4f && angularVelocity.sqrMagnitude < 1e-4f;
        /// <summary>
        /// In Unity, WakeUp wakes a sleeping body, but this stub's body is empty. Here, IsSleeping
        /// depends only on the current speeds, so there is no sleep state for WakeUp to clear.
        /// </summary>
        public void WakeUp() { }
        public void Sleep() { velocity = angularVelocity = Vector3.zero; }

        internal void Step(float dt)
        {
            if (isKinematic) { force = velocityChange = Vector3.zero; return; }
            var v = velocity + velocityChange + force * dt;
            if (useGravity) v += Physics.gravity * dt;
            force = velocityChange = Vector3.zero;
            v *= Mathf.Clamp01(1f - drag * dt);
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
            velocity = v;
            transform.position += v * dt;
            var w = angularVelocity * Mathf.Clamp01(1f - angularDrag * dt);
            if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0;
            if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0;
            if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0;
            angularVelocity = w;
            if (w != Vector3.zero) transform.rotation = Quaternion.Euler(w * (Mathf.Rad2Deg * dt)) * transform.rotation;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => go.GetComponentInParent<Rigidbody>();
        public Bounds bounds { get { MinMax(out var min, out var max); return new Bounds((min + max) * 0.5f, max - min); } }

        internal static Vector3 Lo(Vector3 a, Vector3 b) => new Vector3(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Min(a.z, b.z));
        internal static Vector3 Hi(Vector3 a, Vector3 b) => new Vector3(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y), Mathf.Max(a.z, b.z));
        /// <summary>
        /// MeshCollider has no override, so a mesh collider overlaps as a unit box under its
        /// transform and sharedMesh is ignored, whereas Unity tests against the mesh.
        /// </summary>
        internal virtual void MinMax(out Vector3 min, out Vector3 max) => Box(Vector3.zero, Vector3.one, out min, out max);

        // World-axis box around a local box (center, size) carried through the transform.
        protected void Box(Vector3 center, Vector3 size, out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            for (int i = 0; i < 8; i++)
            {
                var p = transform.TransformPoint(center + new Vector3(
                    (i & 1) == 0 ? -size.x : size.x, (i & 2) == 0 ? -size.y : size.y, (i & 4) == 0 ? -size.z : size.z) * 0.5f);
                min = Lo(min, p);
                max = Hi(max, p);
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override void MinMax(out Vector3 min, out Vector3 max) => Box(center, size, out min, out max);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override void MinMax(out Vector3 min, out Vector3 max)
        {
            var s = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            var c = transform.TransformPoint(center);
            min = c - new Vector3(r, r, r);
            max = c + new Vector3(r, r, r);
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
        /// <summary>
        /// Unity tests the rounded capsule shape, but this stub tests the box around the capsule,
        /// so objects near its ends and edges register contact earlier than in Unity.
        /// </summary>
        internal override void MinMax(out Vector3 min, out Vector3 max)
        {
            float d = radius * 2, h = Mathf.Max(height, d);
            Box(center, new Vector3(direction == 0 ? h : d, direction == 1 ? h : d, direction == 2 ? h : d), out min, out max);
        }
    }

    public class MeshCollider : Collider
    {
        public bool convex { get; set; }
        public Mesh sharedMesh { get; set; }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider thisCollider { get; internal set; }
        public Collider otherCollider { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
        public Transform transform => gameObject.transform;
        public ContactPoint[] contacts { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        internal static void Reset() { gravity = new Vector3(0f, -9.81f, 0f); contacts.Clear(); }

        // One fixed step: move the bodies, then send Enter/Stay/Exit for collider pairs whose world boxes meet.
        internal static void Step(float dt)
        {
            var live = EngineHost.objects.Where(g => g.activeInHierarchy).ToList();
            foreach (var rb in live.SelectMany(g => g.components.OfType<Rigidbody>()).ToArray()) if (!rb.destroyed) rb.Step(dt);
            var cols = live.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed).ToArray();
            var boxes = cols.Select(c => { c.MinMax(out var a, out var b); return (a, b); }).ToArray();
            var bodies = cols.Select(c => c.attachedRigidbody).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Length; i++)
                for (int j = i + 1; j < cols.Length; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if (ra == null && rb == null || ra == rb) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
                    var (amin, amax) = boxes[i];
                    var (bmin, bmax) = boxes[j];
                    if (amax.x < bmin.x || bmax.x < amin.x || amax.y < bmin.y || bmax.y < amin.y || amax.z < bmin.z || bmax.z < amin.z) continue;
                    now.Add((a, b));
                    var point = (Collider.Hi(amin, bmin) + Collider.Lo(amax, bmax)) * 0.5f;
                    Notify(a, b, contacts.Contains((a, b)) ? "Stay" : "Enter", point);
                }
            foreach (var (a, b) in contacts)
                if (!now.Contains((a, b)) && a && b && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                    Notify(a, b, "Exit", (a.transform.position + b.transform.position) * 0.5f);
            contacts = now;
        }

        static void Notify(Collider a, Collider b, string phase, Vector3 point)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            Deliver(a, trigger ? (object)b : Describe(b, a, point), trigger ? "OnTrigger" + phase : "OnCollision" + phase);
            Deliver(b, trigger ? (object)a : Describe(a, b, point), trigger ? "OnTrigger" + phase : "OnCollision" + phase);
        }

        static Collision Describe(Collider other, Collider self, Vector3 point)
        {
            Rigidbody ro = other.attachedRigidbody, rs = self.attachedRigidbody;
            return new Collision
            {
                collider = other, rigidbody = ro,
                relativeVelocity = (rs != null ? rs.velocity : Vector3.zero) - (ro != null ? ro.velocity : Vector3.zero),
                contacts = new[] { new ContactPoint { point = point, thisCollider = self, otherCollider = other } }
            };
        }

        // To the collider's object and, when the body sits higher up, to the body's object too.
        static void Deliver(Collider target, object arg, string message)
        {
            var objs = new List<GameObject> { target.gameObject };
            var body = target.attachedRigidbody;
            if (body != null && body.gameObject != target.gameObject) objs.Add(body.gameObject);
            foreach (var go in objs)
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
                    if (!mb.destroyed && go.activeInHierarchy) EngineHost.SendArg(mb, message, arg);
        }
    }
}
