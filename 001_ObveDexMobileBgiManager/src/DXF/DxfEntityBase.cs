/*
 * Base for parsed DXF entities: it holds the color, line style and layer that every entity shares,
 * plus the static helpers that drive entity parsing. A caller reads a type name with ReadSignature
 * and maps it to a subclass with CreateEntity. It then calls either ReadBody, which resets the
 * shared values and hands off to the subclass's ReadBodyImpl, or SkipEntity. Both consume pairs
 * through ReadPairInEntity, which stops at the next code 0 pair and pushes it back. After parsing,
 * OptimizeEntity repairs unknown layers and drops degenerate shapes.
 */
using System;
using System.Linq;

namespace ObveDex.Mobile.BgiManager.DXF
{
    abstract class DxfEntityBase
    {
		//----------------------------------------------------
		// コンストラクタ
		//----------------------------------------------------
		public DxfEntityBase()
		{
			this.ColorCode = DxfColorCode.BYLAYER;
			this.LineStyle	 = DxfLineStyle.BYLAYER;
			this.LayerName	 = "";
			// -1 means no signature line has been recorded yet; DxfSectionEntities sets it before
			// calling ReadBody.
			this.LineOfSignature = -1;
		}

		/// <summary>
		/// Copies only the shared values; the shown subclasses copy their own fields in their own
		/// copy constructors.
		/// </summary>
		public DxfEntityBase(DxfEntityBase rhs)
		{
			this.ColorCode		= rhs.ColorCode;
			this.LineStyle		= rhs.LineStyle;
			this.LayerName		= rhs.LayerName;
			this.LineOfSignature = rhs.LineOfSignature;
		}


		//----------------------------------------------------
		// プロパティ
		//----------------------------------------------------
		public int				LineOfSignature	{ get; set; }

		// 共通プロパティ
		public DxfColorCode			ColorCode		{ get; set; }
		public DxfLineStyle			LineStyle		{ get; set; }
		public string				LayerName		{ get; set; }
		/// <summary>
		/// Defaults to Type, and is virtual so that a subclass can report a different source type.
		/// </summary>
		public virtual DxfEntityType	SourceType	{ get { return this.Type; } }

		// 各エンティティ（派生クラス）固有のプロパティ
		abstract public DxfEntityType	Type { get; }


		//----------------------------------------------------
		// 静的メン関数（実体化で使用）
		//----------------------------------------------------
		public static DxfPair ReadSignature(DxfReader dr)
		{
			DxfPair pair = DxfSectionBase.ReadPairInSection(dr);

			if (pair != null)
			{
				// A null pair (at ENDSEC) passes through as the end of the list. Any other pair
				// must be a code 0 pair with a non-empty type name.
				if (pair.Code != 0 || string.IsNullOrEmpty(pair.Data))
					throw DxfErrorUtility.CreateDxfException(DxfErrorCode.ExpectedEntityType ,dr.LineNumber);
			}

			return pair;
		}

		//----------------------------------------------------
		// メン関数（派生クラスでオーバーライド）
		//----------------------------------------------------
		public void ReadBody(DxfReader dr, DxfInfo info)
		{
			// The shared values are reset before each read, so a reused instance does not keep
			// values from an earlier entity.
			this.ColorCode = DxfColorCode.BYLAYER;
			this.LineStyle = DxfLineStyle.BYLAYER;
			this.LayerName = "";
			this.ReadBodyImpl(dr, info);
		}

		abstract protected void ReadBodyImpl(DxfReader dr, DxfInfo info);



		//----------------------------------------------------
		// 静的メン関数（ファイルから情報を取得）
		//----------------------------------------------------
		public static void SkipEntity(DxfReader dr)
		{
			while (ReadPairInEntity(dr) != null);
		}


		/// <summary>
		/// A code 0 pair starts the next entity, so it is pushed back and null is returned. At
		/// ENDSEC, ReadPairInSection already returns null.
		/// </summary>
		public static DxfPair ReadPairInEntity(DxfReader dr)
		{
			DxfPair pair = DxfSectionBase.ReadPairInSection(dr);
			if (pair != null && pair.Code == 0)
			{
				dr.UnreadPair(pair);
				pair = null;
			}

			return pair;
		}

