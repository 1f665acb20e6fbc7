// Stand-in for the Keiwando.BigInteger library: a class over System.Numerics.BigInteger.
using System;
using System.Globalization;
using Numeric = System.Numerics.BigInteger;

namespace Keiwando.BigInteger
{
    public class BigInteger : IComparable<BigInteger>, IEquatable<BigInteger>
    {
        private readonly Numeric value;

        private BigInteger(Numeric value)
        {
            this.value = value;
        }

        public static implicit operator BigInteger(int value)
        {
            return new BigInteger(value);
        }

        public static implicit operator BigInteger(long value)
        {
            return new BigInteger(value);
        }

        public static implicit operator BigInteger(Numeric value)
        {
            return new BigInteger(value);
        }

        public static BigInteger Parse(string text)
        {
            return new BigInteger(Numeric.Parse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture));
        }

        public static BigInteger operator +(BigInteger a, BigInteger b)
        {
            return new BigInteger(a.value + b.value);
        }

        public static BigInteger operator -(BigInteger a, BigInteger b)
        {
            return new BigInteger(a.value - b.value);
        }

        public static BigInteger operator *(BigInteger a, BigInteger b)
        {
            return new BigInteger(a.value * b.value);
        }

        /// <summary>
        /// Integer division, truncated toward zero.
        /// </summary>
        public static BigInteger operator /(BigInteger a, BigInteger b)
        {
            return new BigInteger(a.value / b.value);
        }

        public static bool operator <(BigInteger a, BigInteger b)
        {
            return a.value < b.value;
        }

        public static bool operator >(BigInteger a, BigInteger b)
        {
            return a.value > b.value;
        }

        public static bool operator <=(BigInteger a, BigInteger b)
        {
            return a.value <= b.value;
        }

        public static bool operator >=(BigInteger a, BigInteger b)
        {
            return a.value >= b.value;
        }

        public static bool operator ==(BigInteger a, BigInteger b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;
            return a.value == b.value;
        }

        public static bool operator !=(BigInteger a, BigInteger b)
        {
            return !(a == b);
        }

        public int CompareTo(BigInteger other)
        {
            if (ReferenceEquals(other, null))
                return 1;
            return value.CompareTo(other.value);
        }

        public bool Equals(BigInteger other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as BigInteger);
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override string ToString()
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
