using System;
using System.Linq;

namespace ObveDex.Mobile.BgiManager.DXF
{
	/// <summary>
	/// Vertex flags.
	/// </summary>
		
	[Flags()]
	enum DxfVertexFlags
    {
		/// <summary>None.</summary>
		None = 0,

		/// <summary>Extra vertex created by curve-fitting.</summary>
		CurvFitting = 1,
		
		/// <summary>Curve-fit tangent defined for this vertex.
		/// A curve-fit tangent direction of 0 may be omitted from the DXF output.
		/// But is significant if this bit is set.</summary>
		CurvFitTangent = 2,

		/// <summary>Spline vertex created by spline-fitting.</summary>
		SplineFitting = 8,
		
		/// <summary>Spline frame control point.</summary>
		SplineFrameControl = 16,
		
		/// <summary>3D polyline vertex.</summary>
		Polyline3D = 32,
		
		/// <summary>3D polygon mesh vertex.</summary>
		PolyMesh3D = 64,
		
		/// <summary>Polyface mesh vertex.
		/// must always be combined (bit 192) with either (32 bits) 
		/// or (64 bits), depending on the polyline type.</summary>
		PolyFaceMesh = 128
    }
}
