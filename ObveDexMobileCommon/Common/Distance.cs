using System;
using System.Globalization;

namespace ObveDex.Mobile.Common
{
    /// <summary>
    /// A distance in metres, or no value (DataEmpty). Arithmetic with an empty operand stays empty, and a
    /// comparison (&lt;, &gt;, &lt;=, &gt;=) with one is false. A double, int or decimal becomes a Distance
    /// implicitly; a Distance becomes a double only explicitly (NaN for no value), and a decimal implicitly.
    /// </summary>
    public struct Distance
    {
        private readonly double m_Value;
        private readonly bool m_HasValue;

        private Distance(double value)
        {
            m_Value = value;
            m_HasValue = !double.IsNaN(value);
        }

        /// <summary>No value.</summary>
        public static Distance DataEmpty
        {
            get { return new Distance(); }
        }

        public bool HasValue
        {
            get { return m_HasValue; }
        }

        public static implicit operator Distance(double value)
        {
            return new Distance(value);
        }

        public static explicit operator double(Distance distance)
        {
            return distance.m_HasValue ? distance.m_Value : double.NaN;
        }

        /// <summary>A whole number of metres (so that an int literal has one conversion to choose).</summary>
        public static implicit operator Distance(int value)
        {
            return new Distance(value);
        }

        /// <summary>A decimal number of metres, such as Math.Abs gives back for a distance.</summary>
        public static implicit operator Distance(decimal value)
        {
            return new Distance((double)value);
        }

        /// <summary>
        /// The distance as a decimal number of metres, so that Math.Abs(distance) takes it: Math.Abs has no
        /// overload that a Distance reaches otherwise, and an implicit conversion to double would make
        /// Distance + double ambiguous. No value has no decimal: it throws InvalidOperationException.
        /// </summary>
        public static implicit operator decimal(Distance distance)
        {
            if (!distance.m_HasValue) throw new InvalidOperationException("The distance has no value.");
            return (decimal)distance.m_Value;
        }

        public static Distance operator +(Distance a, Distance b)
        {
            return (a.m_HasValue && b.m_HasValue) ? new Distance(a.m_Value + b.m_Value) : DataEmpty;
        }

        public static Distance operator -(Distance a, Distance b)
        {
            return (a.m_HasValue && b.m_HasValue) ? new Distance(a.m_Value - b.m_Value) : DataEmpty;
        }

        /// <summary>The distance divided by a number (an int or a double); no value stays empty.</summary>
        public static Distance operator /(Distance a, double b)
        {
            return a.m_HasValue ? new Distance(a.m_Value / b) : DataEmpty;
        }

        public static Distance operator *(Distance a, Distance b)
        {
            return (a.m_HasValue && b.m_HasValue) ? new Distance(a.m_Value * b.m_Value) : DataEmpty;
        }

        /// <summary>Two empty distances are equal; an empty one equals no value.</summary>
        public static bool operator ==(Distance a, Distance b)
        {
            return a.m_HasValue == b.m_HasValue && (!a.m_HasValue || a.m_Value == b.m_Value);
        }

        public static bool operator !=(Distance a, Distance b)
        {
            return !(a == b);
        }

        /// <summary>A comparison with an empty operand is false, as with NaN.</summary>
        public static bool operator <(Distance a, Distance b)
        {
            return a.m_HasValue && b.m_HasValue && a.m_Value < b.m_Value;
        }

        /// <summary>A comparison with an empty operand is false, as with NaN.</summary>
        public static bool operator >(Distance a, Distance b)
        {
            return a.m_HasValue && b.m_HasValue && a.m_Value > b.m_Value;
        }

        /// <summary>A comparison with an empty operand is false, as with NaN.</summary>
        public static bool operator <=(Distance a, Distance b)
        {
            return a.m_HasValue && b.m_HasValue && a.m_Value <= b.m_Value;
        }

        /// <summary>A comparison with an empty operand is false, as with NaN.</summary>
        public static bool operator >=(Distance a, Distance b)
        {
            return a.m_HasValue && b.m_HasValue && a.m_Value >= b.m_Value;
        }

        public override bool Equals(object obj)
        {
            return obj is Distance && this == (Distance)obj;
        }

        public override int GetHashCode()
        {
            return m_HasValue ? m_Value.GetHashCode() : 0;
        }

        /// <summary>
        /// "M" followed by the number of decimals gives the value in metres, e.g. "M4" gives 3.0000;
        /// other formats are those of double. No value gives an empty string.
        /// </summary>
        public string ToString(string format)
        {
            if (!m_HasValue) return string.Empty;
            if (!string.IsNullOrEmpty(format) && format[0] == 'M')
            {
                format = "F" + format.Substring(1);
            }
            return m_Value.ToString(format, CultureInfo.InvariantCulture);
        }
    }
}
