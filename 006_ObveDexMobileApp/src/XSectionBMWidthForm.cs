/*
 * Screen where the user enters a height, the stake length and the width-stake distance, shown
 * beside a drawing of the setup, as one step of the cross-section page sequence. The stake and
 * width boxes use stacks keyed by SurveyXSection's registry paths. Next writes the values into the
 * shared XSecData and saves the points to the database. It then either measures a backsight
 * (instrument position Other) or applies station data directly, and moves to page 2. Prev only
 * closes the form and End asks the page manager to end the module. Each handler shows exceptions
 * in a message box instead of passing them on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.App.Properties;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// 幅杭点設定画面
    /// </summary>
    internal sealed class XSectionBMWidthForm : BaseFormNextPrevPicture
    {
        #region コンスト

        public XSectionBMWidthForm(XSecData data)
        {
            try
            {
                // m_Data must be set first, because SetViewData reads InstrumentPosition from it.
                this.m_Data = data;

                this.InitializeComponent();

                // Must run before SetViewData, which sets button_Next.Text; until this assignment
                // button_Next is null.
                this.SetButtonInstance();

                this.SetViewData();
            }
            catch (Exception exp)
            {
                ExceptionMessage.Show(exp);
            }
        }

        #endregion

        #region ウィンドウイベント

        protected override void OnMenuItemEndClick(object sender, System.EventArgs e)
        {
            try
            {
                // Ending is handed to the page manager stored on the shared data, with the
                // StationSetup end type.
                this.m_Data.XSectionPageFrom.AskEndModule(XSectionPageManage.XSectionMsrEndType.StationSetup);
            }
            catch (Exception exp)
            {
                ExceptionMessage.Show(exp);
            }
        }

        protected override void OnActivated()
        {
            try
            {
                //基本クラス処理
                base.OnActivated();

                //器械搬入位置小杭値
                this.comboBox_HT.ReadStack_Height((Distance)0.0);

                //スタック値
                if (!this.m_flag)
                {
                    // Stake length and width distance are loaded from their stacks only on the
                    // first activation, guarded by m_flag. Later activations leave these two boxes
                    // as they are.
                    this.comboBox_StakeH.ReadStack(SurveyXSection.StackStakeHeight, Distance.DataEmpty);
                    this.comboBox_LengthWidth.ReadStack(SurveyXSection.StackLengthWidth, Distance.DataEmpty);
                    m_flag = true;
                }

                //データ表示
                this.SetViewData();
            }
            catch (Exception exp)
            {
                ExceptionMessage.Show(exp);
            }
        }

        /// <summary>
        /// 機器データ表示
        /// </summary>
        private void SetViewData()
        {
            // With position Other, the HT box takes a target height and Next performs a
            // measurement. Otherwise it takes the instrument height and Next only advances.
            this.textBox_Mes.Text = Resources.Help_Height_Width;

            //器械搬入位置
            if (this.m_Data.InstrumentPosition == InstrumentPosition.Other)
            {
                this.button_Next.Text = Resources.View_Button_Survey;
                this.label_HT.Text = Resources.View_Height_Target;

                //器械測標高
                this.comboBox_HT.Type = ComboBoxDistanceType.HtRefHeight;
                this.comboBox_HT.ReadStack_Height((Distance)0.0);
            }
            else
            {
                this.button_Next.Text = Resources.View_Button_Next;
                this.label_HT.Text = Resources.View_Height_Instrument;

                //器械高入力形式へ
                this.comboBox_HT.Type = ComboBoxDistanceType.HtInstHeight;
                this.comboBox_HT.ReadStack_Height((Distance)0.0);
            }
        }

        /// <summary>
        /// Redraws the width-stake setup from the current m_Data on every paint.
        /// </summary>
        protected override void OnPaintDraw(DrawDraw draw)
        {
            try
            {
                //図面描画
                XSectionDraw.DrawBMWidth(draw, this.m_Data);
            }
            catch (Exception exp)
            {
                ExceptionMessage.Show(exp);
            }
        }

        private void Event_ButtonPrev_Click(object sender, EventArgs e)
        {
            try
            {
                //画面を閉じる
                this.Close();
            }
            catch (Exception exp)
            {
                ExceptionMessage.Show(exp);
            }
        }

        private void Event_ButtonNext_Click(object sender, EventArgs e)
        {
            try
            {
                //データ格納
                this.m_Data.XMeasurePntBS.StakeLen = (double)this.comboBox_StakeH.Data;
                this.m_Data.XMeasurePnts.WidthInput = this.comboBox_LengthWidth.Data;
                // Saves stake length and width to the database before any measurement, so they are
                // stored even if the measurement below is cancelled.
                this.m_Data.UpdateToDB_Pnts();

                //スタック値書込
                this.comboBox_HT.WriteStack();

                // For Other オフセット入力 Store
                if (this.m_Data.InstrumentPosition == InstrumentPosition.Other)
                    TargetSetReg.WriteCurrent(this.comboBox_HT.Data);

                // Stacks are written before measuring, so entered values are kept for next time
                // even when the measurement fails.
                this.comboBox_StakeH.WriteStack();
                this.comboBox_LengthWidth.WriteStack();

                //測定
                if (this.m_Data.InstrumentPosition == InstrumentPosition.Other)
                {
                    // If MeasureBS returns false, the handler returns without leaving this page.
                    if (!this.m_Data.MeasureBS(Resources.View_StartPos_Width))
                        return;
                }
                else
                {
                    // No measurement in this branch: the entered heights are copied onto the data
                    // and SetStationData applies them.
                    this.m_Data.HeightInstrument = this.comboBox_HT.Data;
                    this.m_Data.HeightStakeBS = this.comboBox_StakeH.Data;

                    this.m_Data.SetStationData();
                }

				// 画面表示
				this.MoveToThePage(2);
            }
            catch (Exception exp)
            {
                ExceptionMessage.Show(exp);
            }
        }

        #endregion

        #region プライベート

        //============================================================
        /// <summary>
        /// ボタンの割当
        /// </summary>
        //============================================================
        private void SetButtonInstance()
        {
            //Nextボタン
            this.button_Next = this.button_First;
        }

        /// <summary>
        /// Wired to ButtonCancelClick in InitializeComponent.
        /// </summary>
        private void button_Prev_Click(object sender, EventArgs e)
        {
            Event_ButtonPrev_Click(sender, e);
        }

        /// <summary>
        /// Wired to ButtonOKClick in InitializeComponent.
        /// </summary>
        private void button_Next_Click(object sender, EventArgs e)
        {
            Event_ButtonNext_Click(sender, e);
        }

        #endregion

        #region フィールド

        private XSecData m_Data;                             //縦横断管理用データ
        private BaseButton button_Next;                     //Nextボタン
        /// <summary>
        /// Set to true after the first activation loads the stake and width stacks, so they are not
        /// loaded again.
        /// </summary>
        private bool m_flag = false;  //2007/2/2 ﾒﾓﾘ確保をしてしまった場合を回避指定

        #endregion

        #region

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // components is created in InitializeComponent and owns the three distance combo
                // boxes, so disposing it also releases them.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// Container passed to each ComboBoxDistance constructor and disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ObveDex.Mobile.UIParts.BaseGroupBox groupBox;
        private System.Windows.Forms.Label label_StakeH;
        private ObveDex.Mobile.UIParts.ComboBoxDistance comboBox_HT;
        private System.Windows.Forms.Label label_HT;
        private ObveDex.Mobile.UIParts.ComboBoxDistance comboBox_StakeH;
        private System.Windows.Forms.Label label_LengthWidth;
        private ObveDex.Mobile.UIParts.ComboBoxDistance comboBox_LengthWidth;

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox = new ObveDex.Mobile.UIParts.BaseGroupBox();
            this.label_HT = new System.Windows.Forms.Label();
            this.comboBox_HT = new ObveDex.Mobile.UIParts.ComboBoxDistance(this.components);
            this.label_StakeH = new System.Windows.Forms.Label();
            this.comboBox_StakeH = new ObveDex.Mobile.UIParts.ComboBoxDistance(this.components);
            this.label_LengthWidth = new System.Windows.Forms.Label();
            this.comboBox_LengthWidth = new ObveDex.Mobile.UIParts.ComboBoxDistance(this.components);
            this.panel_Button.SuspendLayout();
            this.panel_Top.SuspendLayout();
            this.panel_Bottom.SuspendLayout();
            this.SuspendLayout();
            this.pictureBox_Mes.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.textBox_Mes.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.button_First.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.button_Second.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.button_Third.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.button_Fourth.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.panel_Top.Controls.Add(this.comboBox_LengthWidth);
            this.panel_Top.Controls.Add(this.label_LengthWidth);
            this.panel_Top.Controls.Add(this.comboBox_StakeH);
            this.panel_Top.Controls.Add(this.label_StakeH);
            this.panel_Top.Controls.Add(this.comboBox_HT);
            this.panel_Top.Controls.Add(this.label_HT);
            this.panel_Top.Controls.Add(this.groupBox);
            this.groupBox.Location = new System.Drawing.Point(0, 0);
            this.groupBox.Name = "groupBox";
            this.groupBox.Size = new System.Drawing.Size(240, 107);
            this.groupBox.Title = "幅杭点設定";
            this.label_HT.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.label_HT.Location = new System.Drawing.Point(3, 22);
            this.label_HT.Name = "label_HT";
            this.label_HT.Size = new System.Drawing.Size(100, 20);
            this.label_HT.Text = "測標高:";
            this.comboBox_HT.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.comboBox_HT.DropDownStyleEx = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.comboBox_HT.Location = new System.Drawing.Point(109, 20);
            this.comboBox_HT.Max = 99.99;
            this.comboBox_HT.Min = -9.99;
            this.comboBox_HT.Name = "comboBox_HT";
            this.comboBox_HT.Size = new System.Drawing.Size(120, 24);
            this.comboBox_HT.TabIndex = 2;
            this.comboBox_HT.Type = ObveDex.Mobile.UIParts.ComboBoxDistanceType.HtRefHeight;
            this.label_StakeH.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.label_StakeH.Location = new System.Drawing.Point(3, 47);
            this.label_StakeH.Name = "label_StakeH";
            this.label_StakeH.Size = new System.Drawing.Size(100, 20);
            this.label_StakeH.Text = "杭長:";
            this.comboBox_StakeH.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.comboBox_StakeH.DropDownStyleEx = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.comboBox_StakeH.Location = new System.Drawing.Point(109, 45);
            this.comboBox_StakeH.Max = 99.99;
            this.comboBox_StakeH.Min = -9.99;
            this.comboBox_StakeH.Name = "comboBox_StakeH";
            this.comboBox_StakeH.Null = true;
            this.comboBox_StakeH.Size = new System.Drawing.Size(120, 24);
            this.comboBox_StakeH.TabIndex = 5;
            this.comboBox_StakeH.Type = ObveDex.Mobile.UIParts.ComboBoxDistanceType.StackLength;
            this.label_LengthWidth.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.label_LengthWidth.Location = new System.Drawing.Point(3, 72);
            this.label_LengthWidth.Name = "label_LengthWidth";
            this.label_LengthWidth.Size = new System.Drawing.Size(100, 20);
            this.label_LengthWidth.Text = "幅杭距離:";
            this.comboBox_LengthWidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.comboBox_LengthWidth.DropDownStyleEx = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.comboBox_LengthWidth.Location = new System.Drawing.Point(109, 70);
            this.comboBox_LengthWidth.Max = 999.0;
            this.comboBox_LengthWidth.Min = -999.0;
            this.comboBox_LengthWidth.Name = "comboBox_LengthWidth";
            this.comboBox_LengthWidth.Null = true;
            this.comboBox_LengthWidth.Size = new System.Drawing.Size(120, 24);
            this.comboBox_LengthWidth.TabIndex = 21;
            this.comboBox_LengthWidth.Type = ObveDex.Mobile.UIParts.ComboBoxDistanceType.StackLength;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ButtonCancelType = ObveDex.Mobile.UIParts.ButtonCancelType.None;
            this.ButtonOKType = ObveDex.Mobile.UIParts.ButtonOKType.Next;
            this.ClientSize = new System.Drawing.Size(318, 215);
            this.HelpContents = Resources.HELP_XSecCoord_WidthHeitCent_3;
            this.MapTsIcon = ObveDex.Mobile.UIParts.MapTsType.Stakeout;
            this.MenuItemEndVisible = true;
            this.Name = "XSectionBMWidthForm";
            this.Text = "幅杭点設定";
            this.ButtonCancelClick += new System.EventHandler(this.button_Prev_Click);
            this.ButtonOKClick += new System.EventHandler(this.button_Next_Click);
            this.panel_Button.ResumeLayout(false);
            this.panel_Top.ResumeLayout(false);
            this.panel_Bottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        #endregion
    }
}
