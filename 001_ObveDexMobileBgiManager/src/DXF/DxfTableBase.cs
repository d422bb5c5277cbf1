/*
 * Reads the TABLE blocks of a DXF TABLES section. ReadTableSignature identifies the next table by
 * its code-2 name. Load then parses the entries through a subclass's ReadAllEntries, while Skip
 * discards a table instead. Both finish by consuming ENDTAB. ReadPairInTable stops at ENDTAB by
 * pushing that pair back, so loops here can end on null.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace ObveDex.Mobile.BgiManager.DXF
{
	[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
	abstract class DxfTableBase
	{
		protected abstract void ReadAllEntries(DxfReader dr, DxfInfo info);

		public static DxfPair ReadTableSignature(DxfReader dr)
		{
			DxfPair typeP = null;

			DxfPair pair = DxfSectionBase.ReadPairInSection(dr);
			if (pair == null) { return null; }
			if ((pair.Code != 0) || (String.Compare(pair.Data, "TABLE", true) != 0))
			{
				throw DxfErrorUtility.CreateDxfException(DxfErrorCode.ExpectedTABLE, dr.LineNumber);
			}

			int lineno = dr.LineNumber;

			// The last code-2 pair before the next code-0 pair names the table. That code-0 pair
			// is pushed back so the entry reader sees it.
			while ((pair = ReadPairInTable(dr)) != null)
			{
				if (pair.Code == 2)
				{
					typeP = pair;
				}
				if (pair.Code == 0) break;
			}
			dr.UnreadPair(pair);

			if ((typeP == null) || (typeP.Data.Length == 0))
			{
				throw DxfErrorUtility.CreateDxfException(DxfErrorCode.MissingTableType, lineno);
			}
			return typeP;
		}
		/// <summary>
		/// テーブルの解析と読み込みを行います。
		/// </summary>
		public void Load(DxfReader dr, DxfInfo info)
		{
			// コードペアの解析を行う
			ReadAllEntries(dr, info);

			// 残りのコードペアを読み飛ばす
			while (ReadPairInTable(dr) != null)
			{
				// Table parsing reports progress between 0 and 25 percent. For example, halfway
				// through the file Position/Length is 0.5, which gives 12.
				info.ProgressPercentage = (int)(((double)dr.Position / (double)dr.Length) * 25);
			}
			// ENDTAB の処理を行う
			SkipENDTAB(dr);
		}
		public static void Skip(DxfReader dr, DxfInfo info)
		{
			while (ReadPairInTable(dr) != null)
			{
				info.ProgressPercentage = (int)(((double)dr.Position / (double)dr.Length) * 25);
			}
			SkipENDTAB(dr);
		}

		public static DxfPair ReadPairInTable(DxfReader dr)
		{
			DxfPair pair = dr.ReadPair();
			// End of input, or a new TABLE, SECTION or EOF pair before ENDTAB, means the table was
			// never closed.
			if ((pair == null) ||
				((pair.Code == 0) && String.Compare(pair.Data, "TABLE", true) == 0) ||
				((pair.Code == 0) && String.Compare(pair.Data, "SECTION", true) == 0) ||
				((pair.Code == 0) && String.Compare(pair.Data, "EOF", true) == 0))
			{
				throw DxfErrorUtility.CreateDxfException(DxfErrorCode.MissingENDTAB, dr.LineNumber);
			}

			if ((pair.Code == 0) && String.Compare(pair.Data, "ENDTAB", true) == 0)
			{
				dr.UnreadPair(pair);
				pair = null;
			}

			return pair;
		}
		private static void SkipENDTAB(DxfReader dr)
		{
			// This first read consumes the ENDTAB pair that was pushed back. The loop then skips
			// ENDTAB's trailing pairs up to the next code-0 pair, which is pushed back.
			DxfPair pair = DxfSectionBase.ReadPairInSection(dr);
			while ((pair = DxfSectionBase.ReadPairInSection(dr)) != null)
			{
				if (pair.Code == 0) break;
			}
			dr.UnreadPair(pair);
		}
	}
}
