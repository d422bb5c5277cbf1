using System;
using System.ComponentModel;
using System.Globalization;
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>A combo box holding a distance, shown and typed in metres with three decimals.</summary>
    public partial class ComboBoxDistance : BaseComboBoxValue<Distance>
    {
        public ComboBoxDistance(IContainer container)
            : base(container, Distance.DataEmpty)
        {
            Min = double.MinValue;
            Max = double.MaxValue;
        }

        /// <summary>The smallest value taken; a smaller one typed is taken as this.</summary>
        public double Min { get; set; }

        /// <summary>The largest value taken; a larger one typed is taken as this.</summary>
        public double Max { get; set; }

        public ComboBoxDistanceType Type { get; set; }

        /// <summary>Whether the value is a distance in the distance unit (false for a ratio such as a percentage).</summary>
        public bool Unit { get; set; }

        /// <summary>The unit the value is given in, when it is not a distance.</summary>
        public string UnitString { get; set; }

        protected override string Format(Distance value)
        {
            return value.ToString("M3");
        }

        protected override bool TryParse(string text, out Distance value)
        {
            double metres;
            value = Distance.DataEmpty;
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out metres)) return false;
            value = Math.Max(Min, Math.Min(Max, metres));
            return true;
        }
    }
}
