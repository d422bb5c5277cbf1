/*
 * Parameter page of the cross-section survey: the user sets point type, single or continuous
 * measurement, target height and stake height, then moves on to the measurement page. The
 * measurement way is read from the registry at construction and written back when Survey is
 * pressed. Each activation refills the combo boxes, redraws the cross-section into its own CAD
 * layer and counts its points for the measurement form. Next Section works out the instrument
 * height, sets Continue and moves to page 0, while every page load resets both values. Other
 * buttons open the pole or edit dialogs or move to page 1 for a station setup.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.Cad;
using ObveDex.Mobile.UIParts;
using ObveDex.Mobile.App.Properties;

namespace ObveDex.Mobile.App
{
	/// <summary>
	/// 横断観測パラメータフォーム
	/// </summary>
	internal sealed class XSectionPrmForm : BaseFormNextPrev
	{
		XSecData		m_Data;
		CadDraw			m_CadDraw;
		/// <summary>
		/// Created on the first Survey press, added as a page and reused after that.
		/// </summary>
		XSectionMeasureForm m_MsrForm = null;
		/// <summary>
		/// Point count from the last redraw, passed to the measurement form each time it is shown.
		/// </summary>
		int				m_Point;

		#region 生成処理
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public XSectionPrmForm( XSecData data )
		{
			try
			{
				m_Data = data;
				InitializeComponent();

				ReadReg();
				m_CadDraw = new CadDraw( cadControl );
			}
			catch ( Exception e )
			{
				ExceptionMessage.Show( e );
			}
		}
		#endregion

		#region イベントハンドラ
		/// <summary>
		/// デフォルトの種別を選択した時に呼ばれるイベント
		/// </summary>
		private void Event_ComboBoxType_SelectedIndexChanged( object sender, EventArgs e )
		{
			try
			{
				// Indices follow the order of the combo entries; index 1 hands the combo to
				// TurningPointNew, and index 3 also sets TPNumber to Center. Any other index
				// changes nothing.
				switch ( comboBox_Type.SelectedIndex ) {
					case 0:		// 常設点 
						m_Data.XSectionPointType = XSectionPointType.Regular;
						break;
					case 1:		// 転点
						m_Data.TurningPointNew( comboBox_Type );
						break;
					case 2:		// 連続点
						m_Data.XSectionPointType = XSectionPointType.Continue;
						break;
					case 3:		// 中心点
						m_Data.XSectionPointType = XSectionPointType.Center;
						m_Data.TPNumber = XMeasureCalc.Center;
						break;
				}
			}
			catch ( Exception e2 )
			{
				ExceptionMessage.Show( e2 );
			}
		}

		/// <summary>
		/// 連続観測が選択された時に
		/// </summary>
		private void Event_RadioButtonContinue_CheckedChanged( object sender, EventArgs e )
		{
			try
			{
				// CheckedChanged fires on both the radio button being checked and the one being
				// cleared; only the checked one writes, so MeasureWay is never overwritten by the
				// cleared button.
				if ( radioButton_Continue.Checked )
				{
					m_Data.MeasureWay = MeasureWay.Continue;
				}
			}
			catch ( Exception e2 )
			{
				ExceptionMessage.Show( e2 );
			}
		}

		/// <summary>
		/// １回観測が選択された時に
		/// </summary>
		private void Event_RadioButtonSingle_CheckedChanged( object sender, EventArgs e )
		{
			try
			{
				if ( radioButton_Single.Checked )
				{
					m_Data.MeasureWay = MeasureWay.Single;
				}
			}
			catch ( Exception e2 )
			{
				ExceptionMessage.Show( e2 );
			}
		}

		/// <summary>
		/// 次断面ボタンを押した時の処理
		/// </summary>
		private void Event_ButtonXSection_Click( object sender, EventArgs e )
		{
			try
			{
				// Nothing changes unless the user confirms ending the current section.
				if ( m_Data.XSectionPageFrom.AskEndXSection( ))
				{
					// 器械高の計算
					m_Data.HeightInstrumentZ = XMeasureCalc.GetInstrumentZ(
						m_Data.DataCenter, m_Data.Station,
						m_Data.XMeasurePnts );
					// 継続観測する。
					m_Data.Continue = true;
					// 横断設定へ
					MoveToThePage( 0 );
				}
			}
			catch ( Exception e2 )
			{
				ExceptionMessage.Show( e2 );
			}
		}

		/// <summary>
		/// ポール取付け位置を求めるが押された時に
		/// </summary>
		private void Event_ButtonPole_Click(object sender, EventArgs e)
		{
			try
			{
				using ( PoleForm frm = new PoleForm( m_Data ))
				{
					if ( frm.ShowDialog() == DialogResult.OK)
					{
						DrawXSection();
					}
				}
			}
			catch ( Exception e2 )
			{
				ExceptionMessage.Show( e2 );
			}
		}

		/// <summary>
		/// 盛替ボタンを押した時の処理
		/// </summary>
		private void Event_ButtonStationSetup_Click(object sender, EventArgs e)
		{
			try
			{
				if( MesBox.Show( Resources.QueMes_StationSetup,
					MessageBoxIcon.Question ) == DialogResult.Yes )
				{
					MoveToThePage( 1 );	// 盛替え
				}
			}
			catch ( Exception e2 )
			{
				ExceptionMessage.Show( e2 );
			}
		}

		/// <summary>
		/// 観測ボタンを押した時の処理
		/// </summary>
		private void Event_ButtonSurvey_Click(object sender, EventArgs e)
		{
			try
			{
				// 測定データ設定
				m_Data.HeightStake = comboBox_StakeH.Data;
				// The values are pushed to the combo stacks, the target height is saved as current
				// and the measurement way goes to the registry before the page changes.
				comboBox_StakeH.WriteStack();
				comboBox_HT.WriteStack();
				TargetSetReg.WriteCurrent( comboBox_HT.Data );
				WriteReg();

				MoveToThe_MsrPage();
			}
			catch ( Exception e2 )
			{
				ExceptionMessage.Show( e2 );
			}
		}

		private void MoveToThe_MsrPage()
		{
			// Point is set again on every visit because a redraw may have changed m_Point.
			if ( m_MsrForm == null )
			{
				m_MsrForm = new XSectionMeasureForm( m_Data, false );
				Add( m_MsrForm );
			}
			m_MsrForm.Point = m_Point;
			MoveToThePage( m_MsrForm );
		}

		/// <summary>
		/// ポール取付け位置を求めるが押された時に
		/// </summary>
		private void Event_MenuItemPole_Click(object sender, EventArgs e)
		{
			Event_ButtonPole_Click( sender, e );
		}

		/// <summary>
		/// 盛替えメニューの選択処理
		/// </summary>
		private void Event_MenuItemStationSetup_Click(object sender, EventArgs e)
		{
			Event_ButtonStationSetup_Click( sender, e );
		}

		/// <summary>
		/// 編集メニューの選択処理
		/// </summary>
		private void Event_MenuItemEdit_Click(object sender, EventArgs e)
		{
			try
			{
				using ( XSecEditPageManage frm = new XSecEditPageManage(
					m_Data.DataCenter, m_Data.XMeasurePnts, true ))
				{
					frm.ShowDialog();
					// The edit dialog can change the stored points, so the first direction is
					// found again before the form goes on.
					m_Data.FindFirstDirection();
					// 基準点を削除した時は、強制終了する。
					if ( frm.BSPointDelete )
					{
						// The base point is gone, so the page closes with Close(1) after the
						// warning.
						MesBox.Show( Resources.WarMes_DeleteBS,
							MessageBoxIcon.Warning );
						Close( 1 );
					}
				}
			}
			catch ( Exception e2 )
			{
				ExceptionMessage.Show( e2 );
			}
		}

		/// <summary>
		/// 終了メニューの選択処理
		/// </summary>
		protected override void OnMenuItemEndClick( Object sender, EventArgs e )
		{
			try
			{
				// 終了する
				m_Data.XSectionPageFrom.AskEndModule( 
					XSectionPageManage.XSectionMsrEndType.NormalMsr );
			}
			catch ( Exception e2 )
			{
				ExceptionMessage.Show( e2 );
			}
		}
		#endregion

		#region 制御処理
		/// <summary>
		/// コントロール再描画時の処理
		/// </summary>
		protected override void OnActivated()
		{
			try
			{
				base.OnActivated();	// MapTSIconの更新

				// Index 1 is a turning point, and that choice is left as it is rather than
				// reloaded from m_Data.
				if ( comboBox_Type.SelectedIndex != 1 )// 転点以外の場合
					m_Data.SetComboBox_Type( comboBox_Type );
				// コンボボックスに値をセットする。
				comboBox_HT.ReadStack_Height( 0 );
				comboBox_StakeH.ReadStack( SurveyXSection.StackStakeHeight, Common.Distance.DataEmpty );
				// Clears the selection after the stack is loaded, so the stake height starts
				// blank.
				comboBox_StakeH.SelectedIndex = -1;

				// 横断図を描く
				DrawXSection();

				// 図面が登録されていない時に転点を常設点に
				if ( m_Data.TPNumber == -1 )
				{
					// Setting the index fires the type handler, which sets the point type to
					// Regular.
					comboBox_Type.SelectedIndex = 0;
				}
			}
			catch ( Exception e )
			{
				ExceptionMessage.Show( e );
			}
		}

		/// <summary>
		/// 横断図を描く
		/// </summary>
		private void DrawXSection()
		{

			// The layer is deleted and then recreated, so each redraw starts on an empty layer.
			m_CadDraw.DeleteLayer( SurveyXSection.LayerName );
			m_CadDraw.CreateLayer( SurveyXSection.LayerName, true );
			XSectionCadDraw xSecCadDraw = new XSectionCadDraw(
				m_Data.DataCenter, m_Data.XMeasurePnts );
			List<XSecMapData> xMsrResults = xSecCadDraw.DrawXSection( cadControl );
			cadControl.ZoomExtent();
			CalcNestSvPoint( xMsrResults );
		}

		private void CalcNestSvPoint( List<XSecMapData> xSecMapDatas )
		{
			// With a null result, m_Point keeps its value from the previous draw.
			if ( xSecMapDatas != null )
			{
				m_Point = 0;
				foreach ( XSecMapData mapData in xSecMapDatas )
				{
					// Counts map entries whose TPNumber is -1, e.g. five entries with three at -1
					// give m_Point = 3.
					if ( mapData.TPNumber == -1 && mapData.TPNumber != XMeasureCalc.Center )
					{
						m_Point += 1;
					}
				}
			}
		}
		/// <summary>
		/// ページ表示時の処理
		/// </summary>
		protected override void OnPageLoad()
		{
			try
			{
				base.OnPageLoad();
				// Clears the instrument height and Continue each time the page loads; only Next
				// Section sets them again.
				m_Data.HeightInstrumentZ = Common.Distance.DataEmpty;
				m_Data.Continue = false;
			}
			catch ( Exception e )
			{
				ExceptionMessage.Show( e );
			}
		}
		#endregion

		#region レジストリに関する処理
		/// <summary>
		/// レジストリ読込み処理
		/// </summary>
		private void ReadReg()
		{
			int iValue;
			// A stored 0, or a missing value through the default of 0, selects single measurement,
			// and any other number selects continuous measurement.
			iValue = (int)RegistryMgr.GetValue( SurveyXSection.RegRoot, SurveyXSection.RegWay, 0 );
			if ( iValue == 0 )
			{
				m_Data.MeasureWay = MeasureWay.Single;
				radioButton_Single.Checked = true;
			}
			else
			{
				m_Data.MeasureWay = MeasureWay.Continue;
				radioButton_Continue.Checked = true;
			}
		}

		/// <summary>
		/// レジストリ登録処理
		/// </summary>
		private void WriteReg()
		{
			int iValue;
			// Writes 0 for single and 1 for continuous, matching the values ReadReg reads back.
			if ( radioButton_Single.Checked )
				iValue = 0;
			else
				iValue = 1;
			RegistryMgr.SetValue( SurveyXSection.RegRoot, SurveyXSection.RegWay, iValue );
		}

		#endregion

		/// <summary>
		/// 該当するフォームのイベント
		/// </summary>
		private void comboBox_Type_SelectedIndexChanged(object sender, EventArgs e)
		{
			Event_ComboBoxType_SelectedIndexChanged( sender, e );
		}

		/// <summary>
		/// 該当するフォームのイベント
		/// </summary>
		private void radioButton_Continue_CheckedChanged(object sender, EventArgs e)
		{
			Event_RadioButtonContinue_CheckedChanged( sender, e );
		}

		/// <summary>
		/// 該当するフォームのイベント
		/// </summary>
		private void radioButton_Single_CheckedChanged(object sender, EventArgs e)
		{
			Event_RadioButtonSingle_CheckedChanged( sender, e );
		}

		/// <summary>
		/// 該当するフォームのイベント
		/// </summary>
		private void button_XSection_Click(object sender, EventArgs e)
		{
			Event_ButtonXSection_Click( sender, e );
		}

		/// <summary>
		/// 該当するフォームのイベント
		/// </summary>
		private void button_Pole_Click(object sender, EventArgs e)
		{
			Event_ButtonPole_Click( sender, e );		
		}

		/// <summary>
		/// 該当するフォームのイベント
		/// </summary>
		private void button_StationSetup_Click(object sender, EventArgs e)
		{
			Event_ButtonStationSetup_Click( sender, e );
		}

		/// <summary>
		/// 該当するフォームのイベント
		/// </summary>
		private void button_Survey_Click(object sender, EventArgs e)
		{
			Event_ButtonSurvey_Click( sender, e );		
		}

		/// <summary>
		/// 該当するフォームのイベント
		/// </summary>
		private void menuItem_Pole_Click(object sender, EventArgs e)
		{
			Event_MenuItemPole_Click( sender, e );		
		}

		/// <summary>
		/// 該当するフォームのイベント
		/// </summary>
		private void menuItem_StationSetup_Click(object sender, EventArgs e)
		{
			Event_MenuItemStationSetup_Click( sender, e );
		}

		/// <summary>
		/// 該当するフォームのイベント
		/// </summary>
		private void menuItem_Edit_Click(object sender, EventArgs e)
		{
			Event_MenuItemEdit_Click( sender, e );
		}

		#region フォームデザイナ
		private System.ComponentModel.IContainer components = null;
		private ComboBoxString comboBox_Type;
		private Label label_Type;
		private ComboBoxDistance comboBox_StakeH;
		private ComboBoxDistance comboBox_HT;
		private Label label_StakeH;
		private Label label_HT;
		private MenuItem menuItem_Edit;
		private CadControl cadControl;
		private RadioButton radioButton_Single;
		private RadioButton radioButton_Continue;
		private CadButtonControl cadButtonControl;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ))
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Wires the fourth button and the edit menu item to the same edit handler, and wires the
		/// form's OK button to Survey.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.comboBox_Type = new ComboBoxString( this.components );
			this.label_Type = new Label();
			this.comboBox_StakeH = new ComboBoxDistance( this.components );
			this.comboBox_HT = new ComboBoxDistance( this.components );
			this.label_StakeH = new Label();
			this.label_HT = new Label();
			this.menuItem_Edit = new MenuItem();
			this.cadControl = new CadControl();
			this.radioButton_Continue = new RadioButton();
			this.radioButton_Single = new RadioButton();
			this.cadButtonControl = new CadButtonControl();
			this.panel_Top.SuspendLayout();
			this.panel_Bottom.SuspendLayout();
			this.panel_Button.SuspendLayout();
			this.SuspendLayout();
			// 
			// button_First
			// 
			this.button_First.Font = new Font( "Tahoma", 11F, FontStyle.Bold );
			this.button_First.Text = "盛替";
			this.button_First.Visible = true;
			this.button_First.Click += new EventHandler( this.button_StationSetup_Click );
			// 
			// button_Second
			// 
			this.button_Second.Font = new Font( "Tahoma", 11F, FontStyle.Bold );
			this.button_Second.Text = "ポール";
			this.button_Second.Visible = true;
			this.button_Second.Click += new EventHandler( this.button_Pole_Click );
			// 
			// button_Third
			// 
			this.button_Third.Font = new Font( "Tahoma", 11F, FontStyle.Bold );
			this.button_Third.Text = "次断面";
			this.button_Third.Visible = true;
			this.button_Third.Click += new EventHandler( this.button_XSection_Click );
			// 
			// button_Fourth
			// 
			this.button_Fourth.Font = new Font( "Tahoma", 11F, FontStyle.Bold );
			this.button_Fourth.Text = "データ";
			this.button_Fourth.Visible = true;
			this.button_Fourth.Click += new EventHandler( this.menuItem_Edit_Click );
			// 
			// panel_Top
			// 
			this.panel_Top.Controls.Add( this.radioButton_Single );
			this.panel_Top.Controls.Add( this.radioButton_Continue );
			this.panel_Top.Controls.Add( this.comboBox_StakeH );
			this.panel_Top.Controls.Add( this.comboBox_HT );
			this.panel_Top.Controls.Add( this.label_StakeH );
			this.panel_Top.Controls.Add( this.label_HT );
			this.panel_Top.Controls.Add( this.comboBox_Type );
			this.panel_Top.Controls.Add( this.label_Type );
			this.panel_Top.Size = new Size( 240, 114 );
			// 
			// panel_Bottom
			// 
			this.panel_Bottom.Controls.Add( this.cadButtonControl );
			this.panel_Bottom.Controls.Add( this.cadControl );
			this.panel_Bottom.Location = new Point( 0, 114 );
			this.panel_Bottom.Size = new Size( 240, 100 );
			// 
			// BaseFormMenu
			// 
			this.BaseFormMenu.MenuItems.Add( this.menuItem_Edit );
			// 
			// comboBox_Type
			// 
			this.comboBox_Type.CoordID = 0;
			this.comboBox_Type.DropDownStyleEx = ComboBoxStyle.DropDownList;
			this.comboBox_Type.Location = new Point( 120, 28 );
			this.comboBox_Type.Name = "comboBox_Type";
			this.comboBox_Type.Size = new Size( 120, 24 );
			this.comboBox_Type.TabIndex = 17;
			this.comboBox_Type.TwoByte = StringType.TwoByte;
			this.comboBox_Type.Type = ComboBoxStringType.Normal;
			this.comboBox_Type.SelectedIndexChanged += new EventHandler( this.comboBox_Type_SelectedIndexChanged );
			// 
			// label_Type
			// 
			this.label_Type.Font = new Font( "Tahoma", 11F, FontStyle.Regular );
			this.label_Type.Location = new Point( 0, 30 );
			this.label_Type.Name = "label_Type";
			this.label_Type.Size = new Size( 100, 20 );
			this.label_Type.Text = "種別:";
			// 
			// comboBox_StakeH
			// 
			this.comboBox_StakeH.DropDownStyle = ComboBoxStyle.DropDown;
			this.comboBox_StakeH.DropDownStyleEx = ComboBoxStyle.DropDown;
			this.comboBox_StakeH.Location = new Point( 120, 78 );
			this.comboBox_StakeH.Max = 99.99;
			this.comboBox_StakeH.Min = -9.99;
			this.comboBox_StakeH.Name = "comboBox_StakeH";
			this.comboBox_StakeH.Null = true;
			this.comboBox_StakeH.Size = new Size( 120, 24 );
			this.comboBox_StakeH.TabIndex = 14;
			this.comboBox_StakeH.Type = ComboBoxDistanceType.StakeHeight;
			// 
			// comboBox_HT
			// 
			this.comboBox_HT.DropDownStyle = ComboBoxStyle.DropDown;
			this.comboBox_HT.DropDownStyleEx = ComboBoxStyle.DropDown;
			this.comboBox_HT.Location = new Point( 120, 53 );
			this.comboBox_HT.Max = 99.99;
			this.comboBox_HT.Min = -9.99;
			this.comboBox_HT.Name = "comboBox_HT";
			this.comboBox_HT.Size = new Size( 120, 24 );
			this.comboBox_HT.TabIndex = 13;
			this.comboBox_HT.Type = ComboBoxDistanceType.Normal;
			// 
			// label_StakeH
			// 
			this.label_StakeH.Font = new Font( "Tahoma", 11F, FontStyle.Regular );
			this.label_StakeH.Location = new Point( 3, 80 );
			this.label_StakeH.Name = "label_StakeH";
			this.label_StakeH.Size = new Size( 100, 20 );
			this.label_StakeH.Text = "杭長:";
			// 
			// label_HT
			// 
			this.label_HT.Font = new Font( "Tahoma", 11F, FontStyle.Regular );
			this.label_HT.Location = new Point( 0, 55 );
			this.label_HT.Name = "label_HT";
			this.label_HT.Size = new Size( 100, 20 );
			this.label_HT.Text = "測標高:";
			// 
			// menuItem_Edit
			// 
			this.menuItem_Edit.Text = "データ編集";
			this.menuItem_Edit.Click += new EventHandler( this.menuItem_Edit_Click );
			// 
			// cadControl
			// 
			this.cadControl.BorderStyle = BorderStyle.Fixed3D;
			this.cadControl.Location = new Point( 0, 0 );
			this.cadControl.Name = "cadControl";
			this.cadControl.OperationMode = CadControl.OpeMode.Pan;
			this.cadControl.Size = new Size( 209, 100 );
			// 
			// radioButton_Continue
			// 
			this.radioButton_Continue.Font = new Font( "Tahoma", 11F, FontStyle.Regular );
			this.radioButton_Continue.Location = new Point( 123, 6 );
			this.radioButton_Continue.Name = "radioButton_Continue";
			this.radioButton_Continue.Size = new Size( 100, 20 );
			this.radioButton_Continue.TabIndex = 1;
			this.radioButton_Continue.Text = "連続観測";
			this.radioButton_Continue.CheckedChanged += new EventHandler( this.radioButton_Continue_CheckedChanged );
			// 
			// radioButton_Single
			// 
			this.radioButton_Single.Font = new Font( "Tahoma", 11F, FontStyle.Regular );
			this.radioButton_Single.Location = new Point( 13, 6 );
			this.radioButton_Single.Name = "radioButton_Single";
			this.radioButton_Single.Size = new Size( 100, 20 );
			this.radioButton_Single.TabIndex = 2;
			this.radioButton_Single.Text = "１回観測";
			this.radioButton_Single.CheckedChanged += new EventHandler( this.radioButton_Single_CheckedChanged );
			// 
			// cadButtonControl
			// 
			this.cadButtonControl.ButtonType = CadButtonControl.CadButtonType.Normal;
			this.cadButtonControl.CadControl = this.cadControl;
			this.cadButtonControl.Location = new Point( 208, 0 );
			this.cadButtonControl.Name = "cadButtonControl";
			this.cadButtonControl.OperationMode = CadControl.OpeMode.Pan;
			this.cadButtonControl.Size = new Size( 32, 100 );
			// 
			// XSectionPrmForm
			// 
			this.AutoScaleDimensions = new SizeF( 96F, 96F );
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.ButtonCancelType = ButtonCancelType.Back;
			this.ButtonOKType = ButtonOKType.Survey;
			this.ClientSize = new Size( 318, 215 );
			this.HelpContents = "surv_xsect_pt";
			this.Location = new Point( 0, 0 );
			this.MapTsIcon = MapTsType.Map;
			this.MenuItemEndVisible = true;
			this.Name = "XSectionPrmForm";
			this.Text = "横断観測";
			this.ButtonOKClick += new EventHandler( this.button_Survey_Click );
			this.panel_Top.ResumeLayout( false );
			this.panel_Bottom.ResumeLayout( false );
			this.panel_Button.ResumeLayout( false );
			this.ResumeLayout( false );
		}
		#endregion
	}
}
