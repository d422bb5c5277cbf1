namespace ObveDex.Mobile.BgiManager.DXF
{
	/// <summary>
	/// A horizontal literal type.
	/// </summary>
	enum DxfTextHAlign
	{
		/// <summary>left.</summary>
		Left		= 0,
		/// <summary>middle.</summary>
		Center	= 1,
		/// <summary>right.</summary>
		Right	= 2
	}

	/// <summary>
	/// A vertical literal type.
	/// </summary>
	enum DxfTextVAlign
	{
		/// <summary>baseline.</summary>
		Baseline	= 0,
		/// <summary>bottom.</summary>
		Bottom	= 1,
		/// <summary>middle.</summary>
		Middle	= 2,
		/// <summary>top.</summary>
		Top		= 3,
	}
}
