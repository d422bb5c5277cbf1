/*
 * Reads the DXF HEADER section but keeps only three variables: $ACADVER as a version string,
 * $ANGDIR as the angle direction and $AUNITS as the angle unit. FindNextVariable scans to each
 * code 9 "$NAME" pair, and each reader then takes the next pair as its value through ReadValue.
 * ReadValue pushes back a following variable so it is not lost. Values are reset to defaults
 * before each read, so a header lacking a variable keeps the default.
 */
using System;

namespace ObveDex.Mobile.BgiManager.DXF
{
    class DxfSectionHeader : DxfSectionBase
    {
		//----------------------------------------------------
		// コンストラクタ
		//----------------------------------------------------
		public DxfSectionHeader()
		{
			SetDefault();
		}


		//----------------------------------------------------
		// プロパティ
		//----------------------------------------------------
		public string			AutoCadVersion	{ get; private set; }
		public bool				AngleCCW		{ get; private set; }
		public DxfAngleUnit		AngleUnit		{ get; private set; }


		//----------------------------------------------------
		// public メン関数
		//----------------------------------------------------
		protected override void ReadAllEntries(DxfReader dr, DxfInfo info)
		{
			this.SetDefault();

			DxfPair pair;
			while ( ( pair = FindNextVariable(dr) ) != null )
			{
				// The leading '$' is stripped and the name upper-cased, so "$acadver" also
				// matches. Other variables fall through the switch, and their values are skipped
				// by the next FindNextVariable scan.
				string varName = pair.Data.Substring(1).ToUpper();
				switch (varName)
				{
					case "ACADVER":		ReadAutoCadVersion(dr);	break;
					case "ANGDIR":		ReadAngleDirection(dr);	break;
					case "AUNITS":		ReadAngleUnit(dr);		break;
				}


				info.ProgressPercentage = (int)(((double)dr.Position / (double)dr.Length)*25.0);
			}
		}


		//----------------------------------------------------
		// non.public メン関数
		//----------------------------------------------------
		private void SetDefault()
		{
			this.AutoCadVersion = "";
			this.AngleUnit = DxfAngleUnit.Deg;
			this.AngleCCW = false;
		}

		// 変数を探す
		private DxfPair FindNextVariable(DxfReader dr)
		{
			DxfPair pair;
			while ( ( pair = DxfSectionBase.ReadPairInSection(dr)) != null )
			{
				// Length > 1 excludes a bare "$".
				if (pair.Code == 9 && pair.Data.Length > 1 && pair.Data[0] == '$' )
				{
					break;
				}
			}
			return pair;
		}

		// 変数の値を読み込む
		private DxfPair ReadValue(DxfReader dr)
		{
			DxfPair pair = DxfSectionBase.ReadPairInSection(dr);
			// A code 9 pair means the variable had no value; it is pushed back so that
			// FindNextVariable finds it.
			if (pair != null && pair.Code == 9)
			{
				dr.UnreadPair(pair);
				pair = null;
			}

			return pair;
		}

		// AUTOCADVER
		private void ReadAutoCadVersion(DxfReader dr)
		{
			DxfPair pair = ReadValue(dr);
			if ( pair != null && pair.Code == 1 )
			{
				this.AutoCadVersion = pair.Data;
			}
		}

		// ANGDIR
		private void ReadAngleDirection(DxfReader dr)
		{
			DxfPair pair = ReadValue(dr);
			if ( pair != null && pair.Code == 70 )
			{
				int data = DxfConvertUtility.GetInteger(pair.Data, dr.LineNumber);
                // Value 0 maps to counter-clockwise, and any other value maps to clockwise.
                this.AngleCCW = (data == 0);
			}
		}

		// AUNITS
		private void ReadAngleUnit(DxfReader dr)
		{
			DxfPair pair = ReadValue(dr);
			if ( pair != null && pair.Code == 70 )
			{
				int data = DxfConvertUtility.GetInteger(pair.Data, dr.LineNumber);
				// Values outside 0..3 leave AngleUnit as it was, which after SetDefault is Deg.
				switch (data)
				{
					case 0:	this.AngleUnit = DxfAngleUnit.Deg;	break;
					case 1:	this.AngleUnit = DxfAngleUnit.DMS;	break;
					case 2:	this.AngleUnit = DxfAngleUnit.Gon;	break;
					case 3:	this.AngleUnit = DxfAngleUnit.Rad;	break;
				}
			}
		}
    }
}
