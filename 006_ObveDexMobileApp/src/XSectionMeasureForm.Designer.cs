using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
    partial class XSectionMeasureForm
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows フォーム デザイナ生成のコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.timer = new System.Windows.Forms.Timer();
            this.panel_Back.SuspendLayout();
            this.panel_Top.SuspendLayout();
            this.panel_Button.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_Info4
            // 
            this.label_Info4.BackColor = System.Drawing.Color.White;
            this.label_Info4.Font = new System.Drawing.Font( "Tahoma", 17F, System.Drawing.FontStyle.Bold );
            // 
            // label_Info3
            // 
            this.label_Info3.BackColor = System.Drawing.Color.White;
            this.label_Info3.Font = new System.Drawing.Font( "Tahoma", 17F, System.Drawing.FontStyle.Bold );
            // 
            // label_Info2
            // 
            this.label_Info2.BackColor = System.Drawing.Color.White;
            this.label_Info2.Font = new System.Drawing.Font( "Tahoma", 17F, System.Drawing.FontStyle.Bold );
            // 
            // label_Info1
            // 
            this.label_Info1.BackColor = System.Drawing.Color.White;
            this.label_Info1.Font = new System.Drawing.Font( "Tahoma", 17F, System.Drawing.FontStyle.Bold );
            // 
            // label_Data4
            // 
            this.label_Data4.BackColor = System.Drawing.Color.White;
            this.label_Data4.Font = new System.Drawing.Font( "Tahoma", 17F, System.Drawing.FontStyle.Bold );
            // 
            // label_Data3
            // 
            this.label_Data3.BackColor = System.Drawing.Color.White;
            this.label_Data3.Font = new System.Drawing.Font( "Tahoma", 17F, System.Drawing.FontStyle.Bold );
            // 
            // label_Data2
            // 
            this.label_Data2.BackColor = System.Drawing.Color.White;
            this.label_Data2.Font = new System.Drawing.Font( "Tahoma", 17F, System.Drawing.FontStyle.Bold );
            // 
            // label_Data1
            // 
            this.label_Data1.BackColor = System.Drawing.Color.White;
            this.label_Data1.Font = new System.Drawing.Font( "Tahoma", 17F, System.Drawing.FontStyle.Bold );
            // 
            // label_Title4
            // 
            this.label_Title4.BackColor = System.Drawing.Color.White;
            this.label_Title4.Font = new System.Drawing.Font( "Tahoma", 15F, System.Drawing.FontStyle.Bold );
            // 
            // label_Title3
            // 
            this.label_Title3.BackColor = System.Drawing.Color.White;
            this.label_Title3.Font = new System.Drawing.Font( "Tahoma", 15F, System.Drawing.FontStyle.Bold );
            // 
            // label_Title2
            // 
            this.label_Title2.BackColor = System.Drawing.Color.White;
            this.label_Title2.Font = new System.Drawing.Font( "Tahoma", 15F, System.Drawing.FontStyle.Bold );
            // 
            // label_Title1
            // 
            this.label_Title1.BackColor = System.Drawing.Color.White;
            this.label_Title1.Font = new System.Drawing.Font( "Tahoma", 15F, System.Drawing.FontStyle.Bold );
            // 
            // button_View
            // 
            this.button_View.Font = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular );
            // 
            // pictureBox_Title4
            // 
            this.pictureBox_Title4.Font = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular );
            // 
            // pictureBox_Title3
            // 
            this.pictureBox_Title3.Font = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular );
            // 
            // pictureBox_Title2
            // 
            this.pictureBox_Title2.Font = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular );
            // 
            // pictureBox_Title1
            // 
            this.pictureBox_Title1.Font = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular );
            // 
            // label_Message
            // 
            this.label_Message.BackColor = System.Drawing.Color.White;
            this.label_Message.Font = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular );
            // 
            // button_First
            // 
            this.button_First.Font = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Bold );
            // 
            // button_Second
            // 
            this.button_Second.Font = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Bold );
            // 
            // button_Third
            // 
            this.button_Third.Font = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Bold );
            // 
            // button_Fourth
            // 
            this.button_Fourth.Font = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Bold );
            // 
            // timer
            // 
            this.timer.Enabled = false;
            this.timer.Tick += new System.EventHandler( this.timer_Tick );
            this.timer.Interval = 300;
            // 
            // XSectionMeasureForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ButtonOKType = ObveDex.Mobile.UIParts.ButtonOKType.Measure;
            this.ClientSize = new System.Drawing.Size( 318, 215 );
            this.Face2Draw = false;
            this.HelpContents = "surv_xsect_msr";
            this.MapTsIcon = ObveDex.Mobile.UIParts.MapTsType.Invisible;
            this.Name = "XSectionMeasureForm";
            this.TargetSetRecordWayVisible = false;
            this.Text = "横断観測";
            this.ViewMsrType = ViewMsrControl.ViewType.Both;
            this.ButtonCancelClick += new System.EventHandler( this.form_ButtonCancel_Click );
            this.MeasureDataRecv += new BaseMeasureForm.MeasureDataRecvHandler( this.form_MeasureDataRecv );
            this.ButtonOKClick += new System.EventHandler( this.form_ButtonOK_Click );
            this.MeasureCompleted += new BaseMeasureForm.MeasureCompletedHandler( this.form_MeasureCompleted );
            this.panel_Back.ResumeLayout( false );
            this.panel_Top.ResumeLayout( false );
            this.panel_Button.ResumeLayout( false );
            this.ResumeLayout( false );

        }

        #endregion

        private System.Windows.Forms.Timer timer;
    };
}
