/*
 * Parses a DXF POLYLINE entity and the VERTEX entities after it into the Vertices list.
 * ReadBodyImpl clears the list and reads the header pairs through ReadInfo, which sets Flags and
 * the elevation in polylineHeight_. It then either collects vertices through ReadVertices and
 * ReadVertex or, for mesh polylines, skips everything up to SEQEND. ReadInfo must run first,
 * because ReadVertex uses the elevation as each vertex's starting Z and Flags to decide whether
 * bulges are kept. After the sequence ends, vertices without a Z take one from the other vertices.
 */
using System;
using System.Collections.Generic;

namespace ObveDex.Mobile.BgiManager.DXF
{
    internal class DxfEntityPolyline : DxfEntityBase
    {
        /// <summary>
        /// Elevation from header code 30, used as the starting Z of each vertex; it is
        /// Value3D.EmptyValue when the header gives none.
        /// </summary>
        protected double polylineHeight_;

        public DxfEntityPolyline()
        {
            polylineHeight_ = Value3D.EmptyValue;
            Vertices = new List<DxfVertex>();
            Flags = DxfPolylineFlags.None;
        }


        /// <summary>
        /// The copy gets its own DxfVertex objects built by their copy constructor, so changing a
        /// vertex in one entity leaves the other's vertices as they were.
        /// </summary>
        public DxfEntityPolyline( DxfEntityPolyline rhs)
            : base( rhs)
        {
            polylineHeight_ = rhs.polylineHeight_;
            Vertices = new List<DxfVertex>( rhs.Vertices.Count);
            foreach ( DxfVertex i in rhs.Vertices)
            {
                Vertices.Add( new DxfVertex( i));
            }
            Flags = rhs.Flags;
        }

        public List<DxfVertex> Vertices { get; set; }

        public DxfPolylineFlags Flags { get; set; }

        public override DxfEntityType Type { get { return DxfEntityType.POLYLINE; } }

        protected override void ReadBodyImpl( DxfReader dr, DxfInfo info)
        {
            Vertices.Clear();

            ReadInfo( dr, info);

            // Polyface and 3D mesh polylines yield no vertices; their VERTEX records are passed
            // over, so either branch leaves the reader just past SEQEND.
            if ( ( Flags & ( DxfPolylineFlags.PolyMesh3D | 
                             DxfPolylineFlags.PolyMesh3DClosedN | 
                             DxfPolylineFlags.PolyFaceMesh)) == 0)
            {
                ReadVertices( dr, info);
            }
            else
            {
                SkipUntilSEQEND( dr);
            }
        }

        /// <summary>
        /// Header codes 10 and 20 are parsed only to check the number and to set bits 0x1 and 0x2;
        /// their values are discarded. Both bits and a non-empty layer name are required, or
        /// MissingParamsInEntity is thrown.
        /// </summary>
        void ReadInfo( DxfReader dr, DxfInfo info)
        {
            uint flag = 0;
            Flags = DxfPolylineFlags.None;
            polylineHeight_ = Value3D.EmptyValue;

            DxfPair p;
            while ( ( p = ReadPairInEntity( dr)) != null)
            {
                switch ( p.Code)
                {
                    case 10:
                    case 20:
                        DxfConvertUtility.GetDouble( p.Data, dr.LineNumber);
                        flag |= ( ( p.Code == 10) ? 0x1u : 0x2u);
                        break;

                    case 30:
                        polylineHeight_ = DxfConvertUtility.GetDouble( p.Data, dr.LineNumber);
                        break;

                    case 70:
                        Flags = ( DxfPolylineFlags)DxfConvertUtility.GetInteger( p.Data, dr.LineNumber);
                        break;

                    default:
                        GetCommonParams( p, info, dr.LineNumber);
                        break;
                }
            }

            if ( ( flag != 0x3u) ||
                 string.IsNullOrEmpty( LayerName))
            {
                throw DxfErrorUtility.CreateDxfException( DxfErrorCode.MissingParamsInEntity, LineOfSignature);
            }
        }

