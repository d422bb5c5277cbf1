using System;
using ObveDex.Mobile.Calculation;
using ObveDex.Mobile.DBManager;

namespace ObveDex.Mobile.Common
{
    using ObveDex.Mobile.App;

    /// <summary>Where a measured point lies from a road cross-section.</summary>
    public struct FromXSectionResult
    {
        /// <summary>The distance along the road from the section line (ahead positive).</summary>
        public Distance FromXSection { get; set; }

        /// <summary>The distance across from the centre line (right positive).</summary>
        public Distance FromCenterLine { get; set; }

        /// <summary>The point measured (the reflector), with its height.</summary>
        public Coordinate ReflectPoint { get; set; }
    }

    /// <summary>The calculations of the road cross-section survey.</summary>
    public static class XSecRoadCalc
    {
        /// <summary>
        /// Where a target lies from the cross-section through a centre point whose centre line runs along
        /// the tangent (an azimuth): its distance along the road from the section line and across from the
        /// centre line. Empty when the target or centre lacks N or E.
        /// </summary>
        public static void Calc(Coordinate target, Coordinate center, Angle tangentLineAngle, ref FromXSectionResult result)
        {
            result.ReflectPoint = target;
            if (!target.N.HasValue || !target.E.HasValue || !center.N.HasValue || !center.E.HasValue || !tangentLineAngle.HasValue)
            {
                result.FromXSection = Distance.DataEmpty;
                result.FromCenterLine = Distance.DataEmpty;
                return;
            }
            double dN = (double)target.N - (double)center.N, dE = (double)target.E - (double)center.E;
            double azimuth = (double)tangentLineAngle;
            result.FromXSection = dN * Math.Cos(azimuth) + dE * Math.Sin(azimuth);
            result.FromCenterLine = -dN * Math.Sin(azimuth) + dE * Math.Cos(azimuth);
        }

        /// <summary>
        /// The height of a measured point above the job's design cross-section: the design elevation
        /// (userHeight) at the distance across from the centre line on the section at the point's own
        /// cumulative distance, found between two cumulative distances (empty: the whole road). Empty when
        /// the point has no height or lies off the road, or no design section is there.
        /// </summary>
        public static Distance CalcFormUserHeight(DataCenter dataCenter, Coordinate reflectPoint, Distance cumulativeBP, Distance cumulativeEP, Distance clLength, ref Distance userHeight)
        {
            userHeight = Distance.DataEmpty;
            if (dataCenter == null || !reflectPoint.Z.HasValue) return Distance.DataEmpty;
            RoadPosition position = RoadCalc.CalcAsBuilt(dataCenter, reflectPoint, cumulativeBP, cumulativeEP, false);
            if (position == null) return Distance.DataEmpty;
            XSection xSection = new XSection();
            if (!XSectionControlEx.CalcXSection(dataCenter, position.CumulativeDist, xSection, dataCenter.XSectType)) return Distance.DataEmpty;
            userHeight = XSectionControlEx.GetHeight(xSection, clLength);
            return reflectPoint.Z - userHeight;
        }
    }
}
