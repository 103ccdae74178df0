// Stand-in for Unity's physics: nothing is simulated. Colliders and Rigidbodies keep their values;
// Physics.Raycast tests the axis-aligned bounds of BoxColliders (size and center in the local axes of their turned
// transform); collisions and triggers are delivered by the host (SendMessage).
using System;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
        public Transform transform => collider == null ? null : rigidbody != null ? rigidbody.transform : collider.transform;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody { get { for (var t = transform; t != null; t = t.parentT) { var r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }
    public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2, ContinuousSpeculative = 3 }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1;
        public float drag { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public bool freezeRotation { get; set; }
        public Vector3 centerOfMass { get; set; }
        public RigidbodyInterpolation interpolation { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        public void MoveRotation(Quaternion r) => transform.rotation = r;
        /// <summary>
        /// Does nothing in this stub, where Unity wakes a sleeping body.
        /// </summary>
        public void WakeUp() { }
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            float m = mass > 0 ? mass : 1, dt = Time.fixedDeltaTime;
            // Velocity changes at once in this stub, where Unity applies added forces during the
            // next physics step.
            velocity += mode == ForceMode.Force ? force * (dt / m) : mode == ForceMode.Impulse ? force / m : mode == ForceMode.Acceleration ? force * dt : force;
        }
    }

    // What OnCollisionEnter/Stay/Exit receive. The host builds one for the other body: new Collision(otherCollider).
    public class Collision
    {
        public Collision(Collider other, Vector3 impulse = default, Vector3 relativeVelocity = default)
        {
            collider = other; rigidbody = other != null ? other.attachedRigidbody : null;
            gameObject = rigidbody != null ? rigidbody.gameObject : other?.gameObject;
            this.impulse = impulse; this.relativeVelocity = relativeVelocity;
        }
        public Collision(GameObject other, Vector3 impulse = default, Vector3 relativeVelocity = default)
            : this(other.GetComponent<Collider>() ?? other.GetComponentInChildren<Collider>(), impulse, relativeVelocity)
        { gameObject ??= other; rigidbody ??= other.GetComponent<Rigidbody>(); }
        public GameObject gameObject { get; }
        public Collider collider { get; }
        public Rigidbody rigidbody { get; }
        public Transform transform => gameObject != null ? gameObject.transform : null;
        public Vector3 impulse { get; }
        public Vector3 relativeVelocity { get; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2), AllLayers = -1, IgnoreRaycastLayer = 1 << 2;
        public static bool queriesHitTriggers = true;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            float best = float.PositiveInfinity;
            var o = ray.origin; var d = ray.direction;
            foreach (var g in Engine.objects.ToArray())
            {
                if (!g.InScene || !g.activeInHierarchy || (layerMask & (1 << g.layer)) == 0) continue;
                foreach (var c in g.comps)
                {
                    if (!(c is BoxCollider b) || b.destroyed || !b.enabled || (b.isTrigger && !queriesHitTriggers)) continue;
                    var s = b.transform.lossyScale;
                    var r = b.transform.rotation;
                    var h = Vector3.Scale(b.size, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))) * 0.5f;
                    Vector3 hx = r * new Vector3(h.x, 0, 0), hy = r * new Vector3(0, h.y, 0), hz = r * new Vector3(0, 0, h.z);
                    var half = new Vector3(Math.Abs(hx.x) + Math.Abs(hy.x) + Math.Abs(hz.x), Math.Abs(hx.y) + Math.Abs(hy.y) + Math.Abs(hz.y), Math.Abs(hx.z) + Math.Abs(hy.z) + Math.Abs(hz.z));
                    var ctr = b.transform.position + r * Vector3.Scale(b.center, s);
                    if (!Slab(o.x - ctr.x, d.x, half.x, out var n0, out var f0) || !Slab(o.y - ctr.y, d.y, half.y, out var n1, out var f1) || !Slab(o.z - ctr.z, d.z, half.z, out var n2, out var f2)) continue;
                    float tn = Math.Max(n0, Math.Max(n1, n2)), tf = Math.Min(f0, Math.Min(f1, f2));
                    if (tn > tf || tn < 0 || tn > maxDistance || tn >= best) continue;
                    best = tn;
                    var p = ray.GetPoint(tn); var lp = p - ctr;
                    var nrm = tn == n0 ? new Vector3(Math.Sign(lp.x), 0, 0) : tn == n1 ? new Vector3(0, Math.Sign(lp.y), 0) : new Vector3(0, 0, Math.Sign(lp.z));
                    hitInfo = new RaycastHit { collider = b, point = p, distance = tn, normal = nrm };
                }
            }
            return hitInfo.collider != null;
        }

        static bool Slab(float o, float d, float h, out float tn, out float tf)
        {
            if (Math.Abs(d) < 1e-9f) { tn = float.NegativeInfinity; tf = float.PositiveInfinity; return o >= -h && o <= h; }
            float a = (-h - o) / d, b = (h - o) / d;
            tn = Math.Min(a, b); tf = Math.Max(a, b);
            return true;
        }
    }
}
