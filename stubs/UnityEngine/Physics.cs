// Stand-in for the Unity engine (UnityEngine.dll): colliders as boxes in world space, trigger and collision
// messages from overlaps, Raycast and Linecast against those boxes, and rigid bodies moved by their velocity.
// No gravity and no collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r) return r; }
                return null;
            }
        }
        internal virtual Vector3 LocalSize { get { return new Vector3(1, 1, 1); } }
        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }

        // World-space box around the collider.
        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            Transform t = transform;
            Vector3 s = Vector3.Scale(t.lossyScale, LocalSize) / 2, c = t.position + t.rotation * Vector3.Scale(t.lossyScale, LocalCenter);
            Vector3 ext = Vector3.zero;
            foreach (Vector3 axis in new[] { Vector3.right * s.x, Vector3.up * s.y, Vector3.forward * s.z })
            {
                Vector3 a = t.rotation * axis;
                ext += new Vector3(Math.Abs(a.x), Math.Abs(a.y), Math.Abs(a.z));
            }
            min = c - ext; max = c + ext;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public Vector3 center;
        internal override Vector3 LocalSize { get { return size; } }
        internal override Vector3 LocalCenter { get { return center; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;
        internal override Vector3 LocalSize { get { return new Vector3(2 * radius, 2 * radius, 2 * radius); } }
        internal override Vector3 LocalCenter { get { return center; } }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2;
        public Vector3 center;
        internal override Vector3 LocalSize { get { return new Vector3(2 * radius, Math.Max(height, 2 * radius), 2 * radius); } }
        internal override Vector3 LocalCenter { get { return center; } }
    }

    public enum ForceMode { Force = 0, Impulse = 1 }

    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool isKinematic, useGravity = true, detectCollisions = true;
        public RigidbodyConstraints constraints;

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            velocity += mode == ForceMode.Impulse ? force / mass : force / mass * Time.deltaTime;
        }
        public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.rotation * force, mode); }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            Vector3 d = transform.position - (explosionPosition - Vector3.up * upwardsModifier);
            float dist = d.magnitude;
            if (explosionRadius > 0 && dist > explosionRadius) return;
            float f = explosionRadius > 0 ? explosionForce * (1 - dist / explosionRadius) : explosionForce;
            AddForce(d.normalized * f, ForceMode.Force);
        }

        internal void Move(float dt)
        {
            if (isKinematic) return;
            Vector3 v = velocity;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
            transform.position += v * dt;
        }
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject g in Engine.objects.ToArray())
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (Component c in g.components) if (c is Collider && !c.destroyed && ((Collider)c).enabled) list.Add((Collider)c);
            return list;
        }

        static bool Solid(Collider c) { Rigidbody r = c.attachedRigidbody; return r == null || r.detectCollisions; }

        // Moves the bodies, then sends Enter/Stay/Exit for the pairs that overlap now or did last frame.
        internal static void Step()
        {
            foreach (GameObject g in Engine.objects.ToArray())
                if (!g.destroyed && g.activeInHierarchy) { Rigidbody r = g.GetComponent<Rigidbody>(); if (r) r.Move(Time.deltaTime); }
            List<Collider> all = Colliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject || !Solid(a) || !Solid(b)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    // Trigger pairs are kept even when neither side has a rigidbody, and any body
                    // counts even if kinematic, unlike Unity, which needs a Rigidbody on one side
                    // for trigger messages and sends no collision messages between kinematic or
                    // static colliders.
                    if (!trigger && a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
                    Vector3 amin, amax, bmin, bmax;
                    a.Bounds(out amin, out amax); b.Bounds(out bmin, out bmax);
                    if (amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z)
                        now.Add((a, b));
                }
            foreach ((Collider, Collider) p in now) Message(p, contacts.Contains(p) ? "Stay" : "Enter");
            foreach ((Collider, Collider) p in contacts) if (!now.Contains(p) && !p.Item1.destroyed && !p.Item2.destroyed) Message(p, "Exit");
            contacts = now;
        }

        static void Message((Collider, Collider) p, string phase)
        {
            Collider a = p.Item1, b = p.Item2;
            if (a.isTrigger || b.isTrigger)
            {
                SendAll(a.gameObject, "OnTrigger" + phase, b);
                SendAll(b.gameObject, "OnTrigger" + phase, a);
                return;
            }
            Vector3 amin, amax, bmin, bmax;
            a.Bounds(out amin, out amax); b.Bounds(out bmin, out bmax);
            Vector3 point = (new Vector3(Math.Max(amin.x, bmin.x), Math.Max(amin.y, bmin.y), Math.Max(amin.z, bmin.z))
                           + new Vector3(Math.Min(amax.x, bmax.x), Math.Min(amax.y, bmax.y), Math.Min(amax.z, bmax.z))) / 2;
            Vector3 n = ((amin + amax) / 2 - (bmin + bmax) / 2).normalized;
            SendAll(a.gameObject, "OnCollision" + phase, new Collision { gameObject = b.gameObject, contacts = new[] { new ContactPoint { point = point, normal = n } } });
            SendAll(b.gameObject, "OnCollision" + phase, new Collision { gameObject = a.gameObject, contacts = new[] { new ContactPoint { point = point, normal = -n } } });
        }

        static void SendAll(GameObject g, string message, object arg)
        {
            if (g.destroyed || !g.activeInHierarchy) return;
            foreach (Component c in g.components.ToArray()) Engine.Send(c, message, arg);
        }

        // Nearest box that the segment from origin along dir (unit) meets within maxDistance; a box that holds the
        // origin is not hit, as in Unity.
        static bool Cast(Vector3 origin, Vector3 dir, float maxDistance, int layerMask, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float best = float.MaxValue;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector3 min, max;
                c.Bounds(out min, out max);
                float tmin = float.MinValue, tmax = float.MaxValue;
                bool miss = false;
                for (int k = 0; k < 3 && !miss; k++)
                {
                    float o = k == 0 ? origin.x : k == 1 ? origin.y : origin.z, d = k == 0 ? dir.x : k == 1 ? dir.y : dir.z;
                    float lo = k == 0 ? min.x : k == 1 ? min.y : min.z, hi = k == 0 ? max.x : k == 1 ? max.y : max.z;
                    if (Math.Abs(d) < 1e-9f) { if (o < lo || o > hi) miss = true; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
                }
                if (miss || tmax < tmin || tmin < 0 || tmin > maxDistance || tmin >= best) continue;
                best = tmin;
                hit = new RaycastHit { collider = c, distance = tmin };
            }
            return hit.collider != null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
        {
            RaycastHit hit;
            return Cast(origin, direction.normalized, distance, layerMask, out hit);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            return Cast(start, (end - start).normalized, (end - start).magnitude, ~(1 << 2), out hitInfo);
        }
    }
}
