/*
 * A Windows Forms screen collects the centre point's target or instrument height, stake length and
 * eccentric distance for a cross-section survey, and draws the setup with
 * XSectionDraw.DrawBMCenter. The shared XSecData passed to the constructor decides the labels
 * through InstrumentPosition and receives the entered values. On Next, the stake length and
 * eccentric distance are copied into the data and every combo box saves its history. Then either
 * the BS point is measured (position Other) or the instrument height and stake height are stored
 * before moving to page 2.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ObveDex.Mobile.UIParts;
using ObveDex.Mobile.Stakeout;
using ObveDex.Mobile.Common.Setting;
using ObveDex.Mobile.DataEdit;
using ObveDex.Mobile.File;
using ObveDex.Mobile.TSMeasure;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.App.Properties;


namespace ObveDex.Mobile.App
{
	/// <summary>中心点測定画面。</summary>
	internal sealed class XSectionBMCenterForm : BaseFormNextPrevPicture
    {
        private System.ComponentModel.IContainer components = null;
        private BaseGroupBox groupBox;
        private Label label_StakeH;
        private ComboBoxDistance comboBox_HT;
        private Label label_HT;
        private ComboBoxDistance comboBox_StakeH;
        private Label label_LengthEccentric;
        private ComboBoxDistance comboBox_LengthEccentric;
        private BaseButton button_Next;
        /// <summary>
        /// Owned by the caller and shared with the other pages; this form reads InstrumentPosition
        /// from it and writes the entered values back.
        /// </summary>
        private XSecData m_Data;        //データインスタンス
        /// <summary>
        /// Set after the first activation so the stake and eccentric boxes load their stored
        /// history only once; later activations keep whatever the boxes hold.
        /// </summary>
        private bool m_flag = false;


        /// <summary>使用中のリソースをすべてクリーンアップします。</summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox = new BaseGroupBox();
            this.label_HT = new Label();
            this.comboBox_HT = new ComboBoxDistance(this.components);
            this.label_StakeH = new Label();
            this.comboBox_StakeH = new ComboBoxDistance(this.components);
            this.label_LengthEccentric = new Label();
            this.comboBox_LengthEccentric = new ComboBoxDistance(this.components);
            this.panel_Button.SuspendLayout();
            this.panel_Top.SuspendLayout();
            this.panel_Bottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox_Mes
            // 
            this.pictureBox_Mes.Font = new Font("Arial", 10F, FontStyle.Regular);
            // 
            // textBox_Mes
            // 
            this.textBox_Mes.Font = new Font("Tahoma", 9F, FontStyle.Regular);
            // 
            // button_First
            // 
            this.button_First.Font = new Font("Tahoma", 11F, FontStyle.Bold);
            // 
            // button_Second
            // 
            this.button_Second.Font = new Font("Tahoma", 11F, FontStyle.Bold);
            // 
            // button_Third
            // 
            this.button_Third.Font = new Font("Tahoma", 11F, FontStyle.Bold);
            // 
            // button_Fourth
            // 
            this.button_Fourth.Font = new Font("Tahoma", 11F, FontStyle.Bold);
            // 
            // panel_Top
            // 
            this.panel_Top.Controls.Add(this.comboBox_LengthEccentric);
            this.panel_Top.Controls.Add(this.label_LengthEccentric);
            this.panel_Top.Controls.Add(this.comboBox_StakeH);
            this.panel_Top.Controls.Add(this.label_StakeH);
            this.panel_Top.Controls.Add(this.comboBox_HT);
            this.panel_Top.Controls.Add(this.label_HT);
            this.panel_Top.Controls.Add(this.groupBox);
            // 
            // groupBox
            // 
            this.groupBox.Location = new Point(0, 0);
            this.groupBox.Name = "groupBox";
            this.groupBox.Size = new Size(240, 100);
            this.groupBox.Title = "センター点設定";
            // 
            // label_HT
            // 
            this.label_HT.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.label_HT.Location = new Point(3, 22);
            this.label_HT.Name = "label_HT";
            this.label_HT.Size = new Size(100, 20);
            this.label_HT.Text = "測標高:";
            // 
            // comboBox_HT
            // 
            this.comboBox_HT.DropDownStyle = ComboBoxStyle.DropDown;
            this.comboBox_HT.DropDownStyleEx = ComboBoxStyle.DropDown;
            this.comboBox_HT.Location = new Point(109, 20);
            this.comboBox_HT.Max = 99.99;
            this.comboBox_HT.Min = -9.99;
            this.comboBox_HT.Name = "comboBox_HT";
            this.comboBox_HT.Size = new Size(120, 24);
            this.comboBox_HT.TabIndex = 2;
            this.comboBox_HT.Type = ComboBoxDistanceType.Target;
            // 
            // label_StakeH
            // 
            this.label_StakeH.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.label_StakeH.Location = new Point(3, 47);
            this.label_StakeH.Name = "label_StakeH";
            this.label_StakeH.Size = new Size(100, 20);
            this.label_StakeH.Text = "杭長:";
            // 
            // comboBox_StakeH
            // 
            this.comboBox_StakeH.DropDownStyle = ComboBoxStyle.DropDown;
            this.comboBox_StakeH.DropDownStyleEx = ComboBoxStyle.DropDown;
            this.comboBox_StakeH.Location = new Point(109, 45);
            this.comboBox_StakeH.Max = 99.99;
            this.comboBox_StakeH.Min = -9.99;
            this.comboBox_StakeH.Name = "comboBox_StakeH";
            this.comboBox_StakeH.Null = true;
            this.comboBox_StakeH.Size = new Size(120, 24);
            this.comboBox_StakeH.TabIndex = 5;
            this.comboBox_StakeH.Type = ComboBoxDistanceType.Length;
            // 
            // label_LengthEccentric
            // 
            this.label_LengthEccentric.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.label_LengthEccentric.Location = new Point(3, 72);
            this.label_LengthEccentric.Name = "label_LengthEccentric";
            this.label_LengthEccentric.Size = new Size(100, 20);
            this.label_LengthEccentric.Text = "偏心距離:";
            // 
            // comboBox_LengthEccentric
            // 
            this.comboBox_LengthEccentric.DropDownStyle = ComboBoxStyle.DropDown;
            this.comboBox_LengthEccentric.DropDownStyleEx = ComboBoxStyle.DropDown;
            this.comboBox_LengthEccentric.Location = new Point(109, 70);
            this.comboBox_LengthEccentric.Max = 999D;
            this.comboBox_LengthEccentric.Min = -999D;
            this.comboBox_LengthEccentric.Name = "comboBox_LengthEccentric";
            this.comboBox_LengthEccentric.Null = true;
            this.comboBox_LengthEccentric.Size = new Size(120, 24);
            this.comboBox_LengthEccentric.TabIndex = 21;
            this.comboBox_LengthEccentric.Type = ComboBoxDistanceType.Length;
            // 
            // XSectionBMCenterForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ButtonCancelType = ButtonCancelType.Back;
            this.ButtonOKType = ButtonOKType.Next;
            this.ClientSize = new Size(318, 215);
            this.HelpContents = "surv_xsect_centlev";
            this.MapTsIcon = MapTsType.None;
            this.MenuItemEndVisible = true;
            this.Name = "XSectionBMCenterForm";
            this.Text = "センター点設定";
            this.ButtonCancelClick += new EventHandler(this.button_Prev_Click);
            this.ButtonOKClick += new EventHandler(this.button_Next_Click);
            this.panel_Button.ResumeLayout(false);
            this.panel_Top.ResumeLayout(false);
            this.panel_Bottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }


		/// <summary>コンストラクタ。</summary>
        public XSectionBMCenterForm( XSecData data )
		{
            try
            {
                //パラメータ設定
                m_Data = data;

				InitializeComponent();

                // Must run after InitializeComponent and before SetViewData, because SetViewData
                // sets button_Next.Text and button_Next is null until this call.
                SetButtonInstance();

                //画面表示状態設定
                SetViewData();
            }
            catch ( Exception ex )
            {
                // Errors are shown rather than rethrown, so the form can still open partly
                // initialised.
                ExceptionMessage.Show( ex );
            }
        }


        protected override void OnMenuItemEndClick(object sender, EventArgs e)
        {
            try
            {
                // Ending from the menu passes StationSetup as the end type to the page manager.
                m_Data.XSectionPageFrom.AskEndModule(XSectionPageManage.XSectionMsrEndType.StationSetup);
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

		/// <summary>アクティベート時の処理。</summary>
		protected override void OnActivated()
		{
            try
            {
                base.OnActivated();

                // Runs on every activation; SetViewData reads again after it sets Type, so the
                // value shown matches the current instrument position.
                comboBox_HT.ReadStack_Height((Distance)0.0);

                if (!m_flag)
                {
                    // Distance.DataEmpty is passed as the default, so the box may start empty.
                    comboBox_StakeH.ReadStack(SurveyXSection.StackStakeHeight, Distance.DataEmpty);
                    comboBox_LengthEccentric.ReadStack(SurveyXSection.StackLengthEccentric, Distance.DataEmpty);
                    m_flag = true;
                }
                               
                //画面表示状態設定
                SetViewData();
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// 画面表示情報を設定する
        /// </summary>
        private void SetViewData()
        {
            textBox_Mes.Text = Resources.Help_Height_Center;

            // With position Other, the first box is the target height and the button reads Survey;
            // otherwise it is the instrument height and the button reads Next.
            if (m_Data.InstrumentPosition == InstrumentPosition.Other)
            {
                button_Next.Text = Resources.View_Button_Survey;
                label_HT.Text = Resources.View_Height_Target;
                comboBox_HT.Type = ComboBoxDistanceType.Target;
                comboBox_HT.ReadStack_Height((Distance)0.0);
            }
            else
            {
                button_Next.Text = Resources.View_Button_Next;
                label_HT.Text = Resources.View_Height_Instrument;
                comboBox_HT.Type = ComboBoxDistanceType.Instrument;
                comboBox_HT.ReadStack_Height((Distance)0.0);
            }
        }


		/// <summary>ペイント 描画処理。</summary>
		/// <param name="draw">画面クラス。</param>
		protected override void OnPaintDraw(DrawDraw draw)
		{
            try
            {
                XSectionDraw.DrawBMCenter(draw, m_Data);
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
		}


		#region イベント


        /// <summary>前にボタンを押した時の処理。</summary>
        /// <param name="sender">イベントの送信者。</param>
        /// <param name="e">イベントの引数。</param>
        private void Event_ButtonPrev_Click(object sender, EventArgs e)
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


		/// <summary>次にボタンを押した時の処理。</summary>
		/// <param name="sender">イベントの送信者。</param>
		/// <param name="e">イベントの引数。</param>
		private void Event_ButtonNext_Click(object sender, EventArgs e)
		{
            try
            {
                //backup
                m_Data.XMeasurePntBS.StakeLen = (double)comboBox_StakeH.Data;
                m_Data.XMeasurePnts.EccentricDist = comboBox_LengthEccentric.Data;

                // All histories are written before the measurement, so they are kept even when
                // MeasureBS fails and the form stays open.
                comboBox_HT.WriteStack();

                if (m_Data.InstrumentPosition == InstrumentPosition.Other)
                {
                    // Only a target height is recorded as the current target setting; an
                    // instrument height is not.
                    TargetSetReg.WriteCurrent(comboBox_HT.Data);
                }

                comboBox_StakeH.WriteStack();
                comboBox_LengthEccentric.WriteStack();

                //器械点（BS点）測定
                if (m_Data.InstrumentPosition == InstrumentPosition.Other)
                {
                    // A false result leaves the user on this page without moving on.
                    if (!m_Data.MeasureBS(Resources.View_StartPos_Center))
                    {
                        return;
                    }
                }
                else
                {
                    // In this branch the first box holds the instrument height, which
                    // SetStationData uses together with the BS stake height.
                    m_Data.HeightInstrument = comboBox_HT.Data;
                    m_Data.HeightStakeBS = comboBox_StakeH.Data;
                    m_Data.SetStationData();
                }

                // Both branches that reach this line go to page 2.
                MoveToThePage(2);
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
		}

        private void SetButtonInstance()
        {
            // button_Next is an alias for the base form's first button, not a separate control.
            button_Next = button_First;
        }

        private void button_Prev_Click(object sender, EventArgs e)
        {
            // The Back and Next handlers wired in InitializeComponent forward to the event methods
            // in this region.
            Event_ButtonPrev_Click(sender, e);
        }

        private void button_Next_Click(object sender, EventArgs e)
        {
            Event_ButtonNext_Click(sender, e);
        }

		#endregion

    }
}
