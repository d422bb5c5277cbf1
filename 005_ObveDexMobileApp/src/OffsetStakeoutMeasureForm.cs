/*
 * Measuring page of the offset stakeout that records staked points and writes them to the log. On
 * load it tells the base form whether 3D checks apply. OK opens the record module through the base
 * Module call, with recordForm_ButtonOK_Clicked as the callback. That callback stores the point
 * name, logs the point, advances the point name and returns to OffsetPrmForm. The offset header is
 * written to the log at most once per form instance; each recorded point adds a child entry.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ObveDex.Mobile.UIParts;
using ObveDex.Mobile.DataOperation;
using ObveDex.Mobile.Common;


using CoordinateControlEx;

namespace ObveDex.Mobile.App
{
	/// <summary>
	/// OffsetStakeoutMeasureForm の概要の説明です。
	/// </summary>
    internal sealed class OffsetStakeoutMeasureForm : StakeoutMeasureForm
	{
        private System.ComponentModel.IContainer components = null;

		private OffsetData m_Data;

        /// <summary>
        /// Set after the first header is written, so later points of the same form instance add
        /// only child entries.
        /// </summary>
        bool m_LogFlag = false;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        # region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// 必要なメソッド。
        /// これを変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OffsetStakeoutMeasureForm));
            this.panel_Back.SuspendLayout();
            this.panel_Top.SuspendLayout();
            this.panel_Button.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox
            // 
            resources.ApplyResources(this.pictureBox, "pictureBox");
            // 
            // label_Info4
            // 
            resources.ApplyResources(this.label_Info4, "label_Info4");
            // 
            // label_Info3
            // 
            resources.ApplyResources(this.label_Info3, "label_Info3");
            // 
            // label_Info2
            // 
            resources.ApplyResources(this.label_Info2, "label_Info2");
            // 
            // label_Info1
            // 
            resources.ApplyResources(this.label_Info1, "label_Info1");
            // 
            // label_Data4
            // 
            resources.ApplyResources(this.label_Data4, "label_Data4");
            // 
            // label_Data3
            // 
            resources.ApplyResources(this.label_Data3, "label_Data3");
            // 
            // label_Data2
            // 
            resources.ApplyResources(this.label_Data2, "label_Data2");
            // 
            // label_Data1
            // 
            resources.ApplyResources(this.label_Data1, "label_Data1");
            // 
            // label_Title4
            // 
            resources.ApplyResources(this.label_Title4, "label_Title4");
            // 
            // label_Title3
            // 
            resources.ApplyResources(this.label_Title3, "label_Title3");
            // 
            // label_Title2
            // 
            resources.ApplyResources(this.label_Title2, "label_Title2");
            // 
            // label_Title1
            // 
            resources.ApplyResources(this.label_Title1, "label_Title1");
            // 
            // button_View
            // 
            resources.ApplyResources(this.button_View, "button_View");
            // 
            // pictureBox_Title4
            // 
            resources.ApplyResources(this.pictureBox_Title4, "pictureBox_Title4");
            // 
            // pictureBox_Title3
            // 
            resources.ApplyResources(this.pictureBox_Title3, "pictureBox_Title3");
            // 
            // pictureBox_Title2
            // 
            resources.ApplyResources(this.pictureBox_Title2, "pictureBox_Title2");
            // 
            // pictureBox_Title1
            // 
            resources.ApplyResources(this.pictureBox_Title1, "pictureBox_Title1");
            // 
            // label_Message
            // 
            resources.ApplyResources(this.label_Message, "label_Message");
            // 
            // pictureBox_Data1
            // 
            resources.ApplyResources(this.pictureBox_Data1, "pictureBox_Data1");
            // 
            // pictureBox_Data2
            // 
            resources.ApplyResources(this.pictureBox_Data2, "pictureBox_Data2");
            // 
            // pictureBox_Data3
            // 
            resources.ApplyResources(this.pictureBox_Data3, "pictureBox_Data3");
            // 
            // pictureBox_Data4
            // 
            resources.ApplyResources(this.pictureBox_Data4, "pictureBox_Data4");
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
            // OffsetStakeoutMeasureForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.ButtonOKClick += new System.EventHandler(this.form_ButtonOK_Click);
            this.Name = "OffsetStakeoutMeasureForm";
            this.panel_Back.ResumeLayout(false);
            this.panel_Top.ResumeLayout(false);
            this.panel_Button.ResumeLayout(false);
            this.ResumeLayout(false);

		}

        private void form_ButtonOK_Click(object sender, System.EventArgs e)
        {
            Event_ButtonOK_Click(sender, e);
        }

        # endregion

        /// <summary>
        /// No OffsetData is attached here; the other constructor passes data to the base and keeps
        /// it in m_Data.
        /// </summary>
        public OffsetStakeoutMeasureForm()
		{
            InitializeComponent();
		}
		
		public OffsetStakeoutMeasureForm(OffsetData data):base(data)
		{
			InitializeComponent();

			m_Data = data;
		}
		
        protected override void OnPageLoad()
        {
            try
            {
                base.OnPageLoad();

                // CheckDimention is true only when both CoordP1 and CoordP2 report 3D coordinates.
                base.CheckDimention = this.CheckDimension();
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

		private bool CheckDimension()
		{
            if (!m_Data.CoordP1.IsExist3D())
            {
                return false;
            }
            if (!m_Data.CoordP2.IsExist3D())
            {
                return false;
            }
			return true;	
		}
        
        /// <summary>
        /// OKボタンを押された場合
        /// </summary>
		private void Event_ButtonOK_Click(object sender, System.EventArgs e)
		{
            try
            {
                // The Offset type and the OffsetPrmForm target go to the base module; recording is
                // completed in recordForm_ButtonOK_Clicked.
                this.Module(m_Data.StakeoutInfo,
                    CoordinateControl.StakeoutType.Offset,
                    new EventHandler(recordForm_ButtonOK_Clicked),
                    m_Data.OffsetPrmForm);
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
		}

        //OKボタンを押されて計測した座標（Record）をDBに登録する場合
        private void recordForm_ButtonOK_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The name is copied and Record set before logging, so the log entry carries the
                // recorded name; the point name is advanced only after logging.
                RecordSuperClass form = (RecordSuperClass)sender;

                base.StakeoutInfo.MeasureCoordinate.PointName = form.CoordinateControlEx.RecordedPointName;

                base.StakeoutInfo.Record = true;

                //観測点のログをさせる場合
                OffsetStakeoutLog(base.StakeoutInfo, base.StakeoutInfo.MeasureCoordinate);

                MesBoxTimerFormEx.ShowRecordedMessage();

                m_Data.IncrementStakeoutPoineName(base.StakeoutInfo.MeasureCoordinate.PointName);

                // Returns to OffsetPrmForm once the point is recorded.
                base.Close(m_Data.OffsetPrmForm);
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        //ログインクリメント
        private void OffsetStakeoutLog(BaseStakeoutInfo stakeoutInfo, SurveyCoordinate coordinate)
        {
            // The header holds the coordinate method, P1, P2, length, width, height and the
            // azimuth from P1 to P2.
            LogRecord log = new LogRecord(m_Data.DataCenter.LogWriter, m_Data.DataCenter.CurrentStation);

            if (m_LogFlag == false)
            {
                log.LogStart(TagNo.StakeoutOffset);

                //25.オフセットの座標算出方法
                log.LogOutAtrb(AtrNo.ComputeLicense, (int)m_Data.SelectWayCoord);

                //オフセットの座標;
                log.LogOutCoordP1(m_Data.CoordP1, true);
                log.LogOutCoordP2(m_Data.CoordP2, true);

                //オフセットの距離;
                log.LogOutValue(AtrNo.Length, m_Data.Length);
                log.LogOutValue(AtrNo.Width, m_Data.Width);

                // An empty height is logged as 0.0, so the BsPntZ attribute is always written.
                if (m_Data.Height != Distance.DataEmpty)
                {
                    log.LogOutValue(AtrNo.BsPntZ, m_Data.Height);
                }
                else
                {
                    log.LogOutValue(AtrNo.BsPntZ, 0.0);
                }

                //オフセットの方位角;
                log.LogOutAzFrom2Pt(m_Data.CoordP1, m_Data.CoordP2);

                log.LogEnd();

                m_LogFlag = true;
            }

            //参照点;
            SurveyCoordinate offsetCoordinate1 = (m_Data.SelectWayRefPoint == false) ? m_Data.CoordP1 : m_Data.CoordP2;

            // The reference point is P1 when SelectWayRefPoint is false and P2 when it is true;
            // only the Z of this difference goes into the child entry.
            Coordinate offsetValue = RoundCalc.Subtract(coordinate.Coordinate, offsetCoordinate1.Coordinate);

            //粋杭;
            log.LogChildStkOffset(
                stakeoutInfo.StakeoutCoordinate,
                stakeoutInfo.TsRawData,
                coordinate,
                m_Data.SelectWayRefPoint, offsetValue.Z);
        }
    }
}
