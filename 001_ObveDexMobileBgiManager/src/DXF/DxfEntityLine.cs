using System;

namespace ObveDex.Mobile.BgiManager.DXF
{
	/// <summary>
	/// Line DXF file data.
	/// </summary>
	class DxfEntityLine : DxfEntityBase
	{
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		public DxfEntityLine()
		{
			P1 = Value3D.Empty;
			P2 = Value3D.Empty;
		}

		/// <summary>
		/// Copy Constructor.
		/// </summary>
		/// <param name="rhs">DxfEntityLine instance.</param>
		public DxfEntityLine(DxfEntityLine rhs)
			: base(rhs)
		{
			P1 = rhs.P1;
			P2 = rhs.P2;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets start coordinate.
		/// </summary>
		public Value3D P1 { get; set; }

		/// <summary>
		/// Gets end coordinate.
		/// </summary>
		public Value3D P2 { get; set; }

		/// <summary>
		/// Gets line entity type.
		/// </summary>
		public override DxfEntityType Type
		{
			get
			{
				return DxfEntityType.LINE;
			}
		}

		#endregion

		#region ProtectedMethods

		/// <summary>
		/// Parses DXF text data.
		/// </summary>
		/// <param name="dr">DxfReader to read.</param>
		/// <param name="info">DxfInfo for easy reading.</param>
		protected override void ReadBodyImpl(DxfReader dr, DxfInfo info)
		{
			Value3D coord1 = Value3D.Empty;
			Value3D coord2 = Value3D.Empty;

			uint readFlag = 0;
			DxfPair pair;

			while ((pair = ReadPairInEntity(dr)) != null)
			{
				switch (pair.Code)
				{
					case 10: // X(start)
						// The line number passed along lets a bad value be reported against the
						// line it came from.
						coord1.X = DxfConvertUtility.GetDouble(pair.Data, dr.LineNumber);
						// Each required X or Y sets one bit; all four give 0x0F. Z sets no bit
						// because it is optional.
						readFlag |= 0x0001;
						break;
					case 20: // Y(start)
						coord1.Y = DxfConvertUtility.GetDouble(pair.Data, dr.LineNumber);
						readFlag |= 0x0002;
						break;
					case 30: // Z(start)
						coord1.Z = DxfConvertUtility.GetDouble(pair.Data, dr.LineNumber);
						break;
					case 11: // X(end)
						coord2.X = DxfConvertUtility.GetDouble(pair.Data, dr.LineNumber);
						readFlag |= 0x0004;
						break;
					case 21: // Y(end)
						coord2.Y = DxfConvertUtility.GetDouble(pair.Data, dr.LineNumber);
						readFlag |= 0x0008;
						break;
					case 31: // Z(end)
						coord2.Z = DxfConvertUtility.GetDouble(pair.Data, dr.LineNumber);
						break;
					default:
						GetCommonParams(pair, info, dr.LineNumber);
						break;
				}
			}

			// Check if undefined coordinate was specified.
			if (readFlag != 0x0F || string.IsNullOrEmpty(LayerName))
			{
				// Invalid parameters in the entity of DXF file.
				throw DxfErrorUtility.CreateDxfException(
					DxfErrorCode.MissingParamsInEntity, this.LineOfSignature);
			}

			// If either Z value is not set, match Z value with the other Z value.
			if (coord1.HasZ && !coord2.HasZ)
			{
				// If only one end has a Z, the line is kept flat at that height; if neither has
				// one, both stay without Z.
				coord2.Z = coord1.Z;
			}
			else if (!coord1.HasZ && coord2.HasZ)
			{
				coord1.Z = coord2.Z;
			}

			// The properties change only after validation passes, so a rejected entity keeps its
			// earlier points.
			P1 = coord1;
			P2 = coord2;
		}

		#endregion
	}
}
