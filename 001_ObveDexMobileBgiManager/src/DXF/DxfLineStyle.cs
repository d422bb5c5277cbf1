namespace ObveDex.Mobile.BgiManager.DXF
{
	/// <summary>
	/// Line Style of drawing objects.
	/// </summary>
	enum DxfLineStyle
    {
		/// <summary>Linked to the group binary BlockLine in BYBLOCK.</summary>
		BYBLOCK = 0,
		/// <summary>No line style of its own: the block's (as BYBLOCK).</summary>
		NONE = BYBLOCK,
		/// <summary>The default a layer may not have (as BYBLOCK).</summary>
		DEFAULT = BYBLOCK,
		/// <summary>solid.</summary>
		SOLID = 1,
		/// <summary>border.</summary>
		BORDER = 2,
		/// <summary>center.</summary>
		CENTER = 3,
		/// <summary>dash-dot.</summary>
		DASHDOT = 4,
		/// <summary>dashed.</summary>
		DASHED = 5,
		/// <summary>divide.</summary>
		DIVIDE = 6,
		/// <summary>dot.</summary>
		DOT = 7,
		/// <summary>hidden.DXF itself is a dash.</summary>
		HIDDEN = 8,
		/// <summary>phantom.</summary>
		PHANTOM = 9,
		/// <summary>Linked to the group binary LayerLine in BYLAYER.</summary>
		BYLAYER = 256
    }
}
