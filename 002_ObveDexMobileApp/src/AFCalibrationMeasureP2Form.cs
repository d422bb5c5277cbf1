/*
 * Handles the far-point (P2) step of an autofocus calibration, working from the calibration data
 * shared through Data. When the base class produces an averaged slope distance, the override
 * refuses distances below a fixed limit. Otherwise it stores the current focus count and that
 * distance as the far point, then runs the calibration on the near and far points held in Data. On
 * success it stores the offset and magnification and starts a timer whose tick opens the result
 * page. On failure the user chooses between remeasuring from P1 and closing every form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ObveDex.Mobile.UIParts;
using ObveDex.Mobile.Communications;
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.App
{
	class AFCalibrationMeasureP2Form : BaseAFCalibrationMeasureForm
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Timer timerUntilMoveToNext;

		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( AFCalibrationMeasureP2Form ) );
			this.timerUntilMoveToNext = new System.Windows.Forms.Timer();
			this.panel_Top.SuspendLayout();
			this.panel_Bottom.SuspendLayout();
			this.panel_Button.SuspendLayout();
			this.SuspendLayout();
			// 
			// pictureBox_TitleSD
			// 
			this.pictureBox_TitleSD.Font = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular );
			// 
			// label_DataSD
			// 
			this.label_DataSD.BackColor = System.Drawing.Color.White;
			this.label_DataSD.Font = new System.Drawing.Font( "Tahoma", 17F, System.Drawing.FontStyle.Bold );
			this.label_DataSD.Text = "100.0000 m";
			// 
			// label_SD
			// 
			this.label_SD.BackColor = System.Drawing.Color.White;
			this.label_SD.Font = new System.Drawing.Font( "Tahoma", 15F, System.Drawing.FontStyle.Bold );
			// 
			// label_Message
			// 
			this.label_Message.BackColor = System.Drawing.Color.White;
			this.label_Message.Font = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular );
			this.label_Message.Text = "Sight P2.";
			// 
			// pictureBox_Mes
			// 
			this.pictureBox_Mes.Font = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular );
			this.pictureBox_Mes.Image = ( (System.Drawing.Image)( resources.GetObject( "pictureBox_Mes.Image" ) ) );
			// 
			// textBox_Mes
			// 
			this.textBox_Mes.Font = new System.Drawing.Font( "Tahoma", 9F, System.Drawing.FontStyle.Regular );
			this.textBox_Mes.Text = "Focus to far Pt. is not a prism target more than 100m. adjust +- then tap MSR.\r\n100m < SD";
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
			// timerUntilMoveToNext
			// 
			this.timerUntilMoveToNext.Tick += new System.EventHandler( this.timerUntilMoveToNext_Tick );
			// 
			// AFCalibrationMeasureP2Form
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size( 318, 215 );
			this.Name = "AFCalibrationMeasureP2Form";
			this.panel_Top.ResumeLayout( false );
			this.panel_Bottom.ResumeLayout( false );
			this.panel_Button.ResumeLayout( false );
			this.ResumeLayout( false );
		}

		#endregion

		public AFCalibrationMeasureP2Form()
		{
			InitializeComponent();
			Init();
		}
		/// <summary>
		/// Only this constructor replaces the designer's message and help texts with localized
		/// resource strings.
		/// </summary>
		public AFCalibrationMeasureP2Form( AFCalibrationData data ) : base( data )
		{
			InitializeComponent();
			Init();

			label_Message.Text = Resource.GetString( Resource.MessageIndex.Mes_SightP2 );
			textBox_Mes.Text = Resource.GetString( Resource.MessageIndex.Help_FocusAndMsrP2 );
		}

		private void Init()
		{
		}

		#region override methods

		protected override void OnGetAveDist( ref Distance sd )
		{
			base.OnGetAveDist( ref sd );

			// An empty average from the base class is passed back unchanged without any
			// calibration.
			if ( !sd.HasValue )
			{
				return;
			}
			int dist = AFCalibrationData.ToIntegerDistance( sd );
			// Distances below this integer limit are refused, and setting sd to DataEmpty returns
			// an empty result to the caller through the ref parameter.
			if ( dist < 1000000 )
			{
				//警告出力
				MesBox.Show(Resource.GetString(Resource.MessageIndex.WarMes_DistMustBeOver100m), Resource.GetString(Resource.MessageIndex.WarMes_Title), MessageBoxButtons.OK, MessageBoxIcon.Warning, Resource.GetString(Resource.MessageIndex.MessageButtonOK), null );
				sd = Distance.DataEmpty;
				return;
			}
			TSControl.TFocusStatus fStatus = new TSControl.TFocusStatus();
			TSControl.TFocusCalibResult calResult = new TSControl.TFocusCalibResult();
			// The focus count is read when the far distance is accepted, so the two form the far
			// point as a pair.
			tsControl.GetFocusStatus( ref fStatus );
			Data.FarCount = fStatus.nFocusCount;
			Data.FarDist = dist;

			//check calibration result
			TSControl.TFocusCalibData calibData;
			// FarDist and FarCount must be stored before this point, because the calibration input
			// is copied from Data.
			calibData.nNearDistance = Data.NearDist;
			calibData.nNearCount = Data.NearCount;
			calibData.nFarDistance = Data.FarDist;
			calibData.nFarCount = Data.FarCount;

			if ( tsControl.CalcFocusCalibration( calibData, ref calResult ) )
			{
				Data.Offset = calResult.nCountOffset;
				Data.Magnify = calResult.dMagnify;

				timerUntilMoveToNext.Enabled = true;													// timer on ----> "Data.MoveToTheResultPage( this );" in a timer handler
			}
			else
			{
				// 再測定を行うメッセーヂ
				if ( DialogResult.Yes == MesBox.Show( Resource.GetString( Resource.MessageIndex.WarMes_CalibrationFailed ) ,
					Resource.GetString( Resource.MessageIndex.WarMes_Title ) , MessageBoxButtons.YesNo , MessageBoxIcon.Warning ,
					Resource.GetString( Resource.MessageIndex.MessageButtonYes ) , Resource.GetString( Resource.MessageIndex.MessageButtonNo ) ) )
				{
					// 「はい」の場合は P1 から再測定
					Data.MoveToTheP1MsrPage( this , false );
				}
				else
				{
					// 「いいえ」の場合は全てのフォームを閉じる
					CloseAll( true );
				}
			}
		}

		#endregion

		#region timer

		private void timerUntilMoveToNext_Tick( object sender , EventArgs e )
		{
            try
            {
                // Skips a tick that arrives after the timer was disabled, and disabling it before
                // navigating stops a second move to the result page.
                if ( ! timerUntilMoveToNext.Enabled ) return;

                timerUntilMoveToNext.Enabled = false;
                Data.MoveToTheResultPage( this );
            }
            catch ( Exception ex1 )
            {
                ExceptionMessage.Show( ex1 );
            }
		}

		#endregion
	}
}
