using System;

namespace ObveDex.Mobile.Common
{
    /// <summary>An angle in radians, or no value (DataEmpty). Arithmetic with an empty operand stays empty.</summary>
    public struct Angle
    {
        private readonly double m_Value;
        private readonly bool m_HasValue;

        private Angle(double radians)
        {
            m_Value = radians;
            m_HasValue = !double.IsNaN(radians);
        }

        /// <summary>No value.</summary>
        public static Angle DataEmpty
        {
            get { return new Angle(); }
        }

        public bool HasValue
        {
            get { return m_HasValue; }
        }

        /// <summary>A right angle.</summary>
        public static Angle Const_90
        {
            get { return Math.PI / 2; }
        }

        public static implicit operator Angle(double radians)
        {
            return new Angle(radians);
        }

        public static explicit operator double(Angle angle)
        {
            return angle.m_HasValue ? angle.m_Value : double.NaN;
        }

        public static Angle operator +(Angle a, Angle b)
        {
            return (a.m_HasValue && b.m_HasValue) ? new Angle(a.m_Value + b.m_Value) : DataEmpty;
        }

        public static Angle operator -(Angle a, Angle b)
        {
            return (a.m_HasValue && b.m_HasValue) ? new Angle(a.m_Value - b.m_Value) : DataEmpty;
        }

        /// <summary>Two empty angles are equal; an empty one equals no value.</summary>
        public static bool operator ==(Angle a, Angle b)
        {
            return a.m_HasValue == b.m_HasValue && (!a.m_HasValue || a.m_Value == b.m_Value);
        }

        public static bool operator !=(Angle a, Angle b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is Angle && this == (Angle)obj;
        }

        public override int GetHashCode()
        {
            return m_HasValue ? m_Value.GetHashCode() : 0;
        }

        /// <summary>The same direction within [0, 2π); no value stays empty.</summary>
        public Angle Normalization()
        {
            return m_HasValue ? new Angle(Normalization(m_Value)) : DataEmpty;
        }

        /// <summary>The angle in degrees with four decimals; empty text for no value.</summary>
        public string ToDegrees()
        {
            return m_HasValue ? (m_Value * 180 / Math.PI).ToString("0.0000", System.Globalization.CultureInfo.InvariantCulture) : string.Empty;
        }

        /// <summary>The same direction within [0, 2π).</summary>
        public static double Normalization(double radians)
        {
            double full = 2 * Math.PI;
            radians %= full;
            return (radians < 0) ? radians + full : radians;
        }
    }
}
