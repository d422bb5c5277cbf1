/*
 * Lets the user pick how the staking coordinate list is sorted and filtered, and stores that
 * choice through CoordListSortPrmIO. OnPageLoad reads the saved settings into the radio buttons,
 * check boxes and distance combo. If the current station's SetupDone is false, it turns off the
 * station filter, the distance combo and the near-point sort. OK validates the distance only while
 * the combo is enabled, writes the settings, reloads m_Data from the database and moves to
 * m_Data.CoordListSelectForm. Picking a sort way relabels the two order buttons, and the station
 * check box enables or disables the combo.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
	//-----------------------------------------------------------------------------
	/// <summary>
	/// cLXgę\[gσ·ι½ίΜtH[
	/// </summary>
	internal class CoordListSortForm : BaseFormNextPrev
	{
		#region CNX^

		/// <summary>
		/// R|[lgΜNX
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// pOost[Nξρ[vbNXB
		/// </summary>
		private ObveDex.Mobile.UIParts.BaseGroupBox groupBox_SortWay;

		/// <summary>
		/// W|Cgΰ e[XiΏΩLXg. 
		/// </summary>
		private System.Windows.Forms.RadioButton radioButton_SortPointName;

		/// <summary>
		/// ΥΙLXg. 
		/// </summary>
		private System.Windows.Forms.RadioButton radioButton_SortCoordID;

		/// <summary>
		/// ͺΙLXg. 
		/// </summary>
		private System.Windows.Forms.RadioButton radioButton_SortNear;

		/// <summary>
		/// pl
		/// </summary>
		private System.Windows.Forms.Panel panel_SortWay;

		/// <summary>
		/// ή[νΉoHzΑγΗυ³. 
		/// </summary>
		private System.Windows.Forms.RadioButton radioButton_SortOrderHeight;

		/// <summary>
		/// ή[νΉΊH
		/// </summary>
		private System.Windows.Forms.RadioButton radioButton_SortOrderLow;

		/// <summary>
		/// pl
		/// </summary>
		private ObveDex.Mobile.UIParts.BaseGroupBox groupBox_SortOrder;

		/// <summary>
		/// ϊκζ[X
		/// </summary>
		private ObveDex.Mobile.UIParts.ComboBoxDistance comboBox_Station;

		/// <summary>
		/// ͺτ_ΛͺflO
		/// </summary>
		private System.Windows.Forms.CheckBox checkBox_UnMeasured;

		/// <summary>
		/// οΠnΛͺflO
		/// </summary>
		private System.Windows.Forms.CheckBox checkBox_Station;

		/// <summary>
		/// Ϊbl
		/// </summary>
		private ObveDex.Mobile.UIParts.BaseGroupBox groupBox_Filter;

		// εR[h
		private StakeoutCoordData m_Data;
		#endregion

		#region Windows tH[* Ά¬µΘ³κ½R[h 

		/// <summary>
		/// gp³κιΤΜNXSΦsubLAbv³ι.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are released only on an explicit dispose; the finalizer path goes
			// straight to the base class.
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
		/// *in-CInitializeComponent
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CoordListSortForm));
			this.groupBox_SortOrder = new ObveDex.Mobile.UIParts.BaseGroupBox();
			this.panel_SortWay = new System.Windows.Forms.Panel();
			this.radioButton_SortOrderHeight = new System.Windows.Forms.RadioButton();
			this.radioButton_SortOrderLow = new System.Windows.Forms.RadioButton();
			this.groupBox_SortWay = new ObveDex.Mobile.UIParts.BaseGroupBox();
			this.radioButton_SortNear = new System.Windows.Forms.RadioButton();
			this.radioButton_SortCoordID = new System.Windows.Forms.RadioButton();
			this.radioButton_SortPointName = new System.Windows.Forms.RadioButton();
			this.groupBox_Filter = new ObveDex.Mobile.UIParts.BaseGroupBox();
			this.checkBox_Station = new System.Windows.Forms.CheckBox();
			this.checkBox_UnMeasured = new System.Windows.Forms.CheckBox();
			this.comboBox_Station = new ObveDex.Mobile.UIParts.ComboBoxDistance(this.components);
			this.panel_Top.SuspendLayout();
			this.panel_Button.SuspendLayout();
			this.panel_SortWay.SuspendLayout();
			this.groupBox_SortWay.SuspendLayout();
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
			this.panel_Top.Controls.Add(this.comboBox_Station);
			this.panel_Top.Controls.Add(this.checkBox_UnMeasured);
			this.panel_Top.Controls.Add(this.checkBox_Station);
			this.panel_Top.Controls.Add(this.groupBox_Filter);
			this.panel_Top.Controls.Add(this.panel_SortWay);
			resources.ApplyResources(this.panel_Top, "panel_Top");
			// 
			// groupBox_SortOrder
			// 
			resources.ApplyResources(this.groupBox_SortOrder, "groupBox_SortOrder");
			this.groupBox_SortOrder.Name = "groupBox_SortOrder";
			// 
			// panel_SortWay
			// 
			this.panel_SortWay.BackColor = System.Drawing.Color.White;
			this.panel_SortWay.Controls.Add(this.radioButton_SortOrderHeight);
			this.panel_SortWay.Controls.Add(this.radioButton_SortOrderLow);
			this.panel_SortWay.Controls.Add(this.groupBox_SortOrder);
			this.panel_SortWay.Controls.Add(this.groupBox_SortWay);
			resources.ApplyResources(this.panel_SortWay, "panel_SortWay");
			this.panel_SortWay.Name = "panel_SortWay";
			// 
			// radioButton_SortOrderHeight
			// 
			resources.ApplyResources(this.radioButton_SortOrderHeight, "radioButton_SortOrderHeight");
			this.radioButton_SortOrderHeight.Name = "radioButton_SortOrderHeight";
			// 
			// radioButton_SortOrderLow
			// 
			resources.ApplyResources(this.radioButton_SortOrderLow, "radioButton_SortOrderLow");
			this.radioButton_SortOrderLow.Name = "radioButton_SortOrderLow";
			// 
			// groupBox_SortWay
			// 
			this.groupBox_SortWay.Controls.Add(this.radioButton_SortNear);
			this.groupBox_SortWay.Controls.Add(this.radioButton_SortCoordID);
			this.groupBox_SortWay.Controls.Add(this.radioButton_SortPointName);
			resources.ApplyResources(this.groupBox_SortWay, "groupBox_SortWay");
			this.groupBox_SortWay.Name = "groupBox_SortWay";
			// 
			// radioButton_SortNear
			// 
			resources.ApplyResources(this.radioButton_SortNear, "radioButton_SortNear");
			this.radioButton_SortNear.Name = "radioButton_SortNear";
			this.radioButton_SortNear.CheckedChanged += new System.EventHandler(this.radioButton_SortWay_CheckedChanged);
			// 
			// radioButton_SortCoordID
			// 
			resources.ApplyResources(this.radioButton_SortCoordID, "radioButton_SortCoordID");
			this.radioButton_SortCoordID.Name = "radioButton_SortCoordID";
			this.radioButton_SortCoordID.CheckedChanged += new System.EventHandler(this.radioButton_SortWay_CheckedChanged);
			// 
			// radioButton_SortPointName
			// 
			resources.ApplyResources(this.radioButton_SortPointName, "radioButton_SortPointName");
			this.radioButton_SortPointName.Name = "radioButton_SortPointName";
			this.radioButton_SortPointName.CheckedChanged += new System.EventHandler(this.radioButton_SortWay_CheckedChanged);
			// 
			// groupBox_Filter
			// 
			resources.ApplyResources(this.groupBox_Filter, "groupBox_Filter");
			this.groupBox_Filter.Name = "groupBox_Filter";
			// 
			// checkBox_Station
			// 
			resources.ApplyResources(this.checkBox_Station, "checkBox_Station");
			this.checkBox_Station.Name = "checkBox_Station";
			this.checkBox_Station.CheckStateChanged += new System.EventHandler(this.checkBox_Station_CheckStateChanged);
			// 
			// checkBox_UnMeasured
			// 
			resources.ApplyResources(this.checkBox_UnMeasured, "checkBox_UnMeasured");
			this.checkBox_UnMeasured.Name = "checkBox_UnMeasured";
			// 
			// comboBox_Station
			// 
			this.comboBox_Station.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
			this.comboBox_Station.DropDownStyleEx = System.Windows.Forms.ComboBoxStyle.DropDown;
			resources.ApplyResources(this.comboBox_Station, "comboBox_Station");
			this.comboBox_Station.Max = 9999.99;
			this.comboBox_Station.Min = 0.001;
			this.comboBox_Station.Name = "comboBox_Station";
			this.comboBox_Station.Type = ObveDex.Mobile.UIParts.ComboBoxDistanceType.Long;
			// 
			// CoordListSortForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.HelpContents = "so_coord_list_sort";
			this.MapTsIcon = Mobile.UIParts.MapTsType.None;
			this.Name = "CoordListSortForm";
			this.PanelBottom = false;
			this.PanelButton = false;
			this.ButtonCancelClick += new System.EventHandler(this.form_ButtonCancel_Click);
			this.ButtonOKClick += new System.EventHandler(this.form_ButtonOK_Click);
			this.panel_Top.ResumeLayout(false);
			this.panel_Button.ResumeLayout(false);
			this.panel_SortWay.ResumeLayout(false);
			this.groupBox_SortWay.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
		#endregion

		#region pΤv[eBIuWFNg[ή
		#region \z

		/// <summary>
		/// tH[ΜNX . 
		/// </summary>
		public CoordListSortForm()
		{
			//
			// WFN gEBh EfUCi TpΕKv
			//
			InitializeComponent();
		}

		/// <summary>
		/// tH[ΜNX . 
		/// </summary>
		public CoordListSortForm(StakeoutCoordData data)
		{
			// InitializeComponent must run first because it creates the group boxes and panel
			// recoloured below.
			InitializeComponent();

			// OK and OnPageLoad both use m_Data; the parameterless constructor leaves it null, so
			// only this constructor supports those paths.
			m_Data = data;

			// pl
			groupBox_SortOrder.BackColor = this.BackColor;
			// This replaces the white background the designer gave panel_SortWay, so the sort area
			// matches the form.
			groupBox_SortWay.BackColor = this.BackColor;
			panel_SortWay.BackColor = this.BackColor;
		}
		#endregion
		#endregion

		#region GxgnhbdC[Arvg
		/// <summary>
		///ON{damf.
		///ff[^βή·`F bNΙΈAρΑOώXπs. 
		/// </summary>
		/// <param name="sender">C xg jldtH[NXCX^X. </param>
		/// <param name="e">C xg ψΜ. </param>
		private void Event_ButtonOK_Clikc(object sender, EventArgs e)
		{
			// If the check fails, nothing is saved and the page does not change; focus is left on
			// the distance box.
			if(CheckInputData())
			{
				Write();
				// Reloads the coordinate data after the new settings are written, then navigates
				// to the list form held by m_Data.
				m_Data.ReadFromDB();
				MoveToThePage(m_Data.CoordListSelectForm);
			}
		}

		/// <summary>
		///ff[^vf.
		/// </summary>
		/// <returns></returns>
		private bool CheckInputData()
		{
			// ΈτφΆ έ·
			if(comboBox_Station.Enabled)
			{
				// A distance is required only while the combo is enabled, which follows the
				// station check box; a disabled combo passes without a check.
				if(comboBox_Station.Data == Distance.DataEmpty)
				{
					comboBox_Station.Focus();
					return false;
				}
				// XgbNΦfe[^
				comboBox_Station.WriteStack();

			}

			return true;
		}

		/// <summary>
		///ff[^βή·.
		/// </summary>
		private void Write()
		{
			// Reading first means any stored setting not assigned below keeps its saved value when
			// Write stores them all.
			CoordListSortPrmIO sortp = new CoordListSortPrmIO();
			sortp.Read();

			// C· έ·
			if(radioButton_SortCoordID.Checked)
				sortp.SortType = CoordListSortPrmIO.Sort_Type.CoordID;
			// The three sort-way buttons share one group box, so at most one of these applies; if
			// none is checked, the stored sort type stays.
			if(radioButton_SortPointName.Checked)
				sortp.SortType = CoordListSortPrmIO.Sort_Type.PointName;
			if(radioButton_SortNear.Checked)
				sortp.SortType = CoordListSortPrmIO.Sort_Type.NearPoint;

			// true means the "Height" order button; OnPageLoad maps it back the same way.
			sortp.SortOrder = radioButton_SortOrderHeight.Checked;

			// Y Zbg
			sortp.FilterStation = checkBox_Station.Checked;
			sortp.FilterUnMeasured = checkBox_UnMeasured.Checked;

			// ϊκθνΙ΅½Ί
			sortp.DistanceFromStation = this.comboBox_Station.Data;
			// ϊκz»­ΙίΏΫπΌ
			if(comboBox_Station.Enabled)
				sortp.DistanceFromStation = comboBox_Station.Data;
			// θlWv
			sortp.Write();
		}

		/// <summary>
		///ON{damf.
		///ι. 
		/// </summary>
		/// <param name="sender">C xg jldtH[NXCX^X. </param>
		/// <param name="e">C xg ψΜ. </param>
		private void Event_ButtonCancel_Click(object sender, EventArgs e)
		{
			// An exception from Close is shown in a message box instead of leaving the handler.
			try
			{
				this.Close();
			}
			catch(Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		///Ξρ[vbNX`FbNboNf.
		///ion. 
		/// </summary>
		/// <param name="sender">C xg jldtH[NXCX^X. </param>
		/// <param name="e">C xg ψΜ. </param>
		private void Event_RadioButtonSortWay_CheckedChanged(object sender, EventArgs e)
		{
			// Each sort kind gets its own pair of labels, for example coordinate ID shows new/old
			// and point name A/Z; which order button is checked does not change.
			try
			{
				// \[gιΞ»ΤXΑ·
				if(radioButton_SortCoordID.Checked)
				{
					radioButton_SortOrderLow.Text = AppResources.SortOrderTitle_New;
					radioButton_SortOrderHeight.Text = AppResources.SortOrderTitle_Old;
				}
				if(radioButton_SortPointName.Checked)
				{
					radioButton_SortOrderLow.Text = AppResources.SortOrderTitle_FromA;
					radioButton_SortOrderHeight.Text = AppResources.SortOrderTitle_FromZ;
				}
				if(radioButton_SortNear.Checked)
				{
					radioButton_SortOrderLow.Text = AppResources.SortOrderTitle_FromNearTS;
					radioButton_SortOrderHeight.Text = AppResources.SortOrderTitle_FromFarTS;
				}
			}
			catch(Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		///IΞΕξ{bNXΛͺSLbNbNboNsΚζόλέ·. 
		///en. 
		/// </summary>
		/// <param name="sender">C xg jldtH[NXCX^X. </param>
		/// <param name="e">C xg ψΜ. </param>
		private void Event_CheckBoxStation_CheckStateChanged(object sender, EventArgs e)
		{
			// Tying Enabled to the check box limits editing and CheckInputData validation to when
			// the station filter is on.
			try
			{
				//εύνΘ’ΛͺflOͺΑΕ ε\
				comboBox_Station.Enabled = checkBox_Station.Checked;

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
			try
			{
				// Ξ\z
				base.OnPageLoad();

				// [gIπΆέθ
				CoordListSortPrmIO sortp = new CoordListSortPrmIO();
				// Checking a sort-way button here also fires the relabel handler, so the order
				// labels match the loaded sort type.
				sortp.Read();

				// A stored type outside these three cases leaves the sort-way buttons as the
				// designer set them.
				switch(sortp.SortType)
				{
					case CoordListSortPrmIO.Sort_Type.CoordID:
						radioButton_SortCoordID.Checked = true;
						break;
					case CoordListSortPrmIO.Sort_Type.PointName:
						radioButton_SortPointName.Checked = true;
						break;
					case CoordListSortPrmIO.Sort_Type.NearPoint:
						radioButton_SortNear.Checked = true;
						break;
				}

				// Both order buttons are set explicitly, and the mapping matches Write: true
				// checks Height, false checks Low.
				if(sortp.SortOrder )
				{
					radioButton_SortOrderHeight.Checked = true;
					radioButton_SortOrderLow.Checked = false;
				}
				else
				{
					radioButton_SortOrderLow.Checked = true;
					radioButton_SortOrderHeight.Checked = false;
				}
				checkBox_UnMeasured.Checked = sortp.FilterUnMeasured;

				// «?ϊκές·ι½Ί»  
				// -»ο³ΜζͺΆ₯―ΔΈ(lΰPointCenterΙΤPointCenter.SetupDoneκΜ·θ)           
				if(!m_Data.DataCenter.CurrentStation.SetupDone)
				{
					// ϊκζχΆί³³½Ηθέθ·. 
					checkBox_Station.Checked = false;
					// With no station set up, the station filter is forced off and locked, and the
					// distance combo is emptied and disabled.
					checkBox_Station.Enabled = false;

					// Ί09εςϋ . 
					this.comboBox_Station.Data = Distance.DataEmpty;
					this.comboBox_Station.Enabled = false;

					// A saved near-point choice becomes coordinate ID before that button is
					// disabled, so the form never loads with a disabled sort selected.
					if(radioButton_SortNear.Checked )
						radioButton_SortCoordID.Checked = true;
					radioButton_SortNear.Enabled = false;
				}
				else
				{
					//εύΖΗ·ι½Ί½θverύΙ­ρ³‘
					checkBox_Station.Checked = sortp.FilterStation;
					// The saved distance is loaded next, the combo's Enabled state follows this
					// check box, and ReadStack is then called with a fixed key and 100.0.
					checkBox_Station.Enabled = true;

					// Ί09εζΗ·ι½Ί½
					this.comboBox_Station.Data = sortp.DistanceFromStation;
					// εύΖίΏΆsώΗ¦ό· 
					comboBox_Station.Enabled = checkBox_Station.Checked;

					// εύΪΐΝ
					comboBox_Station.ReadStack( "AppStack\\StakeoutCoord\\Station", (Distance)100.0);

					radioButton_SortNear.Enabled = true;

				}

			}
			catch(Exception ex)
			{
				// If loading fails part way, any controls already set keep their values and the
				// error is shown.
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
			// The designer wires ButtonOKClick to this wrapper, which forwards to the handler.
			Event_ButtonOK_Clikc(sender, e);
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

		/// <summary>
		/// εϊνίΏomcΦΜoks.πόόι·ι. 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void radioButton_SortWay_CheckedChanged(object sender, EventArgs e)
		{
			// All three sort-way buttons share this event, so it fires for the button losing its
			// check as well as the one gaining it; the handler reads the Checked states, so each
			// call gives the same labels.
			Event_RadioButtonSortWay_CheckedChanged(sender, e);
		}

		/// <summary>
		/// IνςePbN{bNXΦΜoks.πόόι·ι. 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void checkBox_Station_CheckStateChanged(object sender, EventArgs e)
		{
			// Forwards the station check box's state change to the handler that sets the distance
			// combo's Enabled state.
			Event_CheckBoxStation_CheckStateChanged(sender, e);
		}
		#endregion
	}
}
