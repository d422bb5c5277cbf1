using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.App
{
    /// <summary>A named point.</summary>
    public class SurveyCoordinate
    {
        public SurveyCoordinate(Coordinate coordinate)
        {
            Coordinate = coordinate;
        }

        public string PointName { get; set; }

        public Coordinate Coordinate { get; set; }
    }
}
