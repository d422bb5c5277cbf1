using System;

namespace ObveDex.Mobile.BgiManager.DXF
{
	/// <summary>
	/// Circle dxf file data.
	/// </summary>
	class DxfEntityCircle : DxfEntityBase
	{
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		public DxfEntityCircle()
		{
			// The values are not specified on the specification.
			Center = Value3D.Empty;
			Radius = 0.0;
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="rhs">DxfEntityCircle instance.</param>
		public DxfEntityCircle(DxfEntityCircle rhs)
			: base(rhs)
		{
			Center = rhs.Center;
			Radius = rhs.Radius;
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets center coordinate.
		/// </summary>
		public Value3D Center { get; set; }

		/// <summary>
		/// Gets radius.
		/// </summary>
		public double Radius { get; set; }

		/// <summary>
		/// Gets entity type.
		/// </summary>
		public override DxfEntityType Type
		{
			get
			{
				return DxfEntityType.CIRCLE;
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
			Value3D center = Value3D.Empty;
			double radius = 0.0;

			uint readFlag = 0;
			DxfPair pair;

			while ((pair = ReadPairInEntity(dr)) != null)
			{
				switch (pair.Code)
				{
					case 10: // X
						center.X = DxfConvertUtility.GetDouble(pair.Data, dr.LineNumber);
						readFlag |= 0x0001;
						break;
					case 20: // Y
						center.Y = DxfConvertUtility.GetDouble(pair.Data, dr.LineNumber);
						readFlag |= 0x0002;
						break;
					case 30: // Z
						center.Z = DxfConvertUtility.GetDouble(pair.Data, dr.LineNumber);
						break;
					case 40: // Radius
						// Zero or negative radii are rejected on the line they were read from.
						radius = GetRadius(pair.Data, dr.LineNumber);
						// Centre X, Y and radius are required, giving 0x07; Z is optional.
						readFlag |= 0x0004;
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

			// Assigned only after validation so a failed read leaves the earlier values as they
			// were.
			Center = center;
			Radius = radius;
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Gets Radius.
		/// </summary>
		/// <param name="src">String to convert.</param>
		/// <param name="lineNumber">Line number to read.</param>
		/// <returns>Radius value.</returns>
		private double GetRadius(string src, int lineNumber)
		{
			double radius = DxfConvertUtility.GetDouble(src, lineNumber);
			// A radius of zero counts as invalid, as well as negative values.
			if (radius <= 0.0)
			{
				// A magnitude error was found in the value of the object.
				throw DxfErrorUtility.CreateDxfException(
					DxfErrorCode.InvalidPairValue, lineNumber);
			}

			return radius;
		}
		#endregion
	}
}
