using System;
using System.Linq;

namespace ObveDex.Mobile.BgiManager.DXF
{
	/// <summary>
	/// Polyline flags.
	/// </summary>
	[Flags()]
    enum DxfPolylineFlags
    {
		/// <summary>None.</summary>
		None = 0,

		/// <summary>This is a closed polyline (or a polygon mesh closed in the M direction).</summary>
		Closed = 1,

		/// <summary>Curve-fit vertices have been added.</summary>
		HasCurveFitVertices = 2,

		/// <summary>Spline-fit vertices have been added.</summary>
		HasSplineFitVertices = 4,

		/// <summary>This is a 3D polyline.</summary>
		Polyline3D = 8,

		/// <summary>This is a 3D polygon mesh.</summary>
		PolyMesh3D = 16,
		
		/// <summary>The polygon mesh is closed in the N direction.</summary>
		PolyMesh3DClosedN = 32,
		
		/// <summary>This polyline is being created from a linetype with 
		/// width information/This indicates that the polyline entity 
		/// is of the type “polyface mesh.”Each vertex entity contains 
		/// the number of the polyface that it defines vertex geometry for.</summary>
		PolyFaceMesh = 64,
		
		/// <summary>The linetype pattern is generated continuously around 
		/// the entire polyline.</summary>
		LinePatternContinuously = 128
    }
}
