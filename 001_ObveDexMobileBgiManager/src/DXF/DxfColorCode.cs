namespace ObveDex.Mobile.BgiManager.DXF
{
	/// <summary>
	/// Represents the color value of the drawing objects.
	/// </summary>
	enum DxfColorCode
    {
		/// <summary>The specified object is linked to the Binary Group BlockColor in BYBLOCK.</summary>
		BYBLOCK = 0,

		/// <summary>No colour of its own: the block's (as BYBLOCK).</summary>
		NONE = BYBLOCK,
		
		/// <summary>Default color (white).</summary>
		DEFAULT = 7,

		/// <summary>The specified object is linked to the Binary Group BlockColor in BYLAYER.</summary>
		BYLAYER = 256,
    }
}
