/*
 * Lists road cross-section records, draws them on a map, and links the list to the measure,
 * stakeout offset and pole screens. The data constructor registers this form on the shared data
 * object. It also aliases the third and fourth buttons so their enabled state can follow whether
 * the list has any rows. Each child screen is created on first use, added to the base and cached,
 * so repeated visits reuse it. The measure form reads this form's list through a callback and
 * reports each recorded coordinate ID back, which moves the list selection to the matching row.
 * Every Event_ handler catches exceptions and shows them through ExceptionMessage.
 */
namespace ObveDex.Mobile.App
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using ObveDex.Mobile.UIParts;

	internal sealed class XSecRoadResultsForm : BaseXSecRoadListForm
	{
		#region コンストラクタ

		public XSecRoadResultsForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// SetButtonInstance must run here, before the form is activated, because SetButtonEnabled
		/// reads the aliases it assigns.
		/// </summary>
		public XSecRoadResultsForm(XSecRoadData data) : base(data)
		{
			InitializeComponent();

			base.InitListView();

			this.SetButtonInstance();

			// Once construction finishes, both PageForm and XSecRoadListForm on the shared data
			// refer to this form.
			base.Data.PageForm = this;
			base.Data.XSecRoadListForm = this;
		}
		#endregion

		#region OKボタンを押した

		private void Event_ButtonOK_Click(object sender, EventArgs e)
		{
			try
			{
				//計測用ページへ移動する
				this.MoveToTheMeasurePage();
			}
			catch ( Exception ex )
			{
				ExceptionMessage.Show(ex);
			}
		}
		#endregion

		#region 計測用画面へ移動

		private void MoveToTheMeasurePage()
		{
			if ( m_Measure == null )
			{
				m_Measure = new XSecRoadMeasureForm(base.Data);
				// Both events are subscribed only when the measure form is first created, so each
				// handler is attached exactly once.
				m_Measure.OnGetListXSecRoadDispData += this.measureGetListXSecRoadDispData;
				m_Measure.AddRecorded += this.measure_AddRecorded;

				base.Add(m_Measure);
			}

			//画面を移動する
			base.MoveToThePage(m_Measure);
		}
		#endregion

		#region 測定画面のサーフェヘッドリストの情報取得
		/// <summary>
		/// 測定画面のサーフェヘッドリストの情報取得
		/// </summary>
		/// <remarks>測定画面</remarks>
		private List<XSecRoadDispData> measureGetListXSecRoadDispData()
		{
			// Returns whatever base.ListData holds at call time, so the measure form reads the
			// current list each time it invokes the callback.
			return base.ListData;
		}
		#endregion

		#region 記録されたので一覧にカーソルを合わせる
		private void measure_AddRecorded(object sender, EventArgs e)
		{
			// The sender carries the recorded coordinate ID as a boxed int; any other sender type
			// makes the cast throw, and the catch below reports it.
			try
			{
				//IDを取得する
				int coordID = (int) sender;

				int index;

				//データを検索する
				if ( base.ListData != null )
				{
					// If no row's CoordID matches, FindIndex returns -1, and that -1 is still
					// assigned to Index and passed to ScrollToSelectedItems. For example, an
					// absent ID 7 yields -1.
					index = base.ListData.FindIndex(a => a.XSecCoordinate.CoordID == coordID);

					//選択中のインデックス
					base.Index = index;

					this.virtualListView.ScrollToSelectedItems(index);
				}
			}
			catch ( Exception ex )
			{
				ExceptionMessage.Show(ex);
			}
		}
		#endregion

		#region Cancelボタンを押した

		private void Event_ButtonCancel_Click(object sender, EventArgs e)
		{
			// Closes only this screen with Close(0), unlike the end menu, which asks first and
			// then calls CloseAll(true).
			try
			{
				//メニューを閉じる
				base.Close(0);

			}
			catch ( Exception ex )
			{
				ExceptionMessage.Show(ex);
			}
		}
		#endregion

		#region 測定ビューの切替

		private void Event_ViewSwitch_Click(object sender, EventArgs e)
		{
			try
			{
				// The flag is flipped before DrawMap so the redraw uses the new view, and the
				// single selection is re-applied after drawing.
				base.IsMapXSec = !base.IsMapXSec;
				base.DrawMap();

				//単一選択する
				this.SelectData();
			}
			catch ( Exception ex )
			{
				ExceptionMessage.Show(ex);
			}
		}
		#endregion

	
		#region ストックアウトを押下

		private void Event_Stakeout_Click(object sender, EventArgs e)
		{
			try
			{
				//ストックアウトの画面に遷移する
				this.MoveToThe_Stakeout();
			}
			catch ( Exception ex )
			{
				ExceptionMessage.Show(ex);
			}
		}

		private void MoveToThe_Stakeout()
		{
			// Created and registered on the first press only; later presses move to the cached
			// stakeout offset form.
			if ( m_StakeoutOffsetForm == null )
			{
				m_StakeoutOffsetForm = new XSecRoadStakeoutOffsetForm(base.Data);
				base.Add(m_StakeoutOffsetForm);
			}

			//画面を移動する
			base.MoveToThePage(m_StakeoutOffsetForm);
		}
		#endregion

		#region データの詳細確認
		/// <summary>
		/// データの詳細確認
		/// </summary>
		/// <remarks>測定画面</remarks>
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

		#region 設定画面

		private void Event_MenuItemSetting_Click(object sender, EventArgs e)
		{
			try
			{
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

		#region ポール設定画面を押した
		/// <summary>
		/// ポール設定画面を押した
		/// </summary>
		/// <remarks>測定画面</remarks>
		private void Event_ButtonPole_Click(object sender, EventArgs e)
		{
			try
			{
				//ポール設定の画面に遷移する
				this.MoveToThePolePage();
			}
			catch ( Exception ex )
			{
				ExceptionMessage.Show(ex);
			}
		}
		/// <summary>
		/// ポール設定の画面に遷移する
		/// </summary>
		/// <remarks> 測定画面</remarks>
		private void MoveToThePolePage()
		{
			// The form is cached, but the list's selected index is copied into it on every visit,
			// so it matches the current selection each time.
			if ( m_XSecRoadPoleForm == null )
			{
				m_XSecRoadPoleForm = new XSecRoadPoleForm(base.Data);
				base.Add(m_XSecRoadPoleForm);
			}

			//選択行のIndexを取得
			m_XSecRoadPoleForm.Index = this.virtualListView.GetSelectedIndex();

			//画面を移動する
			base.MoveToThePage(m_XSecRoadPoleForm);
		}
		#endregion

		#region アクティベイト
		/// <summary>
		/// アクティベイト
		/// </summary>
		protected override void OnActivated()
		{
			try
			{
				base.OnActivated();

				// Button states are recomputed on every activation, after the base activation
				// logic has run.
				this.SetButtonEnabled();
			}
			catch ( Exception ex )
			{
				ExceptionMessage.Show(ex);
			}
		}
		#endregion

		#region ボタン活性化設定
		/// <summary>
		/// ボタン活性化設定
		/// </summary>
		private void SetButtonEnabled()
		{
			// An empty list disables both aliased buttons (Count 0 gives false), and any row
			// enables them. If ListData is null, the exception surfaces in OnActivated's catch.
			bool isEnabled = base.ListData.Count != 0;
			button_Pole.Enabled = isEnabled;	//ポール設定
			button_View.Enabled = isEnabled;	//計測ビュー
		}
		#endregion

		#region 終了メニューを選択
		protected override void OnMenuItemEndClick(object sender, EventArgs e)
		{
			// This form and the others close only when AskEndModule returns true.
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XSecRoadResultsForm));
			this.menuItem_Setting = new MenuItem();
			this.panel_Top.SuspendLayout();
			this.panel_Button.SuspendLayout();
			this.SuspendLayout();
			// 
			// virtualListView
			// 
			resources.ApplyResources(this.virtualListView, "virtualListView");
			// 
			// xSecCadControl
			// 
			resources.ApplyResources(this.xSecCadControl, "xSecCadControl");
			// 
			// roadCadControl
			// 
			resources.ApplyResources(this.roadCadControl, "roadCadControl");
			// 
			// button_First
			// 
			resources.ApplyResources(this.button_First, "button_First");
			this.button_First.Click += new System.EventHandler(this.button_ViewSwitch_Click);
			// 
			// button_Second
			// 
			resources.ApplyResources(this.button_Second, "button_Second");
			this.button_Second.Click += new System.EventHandler(this.button_Stakeout_Click);
			// 
			// button_Third
			// 
			resources.ApplyResources(this.button_Third, "button_Third");
			this.button_Third.Click += new System.EventHandler(this.button_Pole_Click);
			// 
			// button_Fourth
			// 
			resources.ApplyResources(this.button_Fourth, "button_Fourth");
			this.button_Fourth.Click += new System.EventHandler(this.button_CheckData_Click);
			// 
			// menuItem_Setting
			// 
			this.BaseFormMenu.MenuItems.Add(this.menuItem_Setting);
			resources.ApplyResources(this.menuItem_Setting, "menuItem_Setting");
			this.menuItem_Setting.Click += new System.EventHandler(this.menuItem_Setting_Click);
			// 
			// XSecRoadResultsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ButtonCancelType = ObveDex.Mobile.UIParts.ButtonCancelType.Cancel_E;
			this.ButtonOKType = ObveDex.Mobile.UIParts.ButtonOKType.MEASURE_O;
			resources.ApplyResources(this, "$this");
			this.HelpContents = "surv_xsecroad_results";
			this.Name = "XSecRoadResultsForm";
			this.ButtonCancelClick += new System.EventHandler(this.form_ButtonCancel_Click);
			this.ButtonOKClick += new System.EventHandler(this.form_ButtonOK_Click);
			this.panel_Top.ResumeLayout(false);
			this.panel_Button.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region ボタンのインスタンスを取得

		/// <summary>
		/// ボタンのインスタンスを取得
		/// </summary>
		private void SetButtonInstance()
		{
			// These are aliases, not new buttons: button_Pole is button_Third and button_View is
			// button_Fourth, so enabling the aliases changes those inherited buttons directly.
			this.button_Pole = base.button_Third;		//ポール設定
			this.button_View = base.button_Fourth;		//計測ビュー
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
		/// 測定ビュー切替ボタンクリック
		/// </summary>
		private void button_ViewSwitch_Click(object sender, EventArgs e)
		{
			this.Event_ViewSwitch_Click(sender, e);
		}

		/// <summary>
		/// ストックアウトボタンクリック
		/// </summary>
		private void button_Stakeout_Click(object sender, EventArgs e)
		{
			this.Event_Stakeout_Click(sender, e);
		}

		/// <summary>
		/// 確認ボタンクリック
		/// </summary>
		private void button_CheckData_Click(object sender, EventArgs e)
		{
			this.Event_CheckData_Click(sender, e);
		}

		/// <summary>
		/// ポール設定ボタンクリック
		/// </summary>
		private void button_Pole_Click(object sender, EventArgs e)
		{
			this.Event_ButtonPole_Click(sender, e);
		}

		/// <summary>
		/// 設定メニュー
		/// </summary>
		private void menuItem_Setting_Click(object sender, EventArgs e)
		{
			this.Event_MenuItemSetting_Click(sender, e);
		}
		#endregion


		#region 変数

		#region その他のフォーム

		/// <summary>
		/// Each stays null until its screen is first opened, then is reused for the life of this
		/// form.
		/// </summary>
		private XSecRoadMeasureForm m_Measure;					//測定画面
		private XSecRoadStakeoutOffsetForm m_StakeoutOffsetForm;	//ストックアウトオフセット画面
		private XSecRoadPoleForm m_XSecRoadPoleForm;			//ポール設定

		#endregion

		#region 部品

		private IContainer components = null;		//使用されているリソース

		private MenuItem menuItem_Setting;			//メニュー-設定

		private BaseButton button_Pole;				//ボタン-Pole

		#endregion

		/// <summary>
		/// ビューのボタン
		/// </summary>
		private BaseButton button_View;
		#endregion
	}
}
