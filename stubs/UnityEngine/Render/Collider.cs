// Stand-in for Unity's Collider, BoxCollider, SphereCollider and CapsuleCollider: shapes in world space
// through their transform (position, rotation, lossyScale), used by Physics queries and Collider.bounds.
// No simulation runs, so no OnTrigger/OnCollision messages are sent.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        static readonly List<Collider> s_All = new List<Collider>();

        static Collider()
        {
            Engine.Resetting += () => s_All.Clear();
        }

        [SerializeField] bool m_Enabled = true;

        public Collider()
        {
            s_All.Add(this);
        }

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }

        /// World-space box around the shape; empty when the collider is disabled or inactive, as in Unity.
        public Bounds bounds
        {
            get
            {
                if (!IsLive) return new Bounds(Vector3.zero, Vector3.zero);
                GetAabb(out Vector3 min, out Vector3 max);
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        bool IsLive => this != null && m_Enabled && gameObject != null && gameObject.activeInHierarchy;

        /// The colliders physics queries see; drops destroyed ones from the registry.
        internal static List<Collider> Live()
        {
            s_All.RemoveAll(c => c == null);
            return s_All.FindAll(c => c.IsLive);
        }

        /// Sweeps a sphere of radius r (0 = a ray) from o along the unit direction d. overlap: o already
        /// lies inside the shape grown by r. Otherwise t is the distance to first contact and n the
        /// surface normal there.
        internal virtual bool Sweep(Vector3 o, Vector3 d, float r, out float t, out Vector3 n, out bool overlap)
        {
            t = 0f; n = Vector3.zero; overlap = false;
            return false;
        }

        internal virtual void GetAabb(out Vector3 min, out Vector3 max)
        {
            min = max = transform.position;
        }

        internal static float MaxAbs(float a, float b) => MathF.Max(MathF.Abs(a), MathF.Abs(b));

        internal static bool SweepSphere(Vector3 o, Vector3 d, Vector3 c, float r, out float t, out Vector3 n, out bool overlap)
        {
            t = 0f; n = Vector3.zero;
            Vector3 m = o - c;
            float b = Vector3.Dot(m, d), cc = Vector3.Dot(m, m) - r * r;
            overlap = cc <= 0f;
            if (overlap) return true;
            float disc = b * b - cc;
            if (b > 0f || disc < 0f) return false;
            t = -b - MathF.Sqrt(disc);
            n = (o + d * t - c) / r;
            return true;
        }

        /// Capsule = the points within r of segment a-b: side cylinder, then the two end spheres.
        internal static bool SweepCapsule(Vector3 o, Vector3 d, Vector3 a, Vector3 b, float r, out float t, out Vector3 n, out bool overlap)
        {
            Vector3 ab = b - a;
            float len = ab.magnitude;
            if (len < 1e-6f) return SweepSphere(o, d, a, r, out t, out n, out overlap);
            Vector3 axis = ab / len, ao = o - a;
            Vector3 mp = ao - axis * Vector3.Dot(ao, axis), dp = d - axis * Vector3.Dot(d, axis);
            float s0 = Math.Clamp(Vector3.Dot(ao, axis), 0f, len);
            t = 0f; n = Vector3.zero;
            overlap = (ao - axis * s0).sqrMagnitude <= r * r;
            if (overlap) return true;
            bool hit = false;
            float best = float.PositiveInfinity;
            float qa = Vector3.Dot(dp, dp), qb = Vector3.Dot(mp, dp), qc = Vector3.Dot(mp, mp) - r * r, disc = qb * qb - qa * qc;
            if (qa > 1e-12f && disc >= 0f)
            {
                float tc = (-qb - MathF.Sqrt(disc)) / qa, s = Vector3.Dot(ao + d * tc, axis);
                if (tc >= 0f && s >= 0f && s <= len) { best = tc; n = (mp + dp * tc) / r; hit = true; }
            }
            foreach (Vector3 end in new[] { a, b })
            {
                if (SweepSphere(o, d, end, r, out float ts, out Vector3 ns, out _) && ts < best) { best = ts; n = ns; hit = true; }
            }
            t = best;
            return hit;
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center = Vector3.zero;
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 center { get => m_Center; set => m_Center = value; }
        public Vector3 size { get => m_Size; set => m_Size = value; }

        Vector3 HalfExtents()
        {
            Vector3 s = transform.lossyScale;
            return new Vector3(MathF.Abs(m_Size.x * s.x), MathF.Abs(m_Size.y * s.y), MathF.Abs(m_Size.z * s.z)) * 0.5f;
        }

        /// Slab test in the box's frame; a sphere sweep uses the box grown by r on every side, which
        /// is exact on the faces and slightly generous at edges and corners.
        internal override bool Sweep(Vector3 o, Vector3 d, float r, out float t, out Vector3 n, out bool overlap)
        {
            t = 0f; n = Vector3.zero;
            Quaternion q = transform.rotation, inv = Quaternion.Inverse(q);
            Vector3 lo = inv * (o - transform.TransformPoint(m_Center)), ld = inv * d, h = HalfExtents();
            float[] po = { lo.x, lo.y, lo.z }, pd = { ld.x, ld.y, ld.z }, ph = { h.x + r, h.y + r, h.z + r };
            overlap = MathF.Abs(po[0]) <= ph[0] && MathF.Abs(po[1]) <= ph[1] && MathF.Abs(po[2]) <= ph[2];
            if (overlap) return true;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (MathF.Abs(pd[i]) < 1e-9f)
                {
                    if (MathF.Abs(po[i]) > ph[i]) return false;
                    continue;
                }
                float t1 = (-ph[i] - po[i]) / pd[i], t2 = (ph[i] - po[i]) / pd[i];
                if (MathF.Min(t1, t2) > tmin) { tmin = MathF.Min(t1, t2); axis = i; }
                tmax = MathF.Min(tmax, MathF.Max(t1, t2));
            }
            if (axis < 0 || tmin > tmax || tmin < 0f) return false;
            float sign = pd[axis] > 0f ? -1f : 1f;
            t = tmin;
            n = q * new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
            return true;
        }

        internal override void GetAabb(out Vector3 min, out Vector3 max)
        {
            Quaternion q = transform.rotation;
            Vector3 h = HalfExtents(), c = transform.TransformPoint(m_Center);
            Vector3 ax = q * new Vector3(h.x, 0f, 0f), ay = q * new Vector3(0f, h.y, 0f), az = q * new Vector3(0f, 0f, h.z);
            Vector3 e = new Vector3(MathF.Abs(ax.x) + MathF.Abs(ay.x) + MathF.Abs(az.x),
                MathF.Abs(ax.y) + MathF.Abs(ay.y) + MathF.Abs(az.y), MathF.Abs(ax.z) + MathF.Abs(ay.z) + MathF.Abs(az.z));
            min = c - e;
            max = c + e;
        }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] Vector3 m_Center = Vector3.zero;
        [SerializeField] float m_Radius = 0.5f;

        public Vector3 center { get => m_Center; set => m_Center = value; }
        public float radius { get => m_Radius; set => m_Radius = value; }

        /// Unity scales the radius by the largest absolute scale axis.
        float WorldRadius()
        {
            Vector3 s = transform.lossyScale;
            return m_Radius * MathF.Max(MathF.Abs(s.x), MaxAbs(s.y, s.z));
        }

        internal override bool Sweep(Vector3 o, Vector3 d, float r, out float t, out Vector3 n, out bool overlap)
        {
            return SweepSphere(o, d, transform.TransformPoint(m_Center), WorldRadius() + r, out t, out n, out overlap);
        }

        internal override void GetAabb(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(m_Center), e = Vector3.one * WorldRadius();
            min = c - e;
            max = c + e;
        }
    }

    public class CapsuleCollider : Collider
    {
        [SerializeField] Vector3 m_Center = Vector3.zero;
        [SerializeField] float m_Radius = 0.5f;
        [SerializeField] float m_Height = 2f;
        [SerializeField] int m_Direction = 1;

        public Vector3 center { get => m_Center; set => m_Center = value; }
        public float radius { get => m_Radius; set => m_Radius = value; }
        public float height { get => m_Height; set => m_Height = value; }
        /// 0 = X, 1 = Y, 2 = Z axis of the transform.
        public int direction { get => m_Direction; set => m_Direction = value; }

        /// The segment ends and radius in world space: the radius scales with the larger of the two
        /// cross axes, the height with the capsule's own axis.
        void World(out Vector3 a, out Vector3 b, out float radius)
        {
            Vector3 s = transform.lossyScale;
            float sa = m_Direction == 0 ? s.x : m_Direction == 2 ? s.z : s.y;
            radius = m_Radius * (m_Direction == 0 ? MaxAbs(s.y, s.z) : m_Direction == 2 ? MaxAbs(s.x, s.y) : MaxAbs(s.x, s.z));
            float half = MathF.Max(m_Height * MathF.Abs(sa) * 0.5f - radius, 0f);
            Vector3 axis = transform.rotation * (m_Direction == 0 ? Vector3.right : m_Direction == 2 ? Vector3.forward : Vector3.up);
            Vector3 c = transform.TransformPoint(m_Center);
            a = c - axis * half;
            b = c + axis * half;
        }

        internal override bool Sweep(Vector3 o, Vector3 d, float r, out float t, out Vector3 n, out bool overlap)
        {
            World(out Vector3 a, out Vector3 b, out float radius);
            return SweepCapsule(o, d, a, b, radius + r, out t, out n, out overlap);
        }

        internal override void GetAabb(out Vector3 min, out Vector3 max)
        {
            World(out Vector3 a, out Vector3 b, out float radius);
            Vector3 e = Vector3.one * radius;
            min = new Vector3(MathF.Min(a.x, b.x), MathF.Min(a.y, b.y), MathF.Min(a.z, b.z)) - e;
            max = new Vector3(MathF.Max(a.x, b.x), MathF.Max(a.y, b.y), MathF.Max(a.z, b.z)) + e;
        }
    }
}
