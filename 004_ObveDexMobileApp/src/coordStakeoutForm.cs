using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.Cad;
using ObveDex.Mobile.UIParts;
using ObveDex.Mobile.App.Properties;

namespace ObveDex.Mobile.App
{
	/// <summary>
	/// CoordStakeoutForm Form
	/// </summary>
	internal sealed partial class CoordStakeoutForm : BaseStakeoutResultForm
	{
		//CAD Layer name
		private const string layerName = "CoordinateLayer";
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		#region Declaration of internal variables

		// stakeout data
		private StakeoutCoordData   m_Data;
		// select point module
		private CoordSelectModule   m_CoordSelect;
		// flag map select point
		private bool                m_SelectMap;
		// flag Block to change CheckBox
		private bool m_BlockFlag = false;
		// current stakeout coordinate
		private SurveyCoordinate m_coordinate = new SurveyCoordinate();
		// Prm IO
		private StakeoutPrmIO				m_Prm = new StakeoutPrmIO();
		// StakeOut Point Page
		private CoordStakeoutMeasureForm m_StakeoutForm;
		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		public CoordStakeoutForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="data"></param>
		public CoordStakeoutForm( StakeoutCoordData data ) : base( data, true )
		{
			// Errors while building the form are shown to the user instead of thrown, so the form
			// can still open with whatever parts were set up before the failure.
			try
			{
				// stakeout data
				m_Data = data;
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();

				//  Set Instance at Button
				SetButtonInstance();
				// Read prm
				m_Prm.Read();
				//
				InitializeSelectCoord();
				//
				SetComboBoxItems();
				//
				SetIconButton();
			}
			catch( Exception ex )
			{
				ExceptionMessage.Show( ex );
			}
		}

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region coordSelectModule`

		/// <summary>
		/// Setting coordinate list
		/// </summary>
		private void InitializeSelectCoord()
		{
			// The select module needs the form's combo box and List/Map buttons attached before it
			// is used; the OK handler is wired here so list picks come back through
			// coordSelect_ButtonOK_Click.
			m_CoordSelect = new CoordSelectModule( m_Data.DataCenter );
			m_CoordSelect.ButtonOKClick += new EventHandler( coordSelect_ButtonOK_Click );
			m_CoordSelect.ComboBox = comboBox_StakeoutPt;
			m_CoordSelect.Controls.Add( button_List );
			m_CoordSelect.Controls.Add( button_Map );
			m_CoordSelect.SeachWay = CoordSelectModule.SearchWayDefine.Manual;
		}

		/// <summary>
		/// Set ComboBoxItem
		/// </summary>
		private void SetComboBoxItems()
		{
			// The "new point" entry is added ahead of the stored stack, so it is offered even when
			// no points are stored yet.
			List<string> rtnStr = new List<string>();
			rtnStr.Clear();
			// select NEW point
			rtnStr.Add( AppResources.ComboBox_NewPoint );
			comboBox_StakeoutPt.SetAddString( rtnStr );
			// m_BlockFlag stops the SelectedIndexChanged handler from reacting while the stack is
			// loaded into the combo box; it must be reset afterwards, or later user picks are
			// ignored.
			m_BlockFlag = true;	// change block CheckBox
			comboBox_StakeoutPt.ReadStack( StakeoutCoord.StackCoordP0, string.Empty );
			// Index -1 leaves nothing selected after loading, so no point is chosen until the user
			// picks one.
			comboBox_StakeoutPt.SelectedIndex = -1;	// set index -1 because of write StackMethod
			m_BlockFlag = false;
		}

		/// <summary>
		/// Setting the icon of button
		/// </summary>
		private void SetIconButton()
		{
			button_List.Icon = AppResources.LoadIcon( IconType.ListPoint );
			button_Map.Icon = AppResources.LoadIcon( IconType.MapPoint );
		}
		#endregion
		#region Propety
		#endregion

		#region Method

		#region Abstruct method

		/// <summary>
		/// Event_ButtonCancel_Click
		/// </summary>
		private void Event_ButtonCancel_Click( object sender, EventArgs e )
		{
			try
			{
				CloseAll( false );
			}
			catch( Exception ex )
			{
				ExceptionMessage.Show( ex );
			}
		}

		/// <summary>
		/// Event_ButtonStakeout_Click
		/// </summary>
		private void Event_ButtonStakeout_Click( object sender, EventArgs e )
		{
			try
			{
				// Check StationSetup
				if( m_Data.CheckStationSetup() == false )
				{
					return;
				}
				// This fetches the info entry for the current coordinate, or adds a new one to
				// StakeoutInfoList if none exists.
				BaseStakeoutInfo info = GetCurrentStakeoutInfo( m_coordinate );
				// 現在選択している座標を TargetCoordinateに保存。
				m_Data.TargetCoordinate = info.StakeoutCoordinate;
				// 点名のみ記載の場合はここで坐標を初期化。(手探しの点を使う場合はしない。)
				if( comboBox_StakeoutPt.Text == string.Empty )
				{
					// When the combo box text is empty, the coordinate is cleared so that
					// CheckSelectCoord rejects it and focus goes back to the combo box.
					info.StakeoutCoordinate.Empty();
				}
				if( StakeoutTools.CheckSelectCoord( info.StakeoutCoordinate, m_Data.Station ) == false )
				{
					comboBox_StakeoutPt.Focus();
					return;
				}
				// The stack is written only after the point passes validation, so rejected points
				// are not stored in the history.
				WriteStackPt();
				// The layer is hidden before moving to the measuring page, and OnActivated shows
				// it again on return.
				CadDraw.VisibleLayer( layerName, false );
				MoveToThe_StakeOutPage();
			}
			catch( Exception ex )
			{
				ExceptionMessage.Show( ex );
			}
		}

		/// <summary>
		/// コンボボックスのスタックを記録。後、一番先頭を表示する。
		/// </summary>
		private void WriteStackPt()
		{
			// The guard keeps WriteStack and SelectFirstStackItem from firing the selection
			// handler and replacing m_coordinate.
			m_BlockFlag = true; // change block CheckBox
			comboBox_StakeoutPt.WriteStack();
			comboBox_StakeoutPt.SelectFirstStackItem();
			m_BlockFlag = false; // change normal
		}

		/// <summary>
		/// Event_ButtonStationSetup_Click
		/// </summary>
		private void Event_ButtonStationSetup_Click( object sender, EventArgs e )
		{
			try
			{
				// The user is asked to confirm only when some point has already been staked out,
				// because a successful station setup clears those results.
				if( StakeoutTools.CheckExitStakeoutFinished( m_Data.StakeoutInfoList ) == true )
				{
					if( MesBox.Show( Properties.Resources.MsgConfirmBack,
						MessageBoxIcon.Question ) == DialogResult.No )
					{
						return;
					}
				}
				CadDraw.VisibleLayer( layerName, false );
				// Results and the view are reset only when the setup succeeded; the layer is shown
				// again in either case.
				if( m_Data.StationSetupModule() == true )
				{
					m_Data.StakeoutInfoList.Clear();
					UpdateAllView();
					roadCadControl.ZoomExtent();
				}
				CadDraw.VisibleLayer( layerName, true );
			}
			catch( Exception ex )
			{
				ExceptionMessage.Show( ex );
			}
		}

		/// <summary>
		/// Log
		/// </summary>
		/// <param name="stakeoutInfo"></param>
		private void CoordStakeoutLog( BaseStakeoutInfo stakeoutInfo, SurveyCoordinate coordinate )
		{
			// Measure
			LogRecord record = new LogRecord( m_Data.DataCenter.LogWriter, m_Data.DataCenter.CurrentStation );
			// The measured coordinate is passed separately from the stakeout point, so the log
			// holds both the target and the point actually measured.
			record.LogChildStkCoord( stakeoutInfo.StakeoutCoordinate, stakeoutInfo.TsRawData, coordinate );
		}
		#endregion
		#region Method add

		internal BaseStakeoutInfo GetCurrentStakeoutInfo()
		{
			return GetCurrentStakeoutInfo( m_coordinate );
		}
		/// <summary>
		/// Record Data
		/// </summary>
		/// <param name="stakeoutInfo"></param>
		internal void RecordModule( BaseStakeoutInfo stakeoutInfo )
		{
			//Record successfully message
			stakeoutInfo.Record = true;
			// for Log( StakeOut )
			CoordStakeoutLog( stakeoutInfo, stakeoutInfo.MeasureCoordinate );
			MesBoxTimerFormEx.ShowRecordedMessage();
		}

		/// <summary>
		/// Event combox_sakeout_pt SelectedIndexChenged 
		/// </summary>
		private void Event_ComboBoxStakeoutPt_SelectedIndexChanged( object sender, EventArgs e )
		{
			try
			{
				// Changes made in code while m_BlockFlag is set are ignored, so only user
				// selections replace the current coordinate.
				if( !m_BlockFlag )
				{
					m_coordinate = m_CoordSelect.SelectedIndexChanged();
					UpdateAllView();
				}
			}
			catch( Exception ex )
			{
				ExceptionMessage.Show( ex );
			}
		}

		/// <summary>
		/// Event Move to the ListCoord Form 
		/// </summary>
		private void Event_ButtonList_Click( object sender, EventArgs e )
		{
			try
			{
				m_CoordSelect.SelectListCoord( this, m_coordinate );
			}
			catch( Exception ex )
			{
				ExceptionMessage.Show( ex );
			}
		}

		/// <summary>
		/// Event Move to the CadSelectCoord Form 
		/// </summary>
		private void Event_ButtonMap_Click( object sender, EventArgs e )
		{
			try
			{
				// The layer is hidden while picking on the map, and OnActivated shows it again
				// when the form comes back.
				CadDraw.VisibleLayer( layerName, false );
				m_CoordSelect.SelectMapCoord( this, m_coordinate );
			}
			catch( Exception ex )
			{
				ExceptionMessage.Show( ex );
			}
		}

		/// <summary>
		/// Rrturn from the ListCoord Form
		/// </summary>
		private void coordSelect_ButtonOK_Click( object sender, EventArgs e )
		{
			try
			{
				// Read point
				m_coordinate = m_CoordSelect.SurveyCoordinate;
				// Set CoodBox
				m_CoordSelect.SetComboBoxItems( m_coordinate );
			}
			catch( Exception ex )
			{
				ExceptionMessage.Show( ex );
			}
		}

		/// <summary>
		/// Road_SelectEntity
		/// </summary>
		private void Event_RoadCadControl_SelectEntity( object sender, CadControl.SelectEntityEventArgs e )
		{
			try
			{
				// Only the first point entity that resolves to a survey coordinate is taken; other
				// selected entities are skipped.
				foreach( CadEntity pt in e.EntityList )
				{
					if( pt != null && pt.Type == CadEntity.EntityType.POINT )
					{
						CadPointEntity point = (CadPointEntity)pt;
						SurveyCoordinate coord = FindSureyCoordinate( point );
						if( coord != null )
						{
							// This flag makes the next UpdateAllView zoom to a window around the
							// points; UpdateAllView then clears it.
							m_SelectMap = true;
							m_coordinate = coord;
							// Set CoodBox
							m_CoordSelect.SetComboBoxItems( m_coordinate );
							Sound_Pic();
							break;
						}
					}
				}
			}
			catch( Exception ex )
			{
				ExceptionMessage.Show( ex );
			}
		}

		/// <summary>
		/// Get entity of select Point
		/// </summary>
		/// <param name="pt">select point</param>
		/// <returns>Exist(CadEntity)/NotExist(null)</returns>
		private SurveyCoordinate FindSureyCoordinate( CadPointEntity pt )
		{
			RoadCadControl.LayerType layerType = RoadCadControl.GetLayerTypeFromString( pt.Layer );
			// IsUseLayer always returns true, so every layer is searched and the warning branch is
			// never reached.
			if( IsUseLayer( layerType ) )
			{
				FindSurveyCoordinate find = new FindSurveyCoordinate( m_Data.DataCenter );
				return find.Find( pt );
			}
			else
			{
				MesBox.Show( Properties.Resources.WarMes_NoSelectPoint, MessageBoxIcon.Warning );
				return null;
			}
		}

		/// <summary>
		/// Check using Layer or Not
		/// </summary>
		private bool IsUseLayer( RoadCadControl.LayerType type )
		{
			return true;
		}

		/// <summary>
		/// Set Sound Pic()
		/// </summary>
		private static void Sound_Pic()
		{
			Sound sound = new Sound( Sound.CommonSound.Pic );
			sound.Play();
		}

		/// <summary>
		/// Set Fail Sound()
		/// </summary>
		private static void Sound_Fail()
		{
			// Error Sound
			Sound sound = new Sound( Sound.CommonSound.Fail );
			sound.Play();
		}
		/// <summary>
		/// Called when a page is loaded.
		/// </summary>
		protected override void OnPageLoad()
		{
			try
			{
				base.OnPageLoad();

				// Each time the page loads it starts with no point selected and an empty
				// coordinate.
				comboBox_StakeoutPt.SelectedIndex = -1;
				m_coordinate.Empty();

				UpdateAllView();
			}
			catch( Exception ex )
			{
				ExceptionMessage.Show( ex );
			}
		}

		/// <summary>
		///  Event Activate( )
		/// </summary>
		protected override void OnActivated()
		{
			try
			{
				base.OnActivated();
				CadDraw.VisibleLayer( layerName, true );
				BaseStakeoutInfo info = GetCurrentStakeoutInfo( m_coordinate );
				// if measureOK( data form StakeoutCoordMeasureForm )
				if( m_Data.MeasureOK == true )
				{
					// IC icon only TSMeasureCoordDispForm
					if( IconIC != null )
					{
						// The old measurement icon is removed before redrawing so it does not
						// appear twice.
						CadDraw.DeleteIcon( IconIC );
					}
					if( info != null )
					{
						info.TsRawData = new TSRawData( m_Data.TSRawData );
						// The measured coordinate is computed from the current station and the raw
						// instrument data.
						info.MeasureCoordinate.Coordinate = m_Data.Station.GetTargetCoordinate( m_Data.TSRawData );
					}
					// Update Result Display
					UpdateListView();
					UpdateHDVDLabel();
					DrawCadDataMain( CadDraw );
					m_Data.MeasureOK = false;
				}
				else
				{
					DrawNormal( info );
				}
				ZoomWindowByViewPort();
			}
			catch( Exception ex )
			{
				ExceptionMessage.Show( ex );
			}
		}

		/// <summary>
		/// UpdateAllView()
		/// </summary>
		private void UpdateAllView()
		{
			UpdateListView();
			UpdateHDVDLabel();
			ZoomType type = ZoomType.ViewPort;
			// A map pick zooms to a window around the drawn points; any other update keeps the
			// viewport.
			if( true == m_SelectMap )
			{
				type = ZoomType.Window;
			}
			m_SelectMap = false;
			DrawCadDataMain( CadDraw, type );
		}

		/// <summary>
		/// Update List Data
		/// </summary>
		private void UpdateListView()
		{
			BaseStakeoutInfo info = GetCurrentStakeoutInfo( m_coordinate );
			SetListViewResultsDB3D( info );
		}

		/// <summary>
		/// UpdateHDVDLabel
		/// </summary>
		private void UpdateHDVDLabel()
		{
			// Distances are shown only when the station is set up and a point is selected;
			// otherwise both labels are cleared.
			if( m_Data.DataCenter.CurrentStation.SetupDone == true  &&  m_coordinate.PointName != String.Empty )
			{
				Coordinate standCoord = m_Data.DataCenter.CurrentStation.InstrumentCoordinate;
				Coordinate stakeoutCoord = m_coordinate.Coordinate;
				CalcHDVD_SetLabel( standCoord, stakeoutCoord );
			}
			else
			{
				// delete
				label_HDValue.Text = string.Empty;
				label_VDValue.Text = string.Empty;
			}
		}

		/// <summary>
		/// Event Deactivate( )
		/// </summary>
		protected override void OnDeactivate()
		{
			base.OnDeactivate();
			VisibleLayerFalse( CadDraw );
		}

		/// <summary>
		/// Called when the menu's END command is clicked.
		/// </summary>
		protected override void OnMenuItemEndClick( object sender, EventArgs e )
		{
			try	// Stakeout Finish
			{
				DialogResult result = MesBox.Show( Resources.QueMes_EndStakeout,
					MessageBoxIcon.Question );
				if( DialogResult.Yes == result )
				{
					CloseAll( true );
				}
			}
			catch( Exception ex )
			{
				ExceptionMessage.Show( ex );
			}
		}

		/// <summary>
		/// This finds an entry by CoordID and adds a new one when none matches, so it never returns
		/// null and can grow StakeoutInfoList.
		/// </summary>
		private BaseStakeoutInfo GetCurrentStakeoutInfo( SurveyCoordinate coordinate )
		{
			foreach( BaseStakeoutInfo stakeoutInfo in m_Data.StakeoutInfoList )
			{
				if( stakeoutInfo.StakeoutCoordinate.CoordID == coordinate.CoordID )
				{
					return stakeoutInfo;
				}
			}
			// Not Exist
			BaseStakeoutInfo currentStakeoutInfo = new BaseStakeoutInfo( coordinate );
			m_Data.StakeoutInfoList.Add( currentStakeoutInfo );
			return currentStakeoutInfo;
		}

		/// <summary>
		/// Move to the Stake Page 
		/// </summary>
		private void MoveToThe_StakeOutPage()
		{
			// Create New Page( Only First Time )
			if( m_StakeoutForm == null )
			{
				// The measuring page is created once and reused; only CheckDimention and
				// TurnToCoord are refreshed on each visit.
				m_StakeoutForm = new CoordStakeoutMeasureForm( this, m_Data );
				m_StakeoutForm.Text = Text;
				m_StakeoutForm.MenuItemEndVisible = true;
				// Add End string
				m_StakeoutForm.EndMessage = Resources.QueMes_EndStakeout;
				m_StakeoutForm.LayerName = layerName;
				m_StakeoutForm.CadDraw = CadDraw;
				Add( m_StakeoutForm );
			}
			m_StakeoutForm.CheckDimention = true;
			m_StakeoutForm.TurnToCoord = m_Data.TargetCoordinate.Coordinate;
			MoveToThePage( m_StakeoutForm );
		}

		/// <summary>
		/// End of this form processing.
		/// </summary>
		/// <param name="mode">Processing mode of FormEnd #true(OK) #False(Cancel)</param>
		public void CloseAll( bool mode )
		{
			// Init module
			FlagInit();
			// Close Form
			base.CloseAll( mode );
		}

		/// <summary>
		/// Init module
		/// </summary>
		private void FlagInit()
		{
			// Init
			m_Data.StakeoutInfoList.Clear();
			// State is cleared before base.CloseAll, so a form that is reopened starts with no
			// results, an empty point and no CAD layer.
			m_coordinate.Empty();
			WriteStackPt();
			CadDraw.DeleteLayer( layerName );
		}

		/// <summary>
		/// DrawCadDataMain( )
		/// </summary>
		/// <param name="cadDraw">drawing target</param>
		public void DrawCadDataMain( CadDraw cadDraw )
		{
			DrawCadDataMain( cadDraw, ZoomType.None );
		}

		/// <summary>
		/// DrawCadDataMain( )
		/// </summary>
		private void DrawCadDataMain( CadDraw cadDraw, ZoomType zoomType )
		{
			// draw StakeOutstakeout data.
			cadDraw.DeleteLayer( layerName );
			cadDraw.CreateLayer( layerName );

			// IconIC is reset here and set again only when the point is finished, so OnActivated
			// never deletes an icon that is no longer drawn.
			IconIC = null;
			SurveyCoordinate stnCoordinate = new SurveyCoordinate();
			if( m_Data.DataCenter.CurrentStation.SetupDone == true )
			{
				stnCoordinate.Coordinate = m_Data.DataCenter.CurrentStation.InstrumentCoordinate;
				cadDraw.DrawPoint( "TS", stnCoordinate );
				cadDraw.DrawIcon( IconType.StationIcon, stnCoordinate );
			}
			// With no point selected, only the station is drawn and the zoom is skipped.
			if( m_coordinate.PointName == String.Empty )
			{
				return;
			}
			// current coordinate
			SurveyCoordinate stakeoutCoordinate = new SurveyCoordinate( m_coordinate.Coordinate );
			BaseStakeoutInfo info = GetCurrentStakeoutInfo( m_coordinate );
			if( info != null )
			{
				IconType iconStakeOut = StakeoutTools.GetStakeoutIconType( info );
				cadDraw.DrawPoint( Resources.StakeoutPoint, stakeoutCoordinate );
				cadDraw.DrawIcon( iconStakeOut, stakeoutCoordinate );
				if( info.IsStakeoutFinished() == true )
				{
					IconIC = cadDraw.DrawIcon( IconType.MeasurementIcon, info.MeasureCoordinate );
				}

				if( m_Data.DataCenter.CurrentStation.SetupDone == true )
				{
					// Draw DashLine
					cadDraw.DrawLine( stnCoordinate, stakeoutCoordinate );
				}
				// The zoom covers the station (if set up), the target, and the measured point (if
				// finished), for example two or three points.
				List<SurveyCoordinate> coordinateList = new List<SurveyCoordinate>();
				if( m_Data.DataCenter.CurrentStation.SetupDone == true )
				{
					coordinateList.Add( stnCoordinate );
				}
				coordinateList.Add( stakeoutCoordinate );
				if( info.IsStakeoutFinished() == true )
				{
					coordinateList.Add( info.MeasureCoordinate );
				}
				DrawZoomWindow( cadDraw, zoomType, coordinateList );
				coordinateList.Clear();
			}
		}

		public void VisibleLayerFalse( CadDraw cadDraw )
		{
			cadDraw.VisibleLayer( layerName, false );
		}

		/// <summary>
		/// Set instance of button at local variable
		/// </summary>
		private void SetButtonInstance()
		{
			// The base form's generic buttons are given stakeout roles here. This must run after
			// InitializeComponent, because that is where the buttons are created.
			button_Stakeout = button_Second;
			button_StationSetup = button_Third;
		}
		#endregion
		#endregion

		/// <summary>
		/// Cancel Button
		/// </summary>
		private void form_ButtonCancel_Click( object sender, EventArgs e )
		{
			Event_ButtonCancel_Click( sender, e );
		}

		/// <summary>
		/// StationSetup Button
		/// </summary>
		private void button_StationSetup_Click( object sender, EventArgs e )
		{
			Event_ButtonStationSetup_Click( sender, e );
		}

		/// <summary>
		/// StakeOut Button
		/// </summary>
		private void button_Stakeout_Click( object sender, EventArgs e )
		{
			Event_ButtonStakeout_Click( sender, e );
		}

		/// <summary>
		/// List Button
		/// </summary>
		private void button_List_Click( object sender, EventArgs e )
		{
			Event_ButtonList_Click( sender, e );
		}

		/// <summary>
		/// Map Button
		/// </summary>
		private void button_Map_Click( object sender, EventArgs e )
		{
			Event_ButtonMap_Click( sender, e );
		}

		/// <summary>
		/// cmb_StakeoutPt SelectedIndexChanged
		/// </summary>
		private void comboBox_StakeoutPt_SelectedIndexChanged( object sender, EventArgs e )
		{
			Event_ComboBoxStakeoutPt_SelectedIndexChanged( sender, e );
		}

		/// <summary>
		/// Select Point map
		/// </summary>
		private void roadCadControl_SelectEntity( object sender, CadControl.SelectEntityEventArgs e )
		{
			Event_RoadCadControl_SelectEntity( sender, e );
		}
	}
}
