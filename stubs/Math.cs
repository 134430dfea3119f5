// A stand-in for the Unity engine, written from the scripts' own calls; it is not Unity.
// Vectors, rotations, colours, rectangles and random numbers.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

        public static Vector3 zero => new Vector3(0, 0, 0);
        internal float this[int axis] => axis == 0 ? x : axis == 1 ? y : z;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        /// <summary>
        /// This stub tests for exact equality, whereas Unity's == counts two vectors as equal when
        /// the squared length of their difference is below about 1e-10.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static float Distance(Vector3 a, Vector3 b) => Mathf.Sqrt(Dot(a - b, a - b));
        internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }

        internal static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        // Degrees, turned about z, then x, then y.
        public static Quaternion Euler(float x, float y, float z) => Turn(0, 1, 0, y) * Turn(1, 0, 0, x) * Turn(0, 0, 1, z);

        static Quaternion Turn(float ax, float ay, float az, float degrees)
        {
            float s = (float)Math.Sin(degrees * Math.PI / 360);
            return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(degrees * Math.PI / 360));
        }

        // Faces forward with up kept at (0, 1, 0): a turn about y, then a tilt about x.
        public static Quaternion LookRotation(Vector3 forward)
        {
            double flat = Math.Sqrt(forward.x * forward.x + forward.z * forward.z);
            if (flat == 0 && forward.y == 0)
                return identity;
            return Euler((float)(Math.Atan2(-forward.y, flat) * 180 / Math.PI), (float)(Math.Atan2(forward.x, forward.z) * 180 / Math.PI), 0);
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            float d = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (d < 0)
            {
                d = -d;
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            }
            float wa = 1 - t, wb = t;
            if (d < 0.9995f)
            {
                double angle = Math.Acos(d), s = Math.Sin(angle);
                wa = (float)(Math.Sin((1 - t) * angle) / s);
                wb = (float)(Math.Sin(t * angle) / s);
            }
            var q = new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
            float n = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }
    }

    public static class Mathf
    {
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) => (this.x, this.y, this.width, this.height) = (x, y, width, height);
    }

    public static class Random
    {
        /// <summary>
        /// The fixed seed, which Host.Reset sets again, makes each run repeat the same numbers,
        /// unlike Unity, which seeds its generator differently each run.
        /// </summary>
        internal static System.Random rng = new System.Random(0);
        public static float value => (float)rng.NextDouble();
        public static int Range(int min, int max) => rng.Next(min, max);
        /// <summary>
        /// NextDouble stays below 1, so this stub never returns max, while Unity's float Range and
        /// Random.value include their upper end.
        /// </summary>
        public static float Range(float min, float max) => min + (max - min) * value;
    }
}
