// Stand-in for Unity's UnityEngine.Physics, Ray and RaycastHit: scene queries only, no simulation.
// Rays and sphere sweeps are tested against every enabled Collider on an active GameObject.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_Origin, m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin => m_Origin;
        public Vector3 direction => m_Direction;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        // No Rigidbody exists here, so the hit transform is always the collider's own.
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        /// Closest hit; a collider the origin starts inside is not hit, as in Unity.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            bool found = false;
            foreach (RaycastHit h in Cast(origin, direction, 0f, maxDistance, layerMask))
            {
                if (!found || h.distance < hitInfo.distance) { hitInfo = h; found = true; }
            }
            return found;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, 0f, maxDistance, layerMask).ToArray();
        }

        /// Colliders the sphere already overlaps at the start are returned with distance 0, point
        /// zero and normal opposite to the sweep, as Unity documents for SphereCastAll.
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, radius, maxDistance, layerMask).ToArray();
        }

        static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            float len = direction.magnitude;
            if (len < 1e-6f || maxDistance < 0f) return hits;
            Vector3 dir = direction / len;
            foreach (Collider c in Collider.Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (!c.Sweep(origin, dir, radius, out float t, out Vector3 n, out bool overlap)) continue;
                if (overlap)
                {
                    // A ray starting inside a collider does not hit it.
                    if (radius > 0f) hits.Add(new RaycastHit { collider = c, distance = 0f, point = Vector3.zero, normal = -dir });
                    continue;
                }
                if (t > maxDistance) continue;
                hits.Add(new RaycastHit { collider = c, distance = t, normal = n, point = origin + dir * t - n * radius });
            }
            return hits;
        }
    }
}