		public static DxfEntityBase CreateEntity(string entityTypeName, DxfInfo info)
		{
			DxfEntityBase result = null;

			// Matching is case-insensitive through ToUpper. A null result tells the caller to skip
			// the entity, which also happens for INSERT when info.ExpandBlocks is false and for
			// TEXT when info.ImportText is false.
			switch (entityTypeName.ToUpper())
			{
				case "ARC":				result = new DxfEntityArc();				break;
				case "CIRCLE":			result = new DxfEntityCircle();				break;
                case "INSERT":          result = info.ExpandBlocks ? new DxfEntityInsert() : null; break;
				case "LINE":			result = new DxfEntityLine();				break;
				case "LWPOLYLINE":		result = new DxfEntityLWPolyline();			break;
				case "POINT":			result = new DxfEntityPoint();				break;
				case "POLYLINE":		result = new DxfEntityPolyline();			break;
				case "SPLINE":			result = new DxfEntitySpline();				break;
				case "TEXT":			result = info.ImportText ? new DxfEntityText() : (DxfEntityBase)null ; break;

				default:				result = null;								break;
			}

			return result;
		}


		public static DxfEntityBase OptimizeEntity(DxfEntityBase en, DxfInfo info)
		{
			// レイヤ名が見つからないものは "0" に変更する
			if (!info.TablesSection.Layers.ContainsKey(en.LayerName))
			{
				// Only BYLAYER values are replaced, because layer "0" cannot supply the style and
				// color of the missing layer; explicit values are kept.
				en.LayerName = "0";
				if (en.LineStyle == DxfLineStyle.BYLAYER)	en.LineStyle = DxfLineStyle.SOLID;
				if (en.ColorCode == DxfColorCode.BYLAYER)	en.ColorCode = DxfColorCode.DEFAULT;
			}

			// エンティティTypeによって見栄え取得して、条件を満たさないものはリストから除く
			if (en.Type == DxfEntityType.LINE)
			{
				DxfEntityLine line = (DxfEntityLine)en;
				// Degenerate shapes return null so that callers drop them: a line whose endpoints
				// compare equal exactly, a polyline with fewer than 2 vertices, a circle or arc
				// with radius 0 or less, an arc with equal start and end angles, empty text, or an
				// INSERT that names a block absent from the BLOCKS section.
				if (line.P1 == line.P2) return null;
			}
			else if (en.Type == DxfEntityType.POLYLINE)
			{
				DxfEntityPolyline pline = (DxfEntityPolyline)en;
				if (pline.Vertices.Count < 2) return null;
			}
			else if (en.Type == DxfEntityType.CIRCLE)
			{
				DxfEntityCircle circle = (DxfEntityCircle)en;
				if (circle.Radius <= 0.0) return null;
			}
			else if (en.Type == DxfEntityType.ARC)
			{
				DxfEntityArc arc = (DxfEntityArc)en;
				if (arc.Radius <= 0.0 || arc.StartAngle == arc.EndAngle) return null;
			}
			else if (en.Type == DxfEntityType.TEXT)
			{
				DxfEntityText text = (DxfEntityText)en;
				if (string.IsNullOrEmpty(text.Text)) return null;
			}
            else if (en.Type == DxfEntityType.INSERT )
            {
                DxfEntityInsert insert = (DxfEntityInsert)en;
                if (!info.BlocksSection.Blocks.ContainsKey(insert.BlockName)) return null;
            }

            return en;
		}

		//----------------------------------------------------
		// 実体化のための非公開関数
		//----------------------------------------------------

		protected void GetCommonParams(DxfPair pair, DxfInfo info, int lineNumber)
		{
			// Handles the codes shared by all entities: 6 for line style, 8 for layer and 62 for
			// color. Any other code is ignored, and the visibility flag from the color parse is
			// not stored.
			switch (pair.Code)
			{
				case 6:
					this.LineStyle = DxfConvertUtility.GetLineStyle(pair.Data, lineNumber);
					return;
				case 8:
					this.LayerName = DxfConvertUtility.GetStringValue(pair.Data, true, true, lineNumber);
					return;
				case 62:
					bool visible;
					this.ColorCode = DxfConvertUtility.GetColorCode(pair.Data, out visible, lineNumber);
					return;
			}
		}

    }
}
