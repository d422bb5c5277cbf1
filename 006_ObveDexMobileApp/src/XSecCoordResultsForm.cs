/*
 * Lists cross-section coordinate observations and sends its buttons, menu items and OK/Cancel
 * events either to base-class list operations or to other screens. Each designer-wired handler
 * forwards to an Event_ method, which wraps the work in try/catch and reports any exception
 * through ExceptionMessage instead of letting it escape. OK requires the station setup check to
 * pass, then builds one measure form, registers it with the base and moves to it. Later OK presses
 * reuse that same form. Cancel and the end menu both close through CloseAll; they differ in the
 * flag passed and in the end menu asking for confirmation first.
 */
namespace ObveDex.Mobile.App
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using ObveDex.Mobile.AppCmn;
	using ObveDex.Mobile.UIParts;

	/// <summary>
	/// 横断点観測・データ一覧画面
	/// </summary>
	internal sealed class XSecCoordResultsForm : BaseXSecCoordListForm
	{
		#region Dispose

		/// <summary> 
		/// 使用されているリソースをすべてクリーンアップします。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if ( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Windows フォーム デザイナで生成されたコード

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.menuItem_Setting = new MenuItem();
			this.panel_Top.SuspendLayout();
			this.panel_Bottom.SuspendLayout();
			this.panel_Button.SuspendLayout();
			this.SuspendLayout();
			// 
			// button_First
			// 
			this.button_First.Font = new System.Drawing.Font("Tahoma", 11.0F, System.Drawing.FontStyle.Bold);
			this.button_First.Text = "器設";
			this.button_First.Visible = true;
			this.button_First.Click += new System.EventHandler(this.button_StationSetup_Click);
			// 
			// button_Second
			// 
			this.button_Second.Font = new System.Drawing.Font("Tahoma", 11.0F, System.Drawing.FontStyle.Bold);
			this.button_Second.Text = "削除";
			this.button_Second.Visible = true;
			this.button_Second.Click += new System.EventHandler(this.button_DeleteData_Click);
			// 
			// button_Third
			// 
			this.button_Third.Font = new System.Drawing.Font("Tahoma", 11.0F, System.Drawing.FontStyle.Bold);
			// 
			// button_Fourth
			// 
			this.button_Fourth.Font = new System.Drawing.Font("Tahoma", 11.0F, System.Drawing.FontStyle.Bold);
			this.button_Fourth.Text = "確認";
			this.button_Fourth.Visible = true;
			this.button_Fourth.Click += new System.EventHandler(this.button_CheckData_Click);
			// 
			// menuItem_Setting
			// 
			this.BaseFormMenu.MenuItems.Add(this.menuItem_Setting);
			this.menuItem_Setting.Text = "設定";
			this.menuItem_Setting.Click += new System.EventHandler(this.menuItem_Setting_Click);
			// 
			// XSecCoordResultsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ButtonCancelType = ObveDex.Mobile.UIParts.ButtonCancelType.Cancel_E;
			this.ButtonOKType = ObveDex.Mobile.UIParts.ButtonOKType.MEASURE_O;
			this.ClientSize = new System.Drawing.Size(318, 215);
			this.HelpContents = "surv_xseccoord_results";
			this.Location = new System.Drawing.Point(0, 0);
			this.MenuItemEndVisible = true;
			this.Name = "XSecCoordResultsForm";
			this.Text = "横断放射観測";
			this.ButtonCancelClick += new System.EventHandler(this.form_ButtonCancel_Click);
			this.ButtonOKClick += new System.EventHandler(this.form_ButtonOK_Click);
			this.panel_Top.ResumeLayout(false);
			this.panel_Bottom.ResumeLayout(false);
			this.panel_Button.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region ハンドラ

		/// <summary>
		/// OKボタンクリック
		/// </summary>
		private void form_ButtonOK_Click(object sender, EventArgs e)
		{
			this.Event_ButtonOK_Click(sender, e);
		}

		/// <summary>
		/// Cancelボタンクリック
		/// </summary>
		private void form_ButtonCancel_Click(object sender, EventArgs e)
		{
			this.Event_ButtonCancel_Click(sender, e);
		}

		/// <summary>
		/// 器設ボタンクリック
		/// </summary>
		private void button_StationSetup_Click(object sender, EventArgs e)
		{
			this.Event_StationSetup_Click(sender, e);
		}

		/// <summary>
		/// 確認ボタンクリック
		/// </summary>
		private void button_CheckData_Click(object sender, EventArgs e)
		{
			this.Event_CheckData_Click(sender, e);
		}

		/// <summary>
		/// 削除ボタンクリック
		/// </summary>
		private void button_DeleteData_Click(object sender, EventArgs e)
		{
			this.Event_DeleteData_Click(sender, e);
		}

		/// <summary>
		/// 設定メニュー
		/// </summary>
		private void menuItem_Setting_Click(object sender, EventArgs e)
		{
			this.Event_MenuItemSetting_Click(sender, e);
		}
		#endregion

		#region コンストラクタ

		public XSecCoordResultsForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Builds the screen around the given data. The list view is initialized only here, after
		/// InitializeComponent has configured the inherited controls, so the parameterless
		/// constructor leaves the list uninitialized.
		/// </summary>
		public XSecCoordResultsForm(XSecCoordData data) : base(data)
		{
			InitializeComponent();

			base.InitListView();
		}
		#endregion

		#region OKボタンクリック
		/// <summary>
		/// OKボタンクリック
		/// </summary>
		private void Event_ButtonOK_Click(object sender, EventArgs e)
		{
			try
			{
				//器設をチェック
				if ( Data.StationSetup.CheckStationSetup(Dimention._1) == false )
				{
					// A failed check stops here, so no measure form is created and the page does
					// not change.
					return;
				}

				//計測用ページへ移動
				this.MoveToTheMeasurePage();
			}
			catch ( Exception ex )
			{
				ExceptionMessage.Show(ex);
			}
		}
		/// <summary>
		/// OKボタンクリックで移動
		/// </summary>
		private void MoveToTheMeasurePage()
		{
			if ( m_Measure == null )
			{
				// PageForm is set only on the first OK press, together with creating the form;
				// later presses reuse m_Measure without touching PageForm.
				Data.PageForm = this;
				m_Measure = new XSecCoordMeasureForm(base.Data);
				// Creation and registration happen only once because m_Measure is cached, so the
				// base never receives the same form twice through this path.
				base.Add(m_Measure);
			}

			//画面を移動する
			base.MoveToThePage(m_Measure);
		}
		#endregion

		#region Cancelボタンクリック
		/// <summary>
		/// Cancelボタンクリック
		/// </summary>
		private void Event_ButtonCancel_Click(object sender, EventArgs e)
		{
			// Passes false, while the end menu passes true after confirmation; these two exits
			// differ in that flag.
			try
			{
				//メニューを閉じて終了に戻る
				base.CloseAll(false);
			}
			catch ( Exception ex )
			{
				ExceptionMessage.Show(ex);
			}
		}
		#endregion

		#region 器設ボタンクリック
		/// <summary>
		/// 器設ボタンクリック
		/// </summary>
		private void Event_StationSetup_Click(object sender, EventArgs e)
		{
			try
			{
				//器設モジュールを表示する
				Data.StationSetup.StationSetupModule();
			}
			catch ( Exception ex )
			{
				ExceptionMessage.Show(ex);
			}
		}
		#endregion

		#region 確認ボタンクリック

		/// <summary>
		/// 確認ボタンクリック
		/// </summary>
		private void Event_CheckData_Click(object sender, EventArgs e)
		{
			try
			{
				//編集する
				base.Detail_Click();
			}
			catch ( Exception ex )
			{
				ExceptionMessage.Show(ex);
			}
		}
		#endregion

		#region 削除ボタンクリック
		/// <summary>
		/// 削除ボタンクリック
		/// </summary>
		private void Event_DeleteData_Click(object sender, EventArgs e)
		{
			try
			{
				//削除する
				base.DeleteData_Click();
			}
			catch ( Exception ex )
			{
				ExceptionMessage.Show(ex);
			}
		}
		#endregion

		#region 設定メニュー

		/// <summary>
		/// 設定メニュー
		/// </summary>
		private void Event_MenuItemSetting_Click(object sender, EventArgs e)
		{
			try
			{
				// The settings dialog is modal and created fresh on each click; the using block
				// disposes it as soon as ShowDialog returns.
				using ( XSecCoordSettingForm form = new XSecCoordSettingForm() )
				{
					form.ShowDialog();
				}
			}
			catch ( Exception ex )
			{
				ExceptionMessage.Show(ex);
			}
		}
		#endregion

		#region 入力終了メニュー

		/// <summary>
		/// 入力終了メニュー
		/// </summary>
		protected override void OnMenuItemEndClick(object sender, EventArgs e)
		{
			// Nothing closes unless AskEndModule returns true, so declining the prompt leaves this
			// screen open.
			try
			{
				//入力終了
				if ( XSecCoordTool.AskEndModule() == true )
				{
					//全て閉じる
					base.CloseAll(true);
				}
			}
			catch ( Exception ex )
			{
				ExceptionMessage.Show(ex);
			}
		}
		#endregion

		#region 変数

		private IContainer components = null;		//使用されているリソース

		private MenuItem menuItem_Setting;			//メニュー-設定

		/// <summary>
		/// Null until the first OK press that passes the station setup check, then kept for the
		/// life of this form so returning to measurement reuses the same page.
		/// </summary>
		private XSecCoordMeasureForm m_Measure;		//測定画面
		#endregion
	}
}
