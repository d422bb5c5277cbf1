namespace ObveDex.Mobile.Common
{
    /// <summary>What a horizontal angle of 0 points to.</summary>
    public enum AngleH0Direction
    {
        North,
        BackSight,
    }

    /// <summary>The angle settings, kept with the program's settings.</summary>
    public partial class AnglePrmIO
    {
        public AngleH0Direction H0Direction { get; private set; }

        public void Read()
        {
            H0Direction = (AngleH0Direction)RegistryMgr.GetValue("AnglePrm", "H0Direction", (int)AngleH0Direction.North);
        }
    }
}
