/*
 * Lets the user set a signed offset to the left or right of the road centre line and then moves on
 * to a stakeout measurement page. The width comes from the combo box and the side from the IsLeft
 * flag; CLLength joins them into one signed distance, which CalcStakeoutCoord projects at right
 * angles to the road tangent from RoadPosition.CenterCoord. In the cross-section view, an L-shaped
 * guide line runs from the centre point to the offset, and picking a composed point in either CAD
 * view copies its side and width into the inputs. OK saves the width and side, creates the measure
 * page on first use and reuses it later, then moves to it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ObveDex.Mobile.UIParts;
using ObveDex.Mobile.Cad;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.DBManager;
using ObveDex.Mobile.App;
using ObveDex.Mobile.Common.Calculation;

namespace ObveDex.Mobile.App
{
	internal sealed class XSecRoadStakeoutOffsetForm : BaseFormNextPrev
	{
		/// <summary>
		/// History path for the width combo box, read by ReadStack in Read and written by
		/// WriteStack in Write.
		/// </summary>
		const string ConstStackPath    = "SurveyXSecRoad\\Width";
        /// <summary>
        /// Registry location of the saved side; Read maps 0 to right and any other value to left.
        /// </summary>
        const string ConstRegIsLeftKey = "Settings\\SurveyXSecRoad"; // 左右残存記録キー
        const string ConstRegIsLeftEnt = "IsLeft";                   // 左右残存記録項目

		/// <summary>
		/// Supplied by the public constructor; gives the road position, cross section, job info and
		/// data center used throughout.
		/// </summary>
		XSecRoadData m_Data = null;
        XSecRoadDrawTool m_XSecDraw;
        /// <summary>
        /// Null until the first OK; after that the same page is reused, so it is added to the page
        /// chain only once.
        /// </summary>
        XSecRoadStakeoutMeasureForm m_StakeoutForm;

        SelectModule m_SelData = new SelectModule();
        /// <summary>
        /// Set by CheckSelectablePoint to the picked point's index, or -1 when the pick is out of
        /// range; reset to -1 on each page load.
        /// </summary>
        int m_Index = -1;

        /// <summary>
        /// Shared with the measure page; OK overwrites its TargetCoordinate each time.
        /// </summary>
        XSecRoadStakeoutData m_StakeoutData = new XSecRoadStakeoutData();

        /// <summary>
        /// True puts the offset on the negative side of the centre line, because CLLength
        /// multiplies the width by -1.
        /// </summary>
        bool m_IsLeft = true;

        /// <summary>
        /// The guide lines last drawn in the cross-section; kept so the next draw can delete them,
        /// and set to null by ClearDraw because deleting the layer already removed them.
        /// </summary>
        CadLineEntity m_LineEntityH = null;
        CadLineEntity m_LineEntityV = null;

        private IContainer components = null;
        private Label label_Width;
        private ComboBoxDistance comboBox_Width;
        private BaseButton button_LR;
        private Panel panel_Road;
        private Panel panel_XSec;
        private RoadCadControl roadCadControl;
        private XSectionCadControl xSecCadControl;
        private CadButtonControl cadButtonControlXSec;
        private CadButtonControl cadButtonControlRoad;
        private BaseButton button_View;
        
		/// <summary>
		/// With this constructor only the controls are built; m_Data and m_XSecDraw stay null.
		/// </summary>
		private XSecRoadStakeoutOffsetForm( )
		{
			InitializeComponent( );
        }

		public XSecRoadStakeoutOffsetForm( XSecRoadData data )
		{
			InitializeComponent( );
			// Must run before the IsMapXSec assignment below, because that setter writes
			// button_View.Text.
			SetButtonInstance( );
			
			m_Data = data;
            // The draw tool receives both CAD controls and their panels and handles drawing, zoom
            // and view state for both views.
            m_XSecDraw = new XSecRoadDrawTool(data, roadCadControl, panel_Road, xSecCadControl, panel_XSec);
            // The selection helper works on the same cross section as the form's data.
            m_SelData.XSection = m_Data.XSection;
			
            IsMapXSec = true;
        }

        // 図面切替のためのプロパティ
        internal bool IsMapXSec
        {
            // Has no field of its own; the flag lives in the draw tool, and the setter keeps the
            // switch button's text in step with it.
            get { return m_XSecDraw.IsMapXSec; }
            set
            {
                m_XSecDraw.IsMapXSec = value;
                button_View.Text = ( m_XSecDraw.IsMapXSec ) ? 
                    Properties.Resources.ButtonXSecRoad_ToMap : Properties.Resources.ButtonXSecRoad_ToXSec;
            }
        }

        /// <summary>
        /// True for the two river structure types; it only inverts the side button's label and does
        /// not change the sign of CLLength.
        /// </summary>
        private bool IsStructureTypeRiver
        {
            get
            {
                switch ( m_Data.DataCenter.JobInfo.StructureType ) 
                {
                case StructureType.RIVER_JCSS3:
                case StructureType.RIVER_JCSS5:
                    return true;
                }

                return false;
            }

        }


        #region イベント処理

        // OK
        void Event_ButtonOK_Click( object sender, EventArgs e )
        {
            try
            {
                // An empty width shows a warning and stops here, before anything is saved.
                if ( !CheckInputData() )
                    return;

                // The width and side are saved before the coordinate is computed, so they persist
                // even when the calculation returns an empty coordinate.
                Write();

                // An empty coordinate from a failed calculation is still passed on to the measure
                // page.
                Coordinate coord = CalcStakeoutCoord();

                MoveToThe_Stakeout( coord );
            }
            catch ( Exception ex )
            {
                ExceptionMessage.Show( ex );
            }
        }

        // ---入力チェック---
        bool CheckInputData()
        {
            // 幅未入力チェック
            if (comboBox_Width.Data == Distance.DataEmpty)
            {
                MesBox.Show(Properties.Resources.WarMes_InputData, MessageBoxIcon.Warning);
                comboBox_Width.Focus();
                return false;
            }

            return true;
        }

        // 観測点オフセット
        Coordinate CalcStakeoutCoord()
        {
            // 幅が未入力だったら・・・
            if (CLLength == Distance.DataEmpty) return new Coordinate(Distance.DataEmpty, Distance.DataEmpty, Distance.DataEmpty);


            // オフセット点計算
            AngleDist angDist = new AngleDist();
            Coordinate offsetCoord = new Coordinate();
            
            // The direction is the tangent angle plus 90°, normalised by TurnHAngle, and the
            // distance is the signed CLLength, so left and right differ only by its sign. For
            // example, a tangent of 0° with a width of 3 on the left gives a direction of 90° and
            // a distance of -3.
            angDist.HaVal = BasicCalc2D.TurnHAngle(m_Data.RoadPosition.TangentLineAngle + Angle.Const_90);
            angDist.HdVal = CLLength;
            angDist.VdVal = 0;

            BasicCalc2D.Status status = BasicCalc2D.GetCoordFromAngDist(m_Data.RoadPosition.CenterCoord, angDist, ref offsetCoord);
            // 0:正常                            
            if (status == BasicCalc2D.Status.Normal)
            {
                // Only the plan position is kept; the height is set to empty.
                Coordinate result = new Coordinate(
                    offsetCoord.N,
                    offsetCoord.E,
                    Distance.DataEmpty);

                return result;
            }

            // Any status other than Normal gives an all-empty coordinate.
            return new Coordinate(
                Distance.DataEmpty, 
                Distance.DataEmpty, 
                Distance.DataEmpty);
        }
        
        // 観測点へ遷移
		void MoveToThe_Stakeout( Coordinate coord )
		{
            // Data center, station setup and page form are copied into the shared data only here,
            // once, when the measure page is created.
            if (m_StakeoutForm == null)
            {
                m_StakeoutData.DataCenter = m_Data.DataCenter;
                m_StakeoutData.StationSetup = m_Data.StationSetup;
                m_StakeoutData.PageForm = m_Data.PageForm;  // 必ずはじめに設定する！

                m_StakeoutForm = new XSecRoadStakeoutMeasureForm(m_StakeoutData, m_Data);
                Add(m_StakeoutForm);
            }

            // The same coordinate is handed over twice: as the stakeout target and as the point
            // the measure page turns to.
            m_StakeoutData.TargetCoordinate = new SurveyCoordinate(coord);
            m_StakeoutForm.TurnToCoord = coord;

            MoveToThePage(m_StakeoutForm);
		}

        // Cancel
		void Event_ButtonCancel_Click( object sender, EventArgs e )
		{
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        // 図面切り替え
        void Event_ViewSwitch_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Saves the current zoom into the viewport before toggling; DrawMap then restores
                // the view from the viewport. DrawMap also clears the layer, so the icons are
                // redrawn afterwards.
                m_XSecDraw.SetViewPortFromZoomWindow();
                IsMapXSec = !IsMapXSec;

                DrawMap();

                DrawPointIcon();
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        // 左右ボタン
        void Event_ButtonLR_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the side flips; the width value stays, so CLLength changes sign and the
                // drawing is redone.
                IsLeft = !IsLeft; //反転させる
                SetButtonLR_Label();

                DrawPointIcon();
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        // 幅の値が決定したら図面更新
        void Event_ComboBoxWidth_LostFocus(object sender, EventArgs e)
        {
            try
            {
                // Redraws once a typed width is committed, since typing alone does not trigger a
                // redraw here.
                DrawPointIcon();
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        // 観測点アイコンを表示
        void DrawPointIcon()
        {
            // Two points in cross-section terms: N holds a height and E holds a signed distance
            // from the centre line.
            Coordinate[] arrCoord = new Coordinate[2];

            ComposedPoint center;

            // 中心を選ぶプロパティ
            if (!m_Data.IsExsitXSection)
            {
                center = new ComposedPoint();
                center.CLLength = 0;
                center.Height = 0;
            }
            else
            {
                center = FindCenter();
            }


            if (center != null && CLLength != Distance.DataEmpty)
            {
                // The icon is placed at the centre's height because a typed width has no height of
                // its own.
                m_SelData.DrawSelectIcon(m_XSecDraw.CadDrawXSec, center.Height, CLLength);

                // Example: centre at height 10 and offset 0, width 2.5 on the left, gives points
                // (10,0) and (10,-2.5), a flat guide line with a zero-length vertical part.
                arrCoord[0] = new Coordinate(center.Height, center.CLLength);
                arrCoord[1] = new Coordinate(center.Height, CLLength);

                DrawLineAndIcon(arrCoord);

                // Zooms the cross-section to its extent, then marks the computed plan point in the
                // road view.
                xSecCadControl.ZoomExtent();

                Coordinate coord = CalcStakeoutCoord();
                m_XSecDraw.DrawPointIconRoad(coord);
            }
        }

        void Event_ComboBoxWidth_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                DrawPointIcon();
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        // 観測点を選択したとき
        void Event_CadControl_SelectEntity(object sender, CadControl.SelectEntityEventArgs e)
        {
            // Returns without any sound when there is no cross section.
            if (m_Data.XSection == null && !m_Data.IsExsitXSection) return;

            // Both CAD controls raise this event. The first point entity whose name matches a
            // composed point's code wins; if none matches, the fail sound plays.
            foreach (CadEntity entity in e.EntityList)
            {
                if (entity.Type == CadEntity.EntityType.POINT)
                {
                    // Only the point's Name is used, matched against ComposedPoint.Code.
                    CadPointEntity point = (CadPointEntity)entity;

                    int index = GetComposedIndex(point.Name);

                    if (CheckSelectablePoint(index))
                    {
                        // Calls the index overload, which copies the picked point's side and width
                        // into the inputs.
                        DrawPointIcon(index);
                        Sound_Pic();
                        return;
                    }
                }
            }

            Sound_Fail();
        }

        // 選択したポイントへのラインを表示
        void DrawPointIcon(int index)
        {
            // Unlike the other overload, this one neither zooms nor redraws the road-view point.
            if (m_Data.XSection == null) return;

            if (0 <= index && index < m_Data.XSection.ComposedPoints.Count)
            {
                ComposedPoint selectPt = m_Data.XSection.ComposedPoints[index];

                if (selectPt != null)
                {
                    // A negative offset means left; zero or positive means right. Example: an
                    // offset of -4.2 sets IsLeft to true and the width to 4.2, so CLLength gives
                    // back -4.2.
                    IsLeft = (selectPt.CLLength < 0) ? true : false;
                    SetButtonLR_Label();
                    comboBox_Width.Data = (Distance)Math.Abs(selectPt.CLLength);

                    m_SelData.DrawSelectIcon(m_XSecDraw.CadDrawXSec, selectPt.Height, selectPt.CLLength);
                }

                // 中心から選択したポイントにラインを引く
                ComposedPoint center = FindCenter();

                if (center != null)
                {
                    Coordinate[] arrCoord = new Coordinate[2];

                    arrCoord[0] = new Coordinate(center.Height, center.CLLength);
                    arrCoord[1] = new Coordinate(selectPt.Height, selectPt.CLLength);

                    DrawLineAndIcon(arrCoord);
                }
            }

        }

        // ライン・アイコン描写
        void DrawLineAndIcon(Coordinate[] arrCoord)
        {
            // Expects two points. The corner takes the first point's height and the second point's
            // offset, so the thick line is horizontal and the thin line vertical. Example: start
            // (10,0) and end (8,-4) give a corner at (10,-4).
            CadDraw cadDraw = m_XSecDraw.CadDrawXSec;

            // 前のラインを削除
            if (m_LineEntityH != null)
            {
                // The previous pair of lines is deleted first, so only one guide is ever shown.
                cadDraw.DeleteLine(m_LineEntityH);
            }
            if (m_LineEntityV != null)
            {
                cadDraw.DeleteLine(m_LineEntityV);
            }

            Coordinate coord = new Coordinate(
                arrCoord[0].N,
                arrCoord[1].E,
                Distance.DataEmpty);

            // ラインを描写
            m_LineEntityH = m_SelData.DrawLine(cadDraw, arrCoord[0], coord, CadDraw.CadDrawColor.LightGreen, CadEntity.LineStyle.CENTER);
            m_LineEntityH.LineWidth = 3;

            m_LineEntityV = m_SelData.DrawLine(cadDraw, coord, arrCoord[1], CadDraw.CadDrawColor.LightGreen, CadEntity.LineStyle.CENTER);
            m_LineEntityV.LineWidth = 1;

            // アイコンを表示
            m_SelData.DrawSelectIcon(cadDraw, arrCoord[1].N, arrCoord[1].E);
        }

        // 中心ポイントを探す
        ComposedPoint FindCenter()
        {
            // Returns the first point whose location type is Center, or null; requires XSection to
            // be set.
            foreach (ComposedPoint point in m_Data.XSection.ComposedPoints)
            {
                if (point.LocationType == LocationType.Center)
                {
                    return point;
                }
            }

            return null;
        }

        // ポイントのインデックスを検索
        int GetComposedIndex(string code)
        {
            // Exact code match; with duplicate codes the earliest index is returned, and -1 when
            // there is no match.
            for (int i = 0; i < m_Data.XSection.ComposedPoints.Count; i++)
            {
                if (code == m_Data.XSection.ComposedPoints[i].Code) return i;
            }

            return -1;
        }

        // 指定した点が選択可能かチェック
        bool CheckSelectablePoint(int index)
        {
            // Only a range check; any point with a matching code can be selected.
            if (0 <= index && index < m_Data.XSection.ComposedPoints.Count)
            {
                m_Index = index;
                return true;
            }

            m_Index = -1;
            return false;
        }

        // 選択可能ポイント音
		void Sound_Pic()
		{
            Sound sound = new Sound(Sound.CommonSound.Pic);
			sound.Play( );
		}

        // 選択不可ポイント音
		void Sound_Fail()
		{
			Sound sound = new Sound( Sound.CommonSound.Fail );
			sound.Play( );
		}
        #endregion


        #region フォームイベント

        protected override void OnPageLoad( )
		{
            try
            {
                base.OnPageLoad();

                // Read must come before SetButtonLR_Label, because the label depends on the loaded
                // side.
                Read( );
                SetButtonLR_Label();

                ClearDraw( );
                DrawMap( );
                // No point is selected after a (re)load.
                m_Index = -1;
            }
            catch( Exception ex )
            {
                ExceptionMessage.Show( ex );
            }
		}

        // 左右フラグからボタンラベルを決定する
        void SetButtonLR_Label()
        {
            // River types invert the label, so the same IsLeft value shows the opposite side's
            // text.
            bool LR = (IsStructureTypeRiver) ? !IsLeft : IsLeft;
            button_LR.Text = (LR) ? AppResources.ButtonLabel_Left : AppResources.ButtonLabel_Right;
        }

        // 図面描画
        void ClearDraw()
        {
            CadDraw cadDrawXSec = m_XSecDraw.CadDrawXSec;

            // Deleting and recreating the layer removes every stakeout drawing at once, which is
            // why the line references are set to null next.
            cadDrawXSec.DeleteLayer( "XSectionRoadStakeout" );
            cadDrawXSec.CreateLayer( "XSectionRoadStakeout" );

            m_LineEntityH = null;
            m_LineEntityV = null;
        }

        void DrawMap()
        {
            // Clears the stakeout layer before the base map is redrawn, then zooms to the saved
            // viewport.
            ClearDraw();
            m_XSecDraw.DrawMap();

            // 最適な表示にする
            m_XSecDraw.ZoomWindowByViewPort();
        }

        protected override void OnActivated( )
		{
			try
			{
				base.OnActivated( );
                // When IsMapXSec is false, the station is redrawn on the road control each time
                // the page becomes active.
                if (!IsMapXSec) roadCadControl.DrawStation(m_Data.DataCenter);
			}
			catch( Exception ex )
			{
				ExceptionMessage.Show( ex );
			}
		}

		protected override void OnDeactivate( )
		{
			try
			{
				base.OnDeactivate( );
                // Saves the zoom when leaving the page, so a later DrawMap can restore it.
                m_XSecDraw.SetViewPortFromZoomWindow();
			}
			catch( Exception ex )
			{
                ExceptionMessage.Show( ex );
			}
			
		}

		protected override void OnMenuItemEndClick( object sender, EventArgs e )
		{
			try
			{
				// Closes all pages only if the user confirms ending the module.
				if ( XSecCoordTool.AskEndModule( ) )
				{
					CloseAll( true );
				}
			}
			catch( Exception ex )
			{
				ExceptionMessage.Show( ex );
			}
        }

        #endregion


        #region プロパティ

        private bool IsLeft
        {
            get{return m_IsLeft;}
            set{m_IsLeft = value;}
        }

        Distance CLLength
        {
            get
            {
                // Left gives a sign of -1. Example: a width of 3 on the left gives -3, and on the
                // right gives +3.
                int LRSingn = (IsLeft)? -1 : 1;
                Distance CLLength = LRSingn * comboBox_Width.Data;
                return CLLength;
            }
        }
        #endregion
 
        #region 内部メソッド

		void Read( )
		{
			// 幅の読み込み
			comboBox_Width.ReadStack( ConstStackPath, 0 );

            // 左右フラグの読み込み
            int isLeft = (int)RegistryMgr.GetValue( ConstRegIsLeftKey, ConstRegIsLeftEnt, 0 );
            IsLeft = ( isLeft == 0 ) ? false : true;
		}

		void Write( )
		{
            // 幅の残存
            comboBox_Width.WriteStack( );

            // 左右フラグの残存
            int isLeft = ( IsLeft ) ? 1 : 0;
            RegistryMgr.SetValue( ConstRegIsLeftKey, ConstRegIsLeftEnt, isLeft );
		}
        #endregion

        #region フォームデザイナ

        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose( );
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Designer layout. Events go to the small forwarding methods at the end; the base form's
        /// first button gets the view-switch click, and both CAD controls share one selection
        /// handler.
        /// </summary>
        private void InitializeComponent( )
        {
            this.components = new System.ComponentModel.Container( );
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( XSecRoadStakeoutOffsetForm ) );
            this.comboBox_Width = new ComboBoxDistance( this.components );
            this.label_Width = new System.Windows.Forms.Label( );
            this.button_LR = new BaseButton( );
            this.cadButtonControlRoad = new CadButtonControl( );
            this.roadCadControl = new RoadCadControl( );
            this.cadButtonControlXSec = new CadButtonControl( );
            this.xSecCadControl = new XSectionCadControl( );
            this.panel_Road = new System.Windows.Forms.Panel( );
            this.panel_XSec = new System.Windows.Forms.Panel( );
            this.panel_Top.SuspendLayout( );
            this.panel_Bottom.SuspendLayout( );
            this.panel_Button.SuspendLayout( );
            this.panel_Road.SuspendLayout( );
            this.panel_XSec.SuspendLayout( );
            this.SuspendLayout( );
            // 
            // button_First
            // 
            resources.ApplyResources( this.button_First, "button_First" );
            this.button_First.Click += new System.EventHandler( this.button_ViewSwitch_Click );
            // 
            // button_Second
            // 
            resources.ApplyResources( this.button_Second, "button_Second" );
            // 
            // button_Third
            // 
            resources.ApplyResources( this.button_Third, "button_Third" );
            // 
            // button_Fourth
            // 
            resources.ApplyResources( this.button_Fourth, "button_Fourth" );
            // 
            // panel_Top
            // 
            this.panel_Top.Controls.Add( this.button_LR );
            this.panel_Top.Controls.Add( this.comboBox_Width );
            this.panel_Top.Controls.Add( this.label_Width );
            resources.ApplyResources( this.panel_Top, "panel_Top" );
            // 
            // panel_Bottom
            // 
            this.panel_Bottom.Controls.Add( this.panel_XSec );
            this.panel_Bottom.Controls.Add( this.panel_Road );
            resources.ApplyResources( this.panel_Bottom, "panel_Bottom" );
            // 
            // comboBox_Width
            // 
            this.comboBox_Width.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.comboBox_Width.DropDownStyleEx = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.comboBox_Width.JobDepend = true;
            resources.ApplyResources( this.comboBox_Width, "comboBox_Width" );
            this.comboBox_Width.Name = "comboBox_Width";
            this.comboBox_Width.Null = true;
            this.comboBox_Width.Type = ComboBoxDistanceType.Width;
            this.comboBox_Width.LostFocus += new System.EventHandler( this.comboBox_Width_LostFocus );
            this.comboBox_Width.SelectedIndexChanged += new System.EventHandler( this.comboBox_Width_SelectedIndexChanged );
            // 
            // label_Width
            // 
            resources.ApplyResources( this.label_Width, "label_Width" );
            this.label_Width.Name = "label_Width";
            // 
            // button_LR
            // 
            this.button_LR.ButtonType = ButtonType.Normal;
            this.button_LR.Icon_Disable = null;
            this.button_LR.ImagePosition = ImagePosition.Left;
            resources.ApplyResources( this.button_LR, "button_LR" );
            this.button_LR.Name = "button_LR";
            this.button_LR.Click += new System.EventHandler( this.button_LR_Click );
            // 
            // cadButtonControlRoad
            // 
            this.cadButtonControlRoad.ButtonType = CadButtonControl.CadButtonType.Normal;
            this.cadButtonControlRoad.CadControl = this.roadCadControl;
            resources.ApplyResources( this.cadButtonControlRoad, "cadButtonControlRoad" );
            this.cadButtonControlRoad.Name = "cadButtonControlRoad";
            this.cadButtonControlRoad.OperationMode = CadControl.OpeMode.Select;
            // 
            // roadCadControl
            // 
            this.roadCadControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.roadCadControl.DataCenter = null;
            resources.ApplyResources( this.roadCadControl, "roadCadControl" );
            this.roadCadControl.Name = "roadCadControl";
            this.roadCadControl.OperationMode = CadControl.OpeMode.Select;
            this.roadCadControl.ShowAzimuth = true;
            this.roadCadControl.SelectEntity += new CadControl.SelectEntityHandler( this.cadControl_SelectEntity );
            // 
            // cadButtonControlXSec
            // 
            this.cadButtonControlXSec.ButtonType = CadButtonControl.CadButtonType.Normal;
            this.cadButtonControlXSec.CadControl = this.xSecCadControl;
            resources.ApplyResources( this.cadButtonControlXSec, "cadButtonControlXSec" );
            this.cadButtonControlXSec.Name = "cadButtonControlXSec";
            this.cadButtonControlXSec.OperationMode = CadControl.OpeMode.Select;
            // 
            // xSecCadControl
            // 
            this.xSecCadControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.xSecCadControl.DataCenter = null;
            resources.ApplyResources( this.xSecCadControl, "xSecCadControl" );
            this.xSecCadControl.Name = "xSecCadControl";
            this.xSecCadControl.OperationMode = CadControl.OpeMode.Select;
            this.xSecCadControl.SelectEntity += new CadControl.SelectEntityHandler( this.cadControl_SelectEntity );
            // 
            // panel_Road
            // 
            this.panel_Road.Controls.Add( this.roadCadControl );
            this.panel_Road.Controls.Add( this.cadButtonControlRoad );
            resources.ApplyResources( this.panel_Road, "panel_Road" );
            this.panel_Road.Name = "panel_Road";
            // 
            // panel_XSec
            // 
            this.panel_XSec.Controls.Add( this.xSecCadControl );
            this.panel_XSec.Controls.Add( this.cadButtonControlXSec );
            resources.ApplyResources( this.panel_XSec, "panel_XSec" );
            this.panel_XSec.Name = "panel_XSec";
            // 
            // XSecRoadStakeoutOffsetForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ButtonCancelType = ButtonCancelType.Close;
            this.ButtonOKType = ButtonOKType.Stakeout;
            resources.ApplyResources( this, "$this" );
            this.HelpContents = "surv_xsecroad_offset";
            this.MenuItemEndVisible = true;
            this.Name = "XSecRoadStakeoutOffsetForm";
            this.ButtonCancelClick += new System.EventHandler( this.form_buttonCancel_Click );
            this.ButtonOKClick += new System.EventHandler( this.form_buttonOK_Click );
            this.panel_Top.ResumeLayout( false );
            this.panel_Bottom.ResumeLayout( false );
            this.panel_Button.ResumeLayout( false );
            this.panel_Road.ResumeLayout( false );
            this.panel_XSec.ResumeLayout( false );
            this.ResumeLayout( false );
        }

        void SetButtonInstance( )
        {
            // The view-switch button is the base form's first button under another name; it must
            // be set before IsMapXSec is first assigned.
            button_View = button_First;
        }

        /// <summary>
        /// Forwards the base form's OK event to the handler in the event-handling region.
        /// </summary>
        void form_buttonOK_Click( object sender, EventArgs e )
        {
            Event_ButtonOK_Click( sender, e );
        }

        void form_buttonCancel_Click( object sender, EventArgs e )
        {
            Event_ButtonCancel_Click( sender, e );
        }

        void button_ViewSwitch_Click( object sender, EventArgs e )
        {
            Event_ViewSwitch_Click( sender, e );
        }

        void button_LR_Click( object sender, EventArgs e )
        {
            Event_ButtonLR_Click( sender, e );
        }

        void comboBox_Width_LostFocus( object sender, EventArgs e )
        {
            Event_ComboBoxWidth_LostFocus( sender, e );
        }

        void comboBox_Width_SelectedIndexChanged( object sender, EventArgs e )
        {
            Event_ComboBoxWidth_SelectedIndexChanged( sender, e );
        }

        void cadControl_SelectEntity( object sender, CadControl.SelectEntityEventArgs e )
        {
            Event_CadControl_SelectEntity( sender, e );
        }
        #endregion
    }
}
