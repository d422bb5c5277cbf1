namespace ObveDex.Mobile.Common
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
    }
}
