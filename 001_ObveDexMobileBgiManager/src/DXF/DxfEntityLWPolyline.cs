/*
 * Reads the body of a lightweight polyline entity from a DXF reader into a vertex list. X and Y
 * codes must come as adjacent pairs, and each completed pair becomes one vertex. Code 42 sets the
 * bulge of the vertex just completed, and code 38 supplies one elevation that is written into
 * every vertex's Z after reading ends. Code 70 sets the flags, and any other code goes to the
 * shared common-parameter handling.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObveDex.Mobile.BgiManager.DXF
{
	/// <summary>
	/// 2Dポリラインエンティティクラス
	/// </summary>
	internal class DxfEntityLWPolyline : DxfEntityPolyline
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public DxfEntityLWPolyline()
			: base()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="rhs">右辺値</param>
		public DxfEntityLWPolyline(DxfEntityLWPolyline rhs)
			: base(rhs)
		{
		}


		/// <summary>
		/// エンティティタイプを設定、取得
		/// </summary>
		public override DxfEntityType SourceType
		{
			get { return DxfEntityType.LWPOLYLINE; }
		}


		/// <summary>
		/// エンティティ情報書き込みの継承
		/// </summary>
		/// <param name="dr">DXFリーダー</param>
		/// <param name="info">DxfInfo</param>
		protected override void ReadBodyImpl(DxfReader dr, DxfInfo info)
		{
			Vertices.Clear();

			List<DxfVertex> developData = new List<DxfVertex>();
			Value3D valueTemp = Value3D.Empty;	// 格納用、毎回Emptyで初期化して使う
			// These values are reset first, so a body without code 70 reads as an open polyline
			// and a body without code 38 leaves every Z at Value3D.EmptyValue.
			Flags = DxfPolylineFlags.None;
			bool clearTempFlag = false, checkTempXFlag = false, checkTempYFlag = false;

			// ループでこのエンティティの終了まで読み込み
			polylineHeight_ = Value3D.EmptyValue;
			DxfPair pair;
			while ((pair = ReadPairInEntity(dr)) != null)
			{
				// clearTempFlag means half of a pair is pending, and the next pair must be the
				// other half. For example, after an X the next pair passes only if it is a Y,
				// while a second X or any other code throws InvalidCoordinateOrder.
				if (clearTempFlag)
				{
					// EmptyでなければX,Yのセットが出来ていない。セット順が逆などのエラー
					if ((pair.Code != (int)DxfSectionEntities.Code.X || checkTempXFlag) &&
						(pair.Code != (int)DxfSectionEntities.Code.Y || checkTempYFlag))
						throw DxfErrorUtility.CreateDxfException(DxfErrorCode.InvalidCoordinateOrder, dr.LineNumber);

					// 一時保存していた値から構造体を生成して格納
					if (pair.Code == (int)DxfSectionEntities.Code.X)
						valueTemp.X = DxfConvertUtility.GetDouble(pair.Data, dr.LineNumber);
					else
						valueTemp.Y = DxfConvertUtility.GetDouble(pair.Data, dr.LineNumber);
					// A vertex is created only once both halves are set, whether they came as X
					// then Y or as Y then X.
					DxfVertex vertexTemp = new DxfVertex(valueTemp);
					developData.Add(vertexTemp);

					// 一時保存用変数の初期化
					checkTempYFlag = checkTempXFlag = clearTempFlag = false;
				}
				else
				{
					switch (pair.Code)
					{
						// 10 コードの場合X座標記録
						case (int)DxfSectionEntities.Code.X:
							valueTemp.X = DxfConvertUtility.GetDouble(pair.Data, dr.LineNumber);
							clearTempFlag = true;
							checkTempXFlag = true;	// cleatTempLFlagがtrueになったらX,Yのセットが揃わない限りエラー
							break;
						case (int)DxfSectionEntities.Code.Y:
							valueTemp.Y = DxfConvertUtility.GetDouble(pair.Data, dr.LineNumber);
							clearTempFlag = true;
							checkTempYFlag = true;
							break;

						// 38 高度
						case (int)DxfSectionEntities.Code.Height:
							polylineHeight_ = DxfConvertUtility.GetDouble(pair.Data, dr.LineNumber);
							break;

						// 42 角度 直近読み込み済みの頂点データに設定する
						case (int)DxfSectionEntities.Code.Bulge:
							// A bulge that arrives before any vertex has been completed is
							// ignored.
							if (developData.Count > 0)
								developData.Last().Bulge = DxfConvertUtility.GetDouble(pair.Data, dr.LineNumber);
							break;

						// 70 フラグ
						case (int)DxfSectionEntities.Code.PolylineFlag:
							Flags = (DxfPolylineFlags)DxfConvertUtility.GetInteger(pair.Data, dr.LineNumber);
							break;

						// 共通項目
						default:
							GetCommonParams(pair, info, dr.LineNumber);
							break;
					}
				}
			}

			// 座標にH情報を挿入
			foreach(DxfVertex xyzTemp in developData)
			{
				// Elevation is applied only after the loop, so code 38 takes effect whether it
				// comes before or after the coordinates; P is read, changed and then assigned back
				// as a whole.
				Value3D temp = xyzTemp.P;
				temp.Z = polylineHeight_;
				xyzTemp.P = temp;
			}

			// 閉じたポリラインでなければBulegを0に上書きする
			if ((Flags & DxfPolylineFlags.Closed) != DxfPolylineFlags.Closed)
				developData.Last().Bulge = 0.0;

			Vertices = developData;
		}
	}
}
