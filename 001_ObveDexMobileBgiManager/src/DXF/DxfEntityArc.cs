/*
 * Holds one ARC entity from a DXF file and parses its body from the pair stream. ReadBodyImpl
 * collects the centre, radius and two angles in locals and sends every other group code to
 * GetCommonParams. Once the entity's pairs run out, it checks that every required value and a
 * layer name are present, and only then stores the values. Both angles are kept in radians within
 * [0, 2π).
 */
using System;

namespace ObveDex.Mobile.BgiManager.DXF
{
	class DxfEntityArc : DxfEntityBase
	{
		/// <summary>
		/// キャストを使わないコピー コンストラクタ。
		/// </summary>
		/// <param name="rhs">複製もと</param>
		public DxfEntityArc(DxfEntityArc rhs)
			: base(rhs)
		{
			this.Center = rhs.Center;
			this.Radius = rhs.Radius;
			this.StartAngle = rhs.StartAngle;
			this.EndAngle = rhs.EndAngle;
		}
		/// <summary>
		/// デフォルト コンストラクタ。
		/// </summary>
		public DxfEntityArc()
		{
			this.Center = Value3D.Empty;
			this.Radius = 0;
			this.StartAngle = 0;
			this.EndAngle = 0;
		}

		#region プロパティ
		/// <summary>
		/// 円弧の中心
		/// </summary>
		public Value3D Center { get; set; }
		/// <summary>
		/// 円弧の半径
		/// </summary>
		public double Radius { get; set; }
		/// <summary>
		/// 円弧の開始角度
		/// </summary>
		public double StartAngle { get; set; }
		/// <summary>
		/// 円弧の終了角度
		/// </summary>
		public double EndAngle { get; set; }
		public override DxfEntityType Type
		{
			get { return DxfEntityType.ARC; }
		}
		#endregion
		#region 読み込み用メソッド群
		protected override void ReadBodyImpl(DxfReader dr, DxfInfo info)
		{
			Value3D center = Value3D.Empty;
			double radius = 0;
			double startAngle = 0;
			double endAngle = 0;

			// 解析用フラグ
			uint flag = 0;

			// 読みこむコードの落穂拾い
			DxfPair pair;
			// Each required code sets one bit: 1 for X, 2 for Y, 4 for radius, 8 for start angle
			// and 16 for end angle, so 31 means all five were seen. Z has no bit and keeps its
			// value from Value3D.Empty when absent.
			while ((pair = ReadPairInEntity(dr)) != null)
			{
				switch (pair.Code)
				{
					// 円弧中心のX座標
					case 10:
						center.X = DxfConvertUtility.GetDouble(pair.Data, dr.LineNumber);
						flag |= 1;
						break;
					// 円弧中心のY座標
					case 20:
						center.Y = DxfConvertUtility.GetDouble(pair.Data, dr.LineNumber);
						flag |= 2;
						break;
					// 円弧中心のZ座標
					case 30:
						center.Z = DxfConvertUtility.GetDouble(pair.Data, dr.LineNumber);
						break;
					// 円弧の半径
					case 40:
						radius = GetRadius(pair.Data, dr.LineNumber);
						flag |= 4;
						break;
					// 開始角度
					case 50:
						startAngle = DxfConvertUtility.GetAngle(pair.Data, dr.LineNumber);
						flag |= 8;
						break;
					// 終了角度
					case 51:
						endAngle = DxfConvertUtility.GetAngle(pair.Data, dr.LineNumber);
						flag |= 16;
						break;
					// 共通パラメータ
					default:
						GetCommonParams(pair, info, dr.LineNumber);
						break;
				}
			}

			// 定義が不足している場合、エラー
			if ((flag != 31) || String.IsNullOrEmpty(this.LayerName))
			{
				throw DxfErrorUtility.CreateDxfException(DxfErrorCode.MissingParamsInEntity, this.LineOfSignature);
			}

			// Centre, radius and angles are assigned only after validation, so a rejected arc
			// leaves these properties as they were.
			this.Center = center;
			this.Radius = radius;
			this.StartAngle = startAngle;
			this.EndAngle = endAngle;
		}
		private double GetRadius(string src, int lineNumber)
		{
			double r = DxfConvertUtility.GetDouble(src, lineNumber);
			// Zero and negative radii are rejected, and the error reports the line where the value
			// appears.
			if (r <= 0)
			{
				throw DxfErrorUtility.CreateDxfException(DxfErrorCode.InvalidPairValue, lineNumber);
			}
			return r;
		}
		#endregion
	}
}
