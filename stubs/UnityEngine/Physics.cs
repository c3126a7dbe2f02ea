// Stand-in for Unity's colliders and physics queries: box colliders only, ray and line casts
// against them. No simulation. Own code, written from what the scripts in src/ call. Not Unity.
using System;

namespace UnityEngine
{
    /// <summary>
    /// No isTrigger here, so every enabled box stops a ray, where Unity may skip trigger colliders.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = new Vector3(1, 1, 1);

        // Distance along the ray to the box turned with its object, or -1 for a miss. A ray that
        // starts inside the box does not hit it.
        internal float Intersect(Ray ray)
        {
            // Only position and rotation place the box; Unity also scales it with the object.
            Quaternion inverse = Quaternion.Inverse(transform.rotation);
            Vector3 o = inverse * (ray.origin - transform.position) - center;
            Vector3 d = inverse * ray.direction;
            double[] origin = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z }, half = { size.x / 2, size.y / 2, size.z / 2 };
            double near = double.NegativeInfinity, far = double.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dir[i]) < 1e-12)
                {
                    if (Math.Abs(origin[i]) > half[i])
                    {
                        return -1;
                    }
                    continue;
                }
                double t1 = (-half[i] - origin[i]) / dir[i], t2 = (half[i] - origin[i]) / dir[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far && near >= 0 ? (float)near : -1;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            if (maxDistance < 0 || ray.direction == Vector3.zero)
            {
                return false;
            }
            float best = maxDistance;
            foreach (GameObject o in Engine.objects)
            {
                if (o.destroyed || !o.activeInHierarchy || (layerMask & (1 << o.layer)) == 0)
                {
                    continue;
                }
                foreach (Component c in o.components)
                {
                    if (c is BoxCollider box && box.enabled)
                    {
                        float t = box.Intersect(ray);
                        if (t >= 0 && t <= best)
                        {
                            best = t;
                            hitInfo = new RaycastHit { collider = box, distance = t, point = ray.origin + ray.direction * t };
                        }
                    }
                }
            }
            return hitInfo.collider != null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
            => Raycast(new Ray(origin, direction), out hitInfo, maxDistance);

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
            => Raycast(new Ray(start, end - start), out hitInfo, Vector3.Distance(start, end), layerMask);
    }
}
