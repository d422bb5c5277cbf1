using System;
using System.Collections.Generic;

namespace ObveDex.Mobile.BgiManager.DXF
{
	#region DxfErrorUtility

	/// <summary>
	/// Utility class for DXF processing.
	/// </summary>
	static class DxfErrorUtility
	{
		/// <summary>
		/// LineNumber is unknown.
		/// </summary>
		public const int LINE_NUMBER_UNKNOWN = -1;

		/// <summary>
		/// Gets the error message.
		/// </summary>
		/// <param name="errorCode">Error Code.</param>
		/// <returns>Message string.</returns>
		public static string GetMessage(DxfErrorCode errorCode)
		{
			// Codes missing from the table give an empty message instead of throwing
			// KeyNotFoundException.
			if (!errorMessageTbl_.ContainsKey(errorCode))
			{
				return "";
			}

			return errorMessageTbl_[errorCode];
		}

		/// <summary>
		/// Creates DxfException instance.
		/// </summary>
		/// <param name="errorCode">Error Code.</param>
		/// <returns>An instance of DxfException.</returns>
		public static DxfException CreateDxfException(DxfErrorCode errorCode)
		{
			// This overload leaves the line number as LINE_NUMBER_UNKNOWN.
			return new DxfException(GetMessage(errorCode), errorCode);
		}

		/// <summary>
		/// Creates DxfException instance.
		/// </summary>
		/// <param name="errorCode">Error Code.</param>
		/// <param name="lineNumber">Line number where the error was found.</param>
		/// <returns>An instance of DxfException.</returns>
		public static DxfException CreateDxfException(DxfErrorCode errorCode, int lineNumber)
		{
			return new DxfException(GetMessage(errorCode), errorCode, lineNumber);
		}




		/// <summary>
		/// Error code-Message dictionary.
		/// </summary>
		private static readonly Dictionary<DxfErrorCode, string> errorMessageTbl_ = 
			new Dictionary<DxfErrorCode, string>()
		{
			{DxfErrorCode.Success, ""},

			{DxfErrorCode.InvalidGroupCode, "Invalid group code."},
			{DxfErrorCode.MissingPairValue, "There is no value associated with the group code."},
			{DxfErrorCode.InvalidPairValue, "Invalid value."},
			{DxfErrorCode.MissingEOF, "Missing 'EOF'."+
					"At the end of the file, Group code '0' and 'EOF' is required."},
			{DxfErrorCode.UnexpectedKeyword, "Unexpected keyword."},
			{DxfErrorCode.InvalidCoordinateOrder, "Invalid coordinate system. "+
					"Coordinate values must have X and Y value in the order of 'XYZ' or 'YXZ'."},

			{DxfErrorCode.ExpectedSECTION, "Unexpected keyword."+
					"Group code '0' and 'SECTION' is expected here."},
			{DxfErrorCode.MissingSectionName, "Unexpected group code."+
					"Group code '2' and section name is expected  here."},
			{DxfErrorCode.MissingENDSEC, "Unexpected keyword."+
					"Group code '0' and 'ENDSEC' is expected  here."},

			{DxfErrorCode.ExpectedTABLE, "Unexpected keyword."+
					"Group code '0' and 'TABLE' is expected here."},
			{DxfErrorCode.MissingTableType, "Table name is missing in this table."},
			{DxfErrorCode.MissingENDTAB, "Unexpected keyword."+
					"Group code '0' and 'ENDTAB' is expected here."},
			{DxfErrorCode.ExpectedLAYER, "Unexpected keyword."+
					"Group code '0' and 'LAYER' is expected here."},
			{DxfErrorCode.MissingParamsInLayer, "Indispensable parameter is missing in this layer."},

			{DxfErrorCode.ExpectedBLOCK, "Unexpected keyword."+
					"Group code '0' and 'BLOCK' is expected here."},
			{DxfErrorCode.MissingENDBLK, "Unexpected keyword."+
					"Group code '0' and 'ENDBLK' is expected  here."},
			{DxfErrorCode.MissingParamsInBlock, "Indispensable parameter is missing in this block."},

			{DxfErrorCode.ExpectedEntityType, "Unexpected keyword."+
					"Group code '0' and Entity type is expected here."},
			{DxfErrorCode.MissingSEQEND, "Unexpected keyword."+
					"Group code '0' and 'SEQEND' is expected  here."},
			{DxfErrorCode.MissingParamsInEntity, "Indispensable parameter is missing in this entity."},

			{DxfErrorCode.InvalidSplineParams, "Parameters of the spline curve is incorrect."}
		};
	}

	#endregion

	#region DxfException

	/// <summary>
	/// Dxf convert exception class.
	/// </summary>
	public class DxfException : Exception
	{
		#region constructor

		/// <summary>
		/// COnstructor.
		/// </summary>
		/// <param name="message">Message string.</param>
		/// <param name="errorCode">Error Code.</param>
		public DxfException(string message, DxfErrorCode errorCode)
			: base(message)
		{
			ErrorCode = errorCode;
			// -1 marks that no source line is known, so callers should check it before showing a
			// line number.
			LineNumber = DxfErrorUtility.LINE_NUMBER_UNKNOWN;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="message">Message string.</param>
		/// <param name="errorCode">Error Code.</param>
		/// <param name="lineNumber">Line number where the error was found.</param>
		public DxfException(string message, DxfErrorCode errorCode, int lineNumber)
			: base(message)
		{
			ErrorCode = errorCode;
			LineNumber = lineNumber;
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets error code.
		/// </summary>
		public DxfErrorCode ErrorCode { get; private set; }

		/// <summary>
		/// Gets Line number where the error was found.
		/// </summary>
		public int LineNumber { get; private set; }

		#endregion
	}

	#endregion
}
