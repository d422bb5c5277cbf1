using System;
using System.Windows.Forms;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
	/// <summary>
	/// Class of Parameter InputOutput for Sort Condition
	/// </summary>
	internal class CoordListSortPrmIO
	{
		#region Constant declaration
		/// <summary>
		/// Registry Key
		/// </summary>
		private const string RegKey = "Settings\\StakeoutCoord\\SortItem";
		/// <summary>
		/// Registry Item : Data Sort Type
		/// </summary>
		private const string RegSortTypeEnt = "SortType";
		/// <summary>
		/// Registry Item : Data Sort Order
		/// </summary>
		private const string RegSortOrderEnt = "SortOrder";
		/// <summary>
		/// Registry Item : Filtering Station Flag
		/// </summary>
		private const string RegFilterStationEnt = "FilterStation";
		/// <summary>
		/// Registry Item : Filtering UnMeasured Flag
		/// </summary>
		private const string RegFilterUnMeasuredEnt = "FilterUnMeasured";
		/// <summary>
		/// Registry Item : nearest station
		/// </summary>
		private const string RegStationEnt = "FromStation";

		#endregion

		#region Declaration of internal variable
		/// <summary>
		/// Sort Type
		/// </summary>
		private Sort_Type m_SortType;
		/// <summary>
		/// Sort Order
		/// </summary>
		private bool m_SortOrder;
		/// <summary>
		/// Filtering Station Flag
		/// </summary>
		private bool m_FilterStation;
		/// <summary>
		/// Filtering UnMeasured Flag
		/// </summary>
		private bool m_FilterUnMeasured;
		#endregion

		#region Constructor, Destructor
		/// <summary>
		/// Constructor
		/// </summary>
		public CoordListSortPrmIO()
		{
		}
		#endregion

		#region Public Method
		/// <summary>
		/// Sort Type
		/// </summary>
		public Sort_Type SortType
		{
			get { return m_SortType; }
			set { m_SortType = value; }
		}

		/// <summary>
		/// Sort Order
		/// </summary>
		public bool SortOrder
		{
			get { return m_SortOrder; }
			set { m_SortOrder = value; }
		}

		/// <summary>
		/// Filtering Station Flag
		/// </summary>
		public bool FilterStation
		{
			get { return m_FilterStation; }
			set { m_FilterStation = value; }
		}

		/// <summary>
		/// Filtering UnMeasured Flag
		/// </summary>
		public bool FilterUnMeasured
		{
			get { return m_FilterUnMeasured; }
			set { m_FilterUnMeasured = value; }
		}

		/// <summary>
		/// distance
		/// </summary>
		private Distance m_DistanceFromStation = Distance.DataEmpty;
		public Distance DistanceFromStation
		{
			get { return m_DistanceFromStation; }
			set { m_DistanceFromStation = value; }
		}

		/// <summary>
		/// Read to resistry
		/// </summary>
		public void Read()
		{
			// When a value is missing, the defaults are CoordID sorting, with every flag off (0)
			// and an empty distance.
			SortType = (Sort_Type)RegistryMgr.GetValue( RegKey, RegSortTypeEnt, (int)Sort_Type.CoordID );
			// A missing value reads as 0, which is false; any nonzero value reads as true.
			SortOrder = IntToBool( (int)RegistryMgr.GetValue( RegKey, RegSortOrderEnt, 0 ) );
			FilterStation = IntToBool( (int)RegistryMgr.GetValue( RegKey, RegFilterStationEnt, 0 ) );
			FilterUnMeasured = IntToBool( (int)RegistryMgr.GetValue( RegKey, RegFilterUnMeasuredEnt, 0 ) );

			DistanceFromStation = RegistryDistance.GetValue( RegKey, RegStationEnt, Distance.DataEmpty );
		}

		/// <summary>
		/// Convert to (Bool)Boolean from (Integer)Boolean
		/// </summary>
		private bool IntToBool( int input )
		{
			if( input != 0 )
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Write to resistry
		/// </summary>
		public void Write()
		{
			// Flags are written as 1 or 0 to match the int values that Read converts back to bool.
			RegistryMgr.SetValue( RegKey, RegSortTypeEnt, (int)SortType );
			RegistryMgr.SetValue( RegKey, RegSortOrderEnt, BoolToInt( SortOrder ) );
			RegistryMgr.SetValue( RegKey, RegFilterStationEnt, BoolToInt( FilterStation ) );
			RegistryMgr.SetValue( RegKey, RegFilterUnMeasuredEnt, BoolToInt( FilterUnMeasured ) );

			RegistryDistance.SetValue( RegKey, RegStationEnt, DistanceFromStation );
		}

		/// <summary>
		/// Convert to (Integer)Boolean from (Bool)Boolean
		/// </summary>
		/// <param name="input"></param>
		private int BoolToInt( bool input )
		{
			if( input == true )
			{
				return 1;
			}
			return 0;
		}
		#endregion

		/// <summary>
		/// The enum's int values are stored in the registry, so reordering the members changes how
		/// saved settings are read back.
		/// </summary>
		public enum Sort_Type
		{
			CoordID,
			PointName,
			NearPoint
		}
	}
}
