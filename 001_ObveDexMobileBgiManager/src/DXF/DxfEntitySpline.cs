/*
 * Reads a DXF SPLINE entity and turns it into sampled vertices, reusing the polyline's Vertices
 * and Flags. ReadBodyImpl gathers control points, knots, weights, flags and degree from the
 * entity's pairs. ValidateSplineParameters then checks counts and knot order and fills unit
 * weights for non-rational splines, and AdjustmentZ fills missing Z values and marks the spline
 * 3D. Interpolate evaluates the rational B-spline through InterpolateNurbs and BSplineBasis and
 * appends each sample as a vertex. Type is inherited and stays POLYLINE, while SourceType reports
 * SPLINE.
 */
using System;
using System.Collections.Generic;

namespace ObveDex.Mobile.BgiManager.DXF
{
    internal class DxfEntitySpline : DxfEntityPolyline
    {
        /// <summary>
        /// Cosine of 3 degrees, about 0.99863; InterpolateNurbs drops a sample when the curve turns
        /// by less than this angle there.
        /// </summary>
        readonly double AngleReso = Math.Cos( 3.0 * Math.PI / 180.0);
        const double LimitAngle = 3.0;

        /// <summary>
        /// Control point with its weight; coordinates are kept as given, not multiplied by W, and
        /// InterpolateNurbs applies W when summing.
        /// </summary>
        private struct NurbsCP
        {
            public double X { get; set; }
            public double Y { get; set; }
            public double Z { get; set; }
            public double W { get; set; }

            public NurbsCP( double x, double y, double z, double w) : this()
            {
                X = x;
                Y = y;
                Z = z;
                W = w;
            }
        }

        /// <summary>
        /// Spline flags from code 70; of these, only Rational changes how the entity is read.
        /// </summary>
        [Flags]
        private enum DxfSplineFlags
        {
            None     = 0,
            Closed   = 1,
            Periodic = 2,
            Rational = 4,
            Planar   = 8,
            Linear   = 16,
        }


        public DxfEntitySpline()
        {
        }


        /// <summary>
        /// The spline adds no fields, so copying it is the polyline copy, sampled vertices
        /// included.
        /// </summary>
        public DxfEntitySpline( DxfEntitySpline rhs)
            : base( rhs)
        {
        }

        public override DxfEntityType SourceType { get { return DxfEntityType.SPLINE; } }

