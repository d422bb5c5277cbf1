using System.Collections.Generic;
using System.Linq;
using ObveDex.Mobile.App;

namespace ObveDex.Mobile.Common
{
    /// <summary>
    /// Orders of the points to stake out by their distance in plan from the station. The points keep
    /// their identity (the same objects, with their CoordID); points without N or E come last; points
    /// at the same distance keep their order.
    /// </summary>
    public static class CalcCoordStkOrder
    {
        /// <summary>The points, nearest to the station first.</summary>
        public static List<SurveyCoordinate> SortFromNearstTs(Coordinate station, List<SurveyCoordinate> points)
        {
            return points.OrderBy(p => !p.IsExist2D())
                .ThenBy(p => p.IsExist2D() ? (double)station.CalcHorizontalDistance(p.Coordinate) : 0)
                .ToList();
        }

        /// <summary>The points, farthest from the station first.</summary>
        public static List<SurveyCoordinate> SortFromFarestTs(Coordinate station, List<SurveyCoordinate> points)
        {
            return points.OrderBy(p => !p.IsExist2D())
                .ThenByDescending(p => p.IsExist2D() ? (double)station.CalcHorizontalDistance(p.Coordinate) : 0)
                .ToList();
        }
    }
}
