// Stand-in for Unity: rigidbodies, colliders, joints and physics messages; plain velocity integration and world-box overlap tests instead of a physics engine (no collision response).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezeRotation = 112, FreezeAll = 126
    }
    public enum ForceMode { Force = 0, Impulse = 1 }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }

        public void AddTorque(Vector3 torque) => AddTorque(torque, ForceMode.Force);
        // The inertia is taken as the mass.
        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            if (isKinematic) return;
            float m = mass > 0 ? mass : 1f;
            Vector3 dw = mode switch
            {
                ForceMode.Force => torque * (Time.fixedDeltaTime / m),
                _ => torque / m,
            };
            angularVelocity += dw;
        }

        internal override void Registered() => Physics.Bodies.Add(this);

        internal void Integrate(float dt)
        {
            RigidbodyConstraints c = constraints;
            Vector3 v = velocity;
            // Gravity is a fixed 9.81 downward in this stub, while Unity reads it from
            // Physics.gravity, which can be changed.
            if (useGravity) v += new Vector3(0, -9.81f, 0) * dt;
            if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
            if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
            if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
            velocity = v;
            Vector3 w = angularVelocity;
            if ((c & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0;
            if ((c & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0;
            if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0;
            angularVelocity = w;
            if (v.sqrMagnitude > 0) transform.position += v * dt;
            float rate = w.magnitude;
            if (rate > 0) transform.rotation = Quaternion.AngleAxis(rate * dt * Mathf.Rad2Deg, w / rate) * transform.rotation;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
        internal override void Registered() => Physics.Colliders.Add(this);
        internal virtual (Vector3 min, Vector3 max) WorldBox() => (transform.position, transform.position);

        protected (Vector3, Vector3) BoxOf(Vector3 half)
        {
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
                Vector3 w = transform.TransformPoint(corner);
                min = Vector3.Min(min, w); max = Vector3.Max(max, w);
            }
            return (min, max);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        internal override (Vector3 min, Vector3 max) WorldBox() => BoxOf(size * 0.5f);
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        /// <summary>
        /// A sphere is tested as the box around it in world space, so a collider near one of its
        /// corners counts as touching even when Unity's sphere test would find no contact.
        /// </summary>
        internal override (Vector3 min, Vector3 max) WorldBox() => BoxOf(Vector3.one * radius);
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    /// <summary>
    /// Joints only hold their settings here, and no force ever ties one body to another, unlike
    /// Unity's joints.
    /// </summary>
    public class Joint : Component
    {
        public bool autoConfigureConnectedAnchor { get; set; } = true;
        public Vector3 connectedAnchor { get; set; }
    }
    public class CharacterJoint : Joint { }
    public class SpringJoint : Joint
    {
        public float spring { get; set; } = 10f;
        public float tolerance { get; set; } = 0.025f;
    }

    public static class Physics
    {
        internal static readonly List<Rigidbody> Bodies = new List<Rigidbody>();
        internal static readonly List<Collider> Colliders = new List<Collider>();
        static readonly Dictionary<(int, int), (Collider a, Collider b, bool trigger)> Contacts = new Dictionary<(int, int), (Collider, Collider, bool)>();
        static readonly bool[,] Ignored = new bool[32, 32];


        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { Ignored[layer1, layer2] = ignore; Ignored[layer2, layer1] = ignore; }

        internal static void Reset()
        {
            Bodies.Clear(); Colliders.Clear(); Contacts.Clear();
            Array.Clear(Ignored, 0, Ignored.Length);
        }

        static bool InWorld(Component c) => Object.Alive(c) && c.gameObject.live && c.gameObject.activeInHierarchy;

        internal static void Step(float dt)
        {
            Bodies.RemoveAll(b => b.destroyed);
            Colliders.RemoveAll(c => c.destroyed && !Contacts.Values.Any(p => ReferenceEquals(p.a, c) || ReferenceEquals(p.b, c)));
            foreach (Rigidbody rb in Bodies.ToArray())
                if (InWorld(rb) && !rb.isKinematic) rb.Integrate(dt);

            var active = Colliders.Where(c => InWorld(c) && c.enabled).Select(c => (c, box: c.WorldBox(), rb: c.attachedRigidbody)).ToArray();
            var now = new Dictionary<(int, int), (Collider a, Collider b, bool trigger)>();
            for (int i = 0; i < active.Length; i++)
                for (int j = i + 1; j < active.Length; j++)
                {
                    var (a, ba, ra) = active[i]; var (b, bb, rb) = active[j];
                    // Any rigidbody is enough here, even a kinematic one. Unity sends collision
                    // (non-trigger) messages only when at least one of the two bodies is
                    // non-kinematic.
                    if (ra == null && rb == null) continue;
                    if (ra != null && ReferenceEquals(ra, rb)) continue;
                    if (Ignored[a.gameObject.layer & 31, b.gameObject.layer & 31]) continue;
                    if (ba.max.x < bb.min.x || bb.max.x < ba.min.x || ba.max.y < bb.min.y || bb.max.y < ba.min.y || ba.max.z < bb.min.z || bb.max.z < ba.min.z) continue;
                    var key = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
                    now[key] = Contacts.TryGetValue(key, out var old) ? old : (a, b, a.isTrigger || b.isTrigger);
                }
            foreach (var kv in Contacts.ToArray())
                if (!now.ContainsKey(kv.Key)) { Contacts.Remove(kv.Key); Notify(kv.Value, false); }
            foreach (var kv in now)
                if (!Contacts.ContainsKey(kv.Key)) { Contacts[kv.Key] = kv.Value; Notify(kv.Value, true); }
            Colliders.RemoveAll(c => c.destroyed);
        }

        static void Notify((Collider a, Collider b, bool trigger) p, bool enter)
        {
            Deliver(p.a, p.b, p.trigger, enter);
            Deliver(p.b, p.a, p.trigger, enter);
        }

        static void Deliver(Collider self, Collider other, bool trigger, bool enter)
        {
            if (!InWorld(self)) return;
            Rigidbody rb = self.attachedRigidbody;
            var targets = new List<GameObject> { self.gameObject };
            if (rb != null && !ReferenceEquals(rb.gameObject, self.gameObject)) targets.Add(rb.gameObject);
            string message = (trigger ? "OnTrigger" : "OnCollision") + (enter ? "Enter" : "Exit");
            object arg;
            if (trigger) arg = other;
            else
            {
                Rigidbody orb = Object.Alive(other) ? other.attachedRigidbody : null;
                arg = new Collision { gameObject = orb != null ? orb.gameObject : other.gameObject };
            }
            foreach (GameObject g in targets)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour && Object.Alive(c) && g.activeInHierarchy) Messages.Send(c, message, arg);
        }
    }
}
