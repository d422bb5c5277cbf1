/*
 * Lets the user choose between reading an existing coordinate stakeout list and creating a new
 * one, then moves to the matching page. Each activation queries the lists through CoordStakeout
 * and enables the read option only when entries exist. OK stores the choice in the registry. It
 * then goes either to the choice page in New mode or, after m_Data.ReadFromDB, to the select form
 * that CoordPageForm placed on the shared StakeoutCoordData.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;
using ObveDex.Mobile.App.Properties;

namespace ObveDex.Mobile.App
{
	/// <summary>
	/// CoordListInitialForm
	/// </summary>
	internal sealed class CoordListInitialForm : BaseFormNextPrevPicture
	{
		/// <summary>
		/// Registry location of the last choice, where WriteReg stores 1 for reading an existing
		/// list and 0 for creating a new one.
		/// </summary>
		const string keyName = @"App\StakeoutCoord";
		const string valName = "CoordSelectWay";
		private System.ComponentModel.IContainer components;
		private BaseGroupBox groupBox;
		private RadioButton radioButton_Read;
		private RadioButton radioButton_New;
		/// <summary>
		/// Shared with the other stakeout pages; it carries the fetched list info and the forms
		/// this page moves to.
		/// </summary>
		private StakeoutCoordData m_Data;

		private void form_ButtonOK_Click(object sender, EventArgs e)
		{
			Event_ButtonOK_Click(sender, e);
		}

		private void form_ButtonCancel_Click(object sender, EventArgs e)
		{
			Event_ButtonCancel_Click(sender, e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CoordListInitialForm));
			this.groupBox = new ObveDex.Mobile.UIParts.BaseGroupBox();
			this.radioButton_Read = new System.Windows.Forms.RadioButton();
			this.radioButton_New = new System.Windows.Forms.RadioButton();
			this.panel_Top.SuspendLayout();
			this.panel_Bottom.SuspendLayout();
			this.panel_Button.SuspendLayout();
			this.groupBox.SuspendLayout();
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
			this.panel_Top.Controls.Add(this.groupBox);
			// 
			// groupBox
			// 
			this.groupBox.Controls.Add(this.radioButton_Read);
			this.groupBox.Controls.Add(this.radioButton_New);
			resources.ApplyResources(this.groupBox, "groupBox");
			this.groupBox.Name = "groupBox";
			// 
			// radioButton_Read
			// 
			resources.ApplyResources(this.radioButton_Read, "radioButton_Read");
			this.radioButton_Read.Name = "radioButton_Read";
			this.radioButton_Read.TabStop = false;
			// 
			// radioButton_New
			// 
			this.radioButton_New.Checked = true;
			resources.ApplyResources(this.radioButton_New, "radioButton_New");
			this.radioButton_New.Name = "radioButton_New";
			// 
			// CoordListInitialForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ButtonCancelType = ObveDex.Mobile.UIParts.ButtonCancelType.Close;
			this.ButtonOKType = ObveDex.Mobile.UIParts.ButtonOKType.Next;
			resources.ApplyResources(this, "$this");
			this.HelpContents = "so_coord_list_init";
			this.MenuItemEndVisible = true;
			this.Name = "CoordListInitialForm";
			this.ButtonCancelClick += new System.EventHandler(this.form_ButtonCancel_Click);
			this.ButtonOKClick += new System.EventHandler(this.form_ButtonOK_Click);
			this.panel_Top.ResumeLayout(false);
			this.panel_Bottom.ResumeLayout(false);
			this.panel_Button.ResumeLayout(false);
			this.groupBox.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private CoordListInitialForm()
		{
			InitializeComponent();
			m_Data = new StakeoutCoordData();
		}

		public CoordListInitialForm(StakeoutCoordData data)
		{
			// m_Data is set before InitializeComponent here, while the parameterless constructor
			// creates its own StakeoutCoordData afterwards.
			m_Data = data;
			InitializeComponent();
		}

		#region -- Event Method --

		void Event_ButtonOK_Click(object sender, EventArgs e)
		{
			try
			{
				// The choice is stored before the confirmation below, so declining that dialog
				// still leaves 0 in the registry.
				WriteReg(CheckMovePage);

				//新規作成が選択されたとき
				if (CheckMovePage == false)
				{
					//編集した座標リストデータは破棄されます。よろしいですか？
					if (radioButton_Read.Enabled &&
						DialogResult.Yes != MesBox.Show(Resources.QueMes_CreateNewCoordList, MessageBoxIcon.Question))
						return;

					//選択画面へ遷移
					MoveToThe_ChoicePage();
					return;
				}

				//選択画面へ遷移
				m_Data.ReadFromDB();
				// Uses the select form that CoordPageForm put on m_Data; the list is reloaded from
				// the database first.
				MoveToThePage(m_Data.CoordListSelectForm);
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		/// False whenever the read option is disabled, even if it is still checked, so an empty
		/// list always leads to a new list.
		/// </summary>
		bool CheckMovePage
		{
			get
			{
				//座標データファイルが存在しない場合は必ず新規作成
				if (radioButton_Read.Enabled == false)
					return false;

				return radioButton_Read.Checked;
			}
		}

		void MoveToThe_ChoicePage()
		{
			// The choice form is created and added only on the first new-list request and reused
			// after that; only its TypeMode is reset.
			if (m_Data.CoordListChoiceForm == null)
			{
				m_Data.CoordListChoiceForm = new CoordListChoiceForm(m_Data);
				Add(m_Data.CoordListChoiceForm);
			}

			//新規作成
			m_Data.CoordListChoiceForm.TypeMode = CoordListChoiceForm.Type.New;

			//選択画面へ遷移
			MoveToThePage(m_Data.CoordListChoiceForm);
			return;
		}

		void Event_ButtonCancel_Click(object sender, EventArgs e)
		{
			try
			{
				//最初の画面まで戻り閉じる
				CloseAll(false);
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		#endregion

		protected override void OnPageLoad()
		{
			try
			{
				base.OnPageLoad();

				pictureBox_Mes.Image = AppResources.LoadBitMap(BitMapType.Arrow_Green_Right);
				this.textBox_Mes.Text = Resources.Help_ListInitialize;
			}
			catch (Exception e)
			{
				ExceptionMessage.Show(e);
			}
		}

		protected override void OnActivated()
		{
			try
			{
				base.OnActivated();
				// Runs on every activation, so coming back to this page refreshes both the list
				// and the radio buttons.
				Read();
			}
			catch (Exception e)
			{
				ExceptionMessage.Show(e);
			}
		}

		void Read()
		{
			CoordStakeout so = new CoordStakeout(m_Data.DataCenter);
			m_Data.CoordSOInfoList = so.GetCoordSOInfoList();

			//座標データリストが存在しない場合
			if (m_Data.CoordSOInfoList == null || m_Data.CoordSOInfoList.Count == 0)
			{
				// A null or zero-count result disables reading and forces the new-list option.
				radioButton_Read.Enabled = false;
				radioButton_New.Checked = true;
				return;
			}

			radioButton_Read.Enabled = true;
			radioButton_Read.Checked = true;
			radioButton_New.Checked = false;

			return;
		}

		protected override void OnMenuItemEndClick(object sender, EventArgs e)
		{
			try
			{
				DialogResult res = MesBox.Show(Resources.QueMes_EndStakeout, MessageBoxIcon.Question);

				//アプリケーションを終了
				if (res == DialogResult.Yes)
				{
					CloseAll(true);
				}
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		/// レジストリから読み込む
		/// </summary>
		/// <returns>true:既存の座標リストを読み込む false:新規作成する</returns>
		bool ReadReg()
		{
			// A missing value falls back to 0, which gives false; any nonzero value gives true.
			int v = (int)RegistryMgr.GetValue(
				keyName, valName, 0);

			if (v == 0)
				return false;

			return true;
		}
		/// <summary>
		/// レジストリに書き込む
		/// </summary>
		/// <param name="input">true:既存の座標リストを読み込む false:新規作成する</param>
		void WriteReg(bool input)
		{
			int v = (!input) ? 0 : 1;

			//レジストリに書き込み
			RegistryMgr.SetValue(
				keyName, valName, v);

		}
	}
}
