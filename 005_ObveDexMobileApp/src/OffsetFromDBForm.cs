/*
 * A wizard page for the offset stakeout that collects two points, P1 and P2, and then hands them
 * on to the parameter page. Each point has its own CoordSelectModule bound to its combo box. Combo
 * changes, list or map picks and the module's OK event all replace the working coordinate fields.
 * On Next, those coordinates are copied into the shared OffsetData and checked in turn: both
 * selected, not the same point, and station setup done. The combo histories are then saved and an
 * OffsetPrmForm that shares the same OffsetData is shown. Redoing the station setup, or a flag set
 * in OffsetData, clears the points that came from measurement.
 */
namespace ObveDex.Mobile.App
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using ObveDex.Mobile;
    using ObveDex.Mobile.UIParts;
    using ObveDex.Mobile.App.Properties;

    internal sealed class OffsetFromDBForm : BaseFormNextPrevPicture
    {
        // コンポーネント デザイナ変数
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Working coordinate for P1, starting as an empty instance; the combo, list, map and OK
        /// handlers overwrite it, and GetCoordinate publishes it to m_Data.CoordP1.
        /// </summary>
        private SurveyCoordinate m_coordinateP1 = new SurveyCoordinate();
        private SurveyCoordinate m_coordinateP2 = new SurveyCoordinate();
        /// <summary>
        /// Shared with OffsetPrmForm and read by the station setup, measurement and clear-flag
        /// logic, so every page works on the same object.
        /// </summary>
        private OffsetData m_Data;
        private CoordSelectModule m_CoordSelectP1;
        private CoordSelectModule m_CoordSelectP2;
        /// <summary>
        /// Created on the first successful Next and reused afterwards, so going back and forth
        /// keeps a single parameter page.
        /// </summary>
        private OffsetPrmForm m_OffsetPrmForm;

        // Dispose() オーバーライド
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
				{
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer layout. Besides the layout it wires the fourth base button to station setup,
        /// the base OK and Cancel events to Next and Prev, and each combo and list/map button to
        /// its handler.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OffsetFromDBForm));
            this.groupBox = new ObveDex.Mobile.UIParts.BaseGroupBox();
            this.button_MapP2 = new ObveDex.Mobile.UIParts.BaseButton();
            this.button_ListP2 = new ObveDex.Mobile.UIParts.BaseButton();
            this.button_MapP1 = new ObveDex.Mobile.UIParts.BaseButton();
            this.button_ListP1 = new ObveDex.Mobile.UIParts.BaseButton();
            this.comboBox_P2 = new ObveDex.Mobile.UIParts.ComboBoxString(this.components);
            this.comboBox_P1 = new ObveDex.Mobile.UIParts.ComboBoxString(this.components);
            this.label_P2 = new System.Windows.Forms.Label();
            this.label_P1 = new System.Windows.Forms.Label();
            this.panel_Top.SuspendLayout();
            this.panel_Bottom.SuspendLayout();
            this.panel_Button.SuspendLayout();
            this.groupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox_Mes
            // 
            resources.ApplyResources(this.pictureBox_Mes, "pictureBox_Mes");
            // 
            // textBox_Mes
            // 
            resources.ApplyResources(this.textBox_Mes, "textBox_Mes");
            // 
            // button_First
            // 
            resources.ApplyResources(this.button_First, "button_First");
            // 
            // button_Second
            // 
            resources.ApplyResources(this.button_Second, "button_Second");
            // 
            // button_Third
            // 
            resources.ApplyResources(this.button_Third, "button_Third");
            // 
            // button_Fourth
            // 
            resources.ApplyResources(this.button_Fourth, "button_Fourth");
            this.button_Fourth.Click += new System.EventHandler(this.button_StationSetup_Click);
            // 
            // panel_Top
            // 
            this.panel_Top.Controls.Add(this.groupBox);
            // 
            // groupBox
            // 
            this.groupBox.Controls.Add(this.button_MapP2);
            this.groupBox.Controls.Add(this.button_ListP2);
            this.groupBox.Controls.Add(this.button_MapP1);
            this.groupBox.Controls.Add(this.button_ListP1);
            this.groupBox.Controls.Add(this.comboBox_P2);
            this.groupBox.Controls.Add(this.comboBox_P1);
            this.groupBox.Controls.Add(this.label_P2);
            this.groupBox.Controls.Add(this.label_P1);
            resources.ApplyResources(this.groupBox, "groupBox");
            this.groupBox.Name = "groupBox";
            // 
            // button_MapP2
            // 
            this.button_MapP2.ButtonType = ObveDex.Mobile.UIParts.ButtonType.Normal;
            this.button_MapP2.ImagePosition = ObveDex.Mobile.UIParts.ImagePosition.Left;
            resources.ApplyResources(this.button_MapP2, "button_MapP2");
            this.button_MapP2.Name = "button_MapP2";
            this.button_MapP2.Click += new System.EventHandler(this.button_MapP2_Click);
            // 
            // button_ListP2
            // 
            this.button_ListP2.ButtonType = ObveDex.Mobile.UIParts.ButtonType.Normal;
            this.button_ListP2.ImagePosition = ObveDex.Mobile.UIParts.ImagePosition.Left;
            resources.ApplyResources(this.button_ListP2, "button_ListP2");
            this.button_ListP2.Name = "button_ListP2";
            this.button_ListP2.Click += new System.EventHandler(this.buttonList_P2_Click);
            // 
            // button_MapP1
            // 
            this.button_MapP1.ButtonType = ObveDex.Mobile.UIParts.ButtonType.Normal;
            this.button_MapP1.ImagePosition = ObveDex.Mobile.UIParts.ImagePosition.Left;
            resources.ApplyResources(this.button_MapP1, "button_MapP1");
            this.button_MapP1.Name = "button_MapP1";
            this.button_MapP1.Click += new System.EventHandler(this.button_MapP1_Click);
            // 
            // button_ListP1
            // 
            this.button_ListP1.ButtonType = ObveDex.Mobile.UIParts.ButtonType.Normal;
            this.button_ListP1.ImagePosition = ObveDex.Mobile.UIParts.ImagePosition.Left;
            resources.ApplyResources(this.button_ListP1, "button_ListP1");
            this.button_ListP1.Name = "button_ListP1";
            this.button_ListP1.Click += new System.EventHandler(this.button_ListP1_Click);
            // 
            // comboBox_P2
            // 
            this.comboBox_P2.DropDownStyleEx = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_P2.JobDepend = true;
            resources.ApplyResources(this.comboBox_P2, "comboBox_P2");
            this.comboBox_P2.Name = "comboBox_P2";
            this.comboBox_P2.TwoByte = ObveDex.Mobile.UIParts.StringType.Single;
            this.comboBox_P2.Type = ObveDex.Mobile.UIParts.ComboBoxStringType.PointName;
            this.comboBox_P2.SelectedIndexChanged += new System.EventHandler(this.comboBox_P2_SelectedIndexChanged);
            // 
            // comboBox_P1
            // 
            this.comboBox_P1.DropDownStyleEx = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_P1.JobDepend = true;
            resources.ApplyResources(this.comboBox_P1, "comboBox_P1");
            this.comboBox_P1.Name = "comboBox_P1";
            this.comboBox_P1.TwoByte = ObveDex.Mobile.UIParts.StringType.Single;
            this.comboBox_P1.Type = ObveDex.Mobile.UIParts.ComboBoxStringType.PointName;
            this.comboBox_P1.SelectedIndexChanged += new System.EventHandler(this.comboBox_P1_SelectedIndexChanged);
            // 
            // label_P2
            // 
            resources.ApplyResources(this.label_P2, "label_P2");
            this.label_P2.Name = "label_P2";
            // 
            // label_P1
            // 
            resources.ApplyResources(this.label_P1, "label_P1");
            this.label_P1.Name = "label_P1";
            // 
            // OffsetFromDBForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ButtonCancelType = ObveDex.Mobile.UIParts.ButtonCancelType.Right;
            this.ButtonOKType = ObveDex.Mobile.UIParts.ButtonOKType.RightEnd;
            resources.ApplyResources(this, "$this");
            this.HelpContents = "so_ofs_ln_selpt";
            this.MenuItemEndVisible = true;
            this.Name = "OffsetFromDBForm";
            this.ButtonCancelClick += new System.EventHandler(this.button_Prev_Click);
            this.ButtonOKClick += new System.EventHandler(this.button_Next_Click);
            this.panel_Top.ResumeLayout(false);
            this.panel_Bottom.ResumeLayout(false);
            this.panel_Button.ResumeLayout(false);
            this.groupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        private ObveDex.Mobile.UIParts.BaseGroupBox groupBox;
        private ObveDex.Mobile.UIParts.ComboBoxString comboBox_P2;
        private ObveDex.Mobile.UIParts.ComboBoxString comboBox_P1;
        private System.Windows.Forms.Label label_P2;
        private System.Windows.Forms.Label label_P1;
        private ObveDex.Mobile.UIParts.BaseButton button_MapP1;
        private ObveDex.Mobile.UIParts.BaseButton button_ListP1;
        private ObveDex.Mobile.UIParts.BaseButton button_MapP2;
        private ObveDex.Mobile.UIParts.BaseButton button_ListP2;
        /// <summary>
        /// Alias for the base class's fourth button, set by SetButtonInstance; its Click is already
        /// wired in InitializeComponent.
        /// </summary>
        private ObveDex.Mobile.UIParts.BaseButton button_StationSetup;      
        private void SetButtonInstance()
        {
            this.button_StationSetup = base.button_Fourth;
        }
        
        /// <summary>
        /// These thin wrappers only forward each designer-wired event to its Event_ method, which
        /// holds the logic and the exception handling.
        /// </summary>
        private void button_Prev_Click(object sender, System.EventArgs e)
        {
            Event_ButtonPrev_Click(sender, e);
        }

        private void button_Next_Click(object sender, System.EventArgs e)
        {
            Event_ButtonNext_Click(sender, e);
        }

        private void button_StationSetup_Click(object sender, System.EventArgs e)
        {
            Event_ButtonStationSetup_Click(sender, e);
        }

        private void comboBox_P1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            Event_ComboBoxP1_SelectedIndexChanged(sender, e);
        }

        private void comboBox_P2_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            Event_ComboBoxP2_SelectedIndexChanged(sender, e);
        }

        private void button_ListP1_Click(object sender, System.EventArgs e)
        {
            Event_ButtonListP1_Click(sender, e);
        }

        private void buttonList_P2_Click(object sender, System.EventArgs e)
        {
            Event_ButtonListP2_Click(sender, e);
        }

        private void button_MapP1_Click(object sender, System.EventArgs e)
        {
            Event_ButtonMapP1_Click(sender, e);
        }

        private void button_MapP2_Click(object sender, System.EventArgs e)
        {
            Event_ButtonMapP2_Click(sender, e);
        }
        /// <summary>
        /// Builds only the layout and texts around a fresh OffsetData; unlike the public
        /// constructor it creates no select modules, icons or combo items.
        /// </summary>
        private OffsetFromDBForm()
        {
            this.InitializeComponent();
            m_Data = new OffsetData();
            SetBitmapAndMsg();
        }

        /// <summary>
        /// The order matters: m_Data must be set before InitializeSelectCoord reads
        /// m_Data.DataCenter, and InitializeComponent must run first so the combos and buttons
        /// exist to be bound and filled.
        /// </summary>
        public OffsetFromDBForm(OffsetData data)
        {
            // A failure at any step is shown to the user, and the form keeps whatever was
            // initialized before the failing step.
            try
            {
                //データーを設定
                m_Data = data;

                // 初期化
                InitializeComponent();

                // ボタンを正規化
                SetButtonInstance();

                // 座標リスト選択機能
                InitializeSelectCoord();

                // ボタンにアイコンを設定
                SetIconButton();

                // 文字列コンボボックスを初期化
                InitializeComboBoxItems();

                // 画像,メッセージを設定
                SetBitmapAndMsg();
            }
            catch(Exception ex)
            {
                ExceptionMessage.Show(ex);
            }  
        }

        private void SetIconButton()
        {
            button_ListP1.Icon = AppResources.LoadIcon(IconType.List);
            button_MapP1.Icon = AppResources.LoadIcon(IconType.Map);
            button_ListP2.Icon = AppResources.LoadIcon(IconType.List);
            button_MapP2.Icon = AppResources.LoadIcon(IconType.Map);
        }
        
        /// <summary>
        /// Binds one module per point to its combo box and subscribes to its OK event and to its
        /// second-stage index-change callback, which performs the measurement.
        /// </summary>
        private void InitializeSelectCoord()
        {
            // 1個目
            m_CoordSelectP1 = new CoordSelectModule(m_Data.DataCenter);
            m_CoordSelectP1.ButtonOKClick += new System.EventHandler(coordSelectP1_ButtonOK_Click);
            m_CoordSelectP1.ComboBox = comboBox_P1;
            m_CoordSelectP1.SelectedIndexChangedSecond += new CoordSelectModule.SelectedIndexChangedSecondDelegete(coordSelectP1_SelectedIndexChangedSecond);

            // 2個目
            m_CoordSelectP2 = new CoordSelectModule(m_Data.DataCenter);
            m_CoordSelectP2.ButtonOKClick += new System.EventHandler(coordSelectP2_ButtonOK_Click);
            m_CoordSelectP2.ComboBox = comboBox_P2;
            m_CoordSelectP2.SelectedIndexChangedSecond += new CoordSelectModule.SelectedIndexChangedSecondDelegete(coordSelectP2_SelectedIndexChangedSecond);
        }

        /// <summary>
        /// Both combos get the same two extra entries (new point and measure), then each loads its
        /// own saved history under a separate stack key.
        /// </summary>
        private void InitializeComboBoxItems()
        {
            //レイアウトを決める
            List<string> aryLayout = new List<string>();
            aryLayout.Clear();
            aryLayout.Add(AppResources.ComboBox_NewPoint);//新規作成
            aryLayout.Add(AppResources.ComboBox_Measure);//測定

            comboBox_P1.SetAddString(aryLayout);
            comboBox_P2.SetAddString(aryLayout);
            comboBox_P1.ReadStack(StakeoutOffset.StackCoordP1, string.Empty);
            comboBox_P2.ReadStack(StakeoutOffset.StackCoordP2, string.Empty);
            // Leaves both combos with no selection, so the user has to choose each point
            // explicitly.
            comboBox_P1.SelectedIndex = -1;
            comboBox_P2.SelectedIndex = -1;
        }
        
        private void SetBitmapAndMsg()
        {
            // グループボックスのヘッダ
            this.groupBox.Title = Properties.Resources.Title_LineBPEP;

            // メッセージ
            this.textBox_Mes.Text = Properties.Resources.Help_LineOffsetDB;
            // Puts the caret at the start so the help text is shown from its first line.
            this.textBox_Mes.SelectionStart = 0;
        }

        /// <summary>
        /// Each check stops the move at the first failure. The history is written only after every
        /// check passes, so rejected choices never enter the combo stacks.
        /// </summary>
        private void Event_ButtonNext_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Runs first so the checks below see the current selections and not a stale
                // m_Data.
                GetCoordinate();

                if (!CheckInputCoord())
                {
                    return;
                }

                //1個目と2個目が同一座標でないことをチェック
                if (!CheckSameCoord())
                {
                    return;
                }

                //未計算の座標系を確認
                if (!m_Data.CheckStationSetup())
                {
                    return;
                }

                //スタックリスト書き込み
                WriteStack();

                //次のページに移動
                MoveToThe_OffsetPrmPage();
                
            }
            catch(Exception ex)
            {
                ExceptionMessage.Show(ex);
            }  
        }

        /// <summary>
        /// A point taken at index 1 gets a fixed display name (Draw_P1 or Draw_P2). That is the
        /// same index ClearObservedCoord treats as an observed point; other choices keep the name
        /// their selection gave them.
        /// </summary>
        private void GetCoordinate()
        {
            if (comboBox_P1.SelectedIndex == 1)
            {
                m_coordinateP1.PointName = AppResources.Draw_P1;
            }

            m_Data.CoordP1 = m_coordinateP1;

            if (comboBox_P2.SelectedIndex == 1)
            {
                m_coordinateP2.PointName = AppResources.Draw_P2;
            }

            m_Data.CoordP2 = m_coordinateP2;
        }

        /// <summary>
        /// P1 is checked before P2 against the station. Focus moves to the first combo that fails,
        /// so only one point is reported at a time.
        /// </summary>
        private bool CheckInputCoord()
        {
            if (!StakeoutTools.CheckSelectCoord(m_coordinateP1,m_Data.Station))
            {
                comboBox_P1.Focus();
                return false;
            }

            if (!StakeoutTools.CheckSelectCoord(m_coordinateP2,m_Data.Station))
            {
                comboBox_P2.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Compares the two coordinates with RoundCalc.Equals2D; on a match it shows a warning and
        /// Next does not proceed.
        /// </summary>
        private bool CheckSameCoord()
        {
            if (ObveDex.Mobile.UIParts.RoundCalc.Equals2D(m_Data.CoordP1.Coordinate, m_Data.CoordP2.Coordinate))
            {
                // 同一基準点を入力したエラー
                MesBox.Show(Properties.Resources.MsgErrorSameCoord, MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }

        private void WriteStack()
        {
            comboBox_P1.WriteStack();
            comboBox_P2.WriteStack();
        }

        /// <summary>
        /// Passes the same m_Data, so later edits on this page reach the parameter page without
        /// rebuilding it.
        /// </summary>
        private void MoveToThe_OffsetPrmPage()
        {
            if (m_OffsetPrmForm == null)
            {
                m_OffsetPrmForm = new OffsetPrmForm(m_Data);

                this.Add(m_OffsetPrmForm);
            }

            this.MoveToThePage(m_OffsetPrmForm);
        }

        /// <summary>
        /// Prev just closes this page; nothing chosen here is written to the stacks.
        /// </summary>
        private void Event_ButtonPrev_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.Close();
            }   
            //メソッド呼出し例外処理
            catch(Exception ex)
            {
                ExceptionMessage.Show(ex);
            }     
        }

        /// <summary>
        /// A point measured before the setup was redone belongs to the old setup. So when
        /// StationSetupModule reports success, the measured entries are cleared before the flag is
        /// set.
        /// </summary>
        private void Event_ButtonStationSetup_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (m_Data.StationSetupModule())
                { 
                    //観測値クリア
                    ClearObservedCoord();

                    //器械高を座標系ファイルに保存したかを判断するフラグ
                    m_Data.ReStationSetup = true;
                }
            }
            //メソッド呼出し例外処理
            catch(Exception ex)
            {
                ExceptionMessage.Show(ex);
            }     
        }

        /// <summary>
        /// Only entries at index 1 are emptied and deselected; points picked from a list, a map or
        /// the history stay as they are.
        /// </summary>
        private void ClearObservedCoord()
        {
            if (comboBox_P1.SelectedIndex == 1)
            {
                m_coordinateP1.Empty();
                comboBox_P1.SelectedIndex = -1;
            }

            if (comboBox_P2.SelectedIndex == 1)
            {
                m_coordinateP2.Empty();
                comboBox_P2.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Passes the current P1 coordinate to the list picker; the OK handler wired in
        /// InitializeSelectCoord then reads the module's SurveyCoordinate back into m_coordinateP1.
        /// </summary>
        private void Event_ButtonListP1_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_CoordSelectP1.SelectListCoord(this, m_coordinateP1);
            }
            catch(Exception ex)
            {
                ExceptionMessage.Show(ex);
            }  
        }

        private void Event_ButtonListP2_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_CoordSelectP2.SelectListCoord(this, m_coordinateP2);
            }
            catch(Exception ex)
            {
                ExceptionMessage.Show(ex);
            }  
        }

        private void Event_ButtonMapP1_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_CoordSelectP1.SelectMapCoord(this, m_coordinateP1);
            }
            catch(Exception ex)
            {
                ExceptionMessage.Show(ex);
            }  
        }

        private void Event_ButtonMapP2_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_CoordSelectP2.SelectMapCoord(this, m_coordinateP2);
            }
            catch(Exception ex)
            {
                ExceptionMessage.Show(ex);
            }  
        }

        /// <summary>
        /// The module resolves the newly selected entry and returns the coordinate, which replaces
        /// the working P1 field.
        /// </summary>
        private void Event_ComboBoxP1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                m_coordinateP1 = m_CoordSelectP1.SelectedIndexChanged();
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        private void Event_ComboBoxP2_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                m_coordinateP2 = m_CoordSelectP2.SelectedIndexChanged();
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// Stores the module's result and then feeds it back into the combo box, so the combo shows
        /// the point just picked.
        /// </summary>
        private void coordSelectP1_ButtonOK_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_coordinateP1 = m_CoordSelectP1.SurveyCoordinate;

                m_CoordSelectP1.SetComboBoxItems(m_coordinateP1);
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        private void coordSelectP2_ButtonOK_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_coordinateP2 = m_CoordSelectP2.SurveyCoordinate;

                m_CoordSelectP2.SetComboBoxItems(m_coordinateP2);
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// Callback for the second-stage index change. It measures only when the station setup
        /// check passes, fills coord through the ref parameter, and returns true only if MsrForm
        /// succeeds; otherwise it returns false.
        /// </summary>
        private bool coordSelectP1_SelectedIndexChangedSecond(ref SurveyCoordinate coord)
        {
            if (m_Data.StationSetup.CheckStationSetup())
            {
                //基準点観測画面を表示し、基準点観測を行う
                if (m_CoordSelectP1.MsrForm(m_Data.StationSetup.Station, ref coord))
                {
                    return true;
                }
            }

            return false;
        }

        private bool coordSelectP2_SelectedIndexChangedSecond(ref SurveyCoordinate coord)
        {
            if (m_Data.StationSetup.CheckStationSetup())
            {
                //基準点観測画面を表示し、基準点観測を行う
                if (m_CoordSelectP2.MsrForm(m_Data.StationSetup.Station, ref coord))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// メニュー 終了　クリック
        /// </summary>
        protected override void OnMenuItemEndClick(object sender, System.EventArgs e)
        {
            // Asks for confirmation first, and closes all pages of the stakeout only on Yes.
            try
            {
                // 杭出しを終了しますか？
                DialogResult yn = MesBox.Show(Properties.Resources.QueMes_EndStakeout, MessageBoxIcon.Question);
                if (DialogResult.Yes == yn)
                {
                    this.CloseAll(true);
                }
            }
            //例外処理
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// When this page becomes active again and OffsetData's ClearObservedCoord flag is set, the
        /// measured points are cleared. The flag is then reset so the clearing happens only once
        /// per request.
        /// </summary>
        protected override void OnActivated()
        {
            try
            {
                base.OnActivated();

                //観測値クリア
                if (m_Data.ClearObservedCoord)
                {
                    //観測値クリア
                    ClearObservedCoord();

                    m_Data.ClearObservedCoord = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        
        /// <summary>
        /// 描画
        /// </summary>
        /// <param name="draw"></param>
        protected override void OnPaintDraw(DrawDraw draw)
        {
            // Drawing errors are shown to the user instead of being thrown out of the paint path.
            try
            {
                OffsetDraw.Draw_Offset(draw);
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }



    }
}
