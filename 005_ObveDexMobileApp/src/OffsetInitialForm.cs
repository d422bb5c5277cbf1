/*
 * First page of the offset stakeout flow, where the user chooses whether P1 and P2 come from a
 * survey or from registered coordinates. OnPageLoad restores the last choice from
 * OffsetStakeoutPrmIO into the radio buttons and the shared OffsetData. Pressing Next writes the
 * choice back and moves to the matching page. That page is created on first use, then cached and
 * reused. Prev and the End menu leave the flow through CloseAll. OffsetDraw paints the explanatory
 * diagram.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ObveDex.Mobile.UIParts;
using ObveDex.Mobile.DataOperation;
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.App
{
	/// <summary>
	/// OffsetInitialForm の概要の説明です。
	/// </summary>
    internal sealed class OffsetInitialForm : BaseFormNextPrevPicture
	{
		/// <summary>
		/// The OffsetData shared with the following pages; this form sets its SelectWayCoord and
		/// passes the same instance on to whichever page is created.
		/// </summary>
		private OffsetData m_Data;
		/// <summary>
		/// Each of these two pages is built and added at most once per form instance, so going back
		/// and pressing Next again reuses the existing page.
		/// </summary>
		private OffsetFromSVForm m_DefLineSV = null;
		private OffsetFromDBForm m_DefLineDB = null;
		private System.ComponentModel.IContainer components = null;
		private BaseGroupBox groupBox;
		private System.Windows.Forms.RadioButton radioButton_DB;
		private System.Windows.Forms.RadioButton radioButton_SV;

		/// <summary>
		/// Builds its own empty OffsetData; the public constructor instead takes the instance
		/// shared with the rest of the flow.
		/// </summary>
		private OffsetInitialForm()
		{
			InitializeComponent();
		
			m_Data = new OffsetData();
		}
		
		public OffsetInitialForm(OffsetData data)
		{
            // Any exception from setup is reported through ExceptionMessage instead of reaching
            // the caller.
            try
            {
                m_Data = data;
            
                InitializeComponent();
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
		}

		private void Event_ButtonNext_Click(object sender, System.EventArgs e)
		{
            try
            {
                // SelectWayCoord is taken again from the radio state here, whatever the
                // CheckedChanged handlers last wrote.
                if (radioButton_SV.Checked == true)
                {
                    m_Data.SelectWayCoord = OffsetData.DefSelectWayCoord.Survey;
                }
                else
                {
                    m_Data.SelectWayCoord = OffsetData.DefSelectWayCoord.SelectFromDB;
                }
                m_Data.Clear();

                // WriteReg is called before navigation, so the choice is stored even if the next
                // page's construction throws.
                this.WriteReg();

                if (m_Data.SelectWayCoord == OffsetData.DefSelectWayCoord.Survey)
                {
                    MoveToThe_SvFormPage();
                }
                else
                {
                    MoveToThe_DbFormPage();
                }
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
		}
		
		/// <summary>
		/// 座標を測量から読込む場合
		/// </summary>
		private void MoveToThe_SvFormPage()
		{
            // The page is created and added only on first use; later calls only switch to it.
            if (null == m_DefLineSV)
			{
				
				m_DefLineSV = new OffsetFromSVForm(m_Data);
				
				Add(m_DefLineSV);
			}
            MoveToThePage(m_DefLineSV);
		}
		
		/// <summary>
		/// 座標を登録座標から読込む場合
		/// </summary>
		private void MoveToThe_DbFormPage()
		{
            if (null == m_DefLineDB)
			{
				
				m_DefLineDB = new OffsetFromDBForm(m_Data);
				
				Add(m_DefLineDB);
			}
            MoveToThePage(m_DefLineDB);
		}

        private void Event_ButtonPrev_Click(object sender, System.EventArgs e)
		{
            try
            {
                // Prev passes false to CloseAll; the End menu passes true, and only after the user
                // confirms.
                CloseAll(false);
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
		}
        
        /// <summary>
        /// CheckedChanged fires on both check and uncheck, and this handler ignores Checked;
        /// SetBitmapAndMsg picks its text from radioButton_SV.Checked.
        /// </summary>
        private void Event_RadioButtonSV_CheckedChanged(object sender, System.EventArgs e)
		{
            try
            {
                m_Data.SelectWayCoord = OffsetData.DefSelectWayCoord.Survey;
                SetBitmapAndMsg();
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
		}

        private void Event_RadioButtonDB_CheckedChanged(object sender, System.EventArgs e)
		{
            try
            {
                m_Data.SelectWayCoord = OffsetData.DefSelectWayCoord.SelectFromDB;
                SetBitmapAndMsg();
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
		}

        protected override void OnPageLoad()
        {
            try
            {
                base.OnPageLoad();
                // ReadReg runs after the base load, so the stored choice replaces the designer
                // default, where SV is checked.
                this.ReadReg();
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        protected override void OnActivated()
        {
            try
            {
                base.OnActivated();

                // The message is refreshed on every activation, so it matches the radio state when
                // the user returns from a later page.
                SetBitmapAndMsg();
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        private void SetBitmapAndMsg()
        {
            // テキストボックスのメッセージ;
            textBox_Mes.Text = radioButton_SV.Checked ? Properties.Resources.MsgInputFromSV : Properties.Resources.MsgInputFromDV;
            // Puts the caret at the start of the message text.
            textBox_Mes.SelectionStart = 0;
        }

        protected override void OnMenuItemEndClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult result = MesBox.Show(Properties.Resources.QueMes_EndStakeout, MessageBoxIcon.Question);
                // Any answer other than Yes leaves the flow open.
                if (DialogResult.Yes == result)
                {
                    CloseAll(true);
                }
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

		/// <summary>
		/// フォームの描画
		/// </summary>
		/// <param name="draw"></param>
		protected override void OnPaintDraw(DrawDraw draw)
		{
            try
            {
                OffsetDraw.Draw_Offset(draw);
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
		}

		private void ReadReg()
		{
			OffsetStakeoutPrmIO rg = new OffsetStakeoutPrmIO();
			rg.Read();
			// Any stored value other than Survey, including an undefined one, selects the DB radio
			// button.
			if (rg.SelectWayCoord == OffsetData.DefSelectWayCoord.Survey)
			{
				radioButton_SV.Checked = true;
				m_Data.SelectWayCoord = OffsetData.DefSelectWayCoord.Survey;
			}
			else
			{
				radioButton_DB.Checked = true;
				m_Data.SelectWayCoord = OffsetData.DefSelectWayCoord.SelectFromDB;
			}
		}
		
		private void WriteReg()
		{
			OffsetStakeoutPrmIO rg = new OffsetStakeoutPrmIO();
			// Read runs first, so Write puts back the other five stored parameters unchanged and
			// only SelectWayCoord changes.
			rg.Read();
			rg.SelectWayCoord = radioButton_SV.Checked ? OffsetData.DefSelectWayCoord.Survey : OffsetData.DefSelectWayCoord.SelectFromDB;
			rg.Write();
		}

        #region イベントハンドラ


        /// <summary>
        /// Designer-wired handlers only forward to the Event_ methods, which hold the try/catch.
        /// </summary>
        private void button_Prev_Click(object sender, EventArgs e)
        {
            this.Event_ButtonPrev_Click(sender, e);
        }

        private void button_Next_Click(object sender, EventArgs e)
        {
            this.Event_ButtonNext_Click(sender, e);
        }

        private void radioButton_SV_CheckedChanged(object sender, EventArgs e)
        {
            this.Event_RadioButtonSV_CheckedChanged(sender, e);
        }

        private void radioButton_DB_CheckedChanged(object sender, EventArgs e)
        {
            this.Event_RadioButtonDB_CheckedChanged(sender, e);
        }


        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// SV is checked before its CheckedChanged handler is attached, so that initial check
        /// raises no event; the base OK and Cancel buttons are set up as Next and Prev.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OffsetInitialForm));
            this.groupBox = new BaseGroupBox();
            this.radioButton_DB = new System.Windows.Forms.RadioButton();
            this.radioButton_SV = new System.Windows.Forms.RadioButton();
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
            // 
            // panel_Top
            // 
            this.panel_Top.Controls.Add(this.groupBox);
            // 
            // groupBox
            // 
            this.groupBox.Controls.Add(this.radioButton_DB);
            this.groupBox.Controls.Add(this.radioButton_SV);
            resources.ApplyResources(this.groupBox, "groupBox");
            this.groupBox.Name = "groupBox";
            // 
            // radioButton_DB
            // 
            resources.ApplyResources(this.radioButton_DB, "radioButton_DB");
            this.radioButton_DB.Name = "radioButton_DB";
            this.radioButton_DB.TabStop = false;
            this.radioButton_DB.CheckedChanged += new System.EventHandler(this.radioButton_DB_CheckedChanged);
            // 
            // radioButton_SV
            // 
            this.radioButton_SV.Checked = true;
            resources.ApplyResources(this.radioButton_SV, "radioButton_SV");
            this.radioButton_SV.Name = "radioButton_SV";
            this.radioButton_SV.CheckedChanged += new System.EventHandler(this.radioButton_SV_CheckedChanged);
            // 
            // OffsetInitialForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ButtonCancelType = ButtonCancelType.Prev;
            this.ButtonOKType = ButtonOKType.Next;
            resources.ApplyResources(this, "$this");
            this.HelpContents = "so_ofs_ln";
            this.MenuItemEndVisible = true;
            this.Name = "OffsetInitialForm";
            this.ButtonCancelClick += new System.EventHandler(this.button_Prev_Click);
            this.ButtonOKClick += new System.EventHandler(this.button_Next_Click);
            this.panel_Top.ResumeLayout(false);
            this.panel_Bottom.ResumeLayout(false);
            this.panel_Button.ResumeLayout(false);
            this.groupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
