/*
 * Parses one BLOCK definition from a DXF BLOCKS section. CreateFromFile checks the BLOCK marker
 * and reads the header pairs. The caller must then call either ReadBody, which builds entities, or
 * SkipBody, which discards them, so that the reader ends just past the pairs that follow ENDBLK.
 * Both body methods take entity signatures from ReadEntitySignature, which turns ENDBLK into a
 * null end marker and throws if the stream ends, the section ends or a new BLOCK starts first.
 * OptimizeEntities then filters the built list through the shared entity rules in DxfEntityBase.
 */
using System;
using System.Collections.Generic;

namespace ObveDex.Mobile.BgiManager.DXF
{
    class DxfBlock
    {
		public DxfBlock(int lineOfSignature)
		{
			this.LineOfSignature	= lineOfSignature;
			this.Entities			= new List<DxfEntityBase>();
		}

		//----------------------------------------------------
		// プロパティ
		//----------------------------------------------------
		public int LineOfSignature				{ get; private set; }

		public string			BlockName		{ get; set; }
		public string			LayerName		{ get; set; }
		public UInt32			Flags			{ get; set; }
		/// <summary>
		/// Flag bits 4 and 8 (mask 12) mark an external reference: Flags 4, 8 or 12 give true,
		/// while Flags 1 or 2 give false.
		/// </summary>
		public bool				IsExternalReference { get { return (this.Flags & (4 + 8)) != 0; }}


		public Value3D			BasePoint				{ get; private set; }
		public List<DxfEntityBase> Entities				{ get; private set; }



		//----------------------------------------------------
		// 実体化
		//----------------------------------------------------
		public static DxfBlock CreateFromFile(DxfReader dr, DxfInfo info)
		{
			// Stays null when ReadPairInSection reached ENDSEC, meaning no blocks are left in the
			// section.
			DxfBlock result = null;
			DxfPair pair = DxfSectionBase.ReadPairInSection(dr);
			if (pair != null)
			{
				if (pair.Code != 0 || string.Compare(pair.Data, "BLOCK" , true) != 0)
					throw DxfErrorUtility.CreateDxfException(DxfErrorCode.ExpectedBLOCK, dr.LineNumber);
				
				// The line recorded is the reader's count just after the BLOCK pair, and a
				// missing-parameter error is reported against it.
				result = new DxfBlock(dr.LineNumber);
				result.ReadInfo(dr, info);
			}
			return result;
		}

		public void ReadBody(DxfReader dr, DxfInfo info)
		{
			Entities.Clear();
			DxfPair pair;
			while ((pair = ReadEntitySignature(dr)) != null)
			{
				// Attribute definitions are consumed without building an entity.
				if (String.Compare(pair.Data, "ATTDEF", true) == 0)
				{
					DxfEntityBase.SkipEntity(dr);
				}
				else
				{
					DxfEntityBase en = DxfEntityBase.CreateEntity(pair.Data, info);
					if (en != null)
					{
						en.ReadBody(dr, info);
						Entities.Add(en);
					}
					else
					{
						// A type for which CreateEntity returns null is still consumed, so the
						// reader stays aligned at the next code 0 pair. This covers unsupported
						// types, and INSERT or TEXT when they are turned off in info.
						DxfEntityBase.SkipEntity(dr);
					}
				}

				// Progress is scaled to the range 0..25: Position 400 of Length 1000 gives 10.
				info.ProgressPercentage = (int)(((double)dr.Position / (double)dr.Length)*25.0);

			}
		}

		public void SkipBody(DxfReader dr, DxfInfo info)
		{
			Entities.Clear();
			while ( ReadEntitySignature(dr) != null)
			{
				DxfEntityBase.SkipEntity(dr);
			}
		}

