namespace ObveDex.Mobile.Common
{
    /// <summary>Height differences between points.</summary>
    public partial struct Coordinate
    {
        /// <summary>The height of another point above this one; empty when either lacks Z.</summary>
        public Distance CalcVerticalDistance(Coordinate other)
        {
            return other.Z - Z;
        }
    }
}
