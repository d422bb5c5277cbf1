namespace ObveDex.Mobile.App
{
    partial class OffsetPrmSelectForm
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ObveDex.Mobile.UIParts.ComboBoxString comboBox_InputType;
        private ObveDex.Mobile.UIParts.ComboBoxDistance comboBox_Height;
        private ObveDex.Mobile.UIParts.ComboBoxDistance comboBox_Slope;
        private System.Windows.Forms.Label label_InputType;
        private System.Windows.Forms.Label label_Height;
        private System.Windows.Forms.Label label_Slope;
        private XSectionCadControl xSectionCadControl;
        private CadButtonControl cadButtonControl;

        /// <summary>
        /// 使用中のすべてのリソースをクリーンアップします。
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

        #region フォームマネージャで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OffsetPrmSelectForm));
            this.label_InputType = new System.Windows.Forms.Label();
            this.label_Height = new System.Windows.Forms.Label();
            this.label_Slope = new System.Windows.Forms.Label();
            this.comboBox_InputType = new ObveDex.Mobile.UIParts.ComboBoxString(this.components);
            this.comboBox_Height = new ObveDex.Mobile.UIParts.ComboBoxDistance(this.components);
            this.comboBox_Slope = new ObveDex.Mobile.UIParts.ComboBoxDistance(this.components);
            this.xSectionCadControl = new XSectionCadControl();
            this.cadButtonControl = new CadButtonControl();
            this.panel_Top.SuspendLayout();
            this.panel_Bottom.SuspendLayout();
            this.panel_Button.SuspendLayout();

            this.SuspendLayout();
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
            this.panel_Top.Controls.Add(this.comboBox_Slope);
            this.panel_Top.Controls.Add(this.comboBox_InputType);
            this.panel_Top.Controls.Add(this.comboBox_Height);
            this.panel_Top.Controls.Add(this.label_Slope);
            this.panel_Top.Controls.Add(this.label_Height);
            this.panel_Top.Controls.Add(this.label_InputType);
            resources.ApplyResources(this.panel_Top, "panel_Top");

            // 
            // panel_Bottom
            // 
            this.panel_Bottom.Controls.Add(this.cadButtonControl);
            this.panel_Bottom.Controls.Add(this.xSectionCadControl);
            resources.ApplyResources(this.panel_Bottom, "panel_Bottom");

            // 
            // panel_Button
            // 
            // 
            // label_InputType
            // 
            resources.ApplyResources(this.label_InputType, "label_InputType");
            this.label_InputType.Name = "label_InputType";
            // 
            // label_Height
            // 
            resources.ApplyResources(this.label_Height, "label_Height");
            this.label_Height.Name = "label_Height";
            // 
            // label_Slope
            // 
            resources.ApplyResources(this.label_Slope, "label_Slope");
            this.label_Slope.Name = "label_Slope";
            // 
            // comboBox_InputType
            // 
            this.comboBox_InputType.DropDownStyleEx = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_InputType.Items.Add(resources.GetString("comboBox_InputType.Items"));
            this.comboBox_InputType.Items.Add(resources.GetString("comboBox_InputType.Items1"));
            resources.ApplyResources(this.comboBox_InputType, "comboBox_InputType");
            this.comboBox_InputType.Name = "comboBox_InputType";
            this.comboBox_InputType.TwoByte = ObveDex.Mobile.UIParts.StringType.Both;
            this.comboBox_InputType.Type = ObveDex.Mobile.UIParts.ComboBoxStringType.Normal;
            this.comboBox_InputType.SelectedIndexChanged += new System.EventHandler(this.comboBox_InputType_SelectedIndexChanged);
            // 
            // comboBox_Height
            // 
            this.comboBox_Height.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.comboBox_Height.DropDownStyleEx = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.comboBox_Height.JobDepend = true;
            resources.ApplyResources(this.comboBox_Height, "comboBox_Height");
            this.comboBox_Height.Max = 9999.99;
            this.comboBox_Height.Min = -9999.99;
            this.comboBox_Height.Name = "comboBox_Height";
            this.comboBox_Height.Type = ObveDex.Mobile.UIParts.ComboBoxDistanceType.OffsetHeight;
            this.comboBox_Height.LostFocus += new System.EventHandler(this.comboBox_LostFocus);
            // 
            // comboBox_Slope
            // 
            this.comboBox_Slope.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.comboBox_Slope.DropDownStyleEx = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.comboBox_Slope.JobDepend = true;
            resources.ApplyResources(this.comboBox_Slope, "comboBox_Slope");
            this.comboBox_Slope.Max = 999;
            this.comboBox_Slope.Min = -999;
            this.comboBox_Slope.Name = "comboBox_Slope";
            this.comboBox_Slope.Type = ObveDex.Mobile.UIParts.ComboBoxDistanceType.Percent;
            this.comboBox_Slope.Unit = false;
            this.comboBox_Slope.UnitString = "%";
            this.comboBox_Slope.LostFocus += new System.EventHandler(this.comboBox_LostFocus);
            // 
            // xSectionCadControl
            // 
            this.xSectionCadControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.xSectionCadControl.DataCenter = null;
            this.xSectionCadControl.DistanceUnit = ObveDex.Mobile.Common.DistanceUnit.Meter;
            this.xSectionCadControl.LabelXSectionVisible = false;
            this.xSectionCadControl.Name = "xSectionCadControl";
            this.xSectionCadControl.OperationMode = ObveDex.Mobile.Cad.CadControl.OpeMode.View;
            resources.ApplyResources(this.xSectionCadControl, "xSectionCadControl");
            this.xSectionCadControl.Paint += new System.Windows.Forms.PaintEventHandler(this.xSectionCadControl_Paint);
            // 
            // cadButtonControl
            // 
            this.cadButtonControl.ButtonType = ObveDex.Mobile.App.CadButtonControl.CadButtonType.Simple;
            this.cadButtonControl.CadControl = this.xSectionCadControl;
            resources.ApplyResources(this.cadButtonControl, "cadButtonControl");
            this.cadButtonControl.Name = "cadButtonControl";
            this.cadButtonControl.OperationMode = ObveDex.Mobile.Cad.CadControl.OpeMode.View;

            // 
            // OffsetPrmSelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ButtonCancelType = ObveDex.Mobile.UIParts.ButtonCancelType.Back;
            this.ButtonOKType = ObveDex.Mobile.UIParts.ButtonOKType.NextArrow;
            resources.ApplyResources(this, "$this");
            this.HelpContents = "so_ofs_ln_selht";
            this.MapTsIcon = ObveDex.Mobile.UIParts.MapTsType.Normal;
            this.MenuItemEndVisible = true;
            this.Name = "OffsetPrmSelectForm";
            this.ButtonOKClick += new System.EventHandler(this.button_Next_Click);
            this.ButtonCancelClick += new System.EventHandler(this.button_Prev_Click);
            this.panel_Top.ResumeLayout(false);
            this.panel_Bottom.ResumeLayout(false);
            this.panel_Button.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
        private void button_Prev_Click(object sender, System.EventArgs e)
        {
            this.Event_ButtonPrev_Click(sender, e);
        }

        private void button_Next_Click(object sender, System.EventArgs e)
        {
            this.Event_ButtonNext_Click(sender, e);
        }

        private void comboBox_InputType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.Event_InputWay_SelectedIndexChanged(sender, e);
        }

        private void comboBox_LostFocus(object sender, System.EventArgs e)
        {
            this.Event_ComboBox_LostFocus(sender, e);
        }

        private void xSectionCadControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            this.Event_CadControl_Paint(sender, e);
        }
    }
}
