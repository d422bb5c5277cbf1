namespace ObveDex.Mobile.BgiManager.DXF
{
	/// <summary>
	/// Represents the format of an AutoCAD file.
	/// </summary>
	enum AutoCadVersion
	{
		/// <summary>AutoCAD R11 and LT releases 1</summary>
		AC1009 = 1009,

		/// <summary>AutoCAD R13 and LT releases 95</summary>
		AC1012 = 1012,

		/// <summary>AutoCAD LT releases 97 and 98</summary>
		AC1014 = 1014,

		/// <summary>AutoCAD LT releases 2000 and 2000i</summary>
		AC1015 = 1015,

		/// <summary>AutoCAD LT releases 2002, 2003 and 2003i</summary>
		AC1018 = 1018,

		/// <summary>AutoCAD LT releases 2004, 2005 and 2006</summary>
		AC1021 = 1021,

		/// <summary>AutoCAD LT releases 2007, 2008 and 2009</summary>
		AC1024 = 1024,

		/// <summary>AutoCAD LT release 2010, 2011 and 2012</summary>
		AC1027 = 1027,
	}
}