		public void OptimizeEntities(DxfInfo info)
		{
			List<DxfEntityBase> elist = new List<DxfEntityBase>();
			foreach (DxfEntityBase en in this.Entities)
			{
				DxfEntityBase newen = DxfEntityBase.OptimizeEntity(en, info);
				if (newen != null)
				{
					elist.Add(newen);
				}
			}

			// Entities for which OptimizeEntity returns null are dropped, and the survivors keep
			// their order.
			this.Entities = elist;
		}

		//----------------------------------------------------
		// non.publicメン関数
		//----------------------------------------------------
		private void ReadInfo(DxfReader dr, DxfInfo info)
		{
			Value3D bp		= Value3D.Empty;
			this.Flags		= 0x0000;
			// Each required code sets one bit: 8 layer, 2 name, 10 X, 20 Y and 70 flags, so all
			// five together give 0x1f. Z (code 30) is optional and stays EmptyValue when absent.
			UInt32 reqcode	= 0;

			for (;;)
			{
				DxfPair pair = DxfSectionBase.ReadPairInSection(dr);

				if (pair == null || pair.Code == 0)
				{
					// The code 0 pair starts the block body (the first entity or ENDBLK), so it is
					// pushed back for ReadBody or SkipBody to read.
					dr.UnreadPair(pair);
					if (pair == null)
						throw DxfErrorUtility.CreateDxfException(DxfErrorCode.MissingENDBLK, dr.LineNumber);
					break;
				}

				switch(pair.Code)
				{
					case  8:	this.LayerName		= DxfConvertUtility.GetStringValue(pair.Data, true, true, dr.LineNumber);	reqcode |= 1 << 0;	break;
					case  2:	this.BlockName		= DxfConvertUtility.GetStringValue(pair.Data, true, true, dr.LineNumber);	reqcode |= 1 << 1;	break;
					case 10:	bp.X				= DxfConvertUtility.GetDouble(pair.Data, dr.LineNumber);					reqcode |= 1 << 2;	break;
					case 20:	bp.Y				= DxfConvertUtility.GetDouble(pair.Data, dr.LineNumber);					reqcode |= 1 << 3;	break;
					case 30:	bp.Z				= DxfConvertUtility.GetDouble(pair.Data, dr.LineNumber);											break;
					case 70:	this.Flags			= (UInt32)DxfConvertUtility.GetInteger(pair.Data, dr.LineNumber);			reqcode |= 1 << 4;	break;
				}
			}

			// External references return here before the required-code check, so BasePoint is not
			// assigned for them.
			if (this.IsExternalReference)	// ext ref の場合は、BlockNameが含まれないので・・
				return;

			if (reqcode != 0x1f)
				throw DxfErrorUtility.CreateDxfException(DxfErrorCode.MissingParamsInBlock, this.LineOfSignature);

			this.BasePoint = bp;
		}

		private DxfPair ReadEntitySignature(DxfReader dr)
		{
			DxfPair pair = DxfSectionBase.ReadPairInSection(dr);

			if (pair == null)
				throw DxfErrorUtility.CreateDxfException(DxfErrorCode.MissingENDBLK, dr.LineNumber);

			if (pair.Code == 0 && string.Compare(pair.Data , "BLOCK" , true) == 0)
				throw DxfErrorUtility.CreateDxfException(DxfErrorCode.MissingENDBLK ,dr.LineNumber);

			if (pair.Code != 0 || string.IsNullOrEmpty(pair.Data))
				throw DxfErrorUtility.CreateDxfException(DxfErrorCode.ExpectedEntityType ,dr.LineNumber);


			if ( String.Compare(pair.Data , "ENDBLK" , true) == 0)
			{
				// After ENDBLK, its trailing pairs are consumed up to the next code 0 pair or the
				// end of the section. That pair is pushed back, and UnreadPair ignores a null
				// pair.
				while ((pair = DxfSectionBase.ReadPairInSection(dr))!= null)
				{
					if (pair.Code == 0)	break;
				}
				dr.UnreadPair(pair);
				pair = null;
			}

			return pair;
		}

    }
}
