// Stand-in for the Unity engine, which is not rebuilt: the vector maths that src/Gesture.cs calls.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero
        {
            get { return new Vector2(0, 0); }
        }

        public static Vector2 right
        {
            get { return new Vector2(1, 0); }
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y); }
        }

        /// <summary>
        /// The same direction with length 1; a zero vector stays zero.
        /// </summary>
        public Vector2 normalized
        {
            get
            {
                float length = magnitude;
                // Any positive length is scaled to 1 here, whereas Unity returns zero for vectors
                // shorter than about 1e-5.
                return length > 0 ? this / length : zero;
            }
        }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x + b.x, a.y + b.y);
        }

        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x - b.x, a.y - b.y);
        }

        public static Vector2 operator /(Vector2 a, float d)
        {
            return new Vector2(a.x / d, a.y / d);
        }

        public static bool operator ==(Vector2 a, Vector2 b)
        {
            // Compares exactly, unlike Unity, which counts two vectors as equal when their
            // difference is shorter than about 1e-5.
            return a.x == b.x && a.y == b.y;
        }

        public static bool operator !=(Vector2 a, Vector2 b)
        {
            return !(a == b);
        }

        public static float Distance(Vector2 a, Vector2 b)
        {
            return (a - b).magnitude;
        }

        public static float Dot(Vector2 a, Vector2 b)
        {
            return a.x * b.x + a.y * b.y;
        }

        /// <summary>
        /// Unsigned angle between the two directions, in degrees from 0 to 180; 0 where either is zero.
        /// </summary>
        public static float Angle(Vector2 from, Vector2 to)
        {
            float lengths = from.magnitude * to.magnitude;
            if (lengths == 0)
                return 0;
            float cos = Math.Clamp(Dot(from, to) / lengths, -1f, 1f);
            return (float)Math.Acos(cos) * Mathf.Rad2Deg;
        }

        public override string ToString()
        {
            // Drops trailing zeros, giving (400, 300), unlike Unity, which prints a fixed number
            // of decimals.
            return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", x, y);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3 { x = v.x, y = v.y };
        }

        public static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }
    }

    public static class Mathf
    {
        public const float Rad2Deg = (float)(180 / Math.PI);

        public static int Max(int a, int b)
        {
            return Math.Max(a, b);
        }

        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static float Acos(float f)
        {
            return (float)Math.Acos(f);
        }
    }
}
