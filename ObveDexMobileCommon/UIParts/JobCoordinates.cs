using System.Collections.Generic;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.DBManager;

namespace ObveDex.Mobile.UIParts
{
    using ObveDex.Mobile.App;

    /// <summary>
    /// The points of the current job as the pages offer them: every list of the job's coordinate lists,
    /// each point with the code of its kind (PointTypeT: CC 256, SS 32, UDF 0, BM 2, CP 1, EM 4,
    /// Mid 16, IP 8), in that order.
    /// </summary>
    internal static class JobCoordinates
    {
        /// <summary>Every point of the job with the code of its kind.</summary>
        internal static IEnumerable<KeyValuePair<DbCoordBase, int>> All(DataCenter dataCenter)
        {
            if (dataCenter == null || dataCenter.CoordinateControlList == null) yield break;
            var lists = dataCenter.CoordinateControlList;
            foreach (KeyValuePair<DbCoordBase, int> point in Points(lists.ListCC, 256)) yield return point;
            foreach (KeyValuePair<DbCoordBase, int> point in Points(lists.ListSS, 32)) yield return point;
            foreach (KeyValuePair<DbCoordBase, int> point in Points(lists.ListUDF, 0)) yield return point;
            foreach (KeyValuePair<DbCoordBase, int> point in Points(lists.ListBM, 2)) yield return point;
            foreach (KeyValuePair<DbCoordBase, int> point in Points(lists.ListCP, 1)) yield return point;
            foreach (KeyValuePair<DbCoordBase, int> point in Points(lists.ListEM, 4)) yield return point;
            foreach (KeyValuePair<DbCoordBase, int> point in Points(lists.ListMid, 16)) yield return point;
            foreach (KeyValuePair<DbCoordBase, int> point in Points(lists.ListIP, 8)) yield return point;
        }

        /// <summary>The first point of the job (in the order of All) with the name, or null.</summary>
        internal static SurveyCoordinate FindByName(DataCenter dataCenter, string name)
        {
            foreach (KeyValuePair<DbCoordBase, int> point in All(dataCenter))
            {
                SurveyCoordinate coordinate = CoordinateControl.ConvertToSurveyCoordinate(point.Key);
                if (coordinate.PointName == name) return coordinate;
            }
            return null;
        }

        /// <summary>Whether the point has a plan position (N and E).</summary>
        internal static bool Has2D(Coordinate coordinate)
        {
            return coordinate.N != Distance.DataEmpty && coordinate.E != Distance.DataEmpty;
        }

        private static IEnumerable<KeyValuePair<DbCoordBase, int>> Points(IEnumerable<DbCoordBase> list, int pointTypeT)
        {
            if (list == null) yield break;
            foreach (DbCoordBase point in list)
            {
                if (point != null) yield return new KeyValuePair<DbCoordBase, int>(point, pointTypeT);
            }
        }
    }
}
