/*
 * Measures a single coordinate stakeout point and hands the result back to the CoordStakeoutForm
 * that opened it. Every OK press goes to the base Module with the form's current stakeout info,
 * the coordinate stakeout type and recordForm_ButtonOK_Clicked as the handler. When that handler
 * fires, the recorded point name is put on StakeoutInfo, m_Form.RecordModule saves it, and this
 * form closes back to m_Form. Exceptions on either path are shown with ExceptionMessage rather
 * than rethrown.
 */
using System;
using System.Windows.Forms;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.Cad;
using ObveDex.Mobile.DataCenter;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// 測量実行クラス
    /// </summary>
    internal sealed class CoordStakeoutMeasureForm : StakeoutMeasureForm
    {
        #region instance data

        /// <summary>
        /// フォーム
        /// </summary>
        private CoordStakeoutForm m_Form;

        /// <summary>
        /// データ
        /// </summary>
        private BaseStakeoutData m_Data;

        private System.ComponentModel.IContainer components = null;

        #endregion

        #region event

        /// <summary>
        /// 「OK」ボタンが押された時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void form_ButtonOK_Click(object sender, EventArgs e)
        {
            Event_ButtonOK_Click(sender, e);
        }

        #endregion

        #region ctor
        /// <summary>
        /// Leaves m_Form and m_Data null, and the OK path dereferences m_Form.
        /// </summary>
        public CoordStakeoutMeasureForm()
        {
            InitializeComponent();
        }
        public CoordStakeoutMeasureForm(CoordStakeoutForm form, BaseStakeoutData data)
            : base(data)
        {
            InitializeComponent();

            m_Form = form;
            m_Data = data;
        }
        #endregion

        #region Module

        private void Event_ButtonOK_Click(object sender, EventArgs e)
        {
            try
            {
                // No IsRecord or IsOK check is made, so every OK goes through Module; m_Form is
                // also passed to it as the page manager.
                Module(m_Form.GetCurrentStakeoutInfo(), CoordinateControl.StakeoutType.Coord, new EventHandler(this.recordForm_ButtonOK_Clicked), (BaseFormPageManage)m_Form);
            }
            catch (Exception ex)
            {
                ObveDex.Mobile.UIParts.ExceptionMessage.Show(ex);
            }
        }

        #endregion

        #region レコードフォーム内の記録処理の前のユーザー確認から記録まで。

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
                
                // The cast above throws InvalidCastException for a sender that is not a
                // RecordSuperClass, and the catch below shows it.
                StakeoutInfo.MeasureCoordinate.PointName = form.CoordinateControlEx.RecordedPointName;

                
                // Saving is left to m_Form and happens before Close, so a failed save keeps this
                // form open and shows the error.
                m_Form.RecordModule(StakeoutInfo);
                Close(m_Form);
            }
            catch (Exception ex)
            {
                ObveDex.Mobile.UIParts.ExceptionMessage.Show(ex);
            }
        }
        #endregion

        #region デバイナで自動生成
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CoordStakeoutMeasureForm));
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
            this.ButtonOKClick += new System.EventHandler(this.form_ButtonOK_Click);
            this.Name = "CoordStakeoutMeasureForm";
            this.panel_Back.ResumeLayout(false);
            this.panel_Top.ResumeLayout(false);
            this.panel_Button.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        #endregion
    }
}
