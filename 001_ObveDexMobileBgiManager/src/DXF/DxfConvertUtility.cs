/*
 * Converts the string values of DXF group-code pairs into strings, integers, doubles, angles, line
 * styles and colour codes. Any bad value becomes a DXF exception that carries
 * DxfErrorCode.InvalidPairValue and the source line number. Every overload without a line number
 * passes -1 in its place.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace ObveDex.Mobile.BgiManager.DXF
{
	/// <summary>
	/// DXF解析で頻繁に使われる、文字列の型変換を行うメソッドを提供します。
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
	static class DxfConvertUtility
	{
		/// <summary>
		/// 空文字だったら例外を出しながら、文字を大文字にして返す。
		/// </summary>
		public static string GetStringValue(string src, bool disableEmpty, bool toUpper)
		{
			return GetStringValue(src, disableEmpty, toUpper, -1);
		}
		/// <summary>
		/// With disableEmpty set, both null and empty strings are rejected. Upper-casing uses the
		/// current culture.
		/// </summary>
		public static string GetStringValue(string src, bool disableEmpty, bool toUpper, int lineNumber)
		{
			if (disableEmpty && String.IsNullOrEmpty(src))
			{
				throw DxfErrorUtility.CreateDxfException(DxfErrorCode.InvalidPairValue, lineNumber);
			}
			if (toUpper) { src = src.ToUpper(); }
			return src;
		}
		public static int GetInteger(string src)
		{
			return GetInteger(src, -1);
		}
		public static int GetInteger(string src, int lineNumber)
		{
			try
			{
				// Any parse failure, including overflow or null input, is reported as
				// InvalidPairValue instead of the original exception.
				return Int32.Parse(src);
			}
			catch
			{
				throw DxfErrorUtility.CreateDxfException(DxfErrorCode.InvalidPairValue, lineNumber);
			}
		}
		public static double GetDouble(string src)
		{
			return GetDouble(src, -1);
		}
		public static double GetDouble(string src, int lineNumber)
		{
			try
			{
				// The invariant culture keeps '.' as the decimal separator whatever the device's
				// locale.
				return Double.Parse(src, CultureInfo.InvariantCulture);
			}
			catch
			{
				throw DxfErrorUtility.CreateDxfException(DxfErrorCode.InvalidPairValue, lineNumber);
			}
		}
		/// <summary>
		/// [-infinite, +infinite] の角度値を [0,360.0) に修正して、
		/// ラジアンに変換して返します。
		/// </summary>
		/// <param name="src">解析対象のポインタ [文字列」]</param>
		/// <param name="lineNumber">解析対象の行の番号。エラー通知に使われます。</param>
		/// <returns>角度値を [0,360.0) に収めたあと、ラジアンに変換したもの [ラジアン]</returns>
		public static double GetAngle(string src, int lineNumber)
		{
			// [0,360) の角度値を得る
			double d = GetDouble(src, lineNumber);
			// Magnitudes of 360 or more are reduced with %, and negatives are then shifted up by
			// 360. For example, -450 becomes -90 and then 270, about 4.712 rad; 720 becomes 0; -30
			// becomes 330.
			d = (d <= -360) ? -(-d % 360) : (d >= 360) ? (d % 360) : d;
			if (d < 0) { d += 360; }
			// 度数法 [degree] から 弧度法 [radian] に変換
			double r = (d * Math.PI) / 180.0;
			return r;
		}
		public static DxfLineStyle GetLineStyle(string name)
		{
			return GetLineStyle(name, -1);
		}
		public static DxfLineStyle GetLineStyle(string name, int lineNumber)
		{
			if (String.IsNullOrEmpty(name))
			{
				throw DxfErrorUtility.CreateDxfException(DxfErrorCode.InvalidPairValue, lineNumber);
			}

			DxfLineStyle ans;
			// Matching is by substring and the first hit wins, so the order matters. DASHDOT is
			// tested before DASHED and DOT, so a name such as DASHDOT2 maps to DASHDOT. BYBLOCK
			// and BYLAYER must match the whole name, and any other name falls back to SOLID.
			if (name.IndexOf("CONTINUOUS", StringComparison.OrdinalIgnoreCase) >= 0){ ans = DxfLineStyle.SOLID; }
			else if (name.IndexOf("BORDER", StringComparison.OrdinalIgnoreCase) >= 0){ ans = DxfLineStyle.BORDER; }
			else if (name.IndexOf("CENTER", StringComparison.OrdinalIgnoreCase) >= 0){ ans = DxfLineStyle.CENTER; }
			else if (name.IndexOf("DASHDOT", StringComparison.OrdinalIgnoreCase) >= 0){ ans = DxfLineStyle.DASHDOT; }
			else if (name.IndexOf("DASHED", StringComparison.OrdinalIgnoreCase) >= 0){ ans = DxfLineStyle.DASHED; }
			else if (name.IndexOf("DIVIDE", StringComparison.OrdinalIgnoreCase) >= 0){ ans = DxfLineStyle.DIVIDE; }
			else if (name.IndexOf("DOT", StringComparison.OrdinalIgnoreCase) >= 0){ ans = DxfLineStyle.DOT; }
			else if (name.IndexOf("HIDDEN", StringComparison.OrdinalIgnoreCase) >= 0){ ans = DxfLineStyle.HIDDEN; }
			else if (name.IndexOf("PHANTOM", StringComparison.OrdinalIgnoreCase) >= 0){ ans = DxfLineStyle.PHANTOM; }
			else if (String.Compare(name, "BYBLOCK", true) == 0){ ans = DxfLineStyle.BYBLOCK; }
			else if (String.Compare(name, "BYLAYER", true) == 0){ ans = DxfLineStyle.BYLAYER; }
			else { ans = DxfLineStyle.SOLID; }

			return ans;
		}
		public static DxfColorCode GetColorCode(string s, out bool visible)
		{
			return GetColorCode(s, out visible, -1);
		}
		public static DxfColorCode GetColorCode(string s, out bool visible, int lineNumber)
		{
			int code = GetInteger(s, lineNumber);
			// A negative colour number marks the item as hidden, and its absolute value is the
			// colour. For example, -7 gives visible false and code 7, while 300 or -257 is
			// rejected.
			visible = code >= 0;
			code = Math.Abs(code);
			if (code > 256)
			{
				throw DxfErrorUtility.CreateDxfException(DxfErrorCode.InvalidPairValue, lineNumber);
			}

			return (DxfColorCode)code;
		}
	}
}
