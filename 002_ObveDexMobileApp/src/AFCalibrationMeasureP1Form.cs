/*
 * Runs the first measurement step of the autofocus calibration. On page load it drives focus to
 * the position ToRealDistance gives for 30000. The base form's measurement cycle then hands it a
 * finished distance, and it accepts the reading only if the integer form lies between 20000 and
 * 40000. An accepted reading stores the focus count and distance in the shared AFCalibrationData,
 * drives focus to the position for 1000000 and arms a timer whose tick opens the second
 * measurement page. A rejected reading shows a warning and clears the distance, so the base form
 * lets the user adjust and measure again.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

using ObveDex.Mobile.Common;
using ObveDex.Mobile.Communications;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
	/// <summary>
	/// Only the prompt texts, the range check and the hand-off to the next page belong to this
	/// step; the measuring itself stays in the base class.
	/// </summary>
	internal class AFCalibrationMeasureP1Form : BaseAFCalibrationMeasureForm
	{
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Armed only after an accepted reading; its tick moves to the next page.
        /// </summary>
        private System.Windows.Forms.Timer timerUntilMoveToNext;

        public AFCalibrationMeasureP1Form()
            : base()
        {
            InitializeComponent();
            Init();
        }

        /// <summary>データを渡すコンストラクタ</summary>
        /// <param name="data">データ</param>
        public AFCalibrationMeasureP1Form(AFCalibrationData data)
            : base( data )
        {
            InitializeComponent();
            Init();

            // Runs after InitializeComponent so the resource strings replace the designer
            // placeholders such as "Sight P1.". The base constructor has already loaded the XML
            // strings before this body runs.
            label_Message.Text = Resource.GetString( Resource.MessageIndex.Mes_SightP1 );
            textBox_Mes.Text = Resource.GetString( Resource.MessageIndex.Help_FocusAndMsrP1 );
        }

        /// <summary>初期化</summary>
        private void Init()
        {
        }

		protected override void OnPageLoad()
		{
            // The base call must come first: it resets the stored distance, sets up the buttons
            // and starts the focus-status timer before focus is moved.
            base.OnPageLoad();
            tsControl.FocusToPosition( AFCalibrationData.ToRealDistance( 30000 ) );
		}

		protected override void OnGetAveDist(ref Distance sd)
		{
            base.OnGetAveDist( ref sd );
            // The base only calls this with a value, but a cleared distance must not reach the
            // range check.
            if ( !sd.HasValue ) return;

            int focusPos = AFCalibrationData.ToIntegerDistance( sd );
            // Passed by reference and filled by GetFocusStatus, so it is set to zeros first.
            TSControl.TFocusStatus status = new TSControl.TFocusStatus(0,0);
            // Both ends are inclusive: 20000 and 40000 pass, 19999 or 45000 fall to the warning
            // branch.
            if ( 20000 <= focusPos && focusPos <= 40000 )
            {
                tsControl.GetFocusStatus( ref status );
                
                Data.NearCount = status.nFocusCount;
                Data.NearDist = focusPos;
                tsControl.FocusToPosition( AFCalibrationData.ToRealDistance( 1000000 ) );
                // Arming the timer rather than changing pages here lets the event handler and the
                // base class's Stopped processing finish first.
                timerUntilMoveToNext.Enabled = true;
            }
            else
            {
                ObveDex.Mobile.UIParts.MesBox.Show( Resource.GetString( Resource.MessageIndex.WarMes_DistMustBe2To4m ),
                    Resource.GetString( Resource.MessageIndex.WarMes_Title ), MessageBoxButtons.OK, MessageBoxIcon.Warning, Resource.GetString( Resource.MessageIndex.MessageButtonOK ), null );
                // Clearing the caller's distance is how a rejection is signalled; the base then
                // re-enables +/- and resets the button text.
                sd = Distance.DataEmpty;
            }
        }

        private void timerUntilMoveToNext_Tick(object sender, EventArgs e)
        {
            try
            {
                // Checks Enabled and turns the timer off before moving, so a tick already queued
                // cannot open the P2 page twice.
                if (timerUntilMoveToNext.Enabled)
                {
                    timerUntilMoveToNext.Enabled = false;
                    Data.MoveToTheP2MsrPage( this );
                }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AFCalibrationMeasureP1Form));
            this.timerUntilMoveToNext = new System.Windows.Forms.Timer();
            this.panel_Top.SuspendLayout();
            this.panel_Bottom.SuspendLayout();
            this.panel_Button.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox_TitleSD
            // 
            this.pictureBox_TitleSD.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            // 
            // label_DataSD
            // 
            this.label_DataSD.BackColor = System.Drawing.Color.White;
            this.label_DataSD.Font = new System.Drawing.Font("Tahoma", 17F, System.Drawing.FontStyle.Bold);
            this.label_DataSD.Text = "3.0000 m";
            // 
            // label_SD
            // 
            this.label_SD.BackColor = System.Drawing.Color.White;
            this.label_SD.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Bold);
            // 
            // label_Message
            // 
            this.label_Message.BackColor = System.Drawing.Color.White;
            this.label_Message.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.label_Message.Text = "Sight P1.";
            // 
            // pictureBox_Mes
            // 
            this.pictureBox_Mes.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.pictureBox_Mes.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_Mes.Image")));
            // 
            // textBox_Mes
            // 
            this.textBox_Mes.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.textBox_Mes.Text = "Focus to near non-prism target around 3m. adjust +- then tap MSR.\r\n2m < SD < 4m";
            // 
            // button_First
            // 
            this.button_First.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            // 
            // button_Second
            // 
            this.button_Second.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            // 
            // button_Third
            // 
            this.button_Third.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            // 
            // button_Fourth
            // 
            this.button_Fourth.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            // 
            // timerUntilMoveToNext
            // 
            this.timerUntilMoveToNext.Tick += new System.EventHandler(this.timerUntilMoveToNext_Tick);
            // 
            // AFCalibrationMeasureP1Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(318, 215);
            this.Name = "AFCalibrationMeasureP1Form";
            this.panel_Top.ResumeLayout(false);
            this.panel_Bottom.ResumeLayout(false);
            this.panel_Button.ResumeLayout(false);
            this.ResumeLayout(false);
        }
	}
}
