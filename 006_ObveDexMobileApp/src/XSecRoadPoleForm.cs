/*
 * Lets the user add, edit and delete poles on the rows of a cross-section list. The form switches
 * between browsing and the New or Edit mode, which TypeMode holds. The three inherited buttons act
 * as New, Edit and Delete, and their enabled state is recomputed from the selected row whenever
 * the list or CAD selection changes. OK in New or Edit checks the input, writes to the database,
 * redraws the map and returns to browsing through InitViewModule. That step moves Index to a valid
 * row and sets EditDone, which switches the OK/Cancel button types. Cancel while editing returns
 * to browsing without writing; while browsing it closes the form.
 */
using ObveDex.Mobile.UIParts;
using static ObveDex.Mobile.Cad.CadControl;

namespace ObveDex.Mobile.App
{
	/// <summary>
	/// 画面制御クラス
	/// </summary>
	internal sealed class XSecRoadPoleForm : BaseXSecRoadPoleForm
	{
		private BaseButton button_New;
		private BaseButton button_Edit;
		private BaseButton button_Delete;
		/// <summary>
		/// Backing field for EditDone. It becomes true after any successful save or delete and
		/// false on page load.
		/// </summary>
		private bool m_EditDone;
		private System.ComponentModel.IContainer components;

        /// <summary>
        /// Receives the form's XSection from Data in the constructor.
        /// </summary>
        SelectModule m_SelData = new SelectModule();

        /// <summary>
        /// Nomal is browsing. New and Edit are the modes in which the pole inputs can be edited and
        /// OK saves.
        /// </summary>
        private enum Type
		{
			Nomal,
			New,
			Edit
		}
		

		#region ボタン実装

		/// <summary>
		/// ボタンフィールド実装
		/// </summary>
		private void SetButtonInstance()
		{
			// Must run after InitializeComponent so the inherited buttons exist. The designer code
			// wires their Click events to the New, Edit and Delete handlers.
			this.button_New = button_First;
			this.button_Edit = button_Second;
			this.button_Delete = button_Third;
		}

		#endregion


		#region プロパティ設定

		/// <summary>
		/// 編集モードの情報取得
		/// </summary>
		private Type TypeMode { get; set; }

		/// <summary>
		/// 編集完了フラグ取得
		/// </summary>
		private bool EditDone
		{
			get
			{
				return m_EditDone;
			}
			set
			{
                m_EditDone = value;
                // Setting true turns Cancel into Undo and shows OK. Setting false restores plain
                // Cancel and OK type None, so the footer buttons always reflect the flag.
                if (value == true)
                {
                    ButtonCancelType = ButtonCancelType.Undo;
                    ButtonOKType = ButtonOKType.Ok;
                }
                else 
                {
                    ButtonCancelType = ButtonCancelType.Cancel;
                    ButtonOKType = ButtonOKType.None;
                }
			}
        }

        #endregion

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// 
		/// フォームデザイナの呼び出し防止のため
		/// </summary>
		private XSecRoadPoleForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="data">標準出力データ</param>
		public XSecRoadPoleForm(XSecRoadData data)
			: base(data)
		{
			InitializeComponent();

            // Data is read here after base(data) has run, so the base constructor has already
            // received the data.
            m_SelData.XSection = Data.XSection;

			// ボタンインスタンス実装		
			this.SetButtonInstance();
		}

        #endregion

        #region Event処理

        /// <summary>
        /// Designer-wired handlers that only forward to the Event_ methods, which hold the
        /// try/catch.
        /// </summary>
        private void form_buttonOK_Click(object sender, System.EventArgs e)
        {
            Event_ButtonOK_Click(sender, e);
        }

        private void form_buttonCancel_Click(object sender, System.EventArgs e)
        {
            Event_ButtonCancel_Click(sender, e);
        }

        private void button_New_Click(object sender, System.EventArgs e)
        {
            Event_ButtonNew_Click(sender, e);
        }

        private void button_Edit_Click(object sender, System.EventArgs e)
        {
            Event_ButtonEdit_Click(sender, e);
        }

