/*
 * Parses a DXF POINT entity into one Value3D, requiring X (code 10), Y (code 20) and a layer, with
 * Z (code 30) optional.
 */
using System;

namespace ObveDex.Mobile.BgiManager.DXF
{
	class DxfEntityPoint : DxfEntityBase
	{
		//----------------------------------------------------
		// コンストラクタ
		//----------------------------------------------------
		public DxfEntityPoint()
		{
			this.P = Value3D.Empty;
		}
		
		public DxfEntityPoint(DxfEntityPoint rhs) : base(rhs)
		{
			this.P = rhs.P;
		}


		//----------------------------------------------------
		// プロパティ
		//----------------------------------------------------
		public Value3D			P			{ get; set; }

		public override DxfEntityType	Type	{ get { return DxfEntityType.POINT; } }

		//----------------------------------------------------
		// 実体化のための非公開関数
		//----------------------------------------------------
		protected override void ReadBodyImpl(DxfReader dr, DxfInfo info)
		{
			// Starting from Value3D.Empty leaves Z at EmptyValue when code 30 is absent, so HasZ
			// reports false.
			Value3D  p		= Value3D.Empty;
			UInt32 reqcode	= 0;

			DxfPair pair;
			while ((pair = ReadPairInEntity(dr)) != null)
			{
				switch (pair.Code)
				{
					case 10:	p.X		= DxfConvertUtility.GetDouble (pair.Data, dr.LineNumber);	reqcode |= 1 << 0;	break; 
					case 20:	p.Y		= DxfConvertUtility.GetDouble (pair.Data, dr.LineNumber);	reqcode |= 1 << 1;	break; 
					case 30:	p.Z		= DxfConvertUtility.GetDouble (pair.Data, dr.LineNumber);						break; 
					default:	GetCommonParams(pair, info, dr.LineNumber);													break;
				}
			}

			// Bits 0 and 1 mark X and Y, so 0x0003 means both were read. LayerName is empty unless
			// code 8 appeared, because ReadBody reset it.
			if (reqcode != 0x0003 || string.IsNullOrEmpty(LayerName))
				throw DxfErrorUtility.CreateDxfException(DxfErrorCode.MissingParamsInEntity, LineOfSignature);

			// P is assigned only after validation, so a throw leaves the previous point in place.
			this.P = p;
		}
	}
}
