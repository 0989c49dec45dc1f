// Stand-in for Unity's physics (UnityEngine: Physics, Rigidbody, Collider, BoxCollider,
// SphereCollider, CapsuleCollider, Collision, ContactPoint, CharacterJoint). Plain physics: bodies
// move by their velocity, rest with friction on top of static colliders, and every collider is
// taken as a world-aligned box for triggers, collisions and raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse, VelocityChange, Acceleration }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
        public float mass = 1;
        public RigidbodyConstraints constraints;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }

        /// <summary>Pushes away from the point, falling off linearly to nothing at the radius.</summary>
        public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier = 0, ForceMode mode = ForceMode.Force)
        {
            Vector3 d = transform.position - position;
            float dist = d.magnitude;
            if (radius > 0 && dist > radius) return;
            Vector3 dir = dist > 1e-5f ? d / dist : Vector3.up;
            float falloff = radius > 0 ? 1 - dist / radius : 1;
            // The upward part is added to the unit direction here, and distance is taken from the
            // body's position; Unity instead lowers the explosion centre by upwardsModifier and
            // measures to the collider's surface.
            AddForce((dir + Vector3.up * upwardsModifier).normalized * force * falloff, mode);
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal abstract Vector3 HalfSize { get; }

        internal Bounds WorldBox()
        {
            Vector3 s = transform.lossyScale;
            Vector3 h = Vector3.Scale(HalfSize, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            Vector3 c = transform.TransformPoint(center);
            return new Bounds { min = c - h, max = c + h };
        }
    }

    internal struct Bounds
    {
        public Vector3 min, max;
        public bool Touches(Bounds o, float margin) =>
            min.x <= o.max.x + margin && o.min.x <= max.x + margin &&
            min.y <= o.max.y + margin && o.min.y <= max.y + margin &&
            min.z <= o.max.z + margin && o.min.z <= max.z + margin;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 HalfSize => size * 0.5f;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 HalfSize => Vector3.one * radius;
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2;
        internal override Vector3 HalfSize => new Vector3(radius, Math.Max(height / 2, radius), radius);
    }

    public class CharacterJoint : Component { }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
        public Vector3 impulse { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        const float touchMargin = 0.01f;
        /// <summary>The friction of Unity's default physic material.</summary>
        const float friction = 0.6f;
        static readonly bool[,] ignoredLayers = new bool[32, 32];
        static HashSet<(Collider, Collider)> triggerPairs = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> collisionPairs = new HashSet<(Collider, Collider)>();

        /// <summary>The project's layer collision matrix: these layers neither touch nor trigger.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignoredLayers[layer1, layer2] = ignore;
            ignoredLayers[layer2, layer1] = ignore;
        }

        internal static void Reset()
        {
            triggerPairs.Clear();
            collisionPairs.Clear();
        }

        static Collider[] LiveColliders() => Engine.LiveComponents().OfType<Collider>().Where(c => c.enabled).ToArray();

        internal static void Step(float dt)
        {
            Collider[] colliders = LiveColliders();
            foreach (Rigidbody rb in Engine.LiveComponents().OfType<Rigidbody>().ToArray())
            {
                // Only a body with all three position axes frozen is held. Single frozen axes are
                // ignored here, where Unity holds each one, and rotation is never simulated.
                if (rb.isKinematic || (rb.constraints & RigidbodyConstraints.FreezePosition) == RigidbodyConstraints.FreezePosition) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.transform.position += rb.velocity * dt;
                // Bodies are only lifted out of static colliders from below, never pushed apart
                // sideways or from each other, so they pass through walls and other bodies that
                // Unity would keep apart.
                Rest(rb, colliders, dt);
            }
            var triggers = new HashSet<(Collider, Collider)>();
            var collisions = new HashSet<(Collider, Collider)>();
            Bounds[] boxes = colliders.Select(c => c.WorldBox()).ToArray();
            Rigidbody[] bodies = colliders.Select(c => c.attachedRigidbody).ToArray();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if ((ra == null && rb == null) || (ra != null && ra == rb) || ignoredLayers[a.gameObject.layer, b.gameObject.layer]) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (boxes[i].Touches(boxes[j], 0)) triggers.Add((a, b));
                    }
                    else if (((ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic)) && boxes[i].Touches(boxes[j], touchMargin))
                        collisions.Add((a, b));
                }
            var lastTriggers = triggerPairs;
            var lastCollisions = collisionPairs;
            triggerPairs = triggers;
            collisionPairs = collisions;
            foreach (var (a, b) in triggers)
            {
                string message = lastTriggers.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                Engine.Send(a.gameObject, message, b);
                Engine.Send(b.gameObject, message, a);
            }
            foreach (var (a, b) in lastTriggers)
                if (!triggers.Contains((a, b)) && a && b && a.enabled && b.enabled && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                {
                    Engine.Send(a.gameObject, "OnTriggerExit", b);
                    Engine.Send(b.gameObject, "OnTriggerExit", a);
                }
            // Pairs that stop touching get no OnCollisionExit in this stub, unlike Unity, which
            // sends it.
            foreach (var (a, b) in collisions)
            {
                string message = lastCollisions.Contains((a, b)) ? "OnCollisionStay" : "OnCollisionEnter";
                Bounds ba = a.WorldBox(), bb = b.WorldBox();
                Vector3 point = (Max(ba.min, bb.min) + Min(ba.max, bb.max)) * 0.5f;
                Engine.Send(a.gameObject, message, Contact(a, b, point, ba, bb));
                Engine.Send(b.gameObject, message, Contact(b, a, point, bb, ba));
            }
        }

        /// <summary>
        /// The impulse that separates the bodies in one step, along the axis of least overlap,
        /// pointing from this body toward the other one.
        /// </summary>
        static Collision Contact(Collider self, Collider other, Vector3 point, Bounds own, Bounds theirs)
        {
            Vector3 overlap = Min(own.max, theirs.max) - Max(own.min, theirs.min);
            Vector3 toOther = (theirs.min + theirs.max) - (own.min + own.max);
            int axis = overlap.x <= overlap.y && overlap.x <= overlap.z ? 0 : overlap.y <= overlap.z ? 1 : 2;
            float depth = Math.Max(axis == 0 ? overlap.x : axis == 1 ? overlap.y : overlap.z, 0);
            float side = axis == 0 ? toOther.x : axis == 1 ? toOther.y : toOther.z;
            if (Math.Abs(side) < 1e-5f) side = self.GetHashCode() < other.GetHashCode() ? 1 : -1;
            Vector3 dir = Vector3.zero;
            if (axis == 0) dir.x = Math.Sign(side); else if (axis == 1) dir.y = Math.Sign(side); else dir.z = Math.Sign(side);
            Rigidbody rb = self.attachedRigidbody;
            float mass = rb != null ? rb.mass : 1;
            return new Collision
            {
                collider = other,
                contacts = new[] { new ContactPoint { point = point } },
                impulse = dir * (mass * depth / Time.fixedDeltaTime)
            };
        }

        static Vector3 Max(Vector3 a, Vector3 b) => new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z));
        static Vector3 Min(Vector3 a, Vector3 b) => new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z));

        /// <summary>
        /// Lifts the body onto the top of any static solid collider it has sunk into; there its
        /// weight's friction slows the horizontal speed.
        /// </summary>
        static void Rest(Rigidbody rb, Collider[] colliders, float dt)
        {
            bool grounded = false;
            foreach (Collider own in colliders)
            {
                if (own.isTrigger || own.attachedRigidbody != rb) continue;
                foreach (Collider other in colliders)
                {
                    if (other.isTrigger || other.attachedRigidbody != null) continue;
                    Bounds a = own.WorldBox(), b = other.WorldBox();
                    if (!a.Touches(b, 0) || a.min.y + a.max.y < b.min.y + b.max.y || a.min.y >= b.max.y) continue;
                    rb.transform.position += Vector3.up * (b.max.y - a.min.y);
                    if (rb.velocity.y < 0) rb.velocity.y = 0;
                    grounded = true;
                }
            }
            if (!grounded || !rb.useGravity) return;
            Vector3 slide = new Vector3(rb.velocity.x, 0, rb.velocity.z);
            float speed = slide.magnitude, loss = friction * Math.Abs(gravity.y) * dt;
            rb.velocity -= speed > loss ? slide * (loss / speed) : slide;
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = -1) =>
            Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);

        /// <summary>Nearest collider of the layer mask that the ray enters within maxDistance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = -1)
        {
            hit = default;
            Vector3 d = direction.normalized;
            float best = float.PositiveInfinity;
            foreach (Collider c in LiveColliders())
            {
                // The default mask of -1 lets every layer through, Ignore Raycast included, where
                // Unity's default mask skips that layer; triggers are hit, as with Unity's default
                // setting.
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.WorldBox();
                float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
                int axis = -1;
                bool miss = false;
                for (int k = 0; k < 3 && !miss; k++)
                {
                    float o = k == 0 ? origin.x : k == 1 ? origin.y : origin.z;
                    float v = k == 0 ? d.x : k == 1 ? d.y : d.z;
                    float lo = k == 0 ? b.min.x : k == 1 ? b.min.y : b.min.z;
                    float hi = k == 0 ? b.max.x : k == 1 ? b.max.y : b.max.z;
                    if (Math.Abs(v) < 1e-9f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > tmin) { tmin = t1; axis = k; }
                    if (t2 < tmax) tmax = t2;
                    miss = tmin > tmax;
                }
                // A ray that starts inside a collider does not hit it, as in Unity.
                if (miss || tmin < 0 || tmin > maxDistance || tmin >= best) continue;
                best = tmin;
                Vector3 normal = Vector3.zero;
                float sign = axis == 0 ? -Math.Sign(d.x) : axis == 1 ? -Math.Sign(d.y) : -Math.Sign(d.z);
                if (axis == 0) normal.x = sign; else if (axis == 1) normal.y = sign; else normal.z = sign;
                hit = new RaycastHit { collider = c, distance = tmin, point = origin + d * tmin, normal = normal };
            }
            return hit.collider != null;
        }
    }
}
