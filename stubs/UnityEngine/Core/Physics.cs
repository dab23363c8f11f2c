// Stand-in for Unity's physics (colliders, Rigidbody, Physics queries, trigger and collision
// messages) and navigation (NavMeshAgent): part of the UnityEngine stand-in assembly, written for
// this project; not Unity's code. Plain shapes: spheres, capsules and boxes (as world-aligned boxes).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Runs a small physics world with no masses. Step first moves each Rigidbody by its velocity,
    /// queued force and gravity. It then pushes dynamic bodies out of solid overlaps. Last, it
    /// compares this step's overlapping pairs with the previous step's pairs in touching to send
    /// Enter, Stay and Exit messages. Raycast and OverlapSphere test every enabled collider on an
    /// active object against its world shape.
    /// </summary>
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        // World shape: a segment from a to b swept by radius (a sphere when a == b), or a box.
        internal struct WorldShape
        {
            public Vector3 a, b, half; public float radius; public bool box;
        }
        internal abstract WorldShape Shape();
        internal static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }
        internal static float MaxAbs(Vector3 v) { return Math.Max(Math.Abs(v.x), Math.Max(Math.Abs(v.y), Math.Abs(v.z))); }
        internal bool Live { get { return enabled && !isDestroyed && gameObject.activeInHierarchy; } }
    }
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override WorldShape Shape()
        {
            Vector3 c = transform.TransformPoint(center);
            return new WorldShape { a = c, b = c, radius = radius * MaxAbs(transform.lossyScale) };
        }
    }
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
        internal override WorldShape Shape()
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(direction == 0 ? s.y : s.x), Mathf.Abs(direction == 2 ? s.y : s.z));
            Vector3 axis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
            float half = Mathf.Max(0, height / 2 - radius);
            Vector3 a = transform.TransformPoint(center - axis * half), b = transform.TransformPoint(center + axis * half);
            return new WorldShape { a = a, b = b, radius = r };
        }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override WorldShape Shape()
        {
            Vector3 c = transform.TransformPoint(center);
            Vector3 e = Vector3.Scale(size, transform.lossyScale) / 2;
            Quaternion q = transform.rotation;
            Vector3 half = Abs(q * new Vector3(e.x, 0, 0)) + Abs(q * new Vector3(0, e.y, 0)) + Abs(q * new Vector3(0, 0, e.z));
            return new WorldShape { a = c, b = c, half = half, box = true };
        }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public Collider thisCollider { get; set; }
        public Collider otherCollider { get; set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        public Vector3 relativeVelocity { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform { get { return collider?.transform; } }
        public Rigidbody rigidbody { get { return collider?.attachedRigidbody; } }
    }

    public class Rigidbody : Component
    {
        internal Vector3 pendingForce;
        internal Vector3? moveTo;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float drag { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public bool freezeRotation { get; set; }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        // A force over the next fixed step, on a body of mass 1.
        public void AddForce(Vector3 force) { pendingForce += force; }
        public void AddRelativeForce(Vector3 force) { AddForce(transform.TransformDirection(force)); }
        /// <summary>
        /// This stub changes angularVelocity at once and uses no inertia tensor. Unity applies the
        /// torque during the next physics step and scales it by the body's inertia.
        /// </summary>
        public void AddTorque(Vector3 torque) { angularVelocity += torque * Time.fixedDeltaTime; }
        public void AddRelativeTorque(Vector3 torque) { AddTorque(transform.TransformDirection(torque)); }
        public void MovePosition(Vector3 position) { moveTo = position; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        /// <summary>
        /// This stub changes velocity at once, as if the mass were 1. Unity divides the force by
        /// the body's mass and applies it during the physics step.
        /// </summary>
        public void AddForce(Vector2 force) { velocity += force * Time.fixedDeltaTime; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = -1;
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        public static bool queriesHitTriggers { get; set; } = true;
        static readonly Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();

        internal static void Reset() { touching.Clear(); }

        static List<Collider> All()
        {
            var list = new List<Collider>();
            foreach (GameObject go in Engine.Live())
                if (go.activeInHierarchy) list.AddRange(go.GetComponents<Collider>().Where(c => c.enabled));
            return list;
        }
        static bool Hits(Collider c, int mask, QueryTriggerInteraction q)
        {
            if ((mask & (1 << c.gameObject.layer)) == 0) return false;
            return !c.isTrigger || q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
        }

        internal static Vector3 Closest(Collider.WorldShape s, Vector3 p)
        {
            if (s.box)
            {
                Vector3 min = s.a - s.half, max = s.a + s.half;
                return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
            }
            Vector3 c = OnSegment(s.a, s.b, p);
            Vector3 d = p - c;
            return d.magnitude <= s.radius ? p : c + d.normalized * s.radius;
        }
        static Vector3 OnSegment(Vector3 a, Vector3 b, Vector3 p)
        {
            Vector3 ab = b - a;
            float len = ab.sqrMagnitude;
            return len < 1e-8f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / len);
        }
        // Penetration of two shapes: depth > 0 when they overlap; normal points from x to y.
        static bool Overlap(Collider.WorldShape x, Collider.WorldShape y, out Vector3 normal, out float depth)
        {
            if (x.box && y.box)
            {
                Vector3 d = y.a - x.a, o = x.half + y.half - Collider.Abs(d);
                normal = Vector3.zero; depth = Math.Min(o.x, Math.Min(o.y, o.z));
                if (depth <= 0) return false;
                normal = depth == o.x ? new Vector3(Mathf.Sign(d.x), 0, 0) : depth == o.y ? new Vector3(0, Mathf.Sign(d.y), 0) : new Vector3(0, 0, Mathf.Sign(d.z));
                return true;
            }
            if (x.box) { bool r = Overlap(y, x, out normal, out depth); normal = -normal; return r; }
            Vector3 px, py;
            if (y.box)
            {
                px = x.a; py = Closest(y, px);
                for (int i = 0; i < 3; i++) { px = OnSegment(x.a, x.b, py); py = Closest(y, px); }
                Vector3 gap = py - px;
                depth = x.radius - gap.magnitude;
                normal = gap.sqrMagnitude > 1e-10f ? gap.normalized : (y.a - px).normalized;
                if (gap.sqrMagnitude <= 1e-10f) depth = x.radius + 0.01f;
                return depth > 0;
            }
            px = x.a; py = OnSegment(y.a, y.b, px);
            for (int i = 0; i < 3; i++) { px = OnSegment(x.a, x.b, py); py = OnSegment(y.a, y.b, px); }
            Vector3 between = py - px;
            depth = x.radius + y.radius - between.magnitude;
            normal = between.sqrMagnitude > 1e-10f ? between.normalized : Vector3.up;
            return depth > 0;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, AllLayers, QueryTriggerInteraction.UseGlobal); }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) { return OverlapSphere(position, radius, layerMask, QueryTriggerInteraction.UseGlobal); }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction q)
        {
            var probe = new Collider.WorldShape { a = position, b = position, radius = radius };
            return All().Where(c => Hits(c, layerMask, q) && Overlap(probe, c.Shape(), out _, out _)).ToArray();
        }

        public static bool Raycast(Ray ray) { RaycastHit h; return Raycast(ray.origin, ray.direction, out h, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask); }
        public static bool Raycast(Ray ray, float maxDistance) { RaycastHit h; return Raycast(ray.origin, ray.direction, out h, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit h; return Raycast(origin, direction, out h, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { RaycastHit h; return Raycast(origin, direction, out h, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { RaycastHit h; return Raycast(origin, direction, out h, maxDistance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(origin, direction, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction q)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return false;
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in All())
            {
                if (!Hits(c, layerMask, q)) continue;
                float t; Vector3 n;
                if (Cast(c.Shape(), origin, dir, out t, out n) && t <= best)
                {
                    best = t; found = true;
                    hitInfo = new RaycastHit { point = origin + dir * t, normal = n, distance = t, collider = c };
                }
            }
            return found;
        }
        // Distance along the ray to the shape; like Unity, a ray that starts inside a collider misses it.
        static bool Cast(Collider.WorldShape s, Vector3 o, Vector3 d, out float t, out Vector3 n)
        {
            t = 0; n = -d;
            if (s.box)
            {
                float tmin = 0, tmax = float.MaxValue; int axis = -1; float sign = 0;
                float[] ca = { s.a.x, s.a.y, s.a.z }, ch = { s.half.x, s.half.y, s.half.z }, co = { o.x, o.y, o.z }, cd = { d.x, d.y, d.z };
                for (int i = 0; i < 3; i++)
                {
                    float lo = ca[i] - ch[i], hi = ca[i] + ch[i];
                    if (Math.Abs(cd[i]) < 1e-8f) { if (co[i] < lo || co[i] > hi) return false; continue; }
                    float t1 = (lo - co[i]) / cd[i], t2 = (hi - co[i]) / cd[i];
                    float sg = -1;
                    if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; sg = 1; }
                    if (t1 > tmin) { tmin = t1; axis = i; sign = sg; }
                    tmax = Mathf.Min(tmax, t2);
                    if (tmin > tmax) return false;
                }
                if (axis < 0) return false;
                t = tmin;
                if (axis >= 0) n = new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0);
                return true;
            }
            // A capsule: march the closest point of the segment to the ray, then hit that sphere.
            Vector3 centre = s.a;
            if (s.a != s.b)
            {
                float best = float.MaxValue;
                for (int i = 0; i <= 16; i++)
                {
                    Vector3 p = Vector3.Lerp(s.a, s.b, i / 16f);
                    float along = Mathf.Max(0, Vector3.Dot(p - o, d));
                    float dist = (o + d * along - p).sqrMagnitude;
                    if (dist < best) { best = dist; centre = p; }
                }
            }
            Vector3 m = o - centre;
            float b = Vector3.Dot(m, d), c = m.sqrMagnitude - s.radius * s.radius;
            if (c <= 0 || b > 0) return false;
            float disc = b * b - c;
            if (disc < 0) return false;
            t = Mathf.Max(0, -b - (float)Math.Sqrt(disc));
            n = (o + d * t - centre).normalized;
            return true;
        }

        // One fixed step: bodies move, solid bodies are pushed out of solid colliders, and
        // overlapping pairs raise their trigger and collision messages.
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (GameObject go in Engine.Live())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Rigidbody rb in go.GetComponents<Rigidbody>())
                {
                    if (rb.moveTo.HasValue) { rb.transform.position = rb.moveTo.Value; rb.moveTo = null; }
                    if (rb.isKinematic) { rb.pendingForce = Vector3.zero; continue; }
                    Vector3 v = rb.velocity + rb.pendingForce * dt + (rb.useGravity ? gravity * dt : Vector3.zero);
                    rb.pendingForce = Vector3.zero;
                    v *= Mathf.Clamp01(1 - rb.drag * dt);
                    rb.velocity = v;
                    rb.transform.position += v * dt;
                    Vector3 w = rb.angularVelocity;
                    if (w.sqrMagnitude > 0 && !rb.freezeRotation)
                        rb.transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w.normalized) * rb.transform.rotation;
                }
            }
            List<Collider> all = All();
            var now = new Dictionary<(Collider, Collider), bool>();
            var impact = new Dictionary<(Collider, Collider), Vector3>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider x = all[i], y = all[j];
                    Rigidbody rx = x.attachedRigidbody, ry = y.attachedRigidbody;
                    if ((rx == null && ry == null) || (rx != null && rx == ry)) continue;
                    Vector3 normal; float depth;
                    if (!Overlap(x.Shape(), y.Shape(), out normal, out depth)) continue;
                    bool trigger = x.isTrigger || y.isTrigger;
                    // Like Unity's Collision.relativeVelocity: the velocities at impact, before the push-out.
                    impact[(x, y)] = (rx != null ? rx.velocity : Vector3.zero) - (ry != null ? ry.velocity : Vector3.zero);
                    if (!trigger)
                    {
                        bool dx = rx != null && !rx.isKinematic, dy = ry != null && !ry.isKinematic;
                        if (!dx && !dy) continue;
                        Push(dx ? rx : null, dy ? ry : null, normal, depth);
                    }
                    now[(x, y)] = trigger;
                }
            foreach (var pair in now)
                Raise(pair.Key.Item1, pair.Key.Item2, pair.Value, touching.ContainsKey(pair.Key) ? "Stay" : "Enter", impact[pair.Key]);
            foreach (var pair in touching.Where(p => !now.ContainsKey(p.Key)).ToList())
                if (pair.Key.Item1.Live && pair.Key.Item2.Live) Raise(pair.Key.Item1, pair.Key.Item2, pair.Value, "Exit", null);
            touching.Clear();
            foreach (var pair in now) touching[pair.Key] = pair.Value;
        }
        /// <summary>
        /// Separates the bodies and cancels only the velocity that points into the contact. Nothing
        /// bounces and there is no friction, which Unity takes from the colliders' physic
        /// materials.
        /// </summary>
        static void Push(Rigidbody x, Rigidbody y, Vector3 normal, float depth)
        {
            float share = x != null && y != null ? 0.5f : 1f;
            if (x != null) { x.transform.position -= normal * depth * share; float into = Vector3.Dot(x.velocity, normal); if (into > 0) x.velocity -= normal * into; }
            if (y != null) { y.transform.position += normal * depth * share; float into = Vector3.Dot(y.velocity, -normal); if (into > 0) y.velocity += normal * into; }
        }
        static void Raise(Collider x, Collider y, bool trigger, string phase, Vector3? atImpact)
        {
            if (trigger)
            {
                Deliver(x, "OnTrigger" + phase, y);
                Deliver(y, "OnTrigger" + phase, x);
                return;
            }
            // This stub reports one contact, the point of y's shape nearest x's pivot. Unity
            // reports the contact points its solver finds, which can be several.
            Vector3 point = Closest(y.Shape(), x.transform.position);
            Vector3 n = (x.transform.position - point).normalized;
            Vector3 rel = atImpact ?? (x.attachedRigidbody != null ? x.attachedRigidbody.velocity : Vector3.zero) - (y.attachedRigidbody != null ? y.attachedRigidbody.velocity : Vector3.zero);
            Deliver(x, "OnCollision" + phase, new Collision { collider = y, relativeVelocity = rel, contacts = new[] { new ContactPoint { point = point, normal = n, thisCollider = x, otherCollider = y } } });
            Deliver(y, "OnCollision" + phase, new Collision { collider = x, relativeVelocity = -rel, contacts = new[] { new ContactPoint { point = point, normal = -n, thisCollider = y, otherCollider = x } } });
        }
        static void Deliver(Collider self, string message, object arg)
        {
            if (self.isDestroyed || !self.gameObject.activeInHierarchy) return;
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            Messages.Send(targets, message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}

namespace UnityEngine.AI
{
    // Moves straight toward its destination at its speed, turning toward it at angularSpeed.
    public class NavMeshAgent : Behaviour, IEngineCallbacks
    {
        Vector3 target;
        bool hasTarget;
        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float stoppingDistance { get; set; }
        public bool updateRotation { get; set; } = true;
        public bool updatePosition { get; set; } = true;
        public bool isStopped { get; set; }
        public Vector3 velocity { get; set; }
        public float radius { get; set; } = 0.5f;
        public Vector3 destination { get { return hasTarget ? target : transform.position; } set { SetDestination(value); } }
        /// <summary>
        /// This stub measures a straight line on the XZ plane; Unity measures along the computed
        /// path.
        /// </summary>
        public float remainingDistance { get { return hasTarget ? Vector3.Distance(Flat(transform.position), Flat(target)) : 0f; } }
        static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0, v.z); }

        /// <summary>
        /// This stub always returns true and plans no path. Unity returns false when the
        /// destination can't be requested, for example when there is no NavMesh under the agent.
        /// </summary>
        public bool SetDestination(Vector3 target) { this.target = target; hasTarget = true; return true; }
        public void Stop() { isStopped = true; velocity = Vector3.zero; }
        public void ResetPath() { hasTarget = false; velocity = Vector3.zero; }
        public void Resume() { isStopped = false; }
        public void Move(Vector3 offset) { transform.position += offset; }
        public bool Warp(Vector3 newPosition) { transform.position = newPosition; hasTarget = false; return true; }

        /// <summary>
        /// This stub moves at full speed from the first frame, with no acceleration, braking or
        /// avoidance, unlike Unity's agent.
        /// </summary>
        void IEngineCallbacks.EngineMessage(string name)
        {
            if (name != "Update" || !hasTarget || isStopped) return;
            Vector3 to = Flat(target) - Flat(transform.position);
            float dist = to.magnitude;
            if (dist <= Mathf.Max(stoppingDistance, 0.001f)) { velocity = Vector3.zero; return; }
            float step = Mathf.Min(speed * Time.deltaTime, dist - stoppingDistance);
            velocity = to / dist * speed;
            if (updatePosition) transform.position += to / dist * Mathf.Max(0, step);
            if (updateRotation)
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(to), angularSpeed * Time.deltaTime);
        }
    }
}