        private void button_Delete_Click(object sender, System.EventArgs e)
        {
            Event_ButtonDelte_Click(sender, e);
        }

        /// <summary>
        /// OKボタンイベント処理
        /// </summary>
        private void Event_ButtonOK_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Exceptions are shown through ExceptionMessage instead of escaping the UI event.
                ButtonOK_Click();
            }
            catch (System.Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

		/// <summary>
		/// OKボタンイベント処理
		/// </summary>
		private void ButtonOK_Click()
		{
			// While browsing, OK closes the form only after at least one save or delete; otherwise
			// it does nothing.
			switch (TypeMode)
			{
				case Type.Nomal:											
					if (EditDone == true)
					{
						Close();
					}
					break;

				case Type.New:
					if (CheckInputData() == true)
					{
						// Writes at the current Index and then redraws. InitViewModule may move
						// Index, so ZoomWindowPole runs after it and zooms to the adjusted row.
						WriteDB_AddData(Index);
						DrawMap();
						InitViewModule(true);
                        ZoomWindowPole(Index);
					}
					break;

				case Type.Edit:
					if (CheckInputData() == true)
					{
						WriteDB_EditData(Index);
						DrawMap();
						InitViewModule(true);
                        ZoomWindowPole(Index);
					}
					break;
			}
		}

        /// <summary>
        /// 表示を初期化し、InitDispで表示を切り替えた後に
        /// 必要なUIを再度有効にする
        /// </summary>
        private void InitViewModule(bool mode)
        {
            // Index is corrected before InitDisp so the display and the button checks at the end
            // use a valid row.
            Index = AdjustIndex(Index);
            InitDisp(Index);
            TypeMode = Type.Nomal;
            ButtonVisible(true);
            ButtonPoleEnabled(false);
            // Set after ButtonVisible. The setter decides the OK/Cancel types shown once browsing
            // resumes.
            EditDone = mode;
            SetButtonEnabled(Index);
        }

        private void DrawMap()
        {
            // Reloads the cross-section data before drawing. The zoom uses the viewport that
            // OnDeactivate stores.
            XSecRoadDrawTool.GetXSecData();
            XSecRoadDrawTool.DrawMap();
            XSecRoadDrawTool.ZoomWindowByViewPort();
        }

        /// <summary>
        /// キャンセルイベント実行
        /// </summary>
        private void Event_ButtonCancel_Click(object sender, System.EventArgs e)
        {
            try
            {
			    switch (TypeMode)
			    {
				    case Type.Nomal:									
					    Close();
					    break;

				    case Type.New:
				    case Type.Edit:
					    TypeMode = Type.Nomal;
					    ButtonVisible(true);
					    ButtonPoleEnabled(false);
					    // Assigning the flag to itself re-runs the setter. This restores the
					    // OK/Cancel types that New or Edit replaced with Cancel/Save, without
					    // changing the flag.
					    EditDone = EditDone;
					    break;
			    }
            }
            catch (System.Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }
        
        /// <summary>
        /// 編集モード・新規追加モードイベント
        /// </summary>
        private void Event_ButtonNew_Click(object sender, System.EventArgs e)
        {
            try
            {
			    // 操作モード変更・ボタン状態変更
			    TypeMode = Type.New;
			    ButtonVisible(false);
			    ButtonPoleEnabled(true);
			    // While editing, Cancel is plain Cancel and OK saves. The New, Edit and Delete
			    // buttons stay hidden until browsing resumes.
			    ButtonCancelType = ButtonCancelType.Cancel;
			    ButtonOKType = ButtonOKType.Save;
                // Only New focuses the width input.
                comboBox_Width.Focus();
            }
            catch (System.Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// 編集イベント実行
        /// </summary>
        private void Event_ButtonEdit_Click(object sender, System.EventArgs e)
        {
            try
            {
			    // 編集モード状態変更・ボタン状態変更
			    TypeMode = Type.Edit;
			    ButtonVisible(false);
			    ButtonPoleEnabled(true);
			    ButtonCancelType = ButtonCancelType.Cancel;
			    ButtonOKType = ButtonOKType.Save;
            }
            catch (System.Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// 削除イベント実行
        /// </summary>
        private void Event_ButtonDelte_Click(object sender, System.EventArgs e)
        {
            try
            {
			    // After a successful delete, Index steps back one row, and AdjustIndex then
			    // re-anchors it. Example: deleting row 0 gives -1. AdjustIndexMain finds -1 out of
			    // range and returns -1, so AdjustIndex selects the last row, ListData.Count - 1.
			    if (WriteDB_DeletePole( Data.DataCenter, ListData, Index) == true)
			    {				
				    Index = Index - 1;			
				    DrawMap();
				    InitViewModule(true);
			    }
            }
            catch (System.Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

		#endregion

		#region 継承メソッド定義

		/// <summary>
		/// 各ビューの表示初期設定
		/// </summary>
		protected override void OnPageLoad()
		{
            try
            {
                base.OnPageLoad();
                // First display uses EditDone false, so OK is None and Cancel closes the form.
                InitViewModule(false);
            }
            catch (System.Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
		}

		/// <summary>
		/// Index(添字)に依存する操作ボタン情報制御
		/// </summary>
		/// <param name="index">ListViewのIndex</param>
		private void SetButtonEnabled(int index)
		{
			// An out-of-range index leaves all three buttons as they were.
			if (0 <= index && index < this.ListData.Count)
			{
				if (this.ListData[index].XRadialMeasurePole != null)
				{
					// A pole row always allows Edit and Delete. New depends on the neighbouring
					// row.
					button_New.Enabled    = SetButtonEnabled_Pole(index, this.ListData[index].IsReverse); 
					button_Edit.Enabled   = true;
					button_Delete.Enabled = true;
				}
				else
				{
					button_New.Enabled    = SetButtonEnabled_Pnt(index);
					button_Edit.Enabled   = false;
					button_Delete.Enabled = false;
				}
			}
		}

		/// <summary>
		/// XRadialMeasurePoleに紐づくボタン情報制御
		/// </summary>
		/// <param name="index">ListDataのIndex</param>
		/// <param name="isReverse">逆順処理Flag</param>
		private bool SetButtonEnabled_Pole(int index, bool isReverse)
		{
			// The neighbour is the next row, or the previous row when the row is reversed. A
			// neighbour outside the list allows New. Example: the last row with isReverse false
			// checks index Count, which is out of range, so the result is true. A neighbour in
			// range without a measure point gives false.
			int prevIndex = (isReverse == false ? index + 1 : index - 1);
			
			// ListDataの範囲に無ければTrue
			if (0 <= prevIndex && prevIndex < this.ListData.Count)
			{
				// 隣の行に測点が無ければFalse
				if (this.ListData[prevIndex].XRadialMeasurePnt == null)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// XRadialMeasurePntに紐づくボタン情報制御
		/// </summary>
		/// <param name="index">ListDataのIndex</param>
		private bool SetButtonEnabled_Pnt(int index)
		{
			// A row with no measure point allows New. A point that already has a pole forbids it.
			// An index outside the list gives false.
			if (0 <= index && index < this.ListData.Count)
			{
				XRadialMeasurePnt pnt = this.ListData[index].XRadialMeasurePnt;
				if (pnt == null)
				{
					return true; // ポールは新規追加して良い
				}
				else
				{
					return !pnt.PoleExist; // ポールが存在すれば新規追加禁止
				}
			}
			return false;
		}

		/// <summary>
		/// 操作ボタン情報制御(表示切替)
		/// </summary>
		/// <param name="mode">表示・非表示ﾓｰﾄﾞ</param>
		private void ButtonVisible(bool mode)
		{
			button_New.Visible = mode; 
			button_Edit.Visible = mode; 
			button_Delete.Visible = mode;
		}

		/// <summary>
		/// ポール情報制御(編集可能)
		/// </summary>
		/// <param name="mode">編集可・不可ﾓｰﾄﾞ</param>
		private void ButtonPoleEnabled(bool mode)
		{
			button_LR.Enabled = mode; 
			button_UpDown.Enabled = mode;
			// The width and height inputs become editable only while the pole buttons are enabled.
			comboBox_Width.ReadOnly = !mode;
			comboBox_Height.ReadOnly = !mode;
		}

		/// <summary>
		/// Index修正処理
		/// </summary>
		/// <param name="index">ListViewのIndex</param>
		private int AdjustIndex(int index)
		{
			// Index(添字)に依存する修正処理
			int val = AdjustIndexMain(index);

			// 該当が無ければListViewの最後ﾃﾞｰﾀに設定 
			if (val == -1) return this.ListData.Count - 1;

			return val;
		}
		/// <summary>
		/// A pole row maps to the row of the last pole of its measure point, or the first pole when
		/// reversed. A point row with poles maps to its last pole's row, and a point row without a
		/// pole keeps its index. Any other case returns -1, which AdjustIndex turns into the last
		/// row.
		/// </summary>
		private int AdjustIndexMain(int index)
		{
			if (0 <= index && index < this.ListData.Count)
			{
				XSecRoadDispData xdata = this.ListData[index];

				// XRadialMeasurePole存在チェック
				if (xdata.XRadialMeasurePole != null)
				{
					return AdjustIndex_Pole(xdata.XRadialMeasurePole, xdata.IsReverse);
				}
				// XRadialMeasurePnt存在チェック
				else if (xdata.XRadialMeasurePnt != null)
				{
					return AdjustIndex_Pnt(xdata.XRadialMeasurePnt, index);
				}
			}
			// 何のデータも存在してない時
			return -1;
		}

		/// <summary>
		/// XRadialMeasurePoleに紐づくIndex修正処理
		/// </summary>
		/// <param name="data">ポールのXRadialMeasureData</param>
		/// <param name="isReverse">逆順処理Flag</param>
		private int AdjustIndex_Pole(XRadialMeasurePole data, bool isReverse)
		{
			// 測点の検索
			XRadialMeasurePnt relatedPnt = SearchXRadialMeasurePnt(data);
			if (relatedPnt != null)
			{
				// ポールの検索
				System.Collections.Generic.List<XRadialMeasurePole> poleList = SearchXRadialMeasurePoleList(relatedPnt);
				if (poleList != null)
				{
					// isReverse picks which end of the pole list is used.
					int idx = isReverse == false ? poleList.Count - 1 : 0;
					
					// 逆順Flagにより検索Indexを修正
					XRadialMeasurePole prevPole = poleList[idx];
					// The row found by SearchListDataIndex is returned unchanged.
					return SearchListDataIndex(prevPole);					
				}
			}
			return -1;
		}		

		/// <summary>
		/// XRadialMeasurePntに紐づくIndex修正処理
		/// </summary>
		/// <param name="pnt">測点のXRadialMeasureData</param>
		/// <param name="index">ListViewのIndex</param>
		private int AdjustIndex_Pnt(XRadialMeasurePnt pnt, int index)
		{
			// 測点にポールが無ければIndex修正不要
			if (pnt.PoleExist == false) return index;

			// ポールの検索
			System.Collections.Generic.List<XRadialMeasurePole> poleList = SearchXRadialMeasurePoleList(pnt);
			// A null or empty pole list falls through to -1.
			if (poleList != null)
			{
				if (poleList.Count > 0)
				{				
					// 最後のポールのIndexを取得
					XRadialMeasurePole prePole = poleList[poleList.Count - 1];
					return SearchListDataIndex(prePole);	
				}
			}
			return -1;
		}

		/// <summary>
		/// 非アクティブ時の処理
		/// </summary>
		protected override void OnDeactivate()
		{
            try
            {
                base.OnDeactivate();
                // Stores the current zoom window as the viewport, which DrawMap's
                // ZoomWindowByViewPort later restores.
                XSecRoadDrawTool.SetViewPortFromZoomWindow();
            }
            catch (System.Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
		}

		/// <summary>
		/// 断面図制御(次モジュールの遷移OK?NG?)
		/// </summary>
		/// <param name="ptIndex">ListDataのIndex</param>
		protected override bool OnXSectionCadContol_IsNexModule(int ptIndex)
		{
			// 編集状態のみFalse
			switch (TypeMode)
			{
				// Tells the cross-section CAD whether it may move on to row ptIndex. Edit allows
				// only rows with a pole, New blocks every move, and browsing allows all.
				case Type.Edit:
					if (ListData[ptIndex].XRadialMeasurePole == null)
					{
						return false;
					}
					else
					{
						return true;
					}

				case Type.New:
					return false;

				default:
				case Type.Nomal:
					return true;
			}
		}

		/// <summary>
		/// 断面図制御(選択イベント)
		/// </summary>
		/// <param name="sender">イベントソース</param>
		/// <param name="e">マウス座標情報・マウス情報・キー情報</param>
		protected override void OnXSectionCadControlSelectEntry(object sender, SelectEntityEventArgs e)
		{
            try
            {
                base.OnXSectionCadControlSelectEntry(sender, e);
                // The base handler runs first and may change Index, so the buttons are refreshed
                // from the updated Index.
                SetButtonEnabled(this.Index);
            }
            catch (System.Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
		}

		/// <summary>
		/// リストビュー選択 イベント処理追加
		/// </summary>
		/// <param name="index">リストビューインデックス</param>
		protected override void OnListViewSelectedIndexChanged(int index)
		{
            try
            {
                SetButtonEnabled(index);
            }
            catch (System.Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
		}

		/// <summary>
		/// 終了メニュー 追加イベント
		/// </summary>
		protected override void OnMenuItemEndClick(object sender, System.EventArgs e)
		{
            try
            {
                // CloseAll runs only after the user confirms ending the module.
                if (XSecCoordTool.AskEndModule() == true)
                {
                    CloseAll(true); // True：メモリ上消す
                }
			}
            catch (System.Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }
		#endregion

		#region フォームデザイナ

		/// <summary>
		/// 使用中のリソースを解放する
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Releases designer components only on explicit disposal, then lets the base form
			// dispose its own resources.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Applies resource layout and wires the first three inherited buttons and the base
		/// OK/Cancel events to this form's handlers.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XSecRoadPoleForm));
			this.panel_Top.SuspendLayout();
			this.panel_Button.SuspendLayout();
			this.SuspendLayout();
			// 
			// comboBox_Width
			// 
			resources.ApplyResources(this.comboBox_Width, "comboBox_Width");
			// 
			// button_LR
			// 
			resources.ApplyResources(this.button_LR, "button_LR");
			// 
			// comboBox_Height
			// 
			resources.ApplyResources(this.comboBox_Height, "comboBox_Height");
			// 
			// button_UpDown
			// 
			resources.ApplyResources(this.button_UpDown, "button_UpDown");
			// 
			// roadCadControl
			// 
			resources.ApplyResources(this.roadCadControl, "roadCadControl");
			// 
			// xSecCadControl
			// 
			resources.ApplyResources(this.xSecCadControl, "xSecCadControl");
			// 
			// listView
			// 
			resources.ApplyResources(this.listView, "listView");
			// 
			// button_First
			// 
			resources.ApplyResources(this.button_First, "button_First");
			this.button_First.Click += new System.EventHandler(this.button_New_Click);
			// 
			// button_Second
			// 
			resources.ApplyResources(this.button_Second, "button_Second");
			this.button_Second.Click += new System.EventHandler(this.button_Edit_Click);
			// 
			// button_Third
			// 
			resources.ApplyResources(this.button_Third, "button_Third");
			this.button_Third.Click += new System.EventHandler(this.button_Delete_Click);
			// 
			// button_Fourth
			// 
			resources.ApplyResources(this.button_Fourth, "button_Fourth");
			// 
			// XSecRoadPoleForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.HelpContents = "surv_xsecroad_pole";
			this.Name = "XSecRoadPoleForm";
			this.ButtonCancelClick += new System.EventHandler(this.form_buttonCancel_Click);
			this.ButtonOKClick += new System.EventHandler(this.form_buttonOK_Click);
			this.panel_Top.ResumeLayout(false);
			this.panel_Button.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

	}
}
