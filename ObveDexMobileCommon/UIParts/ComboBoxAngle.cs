/*
 * Keeps an angle in radians: it is shown through the angle's ToDegrees, and typed text is read as
 * decimal degrees and turned into radians.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>A combo box holding an angle (radians), shown and typed in decimal degrees with four decimals.</summary>
    public class ComboBoxAngle : BaseComboBoxValue<Angle>
    {
        public ComboBoxAngle(IContainer container)
            : base(container, Angle.DataEmpty)
        {
        }

        protected override string Format(Angle value)
        {
            return value.ToDegrees();
        }

        protected override bool TryParse(string text, out Angle value)
        {
            double degrees;
            // Text that fails to parse leaves the empty angle and returns false.
            value = Angle.DataEmpty;
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out degrees)) return false;
            // Parsing uses the invariant culture, so "90" gives 90 * π / 180 ≈ 1.5708 radians.
            value = degrees * Math.PI / 180;
            return true;
        }
    }
}
