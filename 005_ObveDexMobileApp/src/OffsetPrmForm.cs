/*
 * Collects offset stakeout parameters (reference point choice, length, a width signed by a
 * left/right toggle, and optional 3D and P1 height options) and passes them on through the shared
 * OffsetData and stored settings. On page load, saved settings and input history fill the
 * controls. Next copies the control values into OffsetData, saves history and settings, then shows
 * the select page when 3D is checked and enabled; otherwise it computes the stakeout offset and
 * shows the stakeout measure page. Child pages are built once and reused. ChangeButtonCaption
 * switches between setup mode, where Prev goes to page 1, and normal mode, where Prev closes the
 * form.
 */
using System;
using System.Windows.Forms;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;


namespace ObveDex.Mobile.App
{
    internal sealed partial class OffsetPrmForm : BaseFormNextPrevPicture
    {
        /// <summary>
        /// Offset data shared with the child pages. Only the public constructor sets it; the
        /// private one leaves it null.
        /// </summary>
        OffsetData m_Data;

        /// <summary>
        /// Child pages are created on first use and kept, so later Next clicks reuse the same
        /// instances.
        /// </summary>
        OffsetPrmSelectForm m_PrmSelectForm;
        StakeoutMeasureForm m_StakeoutForm;

        /// <summary>
        /// Set by ChangeButtonCaption; while true, Prev moves to page 1 instead of closing this
        /// form.
        /// </summary>
        bool m_SetupFlag;

        /// <summary>
        /// When false, the entered width is negated on Next. For example, 2.5 with Left selected is
        /// stored as -2.5. It is loaded in ReadReg and flipped by the width button.
        /// </summary>
        bool m_Direction;       // true:Right

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private OffsetPrmForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="data">偏心データ</param>
        public OffsetPrmForm(OffsetData data)
        {
            // A failure here is shown to the user and the constructor still returns normally.
            try
            {
                m_Data = data;

                InitializeComponent();
            }
            catch (Exception exce)
            {
                ExceptionMessage.Show(exce);
            }
        }

        /// <summary>
        /// These designer-wired handlers only forward to the Event_ methods below.
        /// </summary>
        private void button_Prev_Click(object sender, System.EventArgs e)
        {
            Event_ButtonPrev_Click(sender, e);
        }

        private void button_Next_Click(object sender, System.EventArgs e)
        {
            Event_ButtonNext_Click(sender, e);
        }

        private void button_Width_Click(object sender, System.EventArgs e)
        {
            Event_ButtonWidth_Click(sender, e);
        }

        private void checkBox_3D_CheckStateChanged(object sender, System.EventArgs e)
        {
            Event_CheckBox3D_CheckStateChanged(sender, e);
        }
        
        /// <summary>
        /// NextPageButton Click イベント
        /// 次ページ送り
        ///   　  
        /// ・入力値の検証
        ///     -- (OK) 次のページへ
        ///     -- (NG) メッセージ表示
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">イベント</param>
        void Event_ButtonNext_Click(object sender, System.EventArgs e)
        {
            try
            {
             //次ページ送り
			    m_Data.SelectWayRefPoint = (comboBox_RefPoint.SelectedIndex == 0) ? false : true;
                // A disabled P1 checkbox (3D prerequisites missing) always stores false, whatever
                // it shows.
                m_Data.P1HeightConst = checkBox_P1Const.Enabled ? checkBox_P1Const.Checked : false;

                // Height is cleared unless 3D is both checked and enabled; otherwise it keeps its
                // existing value.
                if (!checkBox_3D.Checked || !checkBox_3D.Enabled)
                {
                    m_Data.Height = Distance.DataEmpty;
                }

                m_Data.Length = comboBox_Distance.Data;
                m_Data.Width = comboBox_Width.Data;
                if (!m_Direction)
                {
                    m_Data.Width *= -1;
                }

                // Saves the entered values to input history so ReadStack in OnPageLoad can offer
                // them again.
                comboBox_Distance.WriteStack();
                comboBox_Width.WriteStack();

                // WriteReg reads m_Data.SelectWayRefPoint, so it must run after that field is
                // assigned above.
                WriteReg();

                MoveToTheNext_ResultPage();
            }
            catch (Exception exce)
            {
                ExceptionMessage.Show(exce);
            }
        }

