namespace ObveDex.Mobile.App
{
    /// <summary>Whether a survey works in plan (N, E) or in 3D (N, E and height).</summary>
    public enum Dimention
    {
        /// <summary>In plan.</summary>
        Plane = 0,

        /// <summary>In plan (the same as Plane).</summary>
        DimentionD2 = Plane,

        /// <summary>In 3D.</summary>
        DimentionD3 = 1,

        /// <summary>A single dimension is enough (a station of any kind: as Plane).</summary>
        _1 = Plane,

        /// <summary>In plan (as Plane).</summary>
        DIMENSION_2 = Plane,
    }
}
