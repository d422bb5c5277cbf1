namespace ObveDex.Mobile.App
{
    partial class OffsetPrmForm
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
         private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OffsetPrmForm));
            this.label_Distance = new System.Windows.Forms.Label();
            this.label_Width = new System.Windows.Forms.Label();
            this.label_RefPoint = new System.Windows.Forms.Label();
            this.comboBox_Distance = new ObveDex.Mobile.UIParts.ComboBoxDistance(this.components);
            this.comboBox_Width = new ObveDex.Mobile.UIParts.ComboBoxDistance(this.components);
            this.comboBox_RefPoint = new ObveDex.Mobile.UIParts.ComboBoxString(this.components);
            this.button_Width = new ObveDex.Mobile.UIParts.BaseButton();
            this.checkBox_3D = new System.Windows.Forms.CheckBox();
            this.checkBox_P1Const = new System.Windows.Forms.CheckBox();
            this.panel_Top.SuspendLayout();
            this.panel_Bottom.SuspendLayout();
            this.panel_Button.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox_Mes
            // 
            resources.ApplyResources(this.pictureBox_Mes, "pictureBox_Mes");
            // 
            // textBox_Mes
            // 
            resources.ApplyResources(this.textBox_Mes, "textBox_Mes");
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
            this.panel_Top.Controls.Add(this.checkBox_P1Const);
            this.panel_Top.Controls.Add(this.checkBox_3D);
            this.panel_Top.Controls.Add(this.button_Width);
            this.panel_Top.Controls.Add(this.comboBox_Width);
            this.panel_Top.Controls.Add(this.comboBox_Distance);
            this.panel_Top.Controls.Add(this.comboBox_RefPoint);
            this.panel_Top.Controls.Add(this.label_Width);
            this.panel_Top.Controls.Add(this.label_Distance);
            this.panel_Top.Controls.Add(this.label_RefPoint);
            // 
            // label_Distance
            // 
            resources.ApplyResources(this.label_Distance, "label_Distance");
            this.label_Distance.Name = "label_Distance";
            // 
            // label_Width
            // 
            resources.ApplyResources(this.label_Width, "label_Width");
            this.label_Width.Name = "label_Width";
            // 
            // label_RefPoint
            // 
            resources.ApplyResources(this.label_RefPoint, "label_RefPoint");
            this.label_RefPoint.Name = "label_RefPoint";
            // 
            // comboBox_Distance
            // 
            this.comboBox_Distance.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.comboBox_Distance.DropDownStyleEx = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.comboBox_Distance.JobDepend = true;
            resources.ApplyResources(this.comboBox_Distance, "comboBox_Distance");
            this.comboBox_Distance.Name = "comboBox_Distance";
            this.comboBox_Distance.Type = ObveDex.Mobile.UIParts.ComboBoxDistanceType.ComboBoxDist_Length_M;
            // 
            // comboBox_Width
            // 
            this.comboBox_Width.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.comboBox_Width.DropDownStyleEx = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.comboBox_Width.JobDepend = true;
            resources.ApplyResources(this.comboBox_Width, "comboBox_Width");
            this.comboBox_Width.Max = 9999.99;
            this.comboBox_Width.Min = 0;
            this.comboBox_Width.Name = "comboBox_Width";
            this.comboBox_Width.Type = ObveDex.Mobile.UIParts.ComboBoxDistanceType.ComboBoxDist_Length_M;
            // 
            // comboBox_RefPoint
            // 
            this.comboBox_RefPoint.DropDownStyleEx = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_RefPoint.Items.Add(resources.GetString("comboBox_RefPoint.Items"));
            this.comboBox_RefPoint.Items.Add(resources.GetString("comboBox_RefPoint.Items1"));
            resources.ApplyResources(this.comboBox_RefPoint, "comboBox_RefPoint");
            this.comboBox_RefPoint.Name = "comboBox_RefPoint";
            this.comboBox_RefPoint.TwoByte = ObveDex.Mobile.UIParts.StringType.HalfOnly;
            this.comboBox_RefPoint.Type = ObveDex.Mobile.UIParts.ComboBoxStringType.Noting;
            // 
            // button_Width
            // 
            this.button_Width.ButtonType = ObveDex.Mobile.UIParts.ButtonType.ABC;
            this.button_Width.ImagePosition = ObveDex.Mobile.UIParts.ImagePosition.TopLeftPillar;
            resources.ApplyResources(this.button_Width, "button_Width");
            this.button_Width.Name = "button_Width";
            this.button_Width.Click += new System.EventHandler(this.button_Width_Click);
            // 
            // checkBox_3D
            // 
            resources.ApplyResources(this.checkBox_3D, "checkBox_3D");
            this.checkBox_3D.Name = "checkBox_3D";
            this.checkBox_3D.CheckStateChanged += new System.EventHandler(this.checkBox_3D_CheckStateChanged);
            // 
            // checkBox_P1Const
            // 
            resources.ApplyResources(this.checkBox_P1Const, "checkBox_P1Const");
            this.checkBox_P1Const.Name = "checkBox_P1Const";
            // 
            // OffsetPrmForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ButtonCancelType = ObveDex.Mobile.UIParts.ButtonCancelType.PrevPage;
            this.ButtonOKType = ObveDex.Mobile.UIParts.ButtonOKType.NextPage;
            resources.ApplyResources(this, "$this");
            this.HelpContents = "so_ofs_ln_offs";
            this.MenuItemEndVisible = true;
            this.Name = "OffsetPrmForm";
            this.ButtonCancelClick += new System.EventHandler(this.button_Prev_Click);
            this.ButtonOKClick += new System.EventHandler(this.button_Next_Click);
            this.panel_Top.ResumeLayout(false);
            this.panel_Bottom.ResumeLayout(false);
            this.panel_Button.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Label label_RefPoint;
        private System.Windows.Forms.Label label_Distance;
        private System.Windows.Forms.Label label_Width;

        private ObveDex.Mobile.UIParts.ComboBoxString comboBox_RefPoint;
        private ObveDex.Mobile.UIParts.ComboBoxDistance comboBox_Distance;
        private ObveDex.Mobile.UIParts.ComboBoxDistance comboBox_Width;
        private ObveDex.Mobile.UIParts.BaseButton button_Width;
        private System.Windows.Forms.CheckBox checkBox_3D;
        private System.Windows.Forms.CheckBox checkBox_P1Const;
    }
}
