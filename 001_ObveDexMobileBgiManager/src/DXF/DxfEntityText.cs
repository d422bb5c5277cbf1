/*
 * Parses a DXF TEXT entity. It reads the string, height, insertion and alignment points, alignment
 * codes and rotation, then resolves them into one base point, a horizontal and vertical alignment
 * and a rotation angle. Finally, the raw string is rewritten by a regular expression whose matches
 * ACadTextEvaluator replaces: \U+ hex escapes, %% decimal codes and %% letters.
 */
using System;
using System.Text.RegularExpressions;

namespace ObveDex.Mobile.BgiManager.DXF
{
	class DxfEntityText : DxfEntityBase
	{
		//----------------------------------------------------
		// コンストラクタ
		//----------------------------------------------------
		public DxfEntityText()
		{
			this.BasePoint		 = Value3D.Empty;
			this.Height			 = 0.0;
			this.HAlign			 = DxfTextHAlign.Left;
			this.VAlign			 = DxfTextVAlign.Baseline;
			this.RotationAngle	 = 0.0;
			this.Text			 = "";
		}

		public DxfEntityText(DxfEntityText rhs) : base(rhs)
		{
			this.BasePoint		= rhs.BasePoint;
			this.Height			= rhs.Height;
			this.HAlign			= rhs.HAlign;
			this.VAlign			= rhs.VAlign;
			this.RotationAngle	= rhs.RotationAngle;
			this.Text			= rhs.Text;
		}


		//----------------------------------------------------
		// プロパティ
		//----------------------------------------------------
		public Value3D			BasePoint		{ get; set; }
		public double			Height			{ get; set; }
		public DxfTextHAlign	HAlign			{ get; set; }
		public DxfTextVAlign	VAlign			{ get; set; }
		public double			RotationAngle	{ get; set; }
		public string			Text			{ get; set; }

		public override DxfEntityType	Type	{ get { return DxfEntityType.TEXT; } }