        private void MoveToTheNext_ResultPage()
        {
            m_Data.OffsetPrmForm = this;

   		    // Uses the same condition as the Height clearing. In 3D mode no offset is computed
   		    // here; the select page takes over.
   		    if(checkBox_3D.Enabled && checkBox_3D.Checked)
            {
                MoveToTheSelectPage();
                return;
            }

            // If the calculation fails, the user stays on this page.
            if(!m_Data.CalcStakeOutOffset())
            {
                return;
            }

            MoveToTheStakeOutPage();
        }

        private void MoveToTheSelectPage()
        {
            if (m_PrmSelectForm == null)
            {
                m_PrmSelectForm = new OffsetPrmSelectForm(m_Data);
                Add(m_PrmSelectForm);
            }
            MoveToThePage(m_PrmSelectForm);
        }

        private void MoveToTheStakeOutPage()
        {
            // The target comes from the stakeout result just produced by CalcStakeOutOffset, so
            // this must run after it.
            m_Data.TargetCoordinate = m_Data.StakeoutInfo.StakeoutCoordinate;

            if (m_StakeoutForm == null)
            {
                // The field is typed StakeoutMeasureForm but holds the offset variant, created
                // once with this form's title and end prompt.
                m_StakeoutForm = new OffsetStakeoutMeasureForm(m_Data);
                m_StakeoutForm.Text = Text;
                m_StakeoutForm.MenuItemEndVisible = true;
                m_StakeoutForm.EndMessage = Properties.Resources.QueMes_EndStakeout;
                Add(m_StakeoutForm);
            }
            //TurnTo
            m_StakeoutForm.TurnToCoord = m_Data.TargetCoordinate.Coordinate;

            MoveToThePage(m_StakeoutForm);
        }


        /// <summary>
        /// 前ページへ戻る
        /// 　　
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">イベント</param>
        void Event_ButtonPrev_Click(object sender, System.EventArgs e)
        {
            try
            {
                // In setup mode Prev returns to page 1; otherwise it closes only this form.
                if (m_SetupFlag)
                {
                    MoveToThePage(1);
                }
                else
                {
                    Close();
                }
            }
            catch (Exception exce)
            {
                ExceptionMessage.Show(exce);
            }
        }

