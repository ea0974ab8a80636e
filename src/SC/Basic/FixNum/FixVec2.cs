using System;

namespace SC.Basic.FixNum
{
    /// <summary>
    /// Fixed-point 2D vector; x/y are the serialized fields and X/Y the same values as properties.
    /// </summary>
    [Serializable]
    public struct FixVec2
    {
        public Fix x;
        public Fix y;

        public static readonly FixVec2 Zero = new FixVec2(0, 0);

        public FixVec2(Fix x, Fix y)
        {
            this.x = x;
            this.y = y;
        }

        public Fix X { get { return x; } set { x = value; } }
        public Fix Y { get { return y; } set { y = value; } }

        public static FixVec2 operator +(FixVec2 a, FixVec2 b) { return new FixVec2(a.x + b.x, a.y + b.y); }
        public static FixVec2 operator -(FixVec2 a, FixVec2 b) { return new FixVec2(a.x - b.x, a.y - b.y); }
        public static FixVec2 operator *(Fix f, FixVec2 v) { return new FixVec2(f * v.x, f * v.y); }
        public static FixVec2 operator *(FixVec2 v, Fix f) { return new FixVec2(v.x * f, v.y * f); }
        public static FixVec2 operator /(FixVec2 v, int d) { return new FixVec2(v.x / d, v.y / d); }

        public Fix Dot(FixVec2 other)
        {
            return x * other.x + y * other.y;
        }

        public Fix Cross(FixVec2 other)
        {
            return x * other.y - y * other.x;
        }

        /// <summary>
        /// Makes this vector unit length in place and returns it; a zero vector stays zero. The
        /// length comes from the raw values, as squaring in Fix would round short vectors away.
        /// </summary>
        public FixVec2 Normalize()
        {
            Fix length = new Fix((int)Math.Sqrt((double)x.Raw * x.Raw + (double)y.Raw * y.Raw));
            if (length != 0)
            {
                x = x / length;
                y = y / length;
            }
            return this;
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ")";
        }
    }

    [Serializable]
    public struct FixVec3
    {
        public Fix X;
        public Fix Y;
        public Fix Z;

        public FixVec3(Fix x, Fix y, Fix z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }
}
