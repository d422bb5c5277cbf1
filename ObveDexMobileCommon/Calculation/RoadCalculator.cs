using System;
using System.Collections.Generic;
using System.Globalization;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.DBManager;

namespace ObveDex.Mobile.Calculation
{
    using ObveDex.Mobile.App;

    /// <summary>
    /// A position on the road: its cumulative distance and offset from the centre line (right positive),
    /// the point on the centre line there (with its design elevation when the road has a vertical
    /// alignment), the point at the offset, and the azimuth of the centre line's tangent.
    /// </summary>
    public class RoadPositionInfo
    {
        public Distance CumulativeDist { get; set; }

        public Distance Offset { get; set; }

        public Coordinate CenterCoord { get; set; }

        /// <summary>The point at the offset from the centre line (the centre's elevation).</summary>
        public Coordinate Coordinate { get; set; }

        /// <summary>The direction of the centre line there: azimuth, clockwise from north.</summary>
        public Angle TangentLineAngle { get; set; }
    }

    /// <summary>A position on the road with the name of its centre stake, such as "No.3+5.000".</summary>
    public class RoadPosition : RoadPositionInfo
    {
        public string Name { get; set; }
    }

    /// <summary>Positions on the road's alignment from a cumulative distance.</summary>
    public static class RoadCalculator
    {
        /// <summary>
        /// The position at a cumulative distance and offset on the alignment of the element points and
        /// elements, with the elevation of the vertical alignment's PVI points (none when null). Null when
        /// the alignment is not valid or the distance lies off it; with extend, a distance before the start
        /// or after the end is taken on the extended end tangent.
        /// </summary>
        public static RoadPositionInfo CalcCoordinate(Distance cumulativeDist, Distance offset, List<DbElementPnt> listEM, List<DbGmElement> listGM, List<DbPVIPnt> pviList, bool alignmentValid, bool extend)
        {
            if (!alignmentValid || !cumulativeDist.HasValue || !offset.HasValue) return null;
            RoadAlignment alignment = RoadAlignment.Create(listEM, listGM);
            if (alignment == null) return null;
            return CalcCoordinate(alignment, (double)cumulativeDist, (double)offset, pviList, extend);
        }

        internal static RoadPositionInfo CalcCoordinate(RoadAlignment alignment, double cumulative, double offset, List<DbPVIPnt> pviList, bool extend)
        {
            double cn, ce, azimuth, n, e;
            if (!alignment.PointAt(cumulative, 0, extend, out cn, out ce, out azimuth)) return null;
            alignment.PointAt(cumulative, offset, extend, out n, out e, out azimuth);
            Distance z = RoadAlignment.Elevation(pviList, cumulative);
            return new RoadPositionInfo
            {
                CumulativeDist = cumulative,
                Offset = offset,
                CenterCoord = new Coordinate(cn, ce, z),
                Coordinate = new Coordinate(n, e, z),
                TangentLineAngle = azimuth,
            };
        }
    }

    /// <summary>The road position of points of the job (as built).</summary>
    public static class RoadCalc
    {
        /// <summary>A centre stake: a plus of this much or less is left out of a position's name (metres).</summary>
        private const double PlusTolerance = 0.0005;

        /// <summary>
        /// The road position of a point: the foot on the job's alignment between two cumulative distances
        /// (empty: its start and end), its offset, and the name of its centre stake (the last element or
        /// intermediate point of the centre line at or before it, with the plus). Null when the job's
        /// alignment is not valid or the point lies beyond that part; with extend, beyond the alignment's
        /// start or end the extended end tangent is taken.
        /// </summary>
        public static RoadPosition CalcAsBuilt(DataCenter dataCenter, Coordinate coord, Distance cumulativeBP, Distance cumulativeEP, bool extend)
        {
            if (dataCenter == null || !coord.N.HasValue || !coord.E.HasValue) return null;
            RoadAlignment alignment = GetAlignment(dataCenter);
            if (alignment == null) return null;
            double cumulative, offset;
            if (!alignment.Project((double)coord.N, (double)coord.E, (double)cumulativeBP, (double)cumulativeEP, extend, out cumulative, out offset)) return null;
            cumulative = Math.Round(cumulative, 6);
            return CreatePosition(dataCenter, alignment, cumulative, offset, GetStakeName(dataCenter, alignment, cumulative), extend);
        }

        /// <summary>The job's alignment; null when it is not valid.</summary>
        internal static RoadAlignment GetAlignment(DataCenter dataCenter)
        {
            if (dataCenter.CoordinateControlList == null) return null;
            return RoadAlignment.Create(dataCenter.CoordinateControlList.ListEM, dataCenter.CoordinateControlList.ListGM);
        }

