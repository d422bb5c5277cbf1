namespace ObveDex.Mobile.BgiManager
{
	/// <summary>
	/// Represents the entity type.
	/// </summary>
	public enum SrcEntityType
	{
		/// <summary>Undefined.</summary>
		None = 0,

		/// <summary>arc.</summary>
		ARC,

		/// <summary>circle.</summary>
		CIRCLE,

		/// <summary>block.</summary>
		INSERT,

		/// <summary>line.</summary>
		LINE,

		/// <summary>point</summary>
		POINT,

		/// <summary>polyline</summary>
		POLYLINE,

		/// <summary>text</summary>
		TEXT,

		/// <summary>LWPolyline</summary>
		LWPOLYLINE,

		/// <summary>spline</summary>
		SPLINE,
	}
}
