/*
 * Startup form that runs AFCalibration.LoadCalibrationModule when it loads and then closes itself.
 * On closing it turns the instrument's Lumiguide and laser pointer off through its own TSControl.
 * Any exception in either handler is shown in a message box instead of being passed on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObveDex.Mobile.App
{
	internal class AppMainLoadForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Created in InitializeComponent inside the components container, so Dispose releases it
        /// with the form.
        /// </summary>
        private ObveDex.Mobile.Communications.TSControl tsControl;

        public AppMainLoadForm()
        {
            InitializeComponent();
        }

        private void form_Load(object sender, EventArgs e)
        {
            try
            {
                AFCalibration.LoadCalibrationModule();
	            // Reached only if the load succeeds; if it throws, the error is shown and the form
	            // stays open.
	            this.Close();
            }
            catch ( Exception ex )
            {
                ObveDex.Mobile.UIParts.ExceptionMessage.Show( ex		);
            }
        }

        private void form_Closed(object sender, EventArgs e)
        {
            try
            {
                this.Font = null;

                // Failures while switching the hardware off are shown rather than rethrown, so
                // closing still completes.
                this.tsControl.Lumiguide = ObveDex.Mobile.Communications.TSControl.LumiguideSwitch.Off;
                this.tsControl.LaserPointer = ObveDex.Mobile.Communications.TSControl.HardwareSwitch.Off;
            }
            catch ( Exception ex )
            {
                ObveDex.Mobile.UIParts.ExceptionMessage.Show( ex		);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tsControl = new ObveDex.Mobile.Communications.TSControl(this.components);
            this.SuspendLayout();
            // 
            // AppMainLoadForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(318, 215);
            this.Name = "AppMainLoadForm";
            this.Load += new System.EventHandler(this.form_Load);
            this.Closed += new System.EventHandler(this.form_Closed);
            this.ResumeLayout(false);
        }
	}
}
