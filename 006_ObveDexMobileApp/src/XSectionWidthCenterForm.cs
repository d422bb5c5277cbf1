/*
 * Edits the center height and width length of the current cross-section. On activation it loads
 * each combo's history and the current values from XMeasurePnts, and shows HeightInput in a
 * read-only box. OK saves the history, writes both values back, persists them through
 * UpdateToDB_Pnts and closes. Cancel closes without saving, and drawing is handed to
 * XSectionDraw.DrawWidthWidthCenter.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;
using ObveDex.Mobile.DataOperation;

using ObveDex.Mobile.App;

namespace ObveDex.Mobile.App
{
	internal sealed class XSectionWidthCenterForm : BaseFormNextPrevPicture
	{
		private System.ComponentModel.IContainer components;
		private BaseGroupBox groupBox;
		private System.Windows.Forms.Label label_HeightWidth;
		private System.Windows.Forms.Label label_LengthWidth;
		private System.Windows.Forms.Label label_HeightCenter;
		private ComboBoxDistance comboBox_LengthWidth;
		private ComboBoxDistance comboBox_HeightCenter;
		private TextBoxDistance textBox_HeightWidth;
		private XSecData m_Data;
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			//
			// groupBox
			//
            groupBox = new BaseGroupBox();
			this.groupBox.Location = new System.Drawing.Point(0, 0);
			this.groupBox.Name = "groupBox";
			this.groupBox.Size = new System.Drawing.Size(240, 110);
			this.groupBox.Title = App.Properties.Resources.Title_OpenCenter;

			this.label_HeightCenter = new System.Windows.Forms.Label();
			this.label_LengthWidth = new System.Windows.Forms.Label();
			this.label_HeightWidth = new System.Windows.Forms.Label();

			this.comboBox_HeightCenter = new ComboBoxDistance(components);
			this.comboBox_LengthWidth = new ComboBoxDistance(components);

			this.textBox_HeightWidth = new TextBoxDistance(components);

			this.panel_Button.SuspendLayout();
			this.panel_Top.SuspendLayout();
			this.panel_Bottom.SuspendLayout();
			this.SuspendLayout();

			// 
			// label_HeightCenter
			// 
			this.label_HeightCenter.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.label_HeightCenter.Location = new System.Drawing.Point(3, 22);
			this.label_HeightCenter.Name = "label_HeightCenter";
			this.label_HeightCenter.Size = new System.Drawing.Size(100, 20);
			this.label_HeightCenter.Text = App.Properties.Resources.Label_XSecHeight;
			// 
			// label_LengthWidth
			// 
			this.label_LengthWidth.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.label_LengthWidth.Location = new System.Drawing.Point(3, 47);
			this.label_LengthWidth.Name = "label_LengthWidth";
			this.label_LengthWidth.Size = new System.Drawing.Size(100, 20);
			this.label_LengthWidth.Text = App.Properties.Resources.Label_XSecLength;
			// 
			// label_HeightWidth
			// 
			this.label_HeightWidth.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.label_HeightWidth.Location = new System.Drawing.Point(3, 82);
			this.label_HeightWidth.Name = "label_HeightWidth";
			this.label_HeightWidth.Size = new System.Drawing.Size(100, 20);
			this.label_HeightWidth.Text = App.Properties.Resources.Label_XSecHeight_Width;
			// 
			// comboBox_HeightCenter
			// 
			this.comboBox_HeightCenter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_HeightCenter.DropDownStyleEx = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_HeightCenter.Location = new System.Drawing.Point(109, 18);
			this.comboBox_HeightCenter.Name = "comboBox_HeightCenter";
			this.comboBox_HeightCenter.Null = true;
			this.comboBox_HeightCenter.Size = new System.Drawing.Size(120, 24);
			this.comboBox_HeightCenter.TabIndex = 24;
			this.comboBox_HeightCenter.Type = ObveDex.Mobile.UIParts.ComboBoxDistanceType.DirectionCoord;
			// 
			// comboBox_LengthWidth
			// 
			this.comboBox_LengthWidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_LengthWidth.DropDownStyleEx = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_LengthWidth.Location = new System.Drawing.Point(109, 45);
			this.comboBox_LengthWidth.Name = "comboBox_LengthWidth";
			this.comboBox_LengthWidth.Null = true;
			this.comboBox_LengthWidth.Size = new System.Drawing.Size(120, 24);
			this.comboBox_LengthWidth.TabIndex = 19;
			this.comboBox_LengthWidth.Type = ObveDex.Mobile.UIParts.ComboBoxDistanceType.DirectionCoord;
			//
			// textBox_HeightWidth
			//
			this.textBox_HeightWidth.Location = new System.Drawing.Point(109, 80);
			this.textBox_HeightWidth.Name = "textBox_HeightWidth";
			this.textBox_HeightWidth.Size = new System.Drawing.Size(120, 24);
			this.textBox_HeightWidth.TabIndex = 29;
			this.textBox_HeightWidth.Text = "";

			this.panel_Top.Controls.Add(this.textBox_HeightWidth);
			this.panel_Top.Controls.Add(this.comboBox_LengthWidth);
			this.panel_Top.Controls.Add(this.comboBox_HeightCenter);
            this.panel_Top.Controls.Add(this.label_HeightWidth);
            this.panel_Top.Controls.Add(this.label_LengthWidth);
            this.panel_Top.Controls.Add(this.label_HeightCenter);
            this.panel_Top.Controls.Add(this.groupBox);

			//
			// BaseFormNextPrevPicture
			//
			this.pictureBox_Mes.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
			this.textBox_Mes.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.button_First.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
			this.button_Second.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
			this.button_Third.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
			this.button_Fourth.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);

			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(318, 215);
			this.HelpContents = "msrdata_xsection_elevedit";
			this.MapTsIcon = ObveDex.Mobile.UIParts.MapTsType.Right;
			this.MenuItemEndVisible = true;
			this.Name = "XSectionWidthCenterForm";
			this.Text = App.Properties.Resources.Title_OpenCenter;
			this.ButtonCancelClick += new System.EventHandler(form_ButtonCancel_Click);
			this.ButtonOKClick += new System.EventHandler(form_ButtonOK_Click);
			MeasureValueEnterGuidance.SetTextBox(this.textBox_HeightWidth, this.textBox_HeightWidth);
			MeasureValueEnterGuidance.SetTextBox(this.comboBox_HeightCenter, this.comboBox_HeightCenter);
			MeasureValueEnterGuidance.SetTextBox(this.comboBox_LengthWidth, this.comboBox_LengthWidth);
			this.panel_Button.ResumeLayout(false);
			this.panel_Top.ResumeLayout(false);
			this.panel_Bottom.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		private void form_ButtonOK_Click(object sender, System.EventArgs e)
		{
			Event_ButtonOK_Click(sender, e);
		}

		private void form_ButtonCancel_Click(object sender, System.EventArgs e)
		{
			Event_ButtonCancel_Click(sender, e);
		}
		/// <summary>
		/// ReadOnly is set after InitializeComponent because the text box is created there.
		/// </summary>
		public XSectionWidthCenterForm(XSecData data)
		{
			try
			{
				m_Data = data;
				InitializeComponent();
				this.textBox_HeightWidth.ReadOnly = true;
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
				SetViewData();
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}
		private void SetViewData()
		{
			// Each combo's history is loaded under its SurveyXSection key with DataEmpty as the
			// default, and then its current value is set from the model.
			this.comboBox_HeightCenter.ReadStack(SurveyXSection.StackHeightCenter, Distance.DataEmpty);
			this.comboBox_LengthWidth.ReadStack(SurveyXSection.StackLengthWidth, Distance.DataEmpty);

			this.comboBox_HeightCenter.Data = this.m_Data.XMeasurePnts.HeightBuff;
			this.comboBox_LengthWidth.Data = this.m_Data.XMeasurePnts.WidthInput;
			this.textBox_HeightWidth.Data = this.m_Data.XMeasurePnts.HeightInput;
			this.textBox_Mes.Text = App.Properties.Resources.Help_Height_Center;

			// Focus goes to the first empty field, height before width. When both already have
			// values, focus is left unchanged.
			if (this.m_Data.XMeasurePnts.HeightBuff == Distance.DataEmpty)
			{
				this.comboBox_HeightCenter.Focus();
			}
			else if (this.m_Data.XMeasurePnts.WidthInput == Distance.DataEmpty)
			{
				this.comboBox_LengthWidth.Focus();
			}
		}
		protected override void OnPaintDraw(ObveDex.Mobile.UIParts.DrawDraw draw)
		{
			try
			{
				XSectionDraw.DrawWidthWidthCenter(draw, this.m_Data);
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
				// The history is written before the values are read back into the model.
				this.comboBox_HeightCenter.WriteStack();
				this.comboBox_LengthWidth.WriteStack();

				this.m_Data.XMeasurePnts.HeightBuff = this.comboBox_HeightCenter.Data;
				this.m_Data.XMeasurePnts.WidthInput = this.comboBox_LengthWidth.Data;

				// The values are assigned to XMeasurePnts before this call. If the save throws,
				// the form stays open but the in-memory values are already changed.
				this.m_Data.UpdateToDB_Pnts();

				this.Close();
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}
		private void Event_ButtonCancel_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.Close();
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}
	}
}
