/*
 * Builds the station-setup page of a cross-section survey. The user chooses whether the instrument
 * stands on the cross-section or at an arbitrary point, and which start point to reference. The
 * chosen start point fills the backsight and BM measure points in the shared XSecData. Next then
 * measures as needed and moves to a later page. OnPageLoad loads the recorded points into
 * m_ListAllPnt and restores the saved position from the registry. It then rebuilds the start-point
 * list and selects its first entry, whose SelectedIndexChanged handler copies that entry into
 * m_Data. Whether any points exist (DataExist) decides which start points are offered and where
 * Next leads.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
	/// <summary>
	/// XSectionInstrumentForm の概要の説明です。
	/// </summary>
	internal sealed class XSectionInstrumentForm : BaseFormNextPrevPicture
	{
		#region フィールド

		/// <summary>
		/// Alias of the base form's first button, assigned in SetButtonInstance; SetViewData
		/// switches its text between next and survey.
		/// </summary>
		private BaseButton		button_Next;
		private RadioButton		radioButton_OnXSection;
		private RadioButton		radioButton_Other;

		/// <summary>
		/// Shared survey state passed in by the caller; every handler reads and writes it, and the
		/// next pages receive the same object.
		/// </summary>
		private XSecData		m_Data;
		private BaseGroupBox	groupBox;
		private ComboBoxDistance	comboBox_StakeH;
		private ComboBoxDistance	comboBox_IH;
		private ComboBoxString		comboBox_Instrument;
		private Label				label_StakeH;
		private Label				label_IH;
		private Label				label_Instrument;
		private MenuItem			menuItem_Edit;
		/// <summary>
		/// Created on the first move to the height page and then reused, so it is added to the page
		/// set only once.
		/// </summary>
		private XSectionHeightForm	m_XSectionHeight;
		private MenuItem			menuItem_SelectXSec;
		private Label label_HT;
		private ComboBoxDistance comboBox_HT;

		#endregion

		#region コンストラクタ

		/// <summary>
		/// Errors raised while building the controls are shown through ExceptionMessage rather than
		/// thrown to the caller.
		/// </summary>
		public XSectionInstrumentForm( XSecData data )
		{
			try{
				m_Data = data;
				InitializeComponent();

				SetButtonInstance();
			}
			catch( Exception ex ){
				ExceptionMessage.Show( ex );
			}
		}
		#endregion

		#region イベント
	
		/// <summary>
		/// The designer-wired handlers below only forward to the Event_* methods in the handler
		/// region.
		/// </summary>
		private void radioButton_Other_CheckedChanged(object sender, System.EventArgs e)
		{
			Event_RadioButtonOther_CheckedChanged( sender, e );
		}

		private void radioButton_OnXSection_CheckedChanged(object sender, System.EventArgs e)
		{
			Event_RadioButtonOnXSection_CheckedChanged( sender, e );
		}

		private void comboBox_Instrument_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Event_ComboBoxInstrument_SelectedIndexChanged( sender, e );
		}

		private void button_Next_Click(object sender, System.EventArgs e)
		{
			Event_ButtonNext_Click( sender, e );
		}

		private void button_Prev_Click(object sender, System.EventArgs e)
		{
			Event_ButtonPrev_Click( sender, e );
		}

		private void menuItem_SelectXSec_Click(object sender, System.EventArgs e)
		{
			Event_MenuItemSelectXSec_Click( sender, e );
		}

		private void menuItem_Edit_Click(object sender, System.EventArgs e)
		{
			Event_MenuItemEdit_Click( sender, e );
		}

		#endregion

		#region 汎用関数

		/// <summary>
		/// Must run after InitializeComponent, because button_First is created there.
		/// </summary>
		private void SetButtonInstance()
		{
			this.button_Next = this.button_First;
		}

		#endregion

		#region comboBox 用

		/// <summary>
		/// Kept parallel to comboBox_Instrument.Items: every ComboBox_* method adds one item and
		/// one StartPointDat together, and both are cleared together, so a combo index is also an
		/// index into this list.
		/// </summary>
		List<StartPointDat>	m_ListStartPoint	= new List<StartPointDat>();
		/// <summary>
		/// Every recorded point of the current cross-section, reloaded in OnPageLoad; an empty list
		/// is what DataExist treats as no data.
		/// </summary>
		List<XMeasurePnt>	m_ListAllPnt		= new List<XMeasurePnt>();

		#endregion

		#region イベントハンドラ

		private void Event_RadioButtonOther_CheckedChanged(object sender, System.EventArgs e)
		{
			// Acts only for the radio that became checked, so the companion handler firing for the
			// unchecked radio does nothing.
			try{
				if( radioButton_Other.Checked == true ){
					m_Data.InstrumentPosition = InstrumentPosition.Other;

					// SetViewData runs before the list is rebuilt, using the previous start point;
					// selecting index 0 afterwards refreshes the view again through the selection
					// handler.
					this.pictureBox_Mes.Invalidate();
					SetViewData();
					Ccombobox_Other();
					// The list is never empty: with no data the Center entry is always added, and
					// with data the Prev entry is always added, so index 0 exists.
					comboBox_Instrument.SelectedIndex = 0;
				}
			}
			catch( Exception ex ){
				ExceptionMessage.Show( ex );
			}
		}

		private void Event_RadioButtonOnXSection_CheckedChanged(object sender, System.EventArgs e)
		{
			try{
				if( radioButton_OnXSection.Checked == true ){
					m_Data.InstrumentPosition = InstrumentPosition.XSection;

					this.pictureBox_Mes.Invalidate();
					SetViewData();
					Ccombobox_XSection();
					comboBox_Instrument.SelectedIndex = 0;
				}
			}
			catch( Exception ex ){
				ExceptionMessage.Show( ex );
			}
		}

		/// <summary>
		/// Rebuilds the options in a fixed order (Center, Width, BM pair, TP, Prev), so index 0 is
		/// Center whenever a Center entry exists.
		/// </summary>
		private void Ccombobox_Other()
		{
			comboBox_Instrument.Items.Clear();
			m_ListStartPoint.Clear();

			ComboBox_Center();
			ComboBox_Width();
			ComboBox_BM();
			ComboBox_TP();
			ComboBox_Prev();
		}

		/// <summary>
		/// Builds the same sequence as Ccombobox_Other.
		/// </summary>
		private void Ccombobox_XSection()
		{
			comboBox_Instrument.Items.Clear();
			m_ListStartPoint.Clear();

			ComboBox_Center();
			ComboBox_Width();
			ComboBox_BM();
			ComboBox_TP();
			ComboBox_Prev();
		}

		/// <summary>
		/// With no points yet the Center option has no parent point; with points it is offered only
		/// if FindCenter locates a center point, whose ID, stake length and TP number are copied
		/// into the entry.
		/// </summary>
		private void ComboBox_Center()
		{
			StartPointDat	work;
			if( DataExist == false ){
				comboBox_Instrument.Items.Add( Properties.Resources.View_StartPos_Center );

				work = new StartPointDat();
				work.XSectionStartPoint = XSectionStartPoint.Center;
				work.PointType = (int)XMeasurePointType.CenterSide;
				work.ParentID = null;
				work.XMeasurePntID = 0;
				work.TPNumber = -1;
				m_ListStartPoint.Add( work );
			}
			else{
				XMeasureCalc	calc;
				XMeasurePnt		centerCalc;

				calc = new XMeasureCalc( m_Data.DataCenter );
				centerCalc = calc.FindCenter( m_Data.XMeasurePnts );
				if( centerCalc != null ){
					comboBox_Instrument.Items.Add( Properties.Resources.View_StartPos_Center );

					work = new StartPointDat();
					work.XSectionStartPoint = XSectionStartPoint.Center;
					work.PointType = (int)XMeasurePointType.CenterSide;
					work.ParentID = centerCalc.XMeasurePntID;
					work.HeightStake = (Distance)centerCalc.StakeLen;
					work.XMeasurePntID = centerCalc.XMeasurePntID;
					work.TPNumber = centerCalc.TPNumber;
					m_ListStartPoint.Add( work );
				}
			}
		}

		/// <summary>
		/// With points, the Width option is offered only when at least one Width-type point exists,
		/// and the first one found becomes the parent.
		/// </summary>
		private void ComboBox_Width()
		{
			StartPointDat	work;
			if( DataExist == false ){
				comboBox_Instrument.Items.Add( Properties.Resources.View_StartPos_Width );

				work = new StartPointDat();
				work.XSectionStartPoint = XSectionStartPoint.Width;
				work.PointType = (int)XMeasurePointType.Width;
				work.ParentID = null;
				work.XMeasurePntID = 0;
				work.TPNumber = -1;
				m_ListStartPoint.Add( work );
			}
			else{
				List<XMeasurePnt> list = new List<XMeasurePnt>();

				list = m_Data.XMeasureControl.SearchDbByNameAndType( m_Data.XMeasurePnts.XMeasurePntsID, (int)XMeasurePointType.Width );
				if( list.Count > 0 ){
					comboBox_Instrument.Items.Add( Properties.Resources.View_StartPos_Width );

					work = new StartPointDat();
					work.XSectionStartPoint = XSectionStartPoint.Width;
					work.PointType = (int)XMeasurePointType.Width;
					work.ParentID = list[0].XMeasurePntID;
					work.HeightStake = (Distance)list[0].StakeLen;
					work.XMeasurePntID = list[0].XMeasurePntID;
					work.TPNumber = -1;
					m_ListStartPoint.Add( work );
				}				
			}
		}

		/// <summary>
		/// The two BM options appear only when DataExistEx is false, that is, no points are
		/// recorded and m_Data.Continue is false.
		/// </summary>
		private void ComboBox_BM()
		{
			if( DataExistEx == false ){
				comboBox_Instrument.Items.Add( Properties.Resources.View_StartPos_BM_Center );

				StartPointDat	work;
				work = new StartPointDat();
				work.XSectionStartPoint = XSectionStartPoint.BM_Center;
				work.PointType = (int)XMeasurePointType.CenterSide;
				work.ParentID = null;
				work.XMeasurePntID = 0;
				work.TPNumber = -1;
				m_ListStartPoint.Add( work );

				comboBox_Instrument.Items.Add( Properties.Resources.View_StartPos_BM_Width );

				work = new StartPointDat();
				work.XSectionStartPoint = XSectionStartPoint.BM_Width;
				work.PointType = (int)XMeasurePointType.Width;
				work.ParentID = null;
				work.XMeasurePntID = 0;
				work.TPNumber = -1;
				m_ListStartPoint.Add( work );
			}
		}

		/// <summary>
		/// Offers one TP entry when at least one turning point is not the center one. Example:
		/// three turning points, one numbered XMeasureCalc.Center, gives tpCount 2 and the option
		/// is shown; a single turning point numbered Center gives 0 and it is hidden.
		/// </summary>
		private void ComboBox_TP()
		{
			if( DataExist == false ){
				return;
			}

			List<XMeasurePnt>	list = new List<XMeasurePnt>();

			list = m_Data.XMeasureControl.SearchDbByNameAndType( m_Data.XMeasurePnts.XMeasurePntsID, (int)XMeasurePointType.TurningPoint );
			int	tpCount = list.Count;
			foreach( XMeasurePnt list_work in list ){
				// Only the first center-numbered turning point is subtracted, because of the
				// break.
				if( list_work.TPNumber == XMeasureCalc.Center ){
					tpCount--;
					break;
				}
			}
			if( tpCount > 0 ){
				StartPointDat	work;
				comboBox_Instrument.Items.Add( Properties.Resources.View_StartPos_TP );

				work = new StartPointDat();
				work.XSectionStartPoint = XSectionStartPoint.TurningPoint;
				work.PointType = (int)XMeasurePointType.TurningPoint;
				work.HeightStake = Distance.DataEmpty;
				work.XMeasurePntID = 0;
				work.TPNumber = -1;
				m_ListStartPoint.Add( work );
			}

		}

		/// <summary>
		/// The previous-point option takes its parent and stake length from the first loaded point;
		/// the DataExist guard makes m_ListAllPnt[0] valid.
		/// </summary>
		private void ComboBox_Prev()
		{
			if( DataExist == false ){
				return;
			}

			comboBox_Instrument.Items.Add( Properties.Resources.View_StartPos_Forward );

			StartPointDat	work;
			work = new StartPointDat();
			work.XSectionStartPoint = XSectionStartPoint.PrevPoint;
			work.PointType = (int)XMeasurePointType.Msr;
			work.ParentID = m_ListAllPnt[0].XMeasurePntID;
			work.HeightStake = (Distance)m_ListAllPnt[0].StakeLen;
			work.XMeasurePntID = m_ListAllPnt[0].XMeasurePntID;
			work.TPNumber = -1;
			m_ListStartPoint.Add( work );
		}

		private bool DataExist {
			get {
				if( m_ListAllPnt.Count == 0 ){
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// With points this is true. Without points it falls back to m_Data.Continue, so a
		/// continued session with an empty cross-section counts as having data for option and
		/// navigation choices.
		/// </summary>
		private bool DataExistEx {
			get {
				if( DataExist == false ){
					return m_Data.Continue;
				}
				return DataExist;
			}
		}


		/// <summary>
		/// Recomputes labels, help text and which height fields show. label_IH/comboBox_IH share
		/// their row position with label_HT/comboBox_HT, so exactly one of that pair is made
		/// visible in each branch.
		/// </summary>
		private void SetViewData()
		{
			if( m_Data.InstrumentPosition == InstrumentPosition.Other ){	//	任意点上
				this.label_Instrument.Text = Properties.Resources.View_Position;
				this.label_IH.Text = Properties.Resources.View_Height_Target;
				this.textBox_Mes.Text = Properties.Resources.Help_Instrument_Other;

				comboBox_HT.Visible = true;
				label_HT.Visible = true;
				comboBox_IH.Visible = false;
				label_IH.Visible = false;

				// Starting from a BM point hides the stake-height field in both positions.
				switch( m_Data.XSectionStartPoint ){
				case XSectionStartPoint.BM_Center:
				case XSectionStartPoint.BM_Width:
					comboBox_StakeH.Visible = false;
					label_StakeH.Visible = false;
					break;
				default:
					comboBox_StakeH.Visible = true;
					label_StakeH.Visible = true;
					break;
				}
			}
			else{
				this.label_Instrument.Text = Properties.Resources.View_Instrument;
				this.label_IH.Text = Properties.Resources.View_Height_Instrument;							//	器械高

				switch( m_Data.XSectionStartPoint ){
				case XSectionStartPoint.BM_Center:
					this.textBox_Mes.Text = Properties.Resources.Help_Instrument_BMCenter;
					break;
				case XSectionStartPoint.Center:
					this.textBox_Mes.Text = Properties.Resources.Help_Instrument_Center;
					break;
				case XSectionStartPoint.BM_Width:
					this.textBox_Mes.Text = Properties.Resources.Help_Instrument_BMWidth;
					break;
				case XSectionStartPoint.Width:
					this.textBox_Mes.Text = Properties.Resources.Help_Instrument_Width;
					break;
				case XSectionStartPoint.PrevPoint:
					this.textBox_Mes.Text = Properties.Resources.Help_Instrument_Prev;
					break;
				case XSectionStartPoint.TurningPoint:
					this.textBox_Mes.Text = Properties.Resources.Help_Instrument_OnTheXSection;
					break;
				}
				switch( m_Data.XSectionStartPoint ){
				case XSectionStartPoint.BM_Center:
				case XSectionStartPoint.BM_Width:
					this.comboBox_HT.Visible = true;
					this.label_HT.Visible = true;
					this.comboBox_IH.Visible = false;
					this.label_IH.Visible = false;
					this.comboBox_StakeH.Visible = false;
					this.label_StakeH.Visible = false;
					break;
				default:
					this.comboBox_HT.Visible = false;
					this.label_HT.Visible = false;
					this.comboBox_IH.Visible = true;
					this.label_IH.Visible = true;
					this.comboBox_StakeH.Visible = true;
					this.label_StakeH.Visible = true;
					break;
				}
			}
			this.button_Next.Text = Properties.Resources.View_Button_Next;								//	次へ
			// At an arbitrary point with data, Next performs the backsight measurement itself (see
			// NextClick_Other), so the button reads as a survey action.
			if( m_Data.InstrumentPosition == InstrumentPosition.Other && DataExistEx == true ){
				this.button_Next.Text = Properties.Resources.View_Button_Survey;						//	観測
			}
		}


		/// <summary>
		/// The order matters: GetStartPointData stores the start point that SetViewData then reads,
		/// and the turning-point dialog opens only after the view is updated.
		/// </summary>
		private void Event_ComboBoxInstrument_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try{
				GetStartPointData( comboBox_Instrument.SelectedIndex );

				SetViewData();

				int CheckIndex = comboBox_Instrument.SelectedIndex;
				if( m_ListStartPoint[CheckIndex].XSectionStartPoint == XSectionStartPoint.TurningPoint ){
					TurningPointSelect();
				}
			}
			catch( Exception ex ){
				ExceptionMessage.Show( ex );
			}
		}

		/// <summary>
		/// InitXMeasurePntBS clears TSRawDataBS.CoordID, so the lookup below must come after it to
		/// keep the parent's coordinate ID. For Center or Width with data, the ID is read from the
		/// raw observation that the parent point references.
		/// </summary>
		private void GetStartPointData( int index )
		{
			m_Data.XSectionStartPoint = this.m_ListStartPoint[index].XSectionStartPoint;

			InitXMeasurePntBS( index );
			InitXMeasurePntBM();
			
			// With points, the stake height comes from the chosen entry and is locked; without
			// points the user types it.
			if( DataExist == true ){
				comboBox_StakeH.Data = m_ListStartPoint[index].HeightStake;
				comboBox_StakeH.ReadOnly = true;
				if( (m_Data.XSectionStartPoint == XSectionStartPoint.Center) || (m_Data.XSectionStartPoint == XSectionStartPoint.Width) ){
				    int parentID = m_ListStartPoint[index].XMeasurePntID;
				    XMeasurePnt parentData = m_Data.XMeasureControl.SearchDBXMeasurePnt( parentID );
				    RawDataControl	rawControl;
				    rawControl = new RawDataControl( m_Data.DataCenter );
				    TSRawData rtnData = rawControl.SearchDB( (int)parentData.TSRawID );
				    m_Data.TSRawDataBS.CoordID = rtnData.CoordID;
				}
				else{
				    m_Data.TSRawDataBS.CoordID = 0;
				}
			}
			else{
				comboBox_StakeH.ReadOnly = false;
			}
		}


		/// <summary>
		/// The stake length is taken from m_Data.HeightStake as last stored, not from the combo;
		/// Next re-syncs it after reading the combo.
		/// </summary>
		private void InitXMeasurePntBS( int index )
		{
			m_Data.XMeasurePntBS.BackSight = true;
			m_Data.SetMsrState();
			m_Data.XMeasurePntBS.StakeLen = (double)m_Data.HeightStake;
			m_Data.XMeasurePntBS.ParentID = m_ListStartPoint[index].ParentID;
			m_Data.XMeasurePntBS.PointType = m_ListStartPoint[index].PointType;
			// Reset to -1 here; Next sets it to XMeasureCalc.Center when the selected entry
			// carries that TP number.
			m_Data.XMeasurePntBS.TPNumber = -1;
			m_Data.XMeasurePntBS.NoSortFlag = true;
			m_Data.XMeasurePntBS.LeftSide = -1;
			m_Data.TSRawDataBS.CoordID = 0;
		}

		/// <summary>
		/// The BM point is reset on every selection, with no parent and an empty stake length.
		/// </summary>
		private void InitXMeasurePntBM()
		{
			m_Data.XMeasurePntBM.BackSight = false;
			m_Data.SetMsrState();
			m_Data.XMeasurePntBM.StakeLen = (double)Distance.DataEmpty;
			m_Data.XMeasurePntBM.PointType = (int)XMeasurePointType.BM;
			m_Data.XMeasurePntBM.ParentID = null;
			m_Data.XMeasurePntBM.TPNumber = -1;
			m_Data.XMeasurePntBM.NoSortFlag = false;
			m_Data.XMeasurePntBM.LeftSide = -1;
			m_Data.TSRawDataBM.CoordID = 0;
		}
	
		/// <summary>
		/// Abort returns to the first entry, which fires the selection handler again; OK takes the
		/// stake height chosen in the dialog; Cancel closes every page. Other results change
		/// nothing.
		/// </summary>
		private void TurningPointSelect()
		{
			using( TurningPointSelectForm dlg = new TurningPointSelectForm( m_Data ) ){
				DialogResult	key;
				key = dlg.ShowDialog();
				switch( key ){
				case DialogResult.Abort:	//	[PrevPage]
					comboBox_Instrument.SelectedIndex = 0;
					break;
				case DialogResult.OK:		//	[NextPage]
					comboBox_StakeH.Data = dlg.HeightStake;
					break;
				case DialogResult.Cancel:	//	cancel		終了
					CloseAll( true );
					break;
				}
			}
		}

				
		/// <summary>
		/// All entered heights are copied into m_Data, and the position is written to the registry,
		/// before any measurement. A failed measurement therefore still keeps these values but
		/// skips the stake-height history and the page move.
		/// </summary>
		private void Event_ButtonNext_Click(object sender, System.EventArgs e)
		{
			try{
				m_Data.HeightTarget = comboBox_HT.Data;
				m_Data.HeightInstrument = comboBox_IH.Data;
				m_Data.HeightStake = comboBox_StakeH.Data;
				m_Data.XMeasurePntBS.StakeLen = (double)m_Data.HeightStake;
				m_Data.SetStationData();
				this.comboBox_IH.WriteStack();
				this.comboBox_HT.WriteStack();
				TargetSetReg.WriteCurrent( comboBox_HT.Data );
				Write();

				int	CheckIndex = this.comboBox_Instrument.SelectedIndex;
				// Only a Center entry built from data can carry a TP number other than -1, copied
				// from the found center point.
				if( this.m_ListStartPoint[CheckIndex].TPNumber == XMeasureCalc.Center ){
					m_Data.XMeasurePntBS.TPNumber = XMeasureCalc.Center;
				}

				if( m_Data.InstrumentPosition == InstrumentPosition.Other ){
					if( NextClick_Other() == false ){
						return;
					}
				}
				else{
					if( NextClick_XSection() == false ){
						return;
					}
				}

				comboBox_StakeH.WriteStack();

				// PrevPoint and TurningPoint always go to page 2, and BM starts always go to the
				// height page. Center and Width go to page 2 only when DataExistEx is true,
				// otherwise to the height page.
				switch( m_Data.XSectionStartPoint ){
				case XSectionStartPoint.PrevPoint:		//	「前回の点からの距離」で開始のときは次の「杭長到達箇所へ」へ
					MoveToThePage(2);
					break;
				case XSectionStartPoint.TurningPoint:
					MoveToThePage(2);
					break;
				case XSectionStartPoint.Center:
					if( DataExistEx == true ){
						MoveToThePage(2);
					}
					else{
						MoveToThe_XSectionHeightPage();
					}
					break;
				case XSectionStartPoint.Width:
					if( DataExistEx == true ){
						MoveToThePage(2);
					}
					else{
						MoveToThe_XSectionHeightPage();
					}
					break;
				default:	//	線形に戻って高低差データを入力（杭長計算）
					MoveToThe_XSectionHeightPage();
					break;
				}
			}
			catch( Exception ex ){
				ExceptionMessage.Show( ex );
			}
		}

		/// <summary>
		/// Returns false only when MeasureBS does. BM start points, and Center or Width without
		/// data, perform no measurement and return true.
		/// </summary>
		private bool NextClick_Other()
		{
			bool work;

			work = true;

			switch( m_Data.XSectionStartPoint ){
			case XSectionStartPoint.Center:
				if( DataExistEx == true ){
					work = m_Data.MeasureBS(Properties.Resources.View_StartPos_Center);
				}
				break;
			case XSectionStartPoint.Width:
				if( DataExistEx == true ){
					work = m_Data.MeasureBS(Properties.Resources.View_StartPos_Width);
				}
				break;
			case XSectionStartPoint.TurningPoint:
				work = m_Data.MeasureBS(Properties.Resources.View_StartPos_TP);
				break;
			case XSectionStartPoint.PrevPoint:
				//	杭長が出ないと不正常になるので前点から杭長が計算されるまで
				//	観測を実行する
				work = m_Data.MeasureBS( Properties.Resources.View_StartPos_Forward );
				break;
			}

			return work;
		}

		/// <summary>
		/// Measuring on the cross-section never blocks moving on.
		/// </summary>
		private bool NextClick_XSection()
		{
			m_Data.MeasureAngle_XSection();

			return true;
		}

		/// <summary>
		/// 横断作成入力画面へ
		/// </summary>
		private void MoveToThe_XSectionHeightPage()
		{
			if( m_XSectionHeight == null ){
				m_XSectionHeight = new XSectionHeightForm( m_Data );
				Add( m_XSectionHeight );
			}

			MoveToThePage( m_XSectionHeight );
		}

		#region メニュー
		/// <summary>
		/// Prev behaves exactly like the select-cross-section menu item and closes this page with
		/// 0.
		/// </summary>
		private void Event_ButtonPrev_Click(object sender, System.EventArgs e)
		{
			try{
				Event_MenuItemSelectXSec_Click( sender, e );
			}
			catch( Exception ex ){
				ExceptionMessage.Show( ex );
			}
		}

		private void Event_MenuItemSelectXSec_Click(object sender, System.EventArgs e)
		{
			try{
				Close( 0 );
			}
			catch( Exception ex ){
				ExceptionMessage.Show( ex );
			}
		}

		/// <summary>
		/// The editor works on the same point set; afterwards the direction is recomputed and
		/// OnPageLoad reloads the points, because edits can change which start points are offered.
		/// </summary>
		private void Event_MenuItemEdit_Click(object sender, System.EventArgs e)
		{
			try{
				using( XSecEditPageManage dlg = new XSecEditPageManage( m_Data.DataCenter, m_Data.XMeasurePnts, true ) ){
					dlg.ShowDialog();
					m_Data.FindFirstDirection();
					OnPageLoad();
				}
			}
			catch( Exception ex ){
				ExceptionMessage.Show( ex );
			}
		}

		#endregion


		#endregion

		#region 作画

		/// <summary>
		/// Ending from this page is reported to the page manager with the station-setup end type.
		/// </summary>
		protected override void OnMenuItemEndClick( object sender, EventArgs e )
		{
			try{
				m_Data.XSectionPageFrom.AskEndModule( XSectionPageManage.XSectionMsrEndType.StationSetup );
			}
			catch( Exception ex ){
				ExceptionMessage.Show( ex );
			}
		}

		/// <summary>
		/// Points are loaded first, because IsEnableOnXSection, Read and the list builders all
		/// depend on m_ListAllPnt.
		/// </summary>
		protected override void OnPageLoad()
		{
			try{
				XSecEditParts	parts = new XSecEditParts( m_Data.DataCenter );
				m_ListAllPnt = parts.ReadXMeasurePnt( m_Data.XMeasurePnts );
				radioButton_OnXSection.Enabled = IsEnableOnXSection;

				// Instrument and target heights default to 0.0 when no history exists; the stake
				// height defaults to empty.
				this.comboBox_IH.ReadStack_Height((Distance)0.0);
				this.comboBox_HT.ReadStack_Height((Distance)0.0);
				comboBox_StakeH.ReadStack( SurveyXSection.StackStakeHeight, Distance.DataEmpty );

				Read();
				// Forces the arbitrary-point choice when on-cross-section is disabled, overriding
				// the registry value.
				if( IsEnableOnXSection == false ){
					radioButton_Other.Checked = true;
				}
				// Both handlers are called directly because setting Checked may not raise
				// CheckedChanged if the state did not change; only the handler whose radio is
				// checked rebuilds the list.
				radioButton_Other_CheckedChanged( this, EventArgs.Empty );
				radioButton_OnXSection_CheckedChanged( this, EventArgs.Empty );

				comboBox_Instrument.SelectedIndex = 0;

				SetViewData();
			}
			catch( Exception ex ){
				ExceptionMessage.Show( ex );
			}
		}

		/// <summary>
		/// ｢画面からようこそへ戻ったとき｣以外のときは、線形上へをチェック可能とする
		/// </summary>
		private bool IsEnableOnXSection {
			// False only when m_Data.Continue is true and no points are recorded.
			get{
				return !m_Data.Continue || DataExist;
			}
		}


		protected override void OnPaintDraw(ObveDex.Mobile.UIParts.DrawDraw draw)
		{
			try{
				XSectionDraw.Draw( draw, m_Data, 0 );
			}
			catch( Exception ex ){
				ExceptionMessage.Show( ex );
			}
		}
		#endregion

		#region レジストリ

		/// <summary>
		/// A missing registry value defaults to 1, meaning on the cross-section; any other stored
		/// value selects the arbitrary point.
		/// </summary>
		private void Read()
		{
			int	data;
			data = (int)RegistryMgr.GetValue( SurveyXSection.RegRoot, SurveyXSection.RegInstrumentPosition, 1 );
			if( data == 1 ){
				radioButton_OnXSection.Checked = true;
				m_Data.InstrumentPosition = InstrumentPosition.XSection;
			}
			else{
				radioButton_Other.Checked = true;
				m_Data.InstrumentPosition = InstrumentPosition.Other;
			}
		}

		/// <summary>
		/// Stores 1 for the cross-section position and 0 otherwise, matching what Read accepts.
		/// </summary>
		private void Write()
		{
			int	data = 0;

			if( m_Data.InstrumentPosition == InstrumentPosition.XSection ){
				data = 1;
			}
			else{
				data = 0;
			}

			RegistryMgr.SetValue( SurveyXSection.RegRoot, SurveyXSection.RegInstrumentPosition, data );
		}

		#endregion

		#region Dispose

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region 画面コンポーネント

		/// <summary>
		/// Container that owns the custom combo boxes created in InitializeComponent; Dispose
		/// releases it.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.groupBox = new ObveDex.Mobile.UIParts.BaseGroupBox();
			this.radioButton_OnXSection = new System.Windows.Forms.RadioButton();
			this.radioButton_Other = new System.Windows.Forms.RadioButton();
			this.label_Instrument = new System.Windows.Forms.Label();
			this.label_IH = new System.Windows.Forms.Label();
			this.label_StakeH = new System.Windows.Forms.Label();
			this.comboBox_Instrument = new ObveDex.Mobile.UIParts.ComboBoxString(this.components);
			this.comboBox_IH = new ObveDex.Mobile.UIParts.ComboBoxDistance(this.components);
			this.comboBox_StakeH = new ObveDex.Mobile.UIParts.ComboBoxDistance(this.components);
			this.menuItem_Edit = new System.Windows.Forms.MenuItem();
			this.menuItem_SelectXSec = new System.Windows.Forms.MenuItem();
			this.label_HT = new System.Windows.Forms.Label();
			this.comboBox_HT = new ObveDex.Mobile.UIParts.ComboBoxDistance(this.components);
			this.panel_Button.SuspendLayout();
			this.panel_Top.SuspendLayout();
			this.panel_Bottom.SuspendLayout();
			this.groupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// pictureBox_Mes
			// 
			this.pictureBox_Mes.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
			// 
			// textBox_Mes
			// 
			this.textBox_Mes.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			// 
			// button_First
			// 
			this.button_First.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
			// 
			// button_Second
			// 
			this.button_Second.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
			// 
			// button_Third
			// 
			this.button_Third.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
			// 
			// button_Fourth
			// 
			this.button_Fourth.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
			// 
			// panel_Top
			// 
			this.panel_Top.Controls.Add(this.comboBox_HT);
			this.panel_Top.Controls.Add(this.label_HT);
			this.panel_Top.Controls.Add(this.comboBox_StakeH);
			this.panel_Top.Controls.Add(this.comboBox_IH);
			this.panel_Top.Controls.Add(this.comboBox_Instrument);
			this.panel_Top.Controls.Add(this.label_StakeH);
			this.panel_Top.Controls.Add(this.label_IH);
			this.panel_Top.Controls.Add(this.label_Instrument);
			this.panel_Top.Controls.Add(this.groupBox);
			// 
			// BaseFormMenu
			// 
			this.BaseFormMenu.MenuItems.Add(this.menuItem_Edit);
			this.BaseFormMenu.MenuItems.Add(this.menuItem_SelectXSec);
			// 
			// groupBox
			// 
			this.groupBox.Controls.Add(this.radioButton_OnXSection);
			this.groupBox.Controls.Add(this.radioButton_Other);
			this.groupBox.Location = new System.Drawing.Point(0, 0);
			this.groupBox.Name = "groupBox";
			this.groupBox.Size = new System.Drawing.Size(240, 46);
			this.groupBox.Title = "器械設置位置";
			// 
			// radioButton_OnXSection
			// 
			this.radioButton_OnXSection.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.radioButton_OnXSection.Location = new System.Drawing.Point(120, 20);
			this.radioButton_OnXSection.Name = "radioButton_OnXSection";
			this.radioButton_OnXSection.Size = new System.Drawing.Size(100, 20);
			this.radioButton_OnXSection.TabIndex = 2;
			this.radioButton_OnXSection.Text = "横断面上";
			this.radioButton_OnXSection.CheckedChanged += new System.EventHandler(this.radioButton_OnXSection_CheckedChanged);
			// 
			// radioButton_Other
			// 
			this.radioButton_Other.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.radioButton_Other.Location = new System.Drawing.Point(10, 20);
			this.radioButton_Other.Name = "radioButton_Other";
			this.radioButton_Other.Size = new System.Drawing.Size(100, 20);
			this.radioButton_Other.TabIndex = 1;
			this.radioButton_Other.Text = "任意点上";
			this.radioButton_Other.CheckedChanged += new System.EventHandler(this.radioButton_Other_CheckedChanged);
			// 
			// label_Instrument
			// 
			this.label_Instrument.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.label_Instrument.Location = new System.Drawing.Point(0, 55);
			this.label_Instrument.Name = "label_Instrument";
			this.label_Instrument.Size = new System.Drawing.Size(115, 20);
			this.label_Instrument.Text = "器械設置位置:";
			// 
			// label_IH
			// 
			this.label_IH.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.label_IH.Location = new System.Drawing.Point(0, 80);
			this.label_IH.Name = "label_IH";
			this.label_IH.Size = new System.Drawing.Size(100, 20);
			this.label_IH.Text = "器械高:";
			// 
			// label_StakeH
			// 
			this.label_StakeH.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.label_StakeH.Location = new System.Drawing.Point(0, 105);
			this.label_StakeH.Name = "label_StakeH";
			this.label_StakeH.Size = new System.Drawing.Size(100, 20);
			this.label_StakeH.Text = "杭長:";
			// 
			// comboBox_Instrument
			// 
			this.comboBox_Instrument.CoordID = 0;
			this.comboBox_Instrument.DropDownStyleEx = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_Instrument.Location = new System.Drawing.Point(120, 53);
			this.comboBox_Instrument.Name = "comboBox_Instrument";
			this.comboBox_Instrument.Size = new System.Drawing.Size(120, 24);
			this.comboBox_Instrument.TabIndex = 8;
			this.comboBox_Instrument.TwoByte = ObveDex.Mobile.UIParts.StringType.TwoByte;
			this.comboBox_Instrument.Type = ObveDex.Mobile.UIParts.ComboBoxStringType.Normal;
			this.comboBox_Instrument.SelectedIndexChanged += new System.EventHandler(this.comboBox_Instrument_SelectedIndexChanged);
			// 
			// comboBox_IH
			// 
			this.comboBox_IH.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
			this.comboBox_IH.DropDownStyleEx = System.Windows.Forms.ComboBoxStyle.DropDown;
			this.comboBox_IH.Location = new System.Drawing.Point(120, 78);
			this.comboBox_IH.Max = 99.99;
			this.comboBox_IH.Min = (-9.99);
			this.comboBox_IH.Name = "comboBox_IH";
			this.comboBox_IH.Size = new System.Drawing.Size(120, 24);
			this.comboBox_IH.TabIndex = 9;
			this.comboBox_IH.Type = ObveDex.Mobile.UIParts.ComboBoxDistanceType.Height;
			// 
			// comboBox_StakeH
			// 
			this.comboBox_StakeH.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
			this.comboBox_StakeH.DropDownStyleEx = System.Windows.Forms.ComboBoxStyle.DropDown;
			this.comboBox_StakeH.Location = new System.Drawing.Point(120, 103);
			this.comboBox_StakeH.Max = 99.99;
			this.comboBox_StakeH.Min = (-9.99);
			this.comboBox_StakeH.Name = "comboBox_StakeH";
			this.comboBox_StakeH.Null = true;
			this.comboBox_StakeH.Size = new System.Drawing.Size(120, 24);
			this.comboBox_StakeH.TabIndex = 10;
			this.comboBox_StakeH.Type = ObveDex.Mobile.UIParts.ComboBoxDistanceType.Zero;
			// 
			// menuItem_Edit
			// 
			this.menuItem_Edit.Text = "データ編集";
			this.menuItem_Edit.Click += new System.EventHandler(this.menuItem_Edit_Click);
			// 
			// menuItem_SelectXSec
			// 
			this.menuItem_SelectXSec.Text = "横断面選択";
			this.menuItem_SelectXSec.Click += new System.EventHandler(this.menuItem_SelectXSec_Click);
			// 
			// label_HT
			// 
			this.label_HT.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.label_HT.Location = new System.Drawing.Point(0, 80);
			this.label_HT.Name = "label_HT";
			this.label_HT.Size = new System.Drawing.Size(100, 20);
			this.label_HT.Text = "測標高:";
			// 
			// comboBox_HT
			// 
			this.comboBox_HT.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
			this.comboBox_HT.DropDownStyleEx = System.Windows.Forms.ComboBoxStyle.DropDown;
			this.comboBox_HT.Location = new System.Drawing.Point(120, 78);
			this.comboBox_HT.Max = 99.99;
			this.comboBox_HT.Min = (-9.99);
			this.comboBox_HT.Name = "comboBox_HT";
			this.comboBox_HT.Size = new System.Drawing.Size(120, 24);
			this.comboBox_HT.TabIndex = 16;
			this.comboBox_HT.Type = ObveDex.Mobile.UIParts.ComboBoxDistanceType.Normal;
			// 
			// XSectionInstrumentForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ButtonCancelType = ObveDex.Mobile.UIParts.ButtonCancelType.Prev;
			this.ButtonOKType = ObveDex.Mobile.UIParts.ButtonOKType.Resurvey;
			this.ClientSize = new System.Drawing.Size(318, 215);
			this.HelpContents = "surv_xsect_stn";
			this.MapTsIcon = ObveDex.Mobile.UIParts.MapTsType.None;
			this.MenuItemEndVisible = true;
			this.Name = "XSectionInstrumentForm";
			this.Text = "横断観測";
			this.ButtonCancelClick += new System.EventHandler(this.button_Prev_Click);
			this.ButtonOKClick += new System.EventHandler(this.button_Next_Click);
			this.panel_Button.ResumeLayout(false);
			this.panel_Top.ResumeLayout(false);
			this.panel_Bottom.ResumeLayout(false);
			this.groupBox.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
