using System;
using System.Drawing;
using System.Windows.Forms;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;
using ObveDex.Mobile.Cad;

namespace ObveDex.Mobile.App
{
	/// <summary>
	/// CoordStakeoutForm Form
	/// </summary>
	internal sealed partial class CoordStakeoutForm : BaseStakeoutResultForm
	{
		private BaseButton button_Stakeout;
		private BaseButton button_StationSetup;

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( CoordStakeoutForm ) );
			this.panel_Top.SuspendLayout();
			this.panel_Bottom.SuspendLayout();
			this.panel_Button.SuspendLayout();
			this.SuspendLayout();
			// 
			// listView_Result
			// 
			resources.ApplyResources( this.listView_Result, "listView_Result" );
			// 
			// roadCadControl
			// 
			resources.ApplyResources( this.roadCadControl, "roadCadControl" );
			this.roadCadControl.SelectEntity += new ObveDex.Mobile.Cad.CadControl.SelectEntityHandler( this.roadCadControl_SelectEntity );
			// 
			// label_HD
			// 
			this.label_HD.BackColor = System.Drawing.Color.White;
			resources.ApplyResources( this.label_HD, "label_HD" );
			// 
			// label_VDValue
			// 
			this.label_VDValue.BackColor = System.Drawing.Color.White;
			resources.ApplyResources( this.label_VDValue, "label_VDValue" );
			// 
			// label_VD
			// 
			this.label_VD.BackColor = System.Drawing.Color.White;
			resources.ApplyResources( this.label_VD, "label_VD" );
			// 
			// label_HDValue
			// 
			this.label_HDValue.BackColor = System.Drawing.Color.White;
			resources.ApplyResources( this.label_HDValue, "label_HDValue" );
			// 
			// button_List
			// 
			resources.ApplyResources( this.button_List, "button_List" );
			this.button_List.Click += new System.EventHandler( this.button_List_Click );
			// 
			// button_Map
			// 
			resources.ApplyResources( this.button_Map, "button_Map" );
			this.button_Map.Click += new System.EventHandler( this.button_Map_Click );
			// 
			// label_StakeoutPt
			// 
			this.label_StakeoutPt.BackColor = System.Drawing.Color.White;
			resources.ApplyResources( this.label_StakeoutPt, "label_StakeoutPt" );
			// 
			// comboBox_StakeoutPt
			// 
			this.comboBox_StakeoutPt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
			this.comboBox_StakeoutPt.DropDownStyleEx = System.Windows.Forms.ComboBoxStyle.DropDown;
			resources.ApplyResources( this.comboBox_StakeoutPt, "comboBox_StakeoutPt" );
			this.comboBox_StakeoutPt.Null = true;
			this.comboBox_StakeoutPt.SelectedIndexChanged += new System.EventHandler( this.comboBox_StakeoutPt_SelectedIndexChanged );
			// 
			// button_First
			// 
			resources.ApplyResources( this.button_First, "button_First" );
			this.button_First.Click += new System.EventHandler( this.button_StationSetup_Click );
			// 
			// button_Second
			// 
			resources.ApplyResources( this.button_Second, "button_Second" );
			// 
			// button_Third
			// 
			resources.ApplyResources( this.button_Third, "button_Third" );
			// 
			// button_Fourth
			// 
			resources.ApplyResources( this.button_Fourth, "button_Fourth" );
			// 
			// CoordStakeoutForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources( this, "$this" );
			this.HelpContents = "so_coord_point";
			this.Name = "CoordStakeoutForm";
			this.ButtonCancelClick += new System.EventHandler( this.form_ButtonCancel_Click );
			this.ButtonOKClick += new System.EventHandler( this.button_Stakeout_Click );
			this.panel_Top.ResumeLayout( false );
			this.panel_Bottom.ResumeLayout( false );
			this.panel_Button.ResumeLayout( false );
			this.ResumeLayout( false );
		}
	}
}
