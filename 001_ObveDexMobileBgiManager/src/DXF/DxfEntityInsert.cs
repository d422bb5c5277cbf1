using System;
using System.Linq;

namespace ObveDex.Mobile.BgiManager.DXF
{
	/// <summary>
	/// Block DXF file data.
	/// </summary>
	class DxfEntityInsert : DxfEntityBase
	{
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		public DxfEntityInsert()
		{
			// This value is required on page 544/688.
			BlockName = "";

			// The value of the coordinates are not clearly specified on the specification.
			InsertionPoint = Value3D.Empty;

			// The value of the scale factor are not clearly specified on the specification.
			ScaleFactor = new Value3D(1, 1, 1);

			// The value of the rotation angle are not clearly specified on the specification.
			RotationAngle = 0.0;
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="rhs">DxfEntityInsert instance.</param>
		public DxfEntityInsert(DxfEntityInsert rhs)
			: base(rhs)
		{
			BlockName = rhs.BlockName;
			InsertionPoint = rhs.InsertionPoint;
			ScaleFactor = rhs.ScaleFactor;
			RotationAngle = rhs.RotationAngle;
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets Block Name of the referenced block.
		/// </summary>
		public string BlockName { get; set; }

		/// <summary>
		/// Gets block Insertion point.
		/// </summary>
		public Value3D InsertionPoint { get; set; }

		/// <summary>
		/// Gets Scale Factor.
		/// </summary>
		public Value3D ScaleFactor { get; set; }

		/// <summary>
		/// Gets Rotation Angle (in degrees).
		/// </summary>
		public double RotationAngle { get; set; }

		/// <summary>
		/// Gets entity type.
		/// </summary>
		public override DxfEntityType Type
		{
			get
			{
				return DxfEntityType.INSERT;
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
			Value3D ip = Value3D.Empty;
			// Scale defaults to 1 on each axis, so a missing 41, 42 or 43 leaves that axis
			// unscaled.
			Value3D sf = new Value3D(1, 1, 1);

			uint readFlag = 0;
			DxfPair pair;

			while ((pair = ReadPairInEntity(dr)) != null)
			{
				switch (pair.Code)
				{
					case 2: // BlockName
						// The block name is required and sets bit 0x01; with X and Y the full set
						// is 0x07.
						BlockName = DxfConvertUtility.GetStringValue(pair.Data, true, true, dr.LineNumber);
						readFlag |= 0x0001;
						break;

					case 10: // X
						ip.X = DxfConvertUtility.GetDouble(pair.Data, dr.LineNumber);
						readFlag |= 0x0002;
						break;
					case 20: // Y
						ip.Y = DxfConvertUtility.GetDouble(pair.Data, dr.LineNumber);
						readFlag |= 0x0004;
						break;
					case 30: // Z
						ip.Z = DxfConvertUtility.GetDouble(pair.Data, dr.LineNumber);
						break;

					case 41: // ScaleFactor X
						sf.X = DxfConvertUtility.GetDouble(pair.Data, dr.LineNumber);
						break;
					case 42: // ScaleFactor Y
						sf.Y = DxfConvertUtility.GetDouble(pair.Data, dr.LineNumber);
						break;
					case 43: // ScaleFactor Z
						sf.Z = DxfConvertUtility.GetDouble(pair.Data, dr.LineNumber);
						break;

					case 50: // RotationAngle
							 // The value of the rotation angle is specified from the X axis in counter clockwise.
						RotationAngle = DxfConvertUtility.GetAngle(pair.Data, dr.LineNumber);
						break;

					default:
						GetCommonParams(pair, info, dr.LineNumber);
						break;
				}
			}

			// Check if undefined coordinate was specified.
			if (readFlag != 0x07 || string.IsNullOrEmpty(LayerName))
			{
				// Invalid parameters in the entity of DXF file.
				throw DxfErrorUtility.CreateDxfException(
					DxfErrorCode.MissingParamsInEntity, this.LineOfSignature);
			}

			// Insertion point and scale are assigned only after validation, unlike the block name
			// and angle.
			InsertionPoint = ip;
			ScaleFactor = sf;
		}

		#endregion
	}
}
