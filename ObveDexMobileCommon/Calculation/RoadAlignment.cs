using System;
using System.Collections.Generic;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.DBManager;

namespace ObveDex.Mobile.Calculation
{
    /// <summary>
    /// The geometry of a horizontal alignment made of straight lines and circular arcs: the point and
    /// tangent at a cumulative distance and offset, and the cumulative distance and offset of a point.
    /// Azimuths turn clockwise from north; offsets are positive to the right of the direction of travel.
    /// </summary>
    internal sealed class RoadAlignment
    {
        /// <summary>Distances closer than this (metres) count as the same.</summary>
        private const double Tolerance = 1e-6;

        private readonly List<Element> m_Elements = new List<Element>();

        /// <summary>The alignment of the elements, each starting at its element point; null when an element lacks its point, length or radius.</summary>
        public static RoadAlignment Create(List<DbElementPnt> listEM, List<DbGmElement> listGM)
        {
            if (listEM == null || listGM == null || listGM.Count == 0) return null;
            RoadAlignment alignment = new RoadAlignment();
            foreach (DbGmElement gm in listGM)
            {
                DbElementPnt start = listEM.Find(p => p.CoordID == gm.StartCoordID);
                if (start == null || !start.CoordValue.N.HasValue || !start.CoordValue.E.HasValue) return null;
                if (!(gm.Length > 0) || !gm.CumulativeDist.HasValue || !gm.Azimuth.HasValue) return null;
                double radius = 0;
                if (gm.ElementType == GmElementType.Arc)
                {
                    if (!gm.Radius.HasValue || (double)gm.Radius == 0) return null;
                    radius = (double)gm.Radius;
                }
                alignment.m_Elements.Add(new Element((double)start.CoordValue.N, (double)start.CoordValue.E, (double)gm.Azimuth,
                    (double)gm.Length, radius, (double)gm.CumulativeDist));
            }
            return alignment;
        }

        /// <summary>The cumulative distance of the alignment's start (BP).</summary>
        public double Start
        {
            get { return m_Elements[0].Cumulative; }
        }

        /// <summary>The cumulative distance of the alignment's end (EP).</summary>
        public double End
        {
            get { return m_Elements[m_Elements.Count - 1].Cumulative + m_Elements[m_Elements.Count - 1].Length; }
        }