        protected override void ReadBodyImpl( DxfReader dr, DxfInfo info)
        {
            // Resets the inherited state so a second read does not keep vertices, flags or
            // elevation from an earlier one.
            Flags = DxfPolylineFlags.None;
            Vertices.Clear();
            polylineHeight_ = Value3D.EmptyValue;

            List<Value3D> controlPoints = new List<Value3D>();
            List<double> knots = new List<double>();
            List<double> weights = new List<double>();

            Value3D position = Value3D.Empty;
            DxfSplineFlags splineFlags = DxfSplineFlags.None;

            bool isPositionReady = false;
            bool isXReady = false;
            bool isYReady = false;
            bool isZReady = false;
            int degree = 0;                 // わたりの次数(71) 

            DxfPair p;
            while ( ( p = ReadPairInEntity( dr)) != null)
            {
                // A point is open once any of 10, 20 or 30 has been read. A repeated code before
                // the point completes throws. The point closes when all three have been seen, or,
                // lacking Z, when the next X or an unrelated code arrives.
                if ( isPositionReady)
                {
                    if ( ( p.Code == 10) || ( p.Code == 20) || ( p.Code == 30))
                    {
                        // A 2D point (X and Y, no Z) is committed when the next X arrives, before
                        // the duplicate check. For pairs 10,20,10,20 the first point is added here
                        // and the second X starts a new point.
                        if ( p.Code == 10 && isXReady && isYReady && !isZReady)
                        {
                            controlPoints.Add( position);
                            position = Value3D.Empty;
                            isXReady = false;
                            isYReady = false;
                        }

                        // A code seen twice in one open point, such as 10,10 or 10,30,30, throws
                        // InvalidCoordinateOrder.
                        if ( ( p.Code == 10 && isXReady != false ) ||
                             ( p.Code == 20 && isYReady != false ) ||
                             ( p.Code == 30 && isZReady != false ) )
                        {
                            throw DxfErrorUtility.CreateDxfException( DxfErrorCode.InvalidCoordinateOrder, dr.LineNumber);
                        }

                        switch ( p.Code)
                        {
                            case 10: position.X = DxfConvertUtility.GetDouble( p.Data, dr.LineNumber); isXReady = true; break;
                            case 20: position.Y = DxfConvertUtility.GetDouble( p.Data, dr.LineNumber); isYReady = true; break;
                            case 30: position.Z = DxfConvertUtility.GetDouble( p.Data, dr.LineNumber); isZReady = true; break;
                        }

                        // The point is added at once only when X, Y and Z are all present;
                        // otherwise the next pair decides.
                        if ( !isXReady || !isYReady || !isZReady)
                        {
                            continue;
                        }

                        controlPoints.Add( position);
                        position = Value3D.Empty;
                        isPositionReady = false;
                        isXReady = false;
                        isYReady = false;
                        isZReady = false;
                        continue;
                    }
                    else
                    {
                        // A non-coordinate code closes an open point that has X and Y, and that
                        // pair then still falls through to the switch below. An open point missing
                        // X or Y, such as 10 followed by 40, throws.
                        if ( isXReady && isYReady != false)
                        {
                            controlPoints.Add( position);
                            position = Value3D.Empty;
                            isPositionReady = false;
                            isXReady = false;
                            isYReady = false;
                            isZReady = false;
                        }
                        else
                        {
                            throw DxfErrorUtility.CreateDxfException( DxfErrorCode.InvalidCoordinateOrder, dr.LineNumber);
                        }
                    }
                }

                switch ( p.Code)
                {
                    case 10:
                        position.X = DxfConvertUtility.GetDouble( p.Data, dr.LineNumber);
                        isPositionReady = true;
                        isXReady = true;
                        break;

                    case 20:
                        position.Y = DxfConvertUtility.GetDouble( p.Data, dr.LineNumber);
                        isPositionReady = true;
                        isYReady = true;
                        break;

                    case 30:
                        position.Z = DxfConvertUtility.GetDouble( p.Data, dr.LineNumber);
                        isPositionReady = true;
                        isZReady = true;
                        break;

                    case 40:
                        knots.Add( DxfConvertUtility.GetDouble( p.Data, dr.LineNumber ));
                        break;

                    case 41:
                        weights.Add( DxfConvertUtility.GetDouble( p.Data, dr.LineNumber ));
                        break;

                    case 70:
                        splineFlags = ( DxfSplineFlags)DxfConvertUtility.GetInteger( p.Data, dr.LineNumber);
                        break;

                    case 71:
                        degree = DxfConvertUtility.GetInteger( p.Data, dr.LineNumber);
                        break;

                    default:
                        GetCommonParams( p, info, dr.LineNumber);
                        break;
                }
            }

            // A point still open after the last pair is kept only if it has both X and Y.
            if ( isPositionReady && isXReady && isYReady)
            {
                controlPoints.Add( position);
            }

            // Validation may replace the contents of weights, so it must run before Interpolate,
            // which reads one weight per control point index.
            if ( !ValidateSplineParameters( degree, controlPoints, knots, weights, splineFlags))
            {
                throw DxfErrorUtility.CreateDxfException( DxfErrorCode.InvalidSplineParams, LineOfSignature);
            }

            bool isPlane3D = AdjustmentZ( controlPoints);

            Interpolate( degree, controlPoints, knots, weights, isPlane3D);
        }

        /// <summary>
        /// Checks that the degree n is not negative, that there are at least n + 1 control points
        /// and exactly points + n + 1 knots, and that the knots never decrease; a cubic with 4
        /// control points needs 8 knots. A rational spline needs one weight per point; otherwise
        /// any weights read are replaced by 1.0 for each point, so the curve becomes a plain
        /// B-spline.
        /// </summary>
        bool ValidateSplineParameters( int n,
                                       List<Value3D> points,
                                       List<double> knots,
                                       List<double> weights,
                                       DxfSplineFlags splineFlags)
        {
            if ( ( n < 0) ||
                 ( points.Count < n + 1) ||
                 ( knots.Count != points.Count + n + 1))
            {
                return false;
            }

            for ( int i = 0; i < knots.Count - 1; i++)
            {
                if ( knots[i + 1] < knots[i])
                {
                    return false;
                }
            }


            if ( ( splineFlags & DxfSplineFlags.Rational) == DxfSplineFlags.Rational)
            {
                if ( weights.Count != points.Count)
                {
                    return false;
                }
            }
            else
            {
                weights.Clear();
                for ( int i = 0; i < points.Count; i++)
                {
                    weights.Add( 1.0);
                }
            }

            return true;
        }

