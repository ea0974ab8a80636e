using System;
using SC.Basic.FixNum;

namespace Assets.Plugins.SC.Basic.FixNum
{
    /// <summary>
    /// Axis-aligned rectangle from its lower corner (X, Y) and its size.
    /// </summary>
    [Serializable]
    public struct FixRect
    {
        public Fix X;
        public Fix Y;
        public Fix Width;
        public Fix Height;

        public static readonly FixRect Empty = new FixRect();

        public override string ToString()
        {
            return "(X:" + X + ", Y:" + Y + ", Width:" + Width + ", Height:" + Height + ")";
        }
    }

    public static class FixHelper
    {
        public static Fix Float2Fix(float value)
        {
            return value;
        }
    }
}