        /// <summary>
        /// The point at a cumulative distance and offset, and the azimuth of the tangent there; false when the
        /// distance lies off the alignment (with extend, a distance before the start or after the end is
        /// taken on the line the end tangent extends to).
        /// </summary>
        public bool PointAt(double cumulative, double offset, bool extend, out double n, out double e, out double azimuth)
        {
            n = e = azimuth = double.NaN;
            Element first = m_Elements[0], last = m_Elements[m_Elements.Count - 1];
            if (cumulative < Start - Tolerance)
            {
                if (!extend) return false;
                first.Tangent(0, cumulative - Start, offset, out n, out e, out azimuth);
                return true;
            }
            if (cumulative > End + Tolerance)
            {
                if (!extend) return false;
                last.Tangent(last.Length, cumulative - last.Cumulative, offset, out n, out e, out azimuth);
                return true;
            }
            foreach (Element element in m_Elements)
            {
                if (cumulative <= element.Cumulative + element.Length + Tolerance || element == last)
                {
                    double s = Math.Max(0, Math.Min(element.Length, cumulative - element.Cumulative));
                    element.PointAt(s, offset, out n, out e, out azimuth);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The cumulative distance and offset of a point: the nearest foot on the alignment between two
        /// cumulative distances (NaN for the alignment's start or end). False when the point lies beyond
        /// the part searched (with extend, a point beyond the alignment's start or end is taken on the
        /// extended end tangent).
        /// </summary>
        public bool Project(double n, double e, double from, double to, bool extend, out double cumulative, out double offset)
        {
            cumulative = offset = double.NaN;
            if (double.IsNaN(from) || from < Start) from = Start;
            if (double.IsNaN(to) || to > End) to = End;
            if (from > to + Tolerance) return false;

            double best = double.MaxValue;
            bool outside = false;
            bool beforeStart = false;
            foreach (Element element in m_Elements)
            {
                double lower = Math.Max(0, from - element.Cumulative), upper = Math.Min(element.Length, to - element.Cumulative);
                if (lower > upper + Tolerance) continue;
                double s = element.Foot(n, e);
                double sc = Math.Max(lower, Math.Min(upper, s));
                double pn, pe, az;
                element.PointAt(sc, 0, out pn, out pe, out az);
                double distance = Math.Sqrt((n - pn) * (n - pn) + (e - pe) * (e - pe));
                if (distance < best - Tolerance)
                {
                    best = distance;
                    cumulative = element.Cumulative + sc;
                    double side = -(n - pn) * Math.Sin(az) + (e - pe) * Math.Cos(az);
                    offset = (side < 0) ? -distance : distance;
                    // A foot cut off at an end of the part searched (not at a joint of two elements) lies beyond it.
                    bool atFrom = s < sc - Tolerance && Math.Abs(cumulative - from) < Tolerance;
                    bool atTo = s > sc + Tolerance && Math.Abs(cumulative - to) < Tolerance;
                    outside = atFrom || atTo;
                    beforeStart = atFrom;
                }
            }
            if (double.IsNaN(cumulative)) return false;
            if (!outside) return true;
            if (!extend) return false;

            Element endElement = beforeStart ? m_Elements[0] : m_Elements[m_Elements.Count - 1];
            if (beforeStart ? from > Start + Tolerance : to < End - Tolerance) return false;
            double sEnd = beforeStart ? 0 : endElement.Length;
            double tn, te, taz;
            endElement.PointAt(sEnd, 0, out tn, out te, out taz);
            double along = (n - tn) * Math.Cos(taz) + (e - te) * Math.Sin(taz);
            cumulative = endElement.Cumulative + sEnd + along;
            offset = -(n - tn) * Math.Sin(taz) + (e - te) * Math.Cos(taz);
            return true;
        }

        /// <summary>The elements as they are drawn: start and end point, and the bulge (tan of a quarter of the sweep, positive turning right; 0 for a line).</summary>
        public List<Coordinate[]> GetSegments(out List<double> bulges)
        {
            List<Coordinate[]> segments = new List<Coordinate[]>();
            bulges = new List<double>();
            foreach (Element element in m_Elements)
            {
                double n, e, azimuth;
                element.PointAt(element.Length, 0, out n, out e, out azimuth);
                segments.Add(new[] { new Coordinate(element.N, element.E), new Coordinate(n, e) });
                bulges.Add((element.Radius == 0) ? 0 : Math.Tan(element.Length / element.Radius / 4));
            }
            return segments;
        }

        /// <summary>
        /// The elevation of the vertical alignment at a cumulative distance: grade lines between the PVI points,
        /// with a parabolic vertical curve round each inner point; empty off the alignment or without points.
        /// </summary>
        public static Distance Elevation(List<DbPVIPnt> pviList, double cumulative)
        {
            if (pviList == null || pviList.Count == 0) return Distance.DataEmpty;
            int count = pviList.Count;
            double first = (double)pviList[0].CumulativeDist, last = (double)pviList[count - 1].CumulativeDist;
            if (cumulative < first - Tolerance || cumulative > last + Tolerance) return Distance.DataEmpty;
            if (count == 1) return pviList[0].Elevation;

            for (int i = 1; i < count - 1; i++)
            {
                double c = (double)pviList[i].CumulativeDist, vcl = (double)pviList[i].VCL;
                if (!(vcl > 0) || Math.Abs(cumulative - c) > vcl / 2) continue;
                double g1 = Grade(pviList, i - 1), g2 = Grade(pviList, i);
                double t = cumulative - (c - vcl / 2);
                return (double)pviList[i].Elevation - g1 * vcl / 2 + g1 * t + (g2 - g1) / (2 * vcl) * t * t;
            }
            for (int i = 0; i < count - 1; i++)
            {
                if (cumulative <= (double)pviList[i + 1].CumulativeDist + Tolerance)
                {
                    return (double)pviList[i].Elevation + Grade(pviList, i) * (cumulative - (double)pviList[i].CumulativeDist);
                }
            }
            return pviList[count - 1].Elevation;
        }

        /// <summary>The grade from PVI point i to the next.</summary>
        private static double Grade(List<DbPVIPnt> pviList, int i)
        {
            double length = (double)pviList[i + 1].CumulativeDist - (double)pviList[i].CumulativeDist;
            return (length > 0) ? ((double)pviList[i + 1].Elevation - (double)pviList[i].Elevation) / length : 0;
        }

        /// <summary>One element: a straight line (Radius 0) or a circular arc (Radius positive turning right).</summary>
        private sealed class Element
        {
            public Element(double n, double e, double azimuth, double length, double radius, double cumulative)
            {
                N = n;
                E = e;
                Azimuth = azimuth;
                Length = length;
                Radius = radius;
                Cumulative = cumulative;
            }

            public double N { get; private set; }

            public double E { get; private set; }

            public double Azimuth { get; private set; }

            public double Length { get; private set; }

            public double Radius { get; private set; }

            public double Cumulative { get; private set; }

            /// <summary>The point at distance s along the element, offset to the right, and the tangent's azimuth there.</summary>
            public void PointAt(double s, double offset, out double n, out double e, out double azimuth)
            {
                double cn, ce;
                if (Radius == 0)
                {
                    azimuth = Azimuth;
                    cn = N + s * Math.Cos(Azimuth);
                    ce = E + s * Math.Sin(Azimuth);
                }
                else
                {
                    // The centre lies Radius to the right of the start; the point is -Radius to the right of it.
                    azimuth = Azimuth + s / Radius;
                    double centreN = N - Radius * Math.Sin(Azimuth), centreE = E + Radius * Math.Cos(Azimuth);
                    cn = centreN + Radius * Math.Sin(azimuth);
                    ce = centreE - Radius * Math.Cos(azimuth);
                }
                n = cn - offset * Math.Sin(azimuth);
                e = ce + offset * Math.Cos(azimuth);
                azimuth = Angle.Normalization(azimuth);
            }

            /// <summary>The point on the tangent at distance s along the element, at distance along from there, offset to the right.</summary>
            public void Tangent(double s, double along, double offset, out double n, out double e, out double azimuth)
            {
                double tn, te;
                PointAt(s, 0, out tn, out te, out azimuth);
                n = tn + along * Math.Cos(azimuth) - offset * Math.Sin(azimuth);
                e = te + along * Math.Sin(azimuth) + offset * Math.Cos(azimuth);
            }

            /// <summary>The distance along the element (or its circle or line, before 0 or past Length) of the foot of a point.</summary>
            public double Foot(double n, double e)
            {
                if (Radius == 0)
                {
                    return (n - N) * Math.Cos(Azimuth) + (e - E) * Math.Sin(Azimuth);
                }
                double centreN = N - Radius * Math.Sin(Azimuth), centreE = E + Radius * Math.Cos(Azimuth);
                double vn = n - centreN, ve = e - centreE;
                if (vn * vn + ve * ve < Tolerance * Tolerance) return 0;
                // The point on the circle lies along (sin az, -cos az) * Radius from the centre: solve az.
                double azimuth = (Radius > 0) ? Math.Atan2(vn, -ve) : Math.Atan2(-vn, ve);
                double sweep = Angle.Normalization((Radius > 0) ? azimuth - Azimuth : Azimuth - azimuth);
                double s = sweep * Math.Abs(Radius);
                double before = s - 2 * Math.PI * Math.Abs(Radius);
                // Of the two ways round the circle, the one inside the arc or nearer to it.
                if (s <= Length + Tolerance) return s;
                return (s - Length < -before) ? s : before;
            }
        }
    }
}
