namespace ObveDex.Mobile.Common
{
    /// <summary>A point: northing, easting and height, each a Distance that may be empty.</summary>
    public struct Coordinate
    {
        public Coordinate(Distance n, Distance e, Distance z)
            : this()
        {
            N = n;
            E = e;
            Z = z;
        }

        public Distance N { get; set; }

        public Distance E { get; set; }

        public Distance Z { get; set; }
    }
}
