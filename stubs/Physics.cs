// Stand-in of Unity's physics queries and trigger messages, for box colliders, with no rigid-body
// dynamics; not Unity itself.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal Vector3[] Corners()
        {
            Vector3[] corners = new Vector3[8];
            for (int i = 0; i < 8; i++)
            {
                Vector3 c = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                corners[i] = transform.TransformPoint(center + Vector3.Scale(c, size));
            }
            return corners;
        }
    }

    /// <summary>Only marks its object as a body: a trigger reports contacts with bodies alone, as in Unity.</summary>
    public class Rigidbody : Component { }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        internal static void Reset() { touching = new HashSet<(BoxCollider, BoxCollider)>(); }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(origin, 0f, direction, out hitInfo, maxDistance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Cast(origin, 0f, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return Cast(origin, 0f, direction, out RaycastHit hit, maxDistance, layerMask);
        }
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(origin, radius, direction, out hitInfo, maxDistance, layerMask);
        }
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Cast(origin, radius, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        /// <summary>The nearest solid box along the ray, each box grown by radius; a box the ray starts in is left out.</summary>
        static bool Cast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero || maxDistance < 0f) return false;
            float best = maxDistance;
            bool found = false;
            foreach (BoxCollider box in Engine.FindAll<BoxCollider>())
            {
                // Trigger boxes are skipped here, while Unity's queries hit triggers by default
                // (Physics.queriesHitTriggers is true).
                if (box.isTrigger || !box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
                Transform t = box.transform;
                Vector3 scale = t.lossyScale;
                Vector3 lo = t.InverseTransformPoint(origin) - box.center;
                Vector3 ld = t.InverseTransformPoint(origin + dir) - t.InverseTransformPoint(origin);
                float tMin = 0f, tMax = best, sign = 0f;
                int axis = -1;
                bool inside = true, miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    // Adding the radius to each half-extent sweeps a sharp-edged box instead of
                    // Unity's rounded shape. So near a box's edges and corners this reports hits
                    // that a real sphere cast would pass by.
                    float half = Mathf.Abs(box.size[i]) / 2f + radius / Mathf.Abs(scale[i]);
                    if (Mathf.Abs(lo[i]) >= half) inside = false;
                    if (Mathf.Abs(ld[i]) < 1e-9f)
                    {
                        if (Mathf.Abs(lo[i]) > half) miss = true;
                        continue;
                    }
                    float t1 = (-half - lo[i]) / ld[i], t2 = (half - lo[i]) / ld[i];
                    if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                    if (t1 > tMin) { tMin = t1; axis = i; sign = ld[i] > 0f ? -1f : 1f; }
                    if (t2 < tMax) tMax = t2;
                    if (tMin > tMax) miss = true;
                }
                if (miss || inside || axis < 0) continue;
                Vector3 local = Vector3.zero;
                local[axis] = sign;
                Vector3 normal = (t.rotation * local).normalized;
                best = tMin;
                found = true;
                hitInfo = new RaycastHit { distance = tMin, normal = normal, point = origin + dir * tMin - normal * radius, collider = box };
            }
            return found;
        }

        /// <summary>Sends OnTriggerEnter, OnTriggerStay and OnTriggerExit to the scripts of both objects.</summary>
        internal static void Step()
        {
            List<BoxCollider> boxes = new List<BoxCollider>();
            foreach (BoxCollider b in Engine.FindAll<BoxCollider>()) if (b.enabled) boxes.Add(b);
            HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && (Body(a) || Body(b)) && Overlap(a, b))
                        now.Add((a, b));
                }
            HashSet<(BoxCollider, BoxCollider)> before = touching;
            touching = now;
            foreach ((BoxCollider, BoxCollider) pair in now)
                Tell(pair, before.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach ((BoxCollider, BoxCollider) pair in before)
                if (!now.Contains(pair) && pair.Item1 && pair.Item2) Tell(pair, "OnTriggerExit");
        }

        static bool Body(Collider c) { return c.GetComponentInParent<Rigidbody>() != null; }

        static void Tell((BoxCollider, BoxCollider) pair, string message)
        {
            // Only scripts on the two colliders' own objects are told. Unity also tells scripts on
            // the object of the Rigidbody each collider is attached to.
            foreach (MonoBehaviour m in pair.Item1.GetComponents<MonoBehaviour>()) if (!m.destroyAsked) Engine.Send(m, message, pair.Item2);
            foreach (MonoBehaviour m in pair.Item2.GetComponents<MonoBehaviour>()) if (!m.destroyAsked) Engine.Send(m, message, pair.Item1);
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3[] ca = a.Corners(), cb = b.Corners();
            Transform ta = a.transform, tb = b.transform;
            List<Vector3> axes = new List<Vector3> { ta.right, ta.up, ta.forward, tb.right, tb.up, tb.forward };
            for (int i = 0; i < 3; i++)
                for (int j = 3; j < 6; j++) axes.Add(Vector3.Cross(axes[i], axes[j]));
            foreach (Vector3 axis in axes)
            {
                if (axis.magnitude < 1e-5f) continue;
                float aMin = float.MaxValue, aMax = float.MinValue, bMin = float.MaxValue, bMax = float.MinValue;
                foreach (Vector3 p in ca) { float d = Vector3.Dot(p, axis); aMin = Math.Min(aMin, d); aMax = Math.Max(aMax, d); }
                foreach (Vector3 p in cb) { float d = Vector3.Dot(p, axis); bMin = Math.Min(bMin, d); bMax = Math.Max(bMax, d); }
                if (aMax < bMin || bMax < aMin) return false;
            }
            return true;
        }
    }
}
