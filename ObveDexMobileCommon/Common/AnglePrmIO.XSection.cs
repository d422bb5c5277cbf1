namespace ObveDex.Mobile.Common
{
    /// <summary>Which way the vertical angle counts: clockwise (zenith 0, the usual way) or counterclockwise.</summary>
    public enum AngleV0Direction
    {
        ClockWise,
        CounterClockWise,
    }

    /// <summary>The vertical angle setting.</summary>
    public partial class AnglePrmIO
    {
        private const string Key = "AnglePrm";
        private const string V0DirectionName = "V0Direction";

        /// <summary>The way the vertical angle counts, as kept with the program's settings (clockwise when never set).</summary>
        public AngleV0Direction V0Direction
        {
            get { return (AngleV0Direction)(int)RegistryMgr.GetValue(Key, V0DirectionName, (int)AngleV0Direction.ClockWise); }
        }

        /// <summary>Keeps the way the vertical angle counts with the program's settings.</summary>
        public static void WriteV0Direction(AngleV0Direction direction)
        {
            RegistryMgr.SetValue(Key, V0DirectionName, (int)direction);
        }
    }
}
