/*
 * Base for DXF section parsers. ReadSectionSignature reads "0 SECTION" and then the "2 name" pair
 * and returns that pair, or returns null at "0 EOF". Load lets the subclass read its entries,
 * drains whatever it left and consumes ENDSEC; Skip does the same draining without a subclass.
 * ReadPairInSection is the shared reader: it turns ENDSEC into null, and throws if the file ends
 * or a new SECTION or EOF appears first.
 */
namespace ObveDex.Mobile.BgiManager.DXF
{
	abstract class DxfSectionBase
	{
		//----------------------------------------------------
		// セクション情報を読み込む
		//----------------------------------------------------
		public static DxfPair ReadSectionSignature(DxfReader dr)
		{
			DxfPair pair = dr.ReadPair();
			if (pair == null)
				throw DxfErrorUtility.CreateDxfException(DxfErrorCode.MissingEOF, dr.LineNumber);

			if (pair.Code == 0 && string.Compare(pair.Data , "EOF" , true) == 0)
				return null;

			if (pair.Code != 0 || string.Compare(pair.Data, "SECTION", true) != 0)
				throw DxfErrorUtility.CreateDxfException(DxfErrorCode.ExpectedSECTION, dr.LineNumber);

			pair = ReadPairInSection(dr);
			if (pair == null || pair.Code != 2)
				throw DxfErrorUtility.CreateDxfException(DxfErrorCode.MissingSectionName , dr.LineNumber);

			return pair;
		}

		public void Load(DxfReader dr, DxfInfo info)
		{
			this.ReadAllEntries(dr, info);

			while( ReadPairInSection(dr) != null )
				info.ProgressPercentage = (int)(((double)dr.Position / (double)dr.Length)*25.0);

			// ENDSEC was pushed back by ReadPairInSection; this read consumes it so that the next
			// call sees the next SECTION.
			dr.ReadPair();
		}
		abstract protected void ReadAllEntries(DxfReader dr, DxfInfo info);
		public static void Skip(DxfReader dr, DxfInfo info)
		{
            while( ReadPairInSection(dr) != null )
				info.ProgressPercentage = (int)(((double)dr.Position / (double)dr.Length)*25.0);
			
			dr.ReadPair();
		}

		static public DxfPair ReadPairInSection(DxfReader dr)
		{
			DxfPair pair = dr.ReadPair();
			if (pair == null || (pair.Code == 0 && string.Compare(pair.Data, "SECTION", true) == 0)
							 || (pair.Code == 0 && string.Compare(pair.Data, "EOF"	 , true) == 0))
				throw DxfErrorUtility.CreateDxfException(DxfErrorCode.MissingENDSEC, dr.LineNumber);

			if (pair.Code == 0 && string.Compare(pair.Data, "ENDSEC", true) == 0)
			{
				// ENDSEC is pushed back so that every nested loop reading this section also sees
				// the end; only Load or Skip finally consumes it.
				dr.UnreadPair(pair);
				pair = null;
			}
			return pair;
		}

	}
}
