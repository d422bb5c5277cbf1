/*
 * Runs the back-measurement step of a cross-section survey. The constructor builds the base
 * measure form around a copy of the data center's current station and hides the angle and
 * point-name controls. OK copies the measured raw data into the shared XSecData's TSRawDataBM.
 * Cancel closes the form only while no measurement is running.
 */
using System;
using System.Drawing;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
	internal sealed class XSectionMeasureBMForm : BaseMeasureForm
	{
		private System.ComponentModel.IContainer components;
		private XSecData m_Data;
		private void form_ButtonCancel_Click(object sender, System.EventArgs e)
		{
			Event_ButtonCancel_Click(sender, e);
		}

		private void form_ButtonOK_Click(object sender, System.EventArgs e)
		{
			Event_ButtonOK_Click(sender, e);
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
			this.panel_Back.SuspendLayout();
			this.panel_Top.SuspendLayout();
			this.panel_Button.SuspendLayout();
			this.SuspendLayout();
			//
			// base
			//
			this.label_Info4.BackColor = System.Drawing.Color.White;
			this.label_Info4.Font = new System.Drawing.Font("Tahoma", 17F, System.Drawing.FontStyle.Bold);
			this.label_Info3.BackColor = System.Drawing.Color.White;
			this.label_Info3.Font = new System.Drawing.Font("Tahoma", 17F, System.Drawing.FontStyle.Bold);
			this.label_Info2.BackColor = System.Drawing.Color.White;
			this.label_Info2.Font = new System.Drawing.Font("Tahoma", 17F, System.Drawing.FontStyle.Bold);
			this.label_Info1.BackColor = System.Drawing.Color.White;
			this.label_Info1.Font = new System.Drawing.Font("Tahoma", 17F, System.Drawing.FontStyle.Bold);
			this.label_Data4.BackColor = System.Drawing.Color.White;
			this.label_Data4.Font = new System.Drawing.Font("Tahoma", 17F, System.Drawing.FontStyle.Bold);
			this.label_Data3.BackColor = System.Drawing.Color.White;
			this.label_Data3.Font = new System.Drawing.Font("Tahoma", 17F, System.Drawing.FontStyle.Bold);
			this.label_Data2.BackColor = System.Drawing.Color.White;
			this.label_Data2.Font = new System.Drawing.Font("Tahoma", 17F, System.Drawing.FontStyle.Bold);
			this.label_Data1.BackColor = System.Drawing.Color.White;
			this.label_Data1.Font = new System.Drawing.Font("Tahoma", 17F, System.Drawing.FontStyle.Bold);
			this.label_Title4.BackColor = System.Drawing.Color.White;
			this.label_Title4.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Bold);
			this.label_Title3.BackColor = System.Drawing.Color.White;
			this.label_Title3.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Bold);
			this.label_Title2.BackColor = System.Drawing.Color.White;
			this.label_Title2.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Bold);
			this.label_Title1.BackColor = System.Drawing.Color.White;
			this.label_Title1.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Bold);
			this.button_View.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.pictureBox_Title4.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.pictureBox_Title3.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.pictureBox_Title2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.pictureBox_Title1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.label_Message.BackColor = System.Drawing.Color.White;
			this.label_Message.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);

			//
			// BaseFormNextPrevPicture
			//
			this.button_First.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
			this.button_Second.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
			this.button_Third.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
			this.button_Fourth.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);

            //
			// XSectionMeasureBMForm
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(318, 215);
			this.Face2Draw = false;
			this.HelpContents = "surv_xsect_backmsr";
			this.MapTsIcon = ObveDex.Mobile.UIParts.MapTsType.Right;
			this.Name = "XSectionMeasureBMForm";
			this.TargetSetRecordWayVisible = false;
			this.Text = App.Properties.Resources.Title_PerspectiveMeasure;
			this.ViewMsrType = ViewMsrControl.ViewType.Single;
			this.ButtonCancelClick += new System.EventHandler(form_ButtonCancel_Click);
			this.ButtonOKClick += new System.EventHandler(form_ButtonOK_Click);
			this.panel_Back.ResumeLayout(false);
			this.panel_Top.ResumeLayout(false);
			this.panel_Button.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		/// <summary>
		/// The point argument is used only to build the prompt text through
		/// BaseMeasure.MeasureMessage.
		/// </summary>
		public XSectionMeasureBMForm(XSecData data, string point)
		{
			InitializeComponent();
			this.m_Data = data;
			InitalStationSetup();
			base.Message = BaseMeasure.MeasureMessage(point);
			base.FaceDirection = FaceDirectionType.FaceLeft;
			base.ViewControl.ControlOK.Enabled = false;
			base.ViewControl.ControlAngle.Visible = false;
			base.ViewControl.ControlPointName.Visible = false;
			base.ViewControl.ControlPointNameLabel.Visible = false;
		}
		private void InitalStationSetup()
		{
			// The station is filled via Copy from the data center's CurrentStation. If it reports
			// SetupDone as false, the instrument is placed at (0,0,0) with zero height so
			// measuring can still start.
			base.Station = new Station();
			base.Station.Copy(((ObveDex.Mobile.DataOperation.BaseDataCenter)this.m_Data.DataCenter).CurrentStation);
			if (!base.Station.SetupDone)
			{
				base.Station.SetInstrumentCoordinate(new Coordinate(0, 0, 0));
				base.Station.SetInstrumentHeight((Distance)0d);
			}
		}
		private void Event_ButtonCancel_Click(object sender, System.EventArgs e)
		{
			try
			{
				// When IsMeasuring returns true, the click is ignored and the form stays open.
				if (!this.IsMeasuring())
				{
					this.Close();
				}
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}
		private void Event_ButtonOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				// CoordID is saved before Copy and written back afterward, so the stored
				// back-measurement keeps the record's existing CoordID whatever the copied data
				// holds.
				int coodid = this.m_Data.TSRawDataBM.CoordID;

				this.m_Data.TSRawDataBM.Copy(base.TSRawData);
				this.m_Data.TSRawDataBM.CoordID = coodid;

				CloseOK();
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}
	}
}
