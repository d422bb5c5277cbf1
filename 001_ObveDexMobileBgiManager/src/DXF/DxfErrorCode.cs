namespace ObveDex.Mobile.BgiManager.DXF
{
	/// <summary>
	/// DXF parsing error code.
	/// </summary>
		
	public enum DxfErrorCode
	{
		/// <summary>Success.</summary>
		Success			= 0,

		/// <summary>group code error</summary>
		InvalidGroupCode	= 1001,
		/// <summary>no value associated with the group code</summary>
		MissingPairValue	= 1002,
		/// <summary>invalid value</summary>
		InvalidPairValue	= 1003,
		/// <summary>missing 'EOF'</summary>
		MissingEOF			= 1004,
		/// <summary>unexpected keyword</summary>
		UnexpectedKeyword	= 1005,
		/// <summary>coordinate value order error</summary>
		InvalidCoordinateOrder = 1006,

		/// <summary>section error</summary>
		ExpectedSECTION		= 2001,
		/// <summary>missing section name</summary>
		MissingSectionName	= 2002,
		/// <summary>missing 'ENDSEC'</summary>
		MissingENDSEC		= 2003,

		/// <summary>table error</summary>
		ExpectedTABLE		= 3001,
		/// <summary>missing table name</summary>
		MissingTableType	= 3002,
		/// <summary>missing 'ENDTAB'</summary>
		MissingENDTAB		= 3003,
		/// <summary>layer table error</summary>
		ExpectedLAYER		= 3004,
		/// <summary>missing parameters as a layer</summary>
		MissingParamsInLayer	= 3005,

		/// <summary>block section error</summary>
		ExpectedBLOCK		= 4001,
		/// <summary>missing 'ENDBLK'</summary>
		MissingENDBLK		= 4002,
		/// <summary>missing parameters as a block</summary>
		MissingParamsInBlock = 4003,

		/// <summary>entity data error</summary>
		ExpectedEntityType	= 5001,
		/// <summary>missing SEQEND as a polyline entity</summary>
		MissingSEQEND		= 5002,
		/// <summary>missing parameters as an entity</summary>
		MissingParamsInEntity = 5003,
		/// <summary>'SPLINE' parameters error</summary>
		InvalidSplineParams	= 5004,
	}
}