        void Event_ButtonWidth_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Each click flips the direction and shows the label of the new side.
                if (m_Direction)
                {
                    button_Width.Text = AppResources.ButtonLabel_Left;
                    m_Direction = false;
                }
                else
                {
                    button_Width.Text = AppResources.ButtonLabel_Right;
                    m_Direction = true;
                }
            }
            catch (Exception exce)
            {
                ExceptionMessage.Show(exce);
            }
        }

        void Event_CheckBox3D_CheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                ButtonOKType okType;

                // Only the kind of OK button changes. Setting Checked in ReadReg also raises this
                // event, so loading settings updates the button too.
                if (this.checkBox_3D.Checked)
                {
                    okType = ButtonOKType.NextMeasurePage;
                }
                else
                {
                    okType = ButtonOKType.NextPage;
                }
                this.ButtonOKType = okType;
            }
            catch (Exception exce)
            {
                ExceptionMessage.Show(exce);
            }
        }

        /// <summary>
        /// OnPageLoad
        /// </summary>
        protected override void OnPageLoad()
        {
            try
            {
                base.OnPageLoad();

                // ReadReg sets checkbox states and direction before the history is loaded.
                ReadReg();

                SetBitmapAndMsg();

                // Fills both combos from their own history stacks.
                comboBox_Distance.ReadStack(StakeoutOffset.StackDistance, 2);
                comboBox_Width.ReadStack(StakeoutOffset.StackWidth, 2);
            }
            catch (Exception exce)
            {
                ExceptionMessage.Show(exce);
            }
        }
        /// <summary>
        /// 図とメッセージをセットする
        /// </summary>
        private void SetBitmapAndMsg()
        {
            textBox_Mes.Text = Properties.Resources.Help_Line_OffsetPrm;
            textBox_Mes.SelectionStart = 0;
        }

        /// <summary>
        /// OnMenuItemEndClick
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">イベント</param>
        protected override void OnMenuItemEndClick(object sender, EventArgs e)
        {
            try
            {
				// Only a Yes answer closes all pages; any other answer leaves the form open.
				DialogResult result = MesBox.Show(Properties.Resources.QueMes_EndStakeout, 
                                                   MessageBoxIcon.Question);
				if(DialogResult.Yes == result)
				{
					CloseAll(true);
				}       
            }
            catch (Exception exce)
            {
                ExceptionMessage.Show(exce);
            }
        }

        /// <summary>
        /// 作図コントロールの作図内容決定イベント
        /// </summary>
        /// <param name="draw">設計図リスト</param>
        protected override void OnPaintDraw(DrawDraw draw)
        {
            try
            {
                OffsetDraw.Draw_Offset(draw);
            }
            catch (Exception exce)
            {
                ExceptionMessage.Show(exce);
            }
        }
        
        protected override void OnButtonTSClicked()
        {
            try
            {
                JobManagerTool tool = new JobManagerTool(m_Data.DataCenter);
                // When a job is selected, the station setup is checked and ReadReg runs again,
                // re-evaluating the 3D prerequisites against the current station and points.
                if (tool.CheckSelected_JobInfo())
                {
                    m_Data.StationSetup.CheckStationSetupModule();
                    ReadReg();
                }
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// true selects setup mode (Save/Cancel buttons); false selects normal mode (measure/Prev
        /// buttons).
        /// </summary>
        public void ChangeButtonCaption(bool mode)
        {
            if (!mode)
            {
                this.ButtonOKType = UIParts.ButtonOKType.NextMeasurePage;
                this.ButtonCancelType = UIParts.ButtonCancelType.PrevPage;
            }
            else
            {
                this.ButtonOKType = UIParts.ButtonOKType.Save;
                this.ButtonCancelType = UIParts.ButtonCancelType.Cancel;
            }
            m_SetupFlag = mode;
        }

        #region レジストリ情報

        void ReadReg()
        {
            OffsetStakeoutPrmIO io = new OffsetStakeoutPrmIO();

            io.Read();

            // 前提条件をチェック
            if(m_Data.Station.InstrumentCoordinate.Z == Distance.DataEmpty ||
               !m_Data.CoordP1.IsExist3D() ||
               !m_Data.CoordP2.IsExist3D() )
            {
                // 3D needs an instrument height plus 3D coordinates for P1 and P2. If any is
                // missing, both options are forced off and disabled.
                checkBox_3D.Checked = false;
                checkBox_3D.Enabled = false;
                checkBox_P1Const.Checked = false;
                checkBox_P1Const.Enabled = false;
            }
            else
            {
                // Otherwise the stored dimension and P1 choice are restored, and both checkboxes
                // are enabled.
                checkBox_3D.Checked = (io.Dimention == Dimention.DimentionD3) ? true : false;
                checkBox_3D.Enabled = true;
                checkBox_P1Const.Checked = io.P1HeightConst;
                checkBox_P1Const.Enabled = true;
            }

            m_Direction = io.Direction;
            if (m_Direction)
            {
                button_Width.Text = AppResources.ButtonLabel_Right;
            }
            else
            {
                button_Width.Text = AppResources.ButtonLabel_Left;
            }
			// Index 0 means false and 1 means true, matching the mapping in
			// Event_ButtonNext_Click.
			comboBox_RefPoint.SelectedIndex = (!io.SelectWayRefPoint) ? 0 : 1;
        }

        void WriteReg()
        {
            OffsetStakeoutPrmIO io = new OffsetStakeoutPrmIO();

            // The stored values are read first, so anything not assigned here is written back
            // unchanged.
            io.Read();

            // Only Checked is tested. ReadReg unchecks a disabled box, so a disabled box normally
            // saves D2.
            io.Dimention = (checkBox_3D.Checked) ? Dimention.DimentionD3 : Dimention.DimentionD2;
            io.Direction = m_Direction;
            io.SelectWayRefPoint = m_Data.SelectWayRefPoint;

            // The P1 choice is saved only when enabled, so a forced false does not overwrite the
            // stored preference.
            if (checkBox_P1Const.Enabled)
            {
                io.P1HeightConst = checkBox_P1Const.Checked;
            }

            io.Write();
        }
        #endregion
    }
}