        /// <summary>
        /// Points before the first one with a Z take that Z, and later points without one take the
        /// nearest earlier Z. When any Z exists it sets Polyline3D on Flags and returns true;
        /// otherwise it returns false and leaves the points as they are.
        /// </summary>
        bool AdjustmentZ( List<Value3D> points)
        {
            int index = points.FindIndex( ( cp) => { return cp.HasZ; }); // Z値が設定されいるか？ 
            if ( index >= 0)
            {
                double lastZ = points[index].Z; // 最後に更新されたZ値
                for ( int i = 0; i < points.Count; i++)
                {
                    if ( points[i].HasZ)
                    {
                        lastZ = points[i].Z; // ここで更新
                    }
                    else
                    {
                        points[i] = new Value3D( points[i].X, points[i].Y, lastZ);
                    }
                }

                Flags |= DxfPolylineFlags.Polyline3D;
                return true;
            }
            return false;
        }

        /// <summary>
        /// A 2D spline is evaluated with Z = 0 and each result's Z is then set to
        /// Value3D.EmptyValue, so its vertices carry no Z; a 3D spline keeps the evaluated Z.
        /// </summary>
        void Interpolate( int n,
                          List<Value3D> points,
                          List<double> knots,
                          List<double> weights,
                          bool is3D)
        {
            List<NurbsCP> cps = new List<NurbsCP>();
            List<Value3D> splinePoints;

            if ( !is3D)
            {
                for ( int i = 0; i < points.Count; i++)
                {
                    cps.Add( new NurbsCP( points[i].X, points[i].Y, 0.0, weights[i]));
                }

                splinePoints = InterpolateNurbs( n, cps, knots);

                for ( int i = 0; i < splinePoints.Count; i++)
                {
                    splinePoints[i] = new Value3D( splinePoints[i].X, splinePoints[i].Y, Value3D.EmptyValue);
                }
            }
            else
            {
                for ( int i = 0; i < points.Count; i++)
                {
                    cps.Add( new NurbsCP( points[i].X, points[i].Y, points[i].Z, weights[i]));
                }

                splinePoints = InterpolateNurbs( n, cps, knots);
            }

            foreach ( Value3D p in splinePoints)
            {
                Vertices.Add( new DxfVertex( p));
            }
        }

