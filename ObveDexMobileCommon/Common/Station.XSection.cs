namespace ObveDex.Mobile.Common
{
    /// <summary>The station's row in the job.</summary>
    public partial class Station
    {
        /// <summary>A copy of another station.</summary>
        public Station(Station source)
            : this()
        {
            Copy(source);
        }

        /// <summary>The station's ID in the job (set when it is stored); 0 while it is not stored.</summary>
        public int StationID { get; set; }
    }
}