        /// <summary>The position at a cumulative distance and offset, with a name.</summary>
        internal static RoadPosition CreatePosition(DataCenter dataCenter, RoadAlignment alignment, double cumulative, double offset, string name, bool extend)
        {
            List<DbPVIPnt> pviList = (dataCenter.Vertical.VerticalID != 0) ? dataCenter.PVIPntList : null;
            RoadPositionInfo info = RoadCalculator.CalcCoordinate(alignment, cumulative, offset, pviList, extend);
            if (info == null) return null;
            return new RoadPosition
            {
                Name = name,
                CumulativeDist = info.CumulativeDist,
                Offset = info.Offset,
                CenterCoord = info.CenterCoord,
                Coordinate = info.Coordinate,
                TangentLineAngle = info.TangentLineAngle,
            };
        }

        /// <summary>
        /// The centre stakes of the road, in the order of their cumulative distance: the element points and
        /// intermediate points of the job that lie on the centre line (within a millimetre).
        /// </summary>
        internal static List<KeyValuePair<double, string>> GetStakes(DataCenter dataCenter, RoadAlignment alignment)
        {
            List<KeyValuePair<double, string>> stakes = new List<KeyValuePair<double, string>>();
            List<DbCoordBase> points = new List<DbCoordBase>(dataCenter.CoordinateControlList.ListEM);
            points.AddRange(dataCenter.CoordinateControlList.ListMid);
            foreach (DbCoordBase point in points)
            {
                Coordinate c = point.CoordValue;
                double cumulative, offset;
                if (!c.N.HasValue || !c.E.HasValue) continue;
                if (!alignment.Project((double)c.N, (double)c.E, double.NaN, double.NaN, false, out cumulative, out offset)) continue;
                if (Math.Abs(offset) < 0.001) stakes.Add(new KeyValuePair<double, string>(cumulative, point.PointName));
            }
            stakes.Sort((a, b) => a.Key.CompareTo(b.Key));
            return stakes;
        }

        /// <summary>The name of the position at a cumulative distance: the last centre stake at or before it, and the plus, such as "No.3+5.000".</summary>
        internal static string GetStakeName(DataCenter dataCenter, RoadAlignment alignment, double cumulative)
        {
            KeyValuePair<double, string>? stake = null;
            foreach (KeyValuePair<double, string> candidate in GetStakes(dataCenter, alignment))
            {
                if (candidate.Key <= cumulative + PlusTolerance) stake = candidate;
            }
            if (stake == null) return cumulative.ToString("0.000", CultureInfo.InvariantCulture);
            double plus = cumulative - stake.Value.Key;
            if (plus < PlusTolerance) return stake.Value.Value;
            return stake.Value.Value + "+" + plus.ToString("0.000", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>Finding a position on the road by the name of its centre stake.</summary>
    public static class ListMapSelectRoadForm
    {
        /// <summary>What a name is looked for on.</summary>
        public enum TypeSelect
        {
            /// <summary>The road in plan: its centre line.</summary>
            PLAN,
        }

        /// <summary>
        /// The road position of a centre stake name: a point of the job of that name (taken to the centre
        /// line at its cumulative distance), or such a name with "+" and a distance further along the road,
        /// such as "No.3+5.5". False, with no position, when there is no such point, the job's alignment is
        /// not valid or the position lies off it. warningMessage is the warning for that case, which the
        /// calling page shows; nothing is shown here.
        /// </summary>
        public static bool CalcRoadPosition(DataCenter dataCenter, TypeSelect type, string name, string warningMessage, ref RoadPosition position)
        {
            position = null;
            if (dataCenter == null || string.IsNullOrEmpty(name)) return false;
            RoadAlignment alignment = RoadCalc.GetAlignment(dataCenter);
            if (alignment == null) return false;

            string stakeName = name;
            double plus = 0;
            DbCoordBase point = FindPoint(dataCenter, name);
            int index = name.LastIndexOf('+');
            if (point == null && index > 0)
            {
                stakeName = name.Substring(0, index);
                if (!double.TryParse(name.Substring(index + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out plus)) return false;
                point = FindPoint(dataCenter, stakeName);
            }
            if (point == null || !point.CoordValue.N.HasValue || !point.CoordValue.E.HasValue) return false;

            double cumulative, offset;
            if (!alignment.Project((double)point.CoordValue.N, (double)point.CoordValue.E, double.NaN, double.NaN, false, out cumulative, out offset)) return false;
            cumulative = Math.Round(cumulative + plus, 6);

            position = RoadCalc.CreatePosition(dataCenter, alignment, cumulative, 0, name, false);
            return position != null;
        }

        /// <summary>The point of the job of a name: a centre stake (element or intermediate point) first, else any point.</summary>
        private static DbCoordBase FindPoint(DataCenter dataCenter, string name)
        {
            DbCoordBase point = dataCenter.CoordinateControlList.ListMid.Find(p => p.PointName == name);
            if (point == null) point = dataCenter.CoordinateControlList.ListEM.Find(p => p.PointName == name);
            if (point == null) point = dataCenter.CoordinateControlList.GetAll().Find(p => p.PointName == name);
            return point;
        }
    }
}
