namespace ObveDex.Mobile.App
{
    /// <summary>The names of centre stakes.</summary>
    public static partial class AppResources
    {
        /// <summary>A centre stake's name with "+" after it, ready for the plus to be typed (none added twice).</summary>
        public static string AddPlus(string name)
        {
            if (string.IsNullOrEmpty(name)) return string.Empty;
            return name.EndsWith("+") ? name : name + "+";
        }
    }
}
