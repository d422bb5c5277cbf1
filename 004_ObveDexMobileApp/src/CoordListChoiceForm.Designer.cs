using ObveDex.Mobile.App.Properties;

namespace ObveDex.Mobile.App
{
	partial class CoordListChoiceForm
	{
		private System.ComponentModel.IContainer components;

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
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CoordListChoiceForm));
			this.roadCadControl = new RoadCadControl();
			this.cadButtonControl = new CadButtonControl();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabPage_List = new System.Windows.Forms.TabPage();
			this.tabPage_Map = new System.Windows.Forms.TabPage();
			this.panel_Top.SuspendLayout();
			this.panel_Button.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.tabPage_Map.SuspendLayout();
			this.SuspendLayout();
			// 
			// virtualListView
			// 
			this.virtualListView.AdjustmentCE = 0;
			this.virtualListView.AdjustmentCE_TSC2 = 0;
			this.virtualListView.AdjustmentPC = 1;
			this.virtualListView.AdjustmentCE_QGA = -1;
			resources.ApplyResources(this.virtualListView, "virtualListView");
			this.virtualListView.SelectedIndexChanged += new System.EventHandler(this.virtualListView_SelectedIndexChanged);
			this.virtualListView.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.virtualListView_ItemCheck);
			// 
			// button_First
			// 
			resources.ApplyResources(this.button_First, "button_First");
			this.button_First.Click += new System.EventHandler(this.button_New_Click);
			// 
			// button_Second
			// 
			resources.ApplyResources(this.button_Second, "button_Second");
			this.button_Second.Click += new System.EventHandler(this.button_SelectChanged_Click);
			// 
			// button_Third
			// 
			resources.ApplyResources(this.button_Third, "button_Third");
			this.button_Third.Click += new System.EventHandler(this.button_Search_Click);
			// 
			// button_Fourth
			// 
			resources.ApplyResources(this.button_Fourth, "button_Fourth");
			// 
			// panel_Top
			// 
			resources.ApplyResources(this.panel_Top, "panel_Top");
			this.panel_Top.Controls.Add(this.tabControl);
			this.panel_Top.Controls.SetChildIndex(this.tabControl, 0);
			this.panel_Top.Controls.SetChildIndex(this.virtualListView, 0);
			// 
			// panel_Bottom
			// 
			resources.ApplyResources(this.panel_Bottom, "panel_Bottom");
			// 
			// panel_Button
			// 
			resources.ApplyResources(this.panel_Button, "panel_Button");
			// 
			// panel_ButtonOK
			// 
			resources.ApplyResources(this.panel_ButtonOK, "panel_ButtonOK");
			// 
			// roadCadControl
			// 
			resources.ApplyResources(this.roadCadControl, "roadCadControl");
			this.roadCadControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.roadCadControl.DataCenter = null;
			this.roadCadControl.DistanceUnit = ObveDex.Mobile.Common.DistanceUnit.Meter;
			this.roadCadControl.Name = "roadCadControl";
			this.roadCadControl.OperationMode = ObveDex.Mobile.Cad.CadControl.OpeMode.View;
			this.roadCadControl.ShowAzimuth = true;
			this.roadCadControl.Paint += new System.Windows.Forms.PaintEventHandler(this.cadControl_Paint);
			this.roadCadControl.SelectEntity += new ObveDex.Mobile.Cad.CadControl.SelectEntityHandler(this.cadControl_SelectEntity);
			// 
			// cadButtonControl
			// 
			resources.ApplyResources(this.cadButtonControl, "cadButtonControl");
			this.cadButtonControl.ButtonType = CadButtonControl.CadButtonType.ViewSetting;
			this.cadButtonControl.CadControl = this.roadCadControl;
			this.cadButtonControl.Name = "cadButtonControl";
			this.cadButtonControl.OperationMode = ObveDex.Mobile.Cad.CadControl.OpeMode.View;
			// 
			// tabControl
			// 
			resources.ApplyResources(this.tabControl, "tabControl");
			this.tabControl.Controls.Add(this.tabPage_List);
			this.tabControl.Controls.Add(this.tabPage_Map);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
			// 
			// tabPage_List
			// 
			resources.ApplyResources(this.tabPage_List, "tabPage_List");
			this.tabPage_List.Name = "tabPage_List";
			// 
			// tabPage_Map
			// 
			resources.ApplyResources(this.tabPage_Map, "tabPage_Map");
			this.tabPage_Map.Controls.Add(this.cadButtonControl);
			this.tabPage_Map.Controls.Add(this.roadCadControl);
			this.tabPage_Map.Name = "tabPage_Map";
			// 
			// CoordListChoiceForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.HelpContents = "so_coord_list_choice";
			this.MapTsIcon = ObveDex.Mobile.UIParts.MapTsType.Hide;
			this.MenuItemEndVisible = true;
			this.Name = Const_LayerName;
			this.ButtonCancelClick += new System.EventHandler(this.form_ButtonCancel_Click);
			this.ButtonOKClick += new System.EventHandler(this.form_ButtonOK_Click);
			this.panel_Top.ResumeLayout(false);
			this.panel_Button.ResumeLayout(false);
			this.tabControl.ResumeLayout(false);
			this.tabPage_Map.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private RoadCadControl roadCadControl;
		private CadButtonControl cadButtonControl;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabPage_List;
		private System.Windows.Forms.TabPage tabPage_Map;
	}
}