        void ReadVertices( DxfReader dr, DxfInfo info)
        {
            // For a 3D polyline every bulge is stored as 0.0, whatever code 42 says.
            bool ignoreBulge = ( ( Flags & DxfPolylineFlags.Polyline3D) == DxfPolylineFlags.Polyline3D);
            bool isComplete = false;

            while ( !isComplete)
            {
                // Each pair here must start an entity (code 0): VERTEX reads one vertex, SEQEND
                // skips its own body and ends the loop, and any other name or end of section
                // throws.
                DxfPair p = DxfSectionBase.ReadPairInSection( dr);
                if ( p == null)
                {
                    throw DxfErrorUtility.CreateDxfException( DxfErrorCode.MissingSEQEND, dr.LineNumber);
                }

                if ( p.Code != 0)
                {
                    throw DxfErrorUtility.CreateDxfException( DxfErrorCode.UnexpectedKeyword, dr.LineNumber);
                }

                if ( string.Compare( p.Data, "VERTEX", true) == 0)
                {
                    // 頂点情報を取得。
                    ReadVertex( dr, info, ignoreBulge);
                }
                else if ( string.Compare( p.Data, "SEQEND", true) == 0)
                {
                    isComplete = true;

                    // ポリライン終了 
                    SkipEntity( dr);
                }
                else
                {
                    throw DxfErrorUtility.CreateDxfException( DxfErrorCode.MissingSEQEND, dr.LineNumber);
                }
            }

            // Vertices before the first one with a Z take that first Z, and later vertices without
            // one take the nearest earlier Z. For Z = [none, 5, none, 7, none] the result is [5,
            // 5, 5, 7, 7]. If no vertex has a Z, none is changed.
            int index = Vertices.FindIndex( ( v) => { return v.P.HasZ; }); // Z値が設定されいるか？ 
            if ( index >= 0)
            {
                double lastZ = Vertices[index].P.Z; // 最後に更新されたZ値
                for ( int i = 0; i < Vertices.Count; i++)
                {
                    if ( !Vertices[i].P.HasZ)
                    {
                        Value3D p = Vertices[i].P;
                        p.Z = lastZ;
                        Vertices[i].P = p;
                    }
                    else
                    {
                        lastZ = Vertices[i].P.Z; // ここで更新
                    }
                }
            }
        }

        /// <summary>
        /// Reads one VERTEX body; X (10) and Y (20) are required, Z starts at the header elevation
        /// and code 30 overrides it. Other codes go to GetCommonParams, the same as header pairs.
        /// </summary>
        void ReadVertex( DxfReader dr, DxfInfo info, bool ignoreBulge)
        {
            Value3D position = Value3D.Empty;
            position.Z = polylineHeight_;
            double bulge = 0.0;
            DxfVertexFlags flags = DxfVertexFlags.None;
            uint flag = 0;

            DxfPair p;
            while ( ( p = ReadPairInEntity( dr)) != null)
            {
                switch ( p.Code)
                {
                    case 10:
                        position.X = DxfConvertUtility.GetDouble( p.Data, dr.LineNumber);
                        flag |= 0x1u;
                        break;

                    case 20:
                        position.Y = DxfConvertUtility.GetDouble( p.Data, dr.LineNumber);
                        flag |= 0x2u;
                        break;

                    case 30:
                        position.Z = DxfConvertUtility.GetDouble( p.Data, dr.LineNumber);
                        break;

                    case 42:
                        bulge = DxfConvertUtility.GetDouble( p.Data, dr.LineNumber);
                        break;

                    case 70:
                        flags = ( DxfVertexFlags)DxfConvertUtility.GetInteger( p.Data, dr.LineNumber);
                        break;

                    default:
                        GetCommonParams( p, info, dr.LineNumber);
                        break;
                }
            }

            if ( flag != 0x3u)
            {
                throw DxfErrorUtility.CreateDxfException( DxfErrorCode.MissingParamsInEntity, LineOfSignature);
            }

            // Vertices flagged as mesh or polyface vertices are read but not added.
            if ( ( flags & ( DxfVertexFlags.PolyMesh3D | DxfVertexFlags.PolyFaceMesh)) == 0)
            {
                DxfVertex v = new DxfVertex( position, ignoreBulge ? 0.0 : bulge, flags);
                Vertices.Add( v);
            }
        }

        /// <summary>
        /// Consumes pairs until SEQEND: non-zero codes and VERTEX entities are passed over, the
        /// body of SEQEND is skipped, and any other entity name or end of section throws
        /// MissingSEQEND.
        /// </summary>
        static void SkipUntilSEQEND( DxfReader dr)
        {
            bool isComplete = false;

            while ( !isComplete)
            {
                DxfPair p = DxfSectionBase.ReadPairInSection( dr);
                if ( p == null)
                {
                    throw DxfErrorUtility.CreateDxfException( DxfErrorCode.MissingSEQEND, dr.LineNumber);
                }

                if ( p.Code == 0)
                {
                    if ( string.Compare( p.Data, "SEQEND", true) == 0)
                    {
                        isComplete = true;

                        SkipEntity( dr);
                    }
                    else if ( string.Compare( p.Data, "VERTEX", true) != 0)
                    {
                        throw DxfErrorUtility.CreateDxfException( DxfErrorCode.MissingSEQEND, dr.LineNumber);
                    }
                }
            }
        }
    }
}
