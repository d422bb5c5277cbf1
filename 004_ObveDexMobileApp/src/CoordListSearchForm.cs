using System;
using System.Drawing;
using System.Windows.Forms;

using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
	//-----------------------------------------------------------------------------
	internal sealed class CoordListSearchForm : SortPrmSettingsForm
	{
		#region CNX^

		/// <summary>
		/// R|[lgΜNX
		/// </summary>
		private System.ComponentModel.IContainer components;

		// εR[h
		private StakeoutCoordData m_Data;
		#endregion

		#region Windows tH[* Ά¬µΘ³κ½R[h 

		/// <summary>
		/// gp³κιΤΜNXSΦsubLAbv³ι.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region eNX[^ Ά¬κΩOΙΜefUCi
		/// <summary>
		/// fU^[ΤπΌξΙg p·Ι K v΅θάΉρBιΤΜInitializeComponent
		/// (Σ±) ]³Μΰeπ R[hECfB^[ΕΟX·³Ι΅ΔΝΊ³³B
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CoordListSearchForm));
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
			resources.ApplyResources(this.panel_Top, "panel_Top");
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
			// CoordListSearchForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.HelpContents = "so_coord_list_search";
			this.MapTsIcon = Mobile.UIParts.MapTsType.Left;
			this.Name = "CoordListSearchForm";
			this.ButtonOK_Click += new System.EventHandler(this.form_ButtonOK_Click);
			this.ButtonCancelClick += new System.EventHandler(this.form_ButtonCancel_Click);
			this.panel_Button.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
		#endregion


		#region sAoΟΝ`
		/// <summary>
		/// XgΤ . 
		/// </summary>
		private SortItemData m_SortItem = new SortItemData();
		#endregion

		#region pΤv[eBIuWFNg[ή
		#region \z

		/// <summary>
		/// tH[ΜNX . 
		/// </summary>
		public CoordListSearchForm()
		{
			//
			// WFN gEBh EfUCi TpΕKv
			//
			InitializeComponent();
		}

		/// <summary>
		/// tH[ΜNX . 
		/// </summary>
		public CoordListSearchForm(StakeoutCoordData data)
		{
			// Controls must exist before the base-class properties below are set.
			InitializeComponent();

			m_Data = data;
			// Set here in the constructor so it is already in place before the page loads and OK
			// is pressed.
			this.BlockClose_AfterOKButton = true;
			// Restricts the search to stakeout coordinate points.
			this.SearchPointType = CoordSelectModule.Type.StakeoutCoord;
		}
		#endregion
		#endregion

		#region GxgnhbdC[Arvg
		/// <summary>
		///ON{damf.
		///ι. 
		/// </summary>
		/// <param name="sender">C xg jldtH[NXCX^X. </param>
		/// <param name="e">C xg ψΜ. </param>
		private void Event_ButtonOK_Click(object sender, EventArgs e)
		{
			try
			{
				// The OK handler closes this form itself.
				this.Close();
			}
			catch(Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		///ON{damf.
		///ι. 
		/// </summary>
		/// <param name="sender">C xg jldtH[NXCX^X. </param>
		/// <param name="e">C xg ψΜ. </param>
		private void Event_ButtonCancel_Click(object sender, EventArgs e)
		{
			try
			{
				this.Close();
			}
			catch(Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}
		#endregion

		#region Μ`ζ՗p\bh
		/// <summary>
		/// ννNΙΙΑ³   .
		/// </summary>
		protected override void OnPageLoad()
		{
			// SortItem is assigned before base.OnPageLoad so the base form builds its page from
			// this form's item. Reversing the order would make the base read whatever SortItem
			// held before.
			try
			{
				// ΄LXgΤ
				base.SortItem = m_SortItem;

				// Ξ\z
				base.OnPageLoad();
			}
			catch(Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		#endregion

		#region ΏnBͺεΌ­
		/// <summary>
		/// GxgnhΦΜlks. 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void form_ButtonOK_Click(object sender, EventArgs e)
		{
			// Designer-wired handler that only forwards to the handler above.
			Event_ButtonOK_Click(sender, e);
		}

		/// <summary>
		/// GxgnhΦΜlks. 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void form_ButtonCancel_Click(object sender, EventArgs e)
		{
			Event_ButtonCancel_Click(sender, e);
		}
		#endregion

	}
}
