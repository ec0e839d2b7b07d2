// Stand-in for Unity's math types (Vector2, Vector3, Quaternion, Color, Rect, Mathf), as Unity defines them.
// Not Unity: the rotations hand on to System.Numerics.
using System;
using Num = System.Numerics;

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

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 down { get { return new Vector3(0, -1, 0); } }
        public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static Vector3 back { get { return new Vector3(0, 0, -1); } }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public Vector3 normalized
        {
            get
            {
                float m = magnitude;
                return m > 1e-5f ? this / m : zero;
            }
        }

        // Degrees between two vectors; 0 when either is about zero.
        public static float Angle(Vector3 from, Vector3 to)
        {
            double denominator = Math.Sqrt((double)(from.x * from.x + from.y * from.y + from.z * from.z) * (to.x * to.x + to.y * to.y + to.z * to.z));
            if (denominator < 1e-15)
            {
                return 0f;
            }
            double dot = Math.Clamp((from.x * to.x + from.y * to.y + from.z * to.z) / denominator, -1.0, 1.0);
            return (float)(Math.Acos(dot) * 180.0 / Math.PI);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

        /// <summary>
        /// ToNumerics and FromNumerics are not members of Unity's Vector3; here they only convert
        /// to and from System.Numerics for the rotation code.
        /// </summary>
        internal Num.Vector3 ToNumerics() { return new Num.Vector3(x, y, z); }
        internal static Vector3 FromNumerics(Num.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }

        public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        // Rotates z degrees about z, then x about x, then y about y.
        public static Quaternion Euler(float x, float y, float z)
        {
            return From(Num.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
        }

        public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            if (axis.magnitude < 1e-5f)
            {
                return identity;
            }
            return From(Num.Quaternion.CreateFromAxisAngle(Num.Vector3.Normalize(axis.ToNumerics()), angle * Mathf.Deg2Rad));
        }

        // The shortest rotation from one direction to another; identity when either is zero.
        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            if (fromDirection.magnitude < 1e-5f || toDirection.magnitude < 1e-5f)
            {
                return identity;
            }
            Num.Vector3 from = Num.Vector3.Normalize(fromDirection.ToNumerics());
            Num.Vector3 to = Num.Vector3.Normalize(toDirection.ToNumerics());
            float dot = Num.Vector3.Dot(from, to);
            if (dot < -0.999999f)
            {
                Num.Vector3 axis = Num.Vector3.Cross(Num.Vector3.UnitX, from);
                if (axis.Length() < 1e-5f)
                {
                    axis = Num.Vector3.Cross(Num.Vector3.UnitY, from);
                }
                return From(Num.Quaternion.CreateFromAxisAngle(Num.Vector3.Normalize(axis), (float)Math.PI));
            }
            Num.Vector3 cross = Num.Vector3.Cross(from, to);
            return From(Num.Quaternion.Normalize(new Num.Quaternion(cross, 1f + dot)));
        }

        public static Quaternion Inverse(Quaternion rotation)
        {
            return From(Num.Quaternion.Inverse(rotation.ToNumerics()));
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            return From(Num.Quaternion.Slerp(a.ToNumerics(), b.ToNumerics(), Mathf.Clamp01(t)));
        }

        // The angles that Euler turns back into this rotation, each in [0, 360).
        public Vector3 eulerAngles
        {
            get
            {
                Num.Quaternion q = Num.Quaternion.Normalize(ToNumerics());
                float r02 = 2f * (q.X * q.Z + q.W * q.Y);
                float r12 = 2f * (q.Y * q.Z - q.W * q.X);
                float r22 = 1f - 2f * (q.X * q.X + q.Y * q.Y);
                float r10 = 2f * (q.X * q.Y + q.W * q.Z);
                float r11 = 1f - 2f * (q.X * q.X + q.Z * q.Z);
                float r00 = 1f - 2f * (q.Y * q.Y + q.Z * q.Z);
                float r20 = 2f * (q.X * q.Z - q.W * q.Y);
                float ex = (float)Math.Asin(Math.Clamp(-r12, -1f, 1f));
                float ey;
                float ez;
                if (Math.Abs(r12) < 0.99999f)
                {
                    ey = (float)Math.Atan2(r02, r22);
                    ez = (float)Math.Atan2(r10, r11);
                }
                else
                {
                    ey = (float)Math.Atan2(-r20, r00);
                    ez = 0f;
                }
                return new Vector3(Wrap(ex * Mathf.Rad2Deg), Wrap(ey * Mathf.Rad2Deg), Wrap(ez * Mathf.Rad2Deg));
            }
        }

        static float Wrap(float degrees)
        {
            degrees %= 360f;
            return degrees < 0f ? degrees + 360f : degrees;
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            return Vector3.FromNumerics(Num.Vector3.Transform(point.ToNumerics(), rotation.ToNumerics()));
        }

        public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
        {
            return From(lhs.ToNumerics() * rhs.ToNumerics());
        }

        Num.Quaternion ToNumerics() { return new Num.Quaternion(x, y, z, w); }
        static Quaternion From(Num.Quaternion q) { return new Quaternion(q.X, q.Y, q.Z, q.W); }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(float r, float g, float b) : this(r, g, b, 1f)
        {
        }

        public override string ToString() { return string.Format("RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a); }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public void Set(float x, float y, float width, float height)
        {
            this = new Rect(x, y, width, height);
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        // 1 for zero and up, -1 below.
        public static float Sign(float f) { return f >= 0f ? 1f : -1f; }
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Exp(float power) { return (float)Math.Exp(power); }
        public static float Tan(float f) { return (float)Math.Tan(f); }
        public static float Clamp01(float value) { return Math.Clamp(value, 0f, 1f); }
    }
}