		//----------------------------------------------------
		// 実体化のための非公開関数
		//----------------------------------------------------
		protected override void ReadBodyImpl(DxfReader dr, DxfInfo info)
		{
			Value3D	bp			= Value3D.Empty;
			Value3D		align		= Value3D.Empty;
			int			halign		= 0;
			int			valign		= 0;
			double		angle		= 0.0;
			string		text		= "";
			// Required bits are 1 text, 40 height, 10 X and 20 Y; all four together give 0x000f.
			UInt32		reqcode		= 0;

			DxfPair pair;
			while ((pair = ReadPairInEntity(dr)) != null)
			{
				switch (pair.Code)
				{
					case 1:		text		= pair.Data;								reqcode |= 1 << 0;	break; 
					// Height is written straight to the property, whereas the other values are
					// held in locals until after validation.
					case 40:	Height		= DxfConvertUtility.GetDouble (pair.Data, dr.LineNumber);	reqcode |= 1 << 1;	break; 
					case 10:	bp.X		= DxfConvertUtility.GetDouble (pair.Data, dr.LineNumber);	reqcode |= 1 << 2;	break; 
					case 20:	bp.Y		= DxfConvertUtility.GetDouble (pair.Data, dr.LineNumber);	reqcode |= 1 << 3;	break; 
					case 30:	bp.Z		= DxfConvertUtility.GetDouble (pair.Data, dr.LineNumber);						break; 
					case 11:	align.X		= DxfConvertUtility.GetDouble (pair.Data, dr.LineNumber);						break; 
					case 21:	align.Y		= DxfConvertUtility.GetDouble (pair.Data, dr.LineNumber);						break; 
					case 31:	align.Z		= DxfConvertUtility.GetDouble (pair.Data, dr.LineNumber);						break; 
					case 72:	halign		= DxfConvertUtility.GetInteger(pair.Data, dr.LineNumber);						break;
					case 73:	valign		= DxfConvertUtility.GetInteger(pair.Data, dr.LineNumber);						break;
					case 50:	angle		= DxfConvertUtility.GetAngle  (pair.Data, dr.LineNumber);						break;
					default:	GetCommonParams(pair, info, dr.LineNumber);													break;
				}
			}

			if (reqcode != 0x000f || string.IsNullOrEmpty(LayerName))
				throw DxfErrorUtility.CreateDxfException(DxfErrorCode.MissingParamsInEntity, LineOfSignature);

			// Out-of-range codes fall back to 0; halign 0..5 and valign 0..3 are kept.
			if (halign < 0 || halign > 5) halign = 0;
			if (valign < 0 || valign > 3) valign = 0;

			// 位置合わせする場合（HAlign:0「左」かつ VAlign:0「ベースライン」の場合は位置合わせしない）
			if (halign == 0 && valign == 0)
			{
				this.BasePoint	= bp;
				this.HAlign		= DxfTextHAlign.Left;
				this.VAlign		= DxfTextVAlign.Baseline;
			}
			else
			{
				// Each missing alignment-point component falls back to the base point's value:
				// align (7, Empty, Empty) with bp (1,2,3) becomes (7,2,3).
				Value3D al		= align;
				al.X			= al.X == Value3D.EmptyValue ? bp.X : al.X;
				al.Y			= al.Y == Value3D.EmptyValue ? bp.Y : al.Y;
				al.Z			= al.Z == Value3D.EmptyValue ? bp.Z : al.Z;


				// Code 4 is mapped to Center/Middle whatever valign holds.
				if (halign == 4)
				{
					this.HAlign	= DxfTextHAlign.Center;
					this.VAlign	= DxfTextVAlign.Middle;
				}
				else if (halign == 3 || halign == 5)	// Aligned か Ftted（rotaion で角度補正するので、水平配置と等価に）
				{
					// 整列2点の中間座標
					al.X		= (al.X + bp.X) / 2.0;
					al.Y		= (al.Y + bp.Y) / 2.0;
					al.Z		= (al.Z + bp.Z) / 2.0;


					this.HAlign	= DxfTextHAlign.Center;
					this.VAlign	= DxfTextVAlign.Baseline;
					
					// Codes 3 and 5 place the text between two points. With bp (2,2) and align
					// (6,6), the midpoint is (4,4) and the angle is Atan2(2,2) = π/4 radians. If
					// the two points coincide, the code 50 angle is kept.
					if (al.Y != bp.Y || al.X != bp.X)
					{
						angle	= Math.Atan2(al.Y - bp.Y, al.X - bp.X);
					}
				}
				else
				{
					// The remaining halign values 1 and 2, and valign values 1..3, are cast to the
					// enums directly.
					this.HAlign	= (DxfTextHAlign)halign;
					this.VAlign	= (DxfTextVAlign)valign;
				}

				this.BasePoint	= al;
			}

			this.RotationAngle	= angle;
			// For example, "%%065" becomes "A", "\U+00B0" becomes "°" and "%%d" becomes "°".
			this.Text			= Regex.Replace(text, @"\\[Uu]\+(?<unicode>[0-9A-Fa-f]{4})|%%((?<ppchar>\D)|(?<asccode>\d{1,3}))", ACadTextEvaluator);
		}


		private static string ACadTextEvaluator(Match match)
		{
			string strResult;
			try 
			{
				// Only one named group is non-empty per match, so the first non-empty group
				// decides the replacement.
				if (match.Groups["unicode"].Value != "")
					return Convert.ToChar(Convert.ToInt32(match.Groups["unicode"].Value, 16)).ToString();

				if (match.Groups["asccode"].Value != "")
				{
					char ch = Convert.ToChar(Convert.ToInt32(match.Groups["asccode"].Value, 10));
					// Codes above 255, and control characters such as %%010, become "?".
					return ch <= 255 && !Char.IsControl(ch) ? ch.ToString() : "?";
				}

				if (match.Groups["ppchar"].Value != "")
				{
					switch (match.Groups["ppchar"].Value)
					{
						case "c": return "∅";
						case "d": return "°";
						case "p": return "±";
						case "k": return "";      // 頂上罫線（無視）
						case "o": return "";      // 上罫線（無視）
						case "u": return "";      // 下罫線（無視）
						// Letters are case-sensitive: "%%C" falls through here and yields "C",
						// while "%%%" yields "%".
						default:  return match.Groups["ppchar"].Value;
					}
				}
				strResult = match.Value;
			}
			catch
			{
				// Any exception during conversion yields "?" instead of propagating.
				strResult = "?";
			}
			return strResult;
		}
	}
}
