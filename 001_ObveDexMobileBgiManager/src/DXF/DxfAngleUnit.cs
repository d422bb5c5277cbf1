namespace ObveDex.Mobile.BgiManager.DXF
{
	/// <summary>
	/// Represents the angle unit.
	/// </summary>
	enum DxfAngleUnit
	{
		/// <summary>Degree.</summary>
		Deg,

		/// <summary>Degree Minute Second.</summary>
		DMS,

		/// <summary>Gon.</summary>
		Gon,

		/// <summary>Radian.</summary>
		Rad
	}
}
