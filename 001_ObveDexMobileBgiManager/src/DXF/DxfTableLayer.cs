/*
 * Parses the LAYER table into a dictionary keyed by upper-cased layer name. Each entry must start
 * with a 0/LAYER pair. ReadLayerBody then reads pairs up to the next code-0 pair and pushes that
 * pair back, so the next signature check sees it. Progress is updated from the reader position as
 * pairs are read.
 */
using System;
using System.Collections.Generic;

namespace ObveDex.Mobile.BgiManager.DXF
{
	class DxfTableLayer : DxfTableBase
	{
		private Dictionary<string, DxfLayer> layers_ = new Dictionary<string, DxfLayer>();
		#region プロパティ
		/// <summary>
		/// 解析済みの Layer テーブル
		/// </summary>
		public Dictionary<string, DxfLayer> Layers
		{
			get { return layers_; }
		}
		#endregion
		#region 読み込み用 I/F
		protected override void ReadAllEntries(DxfReader dr, DxfInfo info)
		{
			layers_.Clear();
			while (ReadLayerSignature(dr, info) != null)
			{
				this.ReadLayerBody(dr, info);
			}
			// Layer "0" is always present after parsing. When the file does not define it, one is
			// added with the DxfLayer defaults.
			if (!layers_.ContainsKey("0"))
			{
				DxfLayer layer = new DxfLayer();
				layer.Name = "0";
				layers_.Add(layer.Name, layer);
			}
		}
		private DxfPair ReadLayerSignature(DxfReader dr, DxfInfo info)
		{
			DxfPair pair = ReadPairInTable(dr);
			if (pair != null)
			{
				if ((pair.Code != 0) || String.Compare(pair.Data, "LAYER", true) != 0)
				{
					throw DxfErrorUtility.CreateDxfException(DxfErrorCode.ExpectedLAYER, dr.LineNumber);
				}
				info.ProgressPercentage = (int)(((double)dr.Position / (double)dr.Length) * 25);
			}
			return pair;
		}
		private void ReadLayerBody(DxfReader dr, DxfInfo info)
		{
			DxfLayer layer = new DxfLayer();
			DxfPair pair;
			// Remembers the line of the LAYER signature, so a missing name is reported at that
			// line.
			int lineno = dr.LineNumber;
			while ((pair = ReadPairInTable(dr)) != null)
			{
				if (pair.Code == 0) break;
				switch (pair.Code)
				{
					case 2:
						// 名前
						layer.Name = DxfConvertUtility.GetStringValue(pair.Data, true, true, dr.LineNumber);
						break;
					case 6:
						// ラインスタイル
						layer.LineStyle = DxfConvertUtility.GetLineStyle(pair.Data, dr.LineNumber);
						// A layer cannot take its line style or color from a block or from the layer
						// itself, so BYBLOCK (DEFAULT) and BYLAYER are rejected.
						if (layer.LineStyle == DxfLineStyle.DEFAULT || layer.LineStyle == DxfLineStyle.BYLAYER)
						{
							throw DxfErrorUtility.CreateDxfException(DxfErrorCode.InvalidPairValue, dr.LineNumber);
						}
						break;
					case 62:
						// 色
						bool visible;
						// A negative colour hides the layer. BYBLOCK and BYLAYER colours are
						// rejected, as the matching line styles are.
						layer.ColorCode = DxfConvertUtility.GetColorCode(pair.Data, out visible, dr.LineNumber);
						layer.Visible = visible;
						if (layer.ColorCode == DxfColorCode.BYBLOCK || layer.ColorCode == DxfColorCode.BYLAYER)
						{
							throw DxfErrorUtility.CreateDxfException(DxfErrorCode.InvalidPairValue, dr.LineNumber);
						}
						break;
					default:
						break;
				}
				info.ProgressPercentage = (int)(((double)dr.Position / (double)dr.Length) * 25);
			}
			// Pushes back the pair that ended the body, so the next ReadLayerSignature call reads
			// it.
			dr.UnreadPair(pair);
			if (String.IsNullOrEmpty(layer.Name))
			{
				throw DxfErrorUtility.CreateDxfException(DxfErrorCode.MissingParamsInLayer, lineno);
			}

			// A later entry with the same name replaces the earlier one.
			if (layers_.ContainsKey(layer.Name))
			{
				// 上書
				layers_.Remove(layer.Name);
			}
			layers_.Add(layer.Name, layer);
		}
		#endregion
	}
}
