using System;
using System.Collections.Generic;
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// Works a section out from its stored points. Each set-up of the instrument stands in a local frame
    /// (station at 0,0,0, with its instrument height when it stands on the section); its backsight is the
    /// ground at the point the set-up starts from (the section's start, or an earlier point), and each
    /// point measured forward lies across from it by its horizontal distance to the backsight, on its
    /// side (LeftSide), with the height difference of the grounds (target height and stake length taken
    /// off). A section's positions run across from its start point (right positive) and its heights from
    /// the ground at the start; with a known centre height they become elevations.
    /// </summary>
    public class XMeasureCalc
    {
        /// <summary>The TP number of a centre point measured on the section.</summary>
        public const int Center = -2;

        /// <summary>Height type: the section starts at a width stake, its height comes from the centre stake.</summary>
        public const int WidthCenter = 1;

        /// <summary>Height type: the section starts at a width stake, its height comes from that stake.</summary>
        public const int WidthWidth = 2;

        /// <summary>Height type: the section starts at a width stake, its height comes from a bench mark.</summary>
        public const int BMWidth = 3;

        /// <summary>The side of a point from the point its set-up starts at, looking along the road.</summary>
        public enum RightLeft
        {
            Right = 0,
            Left = 1,
            /// <summary>The side taken when none is chosen: right.</summary>
            Default = Right,
            /// <summary>Measuring from left to right: the points lie right.</summary>
            Left_Right = Right,
            /// <summary>Measuring from right to left: the points lie left.</summary>
            Right_Left = Left,
        }

        private readonly DataCenter m_DataCenter;
        private readonly XMeasureControl m_Control;

        public XMeasureCalc(DataCenter dataCenter)
        {
            m_DataCenter = dataCenter;
            m_Control = new XMeasureControl(dataCenter);
        }

        /// <summary>A point of a section worked out: across (X, right positive) and up (H) from the start point's ground.</summary>
        internal class SolvedPoint
        {
            public XMeasurePnt Pnt;
            public TSRawData Raw;
            /// <summary>The ground of the point in the local frame of its station.</summary>
            public double Ground;
            public double X;
            public double H;
            public bool Solved;
        }

        /// <summary>
        /// The centre point of the section: a centre point measured on it, or its start when it started at
        /// the centre; null when it has none.
        /// </summary>
        public XMeasurePnt FindCenter(XMeasurePnts pnts)
        {
            foreach (XMeasurePnt pnt in m_Control.SearchDbByPntsID(pnts.XMeasurePntsID))
            {
                if (IsCenter(pnt)) return pnt;
            }
            return null;
        }

        /// <summary>Whether the point is the centre: a centre point measured on the section, or its start at the centre.</summary>
        private static bool IsCenter(XMeasurePnt pnt)
        {
            return (!pnt.BackSight && pnt.TPNumber == Center) || (pnt.BackSight && !pnt.ParentID.HasValue && pnt.PointType == (int)XMeasurePointType.CenterSide);
        }

        /// <summary>Whether the section has a centre: the centre point found, or a centre height and width typed in.</summary>
        public static bool IsExistCenter(XMeasurePnts pnts, XMeasurePnt center)
        {
            if (center != null) return true;
            return pnts != null && pnts.HeightBuff.HasValue && pnts.WidthInput.HasValue;
        }

        /// <summary>Where the centre lies from the section's start: Length across (right positive), Height up; empty without a centre.</summary>
        public XMsrResult CalcXSecDiff(XMeasurePnts pnts)
        {
            XMsrResult result = new XMsrResult();
            SolvedPoint center = SolvedCenter(Solve(pnts));
            if (center != null)
            {
                result.Length = center.X;
                result.Height = center.H;
            }
            return result;
        }

        /// <summary>
        /// The ground height at the centre: as stored, or typed in, or worked out from the reference point
        /// (the centre stake, the start stake or the bench mark) and the centre point; empty when unknown.
        /// </summary>
        public Distance GetHeightCenter(XMeasurePnts pnts)
        {
            XMeasurePnts stored = Stored(pnts);
            if (stored.HeightCenter.HasValue) return stored.HeightCenter;
            if (stored.HeightBuff.HasValue) return stored.HeightBuff;
            List<SolvedPoint> solved = Solve(pnts);
            SolvedPoint center = SolvedCenter(solved);
            if (center == null) return Distance.DataEmpty;
            if (stored.HeightType == WidthCenter)
            {
                return stored.HeightInput - Stake(center.Pnt);
            }
            return StartHeightFromInput(stored, solved) + center.H;
        }

        /// <summary>The ground height at the section's start point; empty when unknown.</summary>
        public Distance GetStartHeight(XMeasurePnts pnts)
        {
            List<SolvedPoint> solved = Solve(pnts);
            SolvedPoint center = SolvedCenter(solved);
            Distance heightCenter = GetHeightCenter(pnts);
            if (center != null && heightCenter.HasValue) return heightCenter - center.H;
            return StartHeightFromInput(Stored(pnts), solved);
        }

        /// <summary>
        /// The height of the mark the instrument of the section's last set-up stands on (the station's
        /// instrument height comes on top), for measuring the next section from the same place; empty when
        /// the section's heights are unknown.
        /// </summary>
        public static Distance GetInstrumentZ(DataCenter dataCenter, Station station, XMeasurePnts pnts)
        {
            XMeasureCalc calc = new XMeasureCalc(dataCenter);
            List<SolvedPoint> solved = calc.Solve(pnts);
            SolvedPoint backSight = solved.FindLast(p => p.Pnt.BackSight && p.Solved);
            Distance start = calc.GetStartHeight(pnts);
            if (backSight == null || !start.HasValue) return Distance.DataEmpty;
            return start + backSight.H - backSight.Ground;
        }

        /// <summary>
        /// The height of the backsight's target point above the bench mark's, from their observations
        /// (slope distance along VA, less the target height); to be added to the bench mark's height.
        /// </summary>
        public static Distance CalcBMtoBS_dH(TSRawData bm, TSRawData bs)
        {
            return Vertical(bs) - Vertical(bm);
        }

        /// <summary>
        /// The side of a point measured, as a sign: 1 when it lies left of the set-up's start point, -1
        /// when right. The first point of the set-up lies on the side chosen (left when left is true);
        /// another lies on the same side as the first when it lies the same way from the start point
        /// (the backsight; the station itself when the instrument stands on the section, pole 0).
        /// </summary>
        public static int CalcDirect(TSRawData bs, TSRawData first, TSRawData current, int pole, bool left, bool firstMode)
        {
            bool same = true;
            if (!firstMode && current != null && current.SlopeDistance.HasValue && first != null && first.SlopeDistance.HasValue)
            {
                double[] start = (pole == 0 || bs == null || !bs.SlopeDistance.HasValue) ? new double[] { 0, 0 } : Plan(bs);
                double[] a = Plan(first), b = Plan(current);
                double dot = (a[0] - start[0]) * (b[0] - start[0]) + (a[1] - start[1]) * (b[1] - start[1]);
                same = dot >= 0;
            }
            bool isLeft = left ? same : !same;
            return isLeft ? 1 : -1;
        }

        /// <summary>The section's points worked out, in the order stored (bench marks and points of unknown set-ups unsolved).</summary>
        internal List<SolvedPoint> Solve(XMeasurePnts pnts)
        {
            List<SolvedPoint> list = new List<SolvedPoint>();
            Dictionary<int, SolvedPoint> byID = new Dictionary<int, SolvedPoint>();
            RawDataControl rawControl = new RawDataControl(m_DataCenter);
            SolvedPoint backSight = null;
            foreach (XMeasurePnt pnt in m_Control.SearchDbByPntsID(pnts.XMeasurePntsID))
            {
                SolvedPoint point = new SolvedPoint { Pnt = pnt, Raw = rawControl.SearchDB(pnt.TSRawID) };
                double ih = (double)m_Control.GetInstrumentHeight(point.Raw.StationID);
                list.Add(point);
                byID[pnt.XMeasurePntID] = point;
                if (pnt.BackSight)
                {
                    // On the section the backsight target is the instrument's own mark.
                    double target = (pnt.MsrState == 0) ? ih : (double)point.Raw.TargetHeight;
                    point.Ground = ih + Vertical(point.Raw, target) - (double)Stake(pnt);
                    SolvedPoint parent = null;
                    if (!pnt.ParentID.HasValue || (byID.TryGetValue(pnt.ParentID.Value, out parent) && parent.Solved))
                    {
                        point.X = (parent == null) ? 0 : parent.X;
                        point.H = (parent == null) ? 0 : parent.H;
                        point.Solved = true;
                    }
                    backSight = point;
                }
                else if (pnt.PointType == (int)XMeasurePointType.BM)
                {
                    point.Ground = ih + Vertical(point.Raw, (double)point.Raw.TargetHeight);
                }
                else if (backSight != null && backSight.Solved)
                {
                    point.Ground = ih + Vertical(point.Raw, (double)point.Raw.TargetHeight) - (double)Stake(pnt);
                    double[] a = Plan(backSight.Raw), b = Plan(point.Raw);
                    double across = Math.Sqrt((b[0] - a[0]) * (b[0] - a[0]) + (b[1] - a[1]) * (b[1] - a[1]));
                    point.X = backSight.X + ((pnt.LeftSide == (int)RightLeft.Left) ? -across : across);
                    point.H = backSight.H + point.Ground - backSight.Ground;
                    point.Solved = true;
                }
            }
            return list;
        }

        /// <summary>The stored row of the section (the section itself while it is not stored).</summary>
        private XMeasurePnts Stored(XMeasurePnts pnts)
        {
            XMeasurePnts stored = (pnts.XMeasurePntsID != 0) ? m_Control.SearchDBXMeasurePnts(pnts.XMeasurePntsID) : null;
            return stored ?? pnts;
        }

        /// <summary>The start's ground height from the height given: the start stake's top, or the bench mark.</summary>
        private static Distance StartHeightFromInput(XMeasurePnts stored, List<SolvedPoint> solved)
        {
            SolvedPoint start = solved.Find(p => p.Pnt.BackSight && !p.Pnt.ParentID.HasValue);
            if (start == null || !stored.HeightInput.HasValue) return Distance.DataEmpty;
            switch (stored.HeightType)
            {
                case WidthWidth:
                    return stored.HeightInput - Stake(start.Pnt);
                case BMWidth:
                    SolvedPoint bm = solved.Find(p => p.Pnt.PointType == (int)XMeasurePointType.BM);
                    return (bm == null) ? Distance.DataEmpty : stored.HeightInput - bm.Ground + start.Ground;
                default:
                    return Distance.DataEmpty;
            }
        }

        private static SolvedPoint SolvedCenter(List<SolvedPoint> solved)
        {
            foreach (SolvedPoint point in solved)
            {
                if (point.Solved && IsCenter(point.Pnt)) return point;
            }
            return null;
        }

        /// <summary>The stake length of a point; 0 when it has none.</summary>
        private static Distance Stake(XMeasurePnt pnt)
        {
            return pnt.StakeLen.HasValue ? pnt.StakeLen : (Distance)0;
        }

        /// <summary>The height of the target point above the instrument: slope distance along VA less the target height.</summary>
        private static double Vertical(TSRawData raw, double targetHeight)
        {
            if (!raw.SlopeDistance.HasValue || !raw.VA.HasValue) return 0;
            return (double)raw.SlopeDistance * Math.Cos((double)raw.VA) - targetHeight;
        }

        private static Distance Vertical(TSRawData raw)
        {
            return Vertical(raw, (double)raw.TargetHeight);
        }

        /// <summary>The plan position (N, E) of the point observed, from the station.</summary>
        private static double[] Plan(TSRawData raw)
        {
            if (!raw.SlopeDistance.HasValue || !raw.VA.HasValue || !raw.HA.HasValue) return new double[] { 0, 0 };
            double hd = (double)raw.SlopeDistance * Math.Sin((double)raw.VA);
            return new double[] { hd * Math.Cos((double)raw.HA), hd * Math.Sin((double)raw.HA) };
        }
    }
}
