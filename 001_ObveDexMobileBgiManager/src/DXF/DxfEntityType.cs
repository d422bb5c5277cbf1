namespace ObveDex.Mobile.BgiManager.DXF
{
	/// <summary>
	/// Represents the DXF entity type.
	/// </summary>
	enum DxfEntityType
	{
		/// <summary>arc.</summary>
		ARC = 0,

		/// <summary>circle.</summary>
		CIRCLE = 1,

		/// <summary>block.</summary>
		INSERT = 2,

		/// <summary>line.</summary>
		LINE = 3,

		/// <summary>point.</summary>
		POINT = 4,

		/// <summary>polyline.</summary>
		POLYLINE = 5,

		/// <summary>text.</summary>
		TEXT = 6,

		/// <summary>LWPolyline.</summary>
		LWPOLYLINE = 7,

		/// <summary>spline.</summary>
		SPLINE = 8,
	}
}