        /// <summary>
        /// Samples each knot span from knots[n] up to knots.Count - n - 2, which is cps.Count - 1
        /// when validation held. Degree 1 takes one sample per span, at its start; higher degrees
        /// take n * 64, so a cubic gets 192 per span. On the last span an extra step at
        /// divisionIndex == divisionCount adds the end point. For degree 1, 3 points and knots
        /// [0,0,1,2,2], the samples are t = 0, 1 and 2.
        /// </summary>
        private List<Value3D> InterpolateNurbs( int n, List<NurbsCP> cps, List<double> knots)
        {
            int divisionCount = ( n == 1) ? 1 : ( n * 64);
            List<Value3D> nurbsSplines = new List<Value3D>();

            for ( int knotIndex = n; knotIndex < knots.Count - n - 1; knotIndex++)
            {
                double knotSpan = knots[knotIndex + 1] - knots[knotIndex];
                for ( int divisionIndex = 0;
                      ( divisionIndex < divisionCount) ||
                      ( ( knotIndex == ( cps.Count - 1)) && ( divisionIndex == divisionCount));
                      divisionIndex++)
                {
                    // On a zero-length span, such as at a repeated knot, only the span start is
                    // evaluated, since every other division would give the same t.
                    if ( ( divisionIndex > 0) && ( knotSpan <= 0))
                    {
                        continue;
                    }

                    double t = ( ( knotSpan / divisionCount) * divisionIndex) + knots[knotIndex];

                    double x = 0, y = 0, z = 0, bs = 0;
                    // Only control points knotIndex - n through knotIndex can have a non-zero
                    // basis on this span. The loop sums weight * basis * coordinate and weight *
                    // basis, and the point is the first divided by the second; when that sum is 0
                    // no point is made.
                    for ( int cpIndex = ( knotIndex - n); cpIndex <= knotIndex; cpIndex++)
                    {
                        NurbsCP tmpCP = cps[cpIndex];

                        double bTmp = tmpCP.W * BSplineBasis( cpIndex, n, t, knots);
                        if ( bTmp != 0d)
                        {
                            x += bTmp * cps[cpIndex].X;
                            y += bTmp * cps[cpIndex].Y;
                            z += bTmp * cps[cpIndex].Z;
                            bs += bTmp;
                        }

                    }

                    if ( bs != 0)
                    {
                        var ret = new Value3D( x / bs, y / bs, z / bs);

                        //曲線の不正な屈曲部を排除する処理
                        if ( nurbsSplines.Count < 2)
                        {
                            nurbsSplines.Add( ret);
                        }
                        else
                        {
                            // Compares the new segment (last point to ret) with the previous one
                            // (second-last to last) by the cosine of their angle. If the turn is
                            // under 3 degrees the last point is removed, so straight runs shrink
                            // to their ends: for (0,0), (1,0) and ret (2,0.01), the cosine is
                            // about 0.99995 and (1,0) goes. A zero-length segment makes the cosine
                            // NaN, so the test fails and the point stays.
                            double v0 = ret.X - nurbsSplines[nurbsSplines.Count - 1].X;
                            double w0 = ret.Y - nurbsSplines[nurbsSplines.Count - 1].Y;
                            double x0 = ret.Z - nurbsSplines[nurbsSplines.Count - 1].Z;

                            double v1 = nurbsSplines[nurbsSplines.Count - 1].X - nurbsSplines[nurbsSplines.Count - 2].X;
                            double w1 = nurbsSplines[nurbsSplines.Count - 1].Y - nurbsSplines[nurbsSplines.Count - 2].Y;
                            double x1 = nurbsSplines[nurbsSplines.Count - 1].Z - nurbsSplines[nurbsSplines.Count - 2].Z;

                            double length = ( v0 * v1 + w0 * w1 + x0 * x1)
                                            / ( ( Math.Sqrt( v0 * v0 + w0 * w0 + x0 * x0))
                                                * Math.Sqrt( v1 * v1 + w1 * w1 + x1 * x1));
                            if ( length > AngleReso)
                            {
                                nurbsSplines.RemoveAt( nurbsSplines.Count - 1);
                            }
                            nurbsSplines.Add( ret);
                        }
                    }
                }
            }

            return nurbsSplines;
        }

        /// <summary>
        /// Computes the degree-n basis value of control point i at t by the Cox–de Boor recursion
        /// in one array. First it marks which of the n + 1 knot intervals from knots[i] contain t,
        /// both ends included. Each degree d then blends neighbouring entries, and a zero-width
        /// interval adds 0 instead of dividing by zero. basis[0] ends as the value for i; knots up
        /// to index i + n + 1 are read.
        /// </summary>
        private double BSplineBasis( int i, int n, double t, List<double> knots)
        {
            double[] basis = new double[n + 1];
            for ( int j = 0; j <= n; j++)
            {
                basis[j] = ( knots[i + j] <= t) && ( t <= knots[i + j + 1]) ? 1.0 : 0.0;
            }

            for ( int d = 1; d <= n; d++)
            {
                for ( int j = 0; j <= n - d; j++)
                {
                    int k = i + j;

                    double tmp = knots[k + d] - knots[k];
                    double a = ( tmp == 0.0)
                               ? 0.0
                               : ( ( t - knots[k]) * basis[j] / tmp);

                    tmp = knots[k + d + 1] - knots[k + 1];
                    double b = ( tmp == 0.0)
                               ? 0.0
                               : ( ( knots[k + d + 1] - t) * basis[j + 1] / tmp);

                    // Overwriting basis[j] is fine, because later j in this pass read only basis[j
                    // + 1] and above, which still hold the degree d - 1 values.
                    basis[j] = a + b;
                }
            }

            return basis[0];
        }
    }
}
