// Stand-in for Unity's value types: the vectors, rotations and helpers that the game calls, with the
// maths handed on to System.Numerics. Unity's axes are left-handed, but the numbers are the same.
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public float magnitude => N.Vector3.Distance(this, N.Vector3.Zero);

        public static Vector3 operator +(Vector3 a, Vector3 b) => (N.Vector3)a + (N.Vector3)b;
        public static Vector3 operator -(Vector3 a, Vector3 b) => (N.Vector3)a - (N.Vector3)b;
        public static Vector3 operator -(Vector3 a) => -(N.Vector3)a;
        public static Vector3 operator *(Vector3 a, float d) => (N.Vector3)a * d;
        public static Vector3 operator /(Vector3 a, float d) => (N.Vector3)a / d;

        public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a, b);
        public static float Dot(Vector3 a, Vector3 b) => N.Vector3.Dot(a, b);
        public static Vector3 Cross(Vector3 a, Vector3 b) => N.Vector3.Cross(a, b);
        public static Vector3 Scale(Vector3 a, Vector3 b) => (N.Vector3)a * b;

        /// <summary>Unsigned angle in degrees; 0 when either vector has no length.</summary>
        public static float Angle(Vector3 from, Vector3 to)
        {
            double length = (double)from.magnitude * to.magnitude;
            if (length < 1e-15)
            {
                return 0;
            }
            return (float)(System.Math.Acos(System.Math.Clamp(Dot(from, to) / length, -1, 1)) * 180 / System.Math.PI);
        }

        public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
        public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public static Quaternion identity => N.Quaternion.Identity;

        /// <summary>Degrees, applied about Z, then X, then Y, as Unity does.</summary>
        public static Quaternion Euler(float x, float y, float z) =>
            N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad);

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        /// <summary>A zero axis gives no turn.</summary>
        public static Quaternion AngleAxis(float angle, Vector3 axis) => axis.magnitude < 1e-6f
            ? identity
            : N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis), angle * Mathf.Deg2Rad);

        /// <summary>
        /// The product is normalized here, unlike Unity, whose Quaternion multiplication returns
        /// the raw product of the two quaternions.
        /// </summary>
        public static Quaternion operator *(Quaternion a, Quaternion b) => N.Quaternion.Normalize((N.Quaternion)a * (N.Quaternion)b);
        public static Vector3 operator *(Quaternion q, Vector3 v) => N.Vector3.Transform(v, q);

        public static Quaternion Inverse(Quaternion q) => N.Quaternion.Inverse(q);
        /// <summary>
        /// t is not clamped here, unlike Unity's Slerp, which clamps t to the range 0 to 1; Unity
        /// leaves t unclamped only in SlerpUnclamped.
        /// </summary>
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => N.Quaternion.Slerp(a, b, t);

        /// <summary>
        /// Angles from 0 to 360 that give this rotation back through Euler; one just under 360 can
        /// round to 360 as a float. Near x = ±90 the Y and Z turns share one axis, so z is taken as 0.
        /// </summary>
        public Vector3 eulerAngles
        {
            get
            {
                N.Matrix4x4 m = N.Matrix4x4.CreateFromQuaternion(this);
                // Numerics' matrix is the transpose of Unity's: Mij holds R[j-1][i-1].
                double r12 = m.M32, r02 = m.M31, r22 = m.M33, r10 = m.M12, r11 = m.M22, r20 = m.M13, r00 = m.M11;
                double ex = System.Math.Asin(System.Math.Clamp(-r12, -1, 1)), ey, ez;
                if (System.Math.Abs(r12) < 0.9995)
                {
                    ey = System.Math.Atan2(r02, r22);
                    ez = System.Math.Atan2(r10, r11);
                }
                else
                {
                    ex = System.Math.Sign(-r12) * System.Math.PI / 2;
                    ey = System.Math.Atan2(-r20, r00);
                    ez = 0;
                }
                return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
            }
        }

        static float Degrees(double radians) => (float)((radians * 180 / System.Math.PI + 360) % 360);

        public static implicit operator N.Quaternion(Quaternion q) => new N.Quaternion(q.x, q.y, q.z, q.w);
        public static implicit operator Quaternion(N.Quaternion q) => new Quaternion { x = q.X, y = q.Y, z = q.Z, w = q.W };
    }

    public static class Mathf
    {
        public const float Deg2Rad = System.MathF.PI / 180;

        /// <summary>Halves round to the even integer, as in Unity.</summary>
        public static int RoundToInt(float f) => (int)System.Math.Round(f);
        public static float Abs(float f) => System.Math.Abs(f);
        public static float Pow(float f, float p) => System.MathF.Pow(f, p);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
        /// <summary>
        /// NextDouble stays below 1, so max itself is never returned here, unlike Unity, whose
        /// float Range includes both bounds.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color red => new Color(1, 0, 0);
        public static Color black => new Color(0, 0, 0);
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = N.Vector3.Normalize(direction); }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public float distance { get; set; }
    }
}
