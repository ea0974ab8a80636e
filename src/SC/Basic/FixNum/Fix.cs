/*
 * Keeps a fixed-point value as its raw int and compares, equates and hashes on that raw value.
 * Ints enter scaled by ONE, floats rounded, and the float cast divides back, as ToString does.
 * Addition and subtraction use raw values directly, while multiplication and division rescale by
 * ONE in long before truncating to int.
 */
using System;
using UnityEngine;

namespace SC.Basic.FixNum
{
    /// <summary>
    /// Fixed-point number kept as an int Raw scaled by ONE (1000), so that 0.001 is the smallest
    /// step and values up to about 2,147,483 fit; products and quotients go through long.
    /// </summary>
    [Serializable]
    public struct Fix : IEquatable<Fix>, IComparable<Fix>
    {
        public const int ONE = 1000;

        public static readonly Fix MaxValue = new Fix(int.MaxValue);
        public static readonly Fix MinValue = new Fix(int.MinValue);

        [SerializeField]
        private int raw;

        /// <summary>
        /// Takes the raw value, not the number: new Fix(1) is 0.001, while the int 1 converts to
        /// raw 1000.
        /// </summary>
        public Fix(int raw)
        {
            this.raw = raw;
        }

        public int Raw
        {
            get { return raw; }
        }

        /// <summary>
        /// a / b as a fixed-point number, e.g. Ratio(1, 100) is 0.01.
        /// </summary>
        public static Fix Ratio(int a, int b)
        {
            // The long product keeps a * 1000 from overflowing; the quotient truncates toward
            // zero, so Ratio(2, 3) is raw 666, and a b of 0 throws DivideByZeroException.
            return new Fix((int)((long)a * ONE / b));
        }

        public static implicit operator Fix(int value)
        {
            // Outside ±2,147,483 the int product overflows and wraps in the default unchecked
            // context.
            return new Fix(value * ONE);
        }

        public static implicit operator Fix(float value)
        {
            return new Fix((int)Math.Round(value * ONE));
        }

        public static explicit operator float(Fix value)
        {
            return (float)value.raw / ONE;
        }

        public static Fix operator +(Fix a, Fix b) { return new Fix(a.raw + b.raw); }
        public static Fix operator -(Fix a, Fix b) { return new Fix(a.raw - b.raw); }
        public static Fix operator -(Fix a) { return new Fix(-a.raw); }
        /// <summary>
        /// Truncates after rescaling: 1.5 * 2.5 is 1500 * 2500 / 1000 = raw 3750, while 0.001 * 0.5
        /// gives raw 0.
        /// </summary>
        public static Fix operator *(Fix a, Fix b) { return new Fix((int)((long)a.raw * b.raw / ONE)); }
        /// <summary>
        /// 1 / 3 is 1000 * 1000 / 3000 = raw 333; a zero divisor throws DivideByZeroException.
        /// </summary>
        public static Fix operator /(Fix a, Fix b) { return new Fix((int)((long)a.raw * ONE / b.raw)); }

        public static bool operator ==(Fix a, Fix b) { return a.raw == b.raw; }
        public static bool operator !=(Fix a, Fix b) { return a.raw != b.raw; }
        public static bool operator <(Fix a, Fix b) { return a.raw < b.raw; }
        public static bool operator >(Fix a, Fix b) { return a.raw > b.raw; }
        public static bool operator <=(Fix a, Fix b) { return a.raw <= b.raw; }
        public static bool operator >=(Fix a, Fix b) { return a.raw >= b.raw; }

        public bool Equals(Fix other) { return raw == other.raw; }
        public override bool Equals(object obj) { return obj is Fix && Equals((Fix)obj); }
        public override int GetHashCode() { return raw; }
        public int CompareTo(Fix other) { return raw.CompareTo(other.raw); }

        public override string ToString()
        {
            return ((float)this).ToString("0.###");
        }
    }
}
