/*
 * Measures a stakeout point chosen from the coordinate list and saves the result. OK goes through
 * the base Module record dialog when IsRecord is set, or straight to RecordModule when only IsOK
 * is set. The dialog's OK returns to recordForm_ButtonOK_Clicked, which takes the point name and
 * SO_ID, calls RecordModule and then writes a log entry. RecordModule marks CoordSOInfo measured,
 * stores the raw TS data on StakeoutInfo, saves through CoordStakeout, moves the list form to its
 * next point and closes. CoordSOInfo and StakeoutInfo must be set before OK is pressed.
 */
using System;
using System.Windows.Forms;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.Cad;
using System.Collections.Generic;
using ObveDex.Mobile.Settings;
using ObveDex.Mobile.DataCenter;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// 測量実行クラス(List)
    /// </summary>
    internal sealed class CoordListStakeoutMeasureForm : StakeoutMeasureForm
    {
        private System.ComponentModel.IContainer components = null;

        #region instance data

        /// <summary>
        /// List form that provides the current stakeout info, selects the next point after a save
        /// and is passed to Close.
        /// </summary>
        private CoordListSelectForm m_Form;
        private StakeoutCoordData m_Data;   

        #endregion

        #region event

        // 「OK」ボタンが押された時
        private void form_ButtonOK_Click(object sender, EventArgs e)
        {
            // 「OK」ボタンが押された時
            Event_ButtonOK_Click(sender, e);
        }

        #endregion

        #region ctor

        /// <summary>
        /// Leaves m_Form and m_Data null, and the OK handlers dereference both.
        /// </summary>
        public CoordListStakeoutMeasureForm()
        {
            InitializeComponent();
        }
        public CoordListStakeoutMeasureForm(CoordListSelectForm form, StakeoutCoordData data)
            : base(data)
        {
            InitializeComponent();

            m_Form = form;
            m_Data = data;
        }
        #endregion

        #region intance property
        public CoordSOInfo CoordSOInfo
        {
            get;
            set;
        }

        // RecordModuleで使用。BaseStakeoutInfo は放射ポイントを特殊格納するクラス
        public BaseStakeoutInfo StakeoutInfo
        {
            get;
            set;
        }
        #endregion

        #region Module

        private void Event_ButtonOK_Click(object sender, EventArgs e)
        {
            try
            {
                // This is tested first, so if IsRecord and IsOK are both true the dialog path is
                // taken.
                if (this.IsRecord == true)
                {
                    Module(m_Form.GetCurrentStakeoutInfo(), CoordinateControl.StakeoutType.Coord, new EventHandler(this.recordForm_ButtonOK_Clicked), m_Form);
                }
                else if (this.IsOK)
                {
                    RecordModule();
                }
            }
            catch (Exception ex)
            {
                ObveDex.Mobile.UIParts.ExceptionMessage.Show(ex);
            }
        }

        private void RecordModule()
        {
            this.CoordSOInfo.Measured = true;
            this.StakeoutInfo.TsRawData = new TSRawData(this.TSRawData);

            // IsRecord is false on the IsOK path, so Record stays unchanged there; it becomes true
            // when reached from the record dialog.
            if (this.IsRecord == true)
            {
                this.StakeoutInfo.Record = true;
            }

            CoordStakeout cs = new CoordStakeout(this.m_Data.DataCenter);
            cs.EditSOInfo(this.CoordSOInfo);

            // 次Noを取得
            m_Form.RecordDB_SelectNextPoint();

            Close(m_Form);
        }

        /// <summary>
        /// レコードフォームでＯｋが押されたとき
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void recordForm_ButtonOK_Clicked(object sender, EventArgs e)
        {
            try
            {
                // 記録するポイント名を更新
                CoordinateControlEx.RecordSuperClass form = (CoordinateControlEx.RecordSuperClass)sender;

                // The cast above throws InvalidCastException for a sender of any other type, and
                // the catch below shows it.
                StakeoutInfo.MeasureCoordinate.PointName = form.CoordinateControlEx.RecordedPointName;

                // int型へ変換
                int so_id = form.SO_ID;
                // Set before RecordModule so that EditSOInfo saves the dialog's SO_ID.
                CoordSOInfo.SO_ID = so_id;

                RecordModule();

                // Runs after RecordModule has saved and called Close; an exception inside
                // RecordModule skips the log.
                CoordStakeoutLog(StakeoutInfo, StakeoutInfo.MeasureCoordinate);
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// 座標杭打ちのログ記録
        /// </summary>
        /// <param name="stakeoutInfo"></param>
        /// <param name="coordinate"></param>
        private void CoordStakeoutLog(BaseStakeoutInfo stakeoutInfo, SurveyCoordinate coordinate)
        {
            // Builds a LogRecord from the data center's log writer and current station, then logs
            // the stakeout coordinate, its raw TS data and the measured coordinate.
            LogRecord log = new LogRecord(this.m_Data.DataCenter.LogWriter, this.m_Data.DataCenter.CurrentStation);
            log.LogChildStkCoord(stakeoutInfo.StakeoutCoordinate, stakeoutInfo.TsRawData, coordinate);
        }
        #endregion

        #region 以下、デザイナで自動生成
        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CoordListStakeoutMeasureForm));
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
            // AutoScaleDimensions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.Name = "CoordListStakeoutMeasureForm";
            this.ButtonOKClick += new System.EventHandler(this.form_ButtonOK_Click);
            this.panel_Back.ResumeLayout(false);
            this.panel_Top.ResumeLayout(false);
            this.panel_Button.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #endregion

    }
}
