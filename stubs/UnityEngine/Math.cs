// Stand-in for Unity's math types (Vector3, Quaternion, Color, Ray): own code, written from
// what the scripts in src/ call. Not Unity.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 right => new Vector3(1, 0, 0);

        /// <summary>
        /// The squares are summed in double here, where Unity computes the length in float, so the
        /// last bits can differ.
        /// </summary>
        public float magnitude => (float)Math.Sqrt((double)x * x + (double)y * y + (double)z * z);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 d = target - current;
            float dist = d.magnitude;
            if (dist == 0 || (maxDistanceDelta >= 0 && dist <= maxDistanceDelta))
            {
                return target;
            }
            return current + d * (maxDistanceDelta / dist);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        // Approximate, as in Unity: the squared length of the difference is under 1e-10.
        public static bool operator ==(Vector3 a, Vector3 b)
        {
            double dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z;
            return dx * dx + dy * dy + dz * dz < 1e-10;
        }

        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public override bool Equals(object other) => other is Vector3 v && x == v.x && y == v.y && z == v.z;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        // Kept in double so that a pose set and read back stays within Vector3's tolerance.
        internal double x, y, z, w;

        /// <summary>
        /// Internal, as are the double fields, where Unity's Quaternion has a public float
        /// constructor and public fields x, y, z and w; scripts here get rotations only from
        /// identity, Euler, AngleAxis, Lerp and products.
        /// </summary>
        internal Quaternion(double x, double y, double z, double w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        const double Deg2Rad = Math.PI / 180.0;

        // Applies z, then x, then y: q = qy * qx * qz, from half-angles with no wrapping.
        public static Quaternion Euler(float x, float y, float z)
        {
            double hx = x * Deg2Rad / 2, hy = y * Deg2Rad / 2, hz = z * Deg2Rad / 2;
            Quaternion qx = new Quaternion(Math.Sin(hx), 0, 0, Math.Cos(hx));
            Quaternion qy = new Quaternion(0, Math.Sin(hy), 0, Math.Cos(hy));
            Quaternion qz = new Quaternion(0, 0, Math.Sin(hz), Math.Cos(hz));
            return qy * qx * qz;
        }

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            double len = Math.Sqrt((double)axis.x * axis.x + (double)axis.y * axis.y + (double)axis.z * axis.z);
            if (len == 0)
            {
                return identity;
            }
            double h = angle * Deg2Rad / 2, s = Math.Sin(h) / len;
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, Math.Cos(h));
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static double Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            double s = Math.Clamp(t, 0f, 1f);
            if (Dot(a, b) < 0)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            }
            Quaternion r = new Quaternion(a.x + (b.x - a.x) * s, a.y + (b.y - a.y) * s, a.z + (b.z - a.z) * s, a.w + (b.w - a.w) * s);
            double n = Math.Sqrt(Dot(r, r));
            return new Quaternion(r.x / n, r.y / n, r.z / n, r.w / n);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            double[] r = q.Rotate(v.x, v.y, v.z);
            return new Vector3((float)r[0], (float)r[1], (float)r[2]);
        }

        double[] Rotate(double vx, double vy, double vz)
        {
            // v' = v + 2w(u x v) + 2u x (u x v), u = (x, y, z)
            double cx = y * vz - z * vy, cy = z * vx - x * vz, cz = x * vy - y * vx;
            return new[]
            {
                vx + 2 * (w * cx + y * cz - z * cy),
                vy + 2 * (w * cy + z * cx - x * cz),
                vz + 2 * (w * cz + x * cy - y * cx),
            };
        }

        // Dot-based and sign-sensitive, as in Unity.
        public static bool operator ==(Quaternion a, Quaternion b) => Dot(a, b) > 1 - 1e-6;
        public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);

        public override bool Equals(object other) => other is Quaternion q && x == q.x && y == q.y && z == q.z && w == q.w;
        public override int GetHashCode() => HashCode.Combine(x, y, z, w);

        // Read back in [0, 360), with Unity's gimbal lock: at pitch +-90 roll reads 0 and the
        // turn goes into yaw.
        public Vector3 eulerAngles
        {
            get
            {
                double[] f = Rotate(0, 0, 1), r = Rotate(1, 0, 0), u = Rotate(0, 1, 0);
                double sinPitch = Math.Clamp(-f[1], -1.0, 1.0);
                double pitch = Math.Asin(sinPitch), yaw, roll;
                if (Math.Abs(sinPitch) > 0.999999)
                {
                    yaw = Math.Atan2(-r[2], r[0]);
                    roll = 0;
                }
                else
                {
                    yaw = Math.Atan2(f[0], f[2]);
                    roll = Math.Atan2(r[1], u[1]);
                }
                return new Vector3(Wrap(pitch), Wrap(yaw), Wrap(roll));
            }
        }

        static float Wrap(double radians)
        {
            double d = radians / Deg2Rad + 0.0;
            if (d < 0)
            {
                d += 360;
            }
            if (d >= 360 - 0.005729578)
            {
                d = 0;
            }
            return (float)d;
        }

        public override string ToString() => $"({x:F4}, {y:F4}, {z:F4}, {w:F4})";
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            float m = direction.magnitude;
            this.direction = m == 0 ? direction : direction / m;
        }
    }

    public struct RaycastHit
    {
        public Transform transform => collider?.transform;
        public Collider collider;
        public Vector3 point;
        public float distance;
    }
}
