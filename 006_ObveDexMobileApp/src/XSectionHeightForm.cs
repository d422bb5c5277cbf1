/*
 * Collects the elevation reference point for a cross-section survey page, then moves on to the
 * next measurement page. The XSecData object given to the constructor holds the shared state: the
 * start point, the instrument position and the chosen point. The point combo and the list and map
 * buttons work through a CoordSelectModule, whose callbacks open XSectionInputHeightForm so a
 * point can be entered or edited. SetBitmapAndMsg rearranges the panels, the help text and the
 * Next caption from the start point and the reference choice; it runs again on activation and on
 * radio changes. On Next, the point is checked and XMeasurePnts is reset and refilled; the history
 * stacks are then written, and a BS or BM measurement may run before the page changes.
 */
namespace ObveDex.Mobile.App
{
	#region Using Directives

	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using ObveDex.Mobile.Common;
	using ObveDex.Mobile.UIParts;

	#endregion Using Directives

	/// <summary>
	/// Page form in a next/previous page sequence. The entered reference point and distances are
	/// stored in m_Data rather than in the form, and the same object is handed to the BM pages this
	/// form creates.
	/// </summary>
	internal sealed class XSectionHeightForm : BaseFormNextPrevPicture
	{
		#region メンバ定義

		/// <summary>
		/// Alias of the base form's first button, set in SetButtonInstance. SetBitmapAndMsg writes
		/// its caption.
		/// </summary>
		private BaseButton button_Next;

		/// <summary>
		/// Shared survey state. Every handler reads or writes it, and the BM pages are constructed
		/// with it.
		/// </summary>
		private XSecData m_Data;
		/// <summary>
		/// Binds comboBox_Name to point selection. It is created in InitializeSelectCoord, which
		/// must run after InitializeComponent because it needs the combo.
		/// </summary>
		private CoordSelectModule m_CoordSelect;
		/// <summary>
		/// Child pages are created on first use and kept, so repeated Next clicks reuse the same
		/// instance.
		/// </summary>
		private XSectionBMCenterForm m_XSectionBMCenter;
		private XSectionBMWidthForm m_XSectionBMWidth;
		/// <summary>
		/// True while panel_Data sits inside panel_Top (set by ReSize()). False while it sits
		/// inside groupBox_Data, where the designer places it. The two ReSize overloads use it to
		/// reparent the panel only when its parent has to change.
		/// </summary>
		private bool m_flag;
		private System.ComponentModel.IContainer components;
		private ObveDex.Mobile.UIParts.ComboBoxDistance comboBox_LengthWidth;
		private ObveDex.Mobile.UIParts.ComboBoxDistance comboBox_LengthEccentric;
		#endregion メンバ定義

		private ObveDex.Mobile.UIParts.BaseGroupBox groupBox;
		private ObveDex.Mobile.UIParts.BaseGroupBox groupBox_Data;
		private System.Windows.Forms.Label label_Name;
		private System.Windows.Forms.Label label_Hgt;
		private System.Windows.Forms.Label label_LengthWidth;
		private System.Windows.Forms.Label label_LengthEccentric;
		private ObveDex.Mobile.UIParts.BaseButton button_List;
		private ObveDex.Mobile.UIParts.BaseButton button_Map;
		private ObveDex.Mobile.UIParts.TextBoxDistance textBox_Hgt;
		private ObveDex.Mobile.UIParts.ComboBoxString comboBox_Name;
		private RadioButton radioButton_Width;
		private RadioButton radioButton_Center;
		/// <summary>
		/// Holds the name, height and distance inputs. The ReSize overloads move it between
		/// groupBox_Data and panel_Top.
		/// </summary>
		private Panel panel_Data;

		private void SetButtonInstance()
		{
			// This must run before anything calls SetBitmapAndMsg, which writes button_Next.Text.
			this.button_Next = button_First;
		}


		/// <summary>
		/// The designer-wired handlers below only forward to the Event_ methods further down, which
		/// hold the logic and the error handling.
		/// </summary>
		private void comboBox_Name_SelectedIndexChanged(object sender, EventArgs e)
		{
			Event_ComboBoxName_SelectedIndexChanged(sender, e);
		}

		private void button_List_Click(object sender, EventArgs e)
		{
			Event_ButtonList_Click(sender, e);
		}

		private void button_Map_Click(object sender, EventArgs e)
		{
			Event_ButtonMap_Click(sender, e);
		}

		private void button_Prev_Click(object sender, EventArgs e)
		{
			Event_ButtonPrev_Click(sender, e);
		}

		private void button_Next_Click(object sender, EventArgs e)
		{
			Event_ButtonNext_Click(sender, e);
		}


		private void radioButton_Center_CheckedChanged(object sender, EventArgs e)
		{
			Event_RadioButtonCenter_CheckedChanged(sender, e);
		}

		private void radioButton_Width_CheckedChanged(object sender, EventArgs e)
		{
			Event_RadioButtonWidth_CheckedChanged(sender, e);
		}

		#region コンストラクタ

		private TSRawData m_TSRawData = new TSRawData();


		// *********************************************************************
		///	<summary>
		///		コンストラクタ
		///	</summary>
		///	<param name="data">
		///		点検簿測定情報
		///	</param>
		///	<remarks>
		///	</remarks>
		// *********************************************************************
		public XSectionHeightForm(XSecData data)
		{
			try
			{
				// Stored first because InitializeSelectCoord and the radio handler both read
				// m_Data.
				m_Data = data;

				InitializeComponent();
				SetButtonInstance();
				InitializeSelectCoord();
				panel_Data.BackColor = this.BackColor;
				// Setting Checked raises CheckedChanged, so the Center handler already sets
				// XSectionHeightRefPoint to Center and calls SetBitmapAndMsg here. That is why
				// m_Data and button_Next must be ready before this line.
				radioButton_Center.Checked = true;

				// Also run explicitly, so the initial layout does not depend on the radio event
				// having fired.
				this.SetBitmapAndMsg();
				SetIconButton();
				SetComboBoxItems();
			}
			catch (Exception ex)
			{
				// Errors during setup are shown to the user, and the constructor still returns
				// normally.
				ExceptionMessage.Show(ex);
			}
		}
		#endregion コンストラクタ

		#region ボタンのイベント
		// *********************************************************************
		///	<summary>
		///		リストボタンに割り付けるアイコンファイルの読み込み
		///	</summary>
		///	<remarks>
		///		リストボタンに割り付けるアイコンファイルを読み込みます。
		///	</remarks>
		// *********************************************************************
		private void SetIconButton()
		{
			// 通常ボタンに割り付けるアイコンビットマップのセットおよび表示するテキストのセット
			button_List.Icon = AppResources.LoadIcon(IconType.List);
			button_Map.Icon = AppResources.LoadIcon(IconType.Map);
		}

		private void InitializeSelectCoord()
		{
			// The module takes the data center from m_Data. Its callbacks let this form open the
			// height input dialog and store the chosen point.
			m_CoordSelect = new CoordSelectModule(m_Data.DataCenter);
			m_CoordSelect.ComboBox = comboBox_Name;
			m_CoordSelect.ButtonOKClick += new EventHandler(coordSelect_ButtonOK_Click);
			m_CoordSelect.SelectedIndexChangedFirst += new CoordSelectModule.SelectedIndexChangedFirstDelegete(coordSelect_SelectedIndexChangedFirst);
			m_CoordSelect.SelectedIndexChangedSecond += new CoordSelectModule.SelectedIndexChangedSecondDelegete(coordSelect_SelectedIndexChangedSecond);
		}

		// *********************************************************************
		///	<summary>
		///		コンボボックス生成に関する処理
		///	</summary>
		///	<remarks>
		///		指定コンボボックスを生成します。
		///	</remarks>
		// *********************************************************************
		private void SetComboBoxItems()
		{
			// Extra entries appended to the point name combo: a new-point entry from AppResources
			// and a coordinate edit entry.
			List<string> addList = new List<string>();
			addList.Clear();
			addList.Add(AppResources.ComboBox_NewPoint);
			addList.Add("<座標編集>");
			comboBox_Name.SetAddString(addList);
		}
		#endregion ボタンのイベント

		#region メニュー処理

		// *********************************************************************
		///	<summary>
		///		メニューの"計測終了"をクリック時
		///	</summary>
		///	<param name="sender">
		///		呼び出し元の情報が入ります
		///	</param>
		///	<param name="e">
		///		イベント情報が入ります。
		///	</param>
		///	<returns>
		///		なし
		///	</returns>
		///	<remarks>
		///		メニューの"計測終了"をクリックした時の
		///		処理を行います。
		///	</remarks>
		// *********************************************************************
		protected override void OnMenuItemEndClick(object sender, EventArgs e)
		{
			// Ends the measurement through the page manager held in m_Data, passing StationSetup
			// as the end type.
			try
			{
				// 計測終了
				m_Data.XSectionPageFrom.AskEndModule(XSectionPageManage.XSectionMsrEndType.StationSetup);
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}
		#endregion メニュー処理

		#region オーバーライド

		// *********************************************************************
		///	<summary>
		///		画面初期化時の処理
		///	</summary>
		///	<remarks>
		///		画面初期化時の処理を行います。
		///	</remarks>
		// *********************************************************************
		protected override void OnPageLoad()
		{
			try
			{
				// Base load runs first. Each combo is then filled from its own history stack, with
				// an empty value of the matching type as the second argument.
				base.OnPageLoad();
				comboBox_Name.ReadStack(
					SurveyXSection.StackCoordHeightRefPoint, string.Empty);

				comboBox_LengthWidth.ReadStack(
					SurveyXSection.StackLengthWidth, Distance.DataEmpty);
				comboBox_LengthEccentric.ReadStack(
					SurveyXSection.StackLengthEccentric, Distance.DataEmpty);
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		// *********************************************************************
		///	<summary>
		///		"Shown"イベント時、
		///		再描画するために呼ばれる
		///</summary>
		///	<returns>
		///	</returns>
		///	<remarks>
		///		"Shown"イベント時、再描画するために呼ばれます。
		///	</remarks>
		// *********************************************************************
		protected override void OnActivated()
		{
			try
			{
				base.OnActivated();
				// Reapplies layout, help text and button caption from the current m_Data each time
				// the form is activated.
				this.SetBitmapAndMsg();
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		// *********************************************************************
		///	<summary>
		///		描画処理
		///	</summary>
		///	<param name="draw">
		///		描画の際に使用するDrawクラスのインスタンス
		///	</param>
		///	<remarks>
		///		描画処理を行います。
		///	</remarks>
		// *********************************************************************
		protected override void OnPaintDraw(DrawDraw draw)
		{
			try
			{
				// Drawing is delegated entirely to XSectionDraw.DrawHeight, using the current
				// m_Data.
				XSectionDraw.DrawHeight(draw, m_Data);
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}
		#endregion オーバーライド

		// *********************************************************************
		///	<summary>
		///		選択した点名のコンボからのイベント処理
		///	</summary>
		///	<param name="sender">
		///		イベント発生源
		///	</param>
		///	<param name="e">
		///		イベント情報
		///	</param>
		///	<remarks>
		///		選択した点名のコンボからのイベント処理を行います。
		/// </remarks>
		// *********************************************************************
		private void Event_ComboBoxName_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// The module turns the combo's selection into a coordinate, which becomes the
				// reference point. Its Z is then shown in the read-only height box, formatted by
				// AppResources.
				m_Data.CoordHeightRefPoint = m_CoordSelect.SelectedIndexChanged();

				// 杭高さ
				textBox_Hgt.Text = AppResources.ToString(m_Data.CoordHeightRefPoint.Coordinate.Z);
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		// *********************************************************************
		///	<summary>
		///		リストボタンメニュー
		///	</summary>
		///	<param name="sender">
		///		イベント発生源
		///	</param>
		///	<param name="e">
		///		イベント情報
		///	</param>
		///	<remarks>
		///		リストボタンメニューを呼び出します。
		///	</remarks>
		// *********************************************************************
		private void Event_ButtonList_Click(object sender, EventArgs e)
		{
			try
			{
				// Opens list selection seeded with the current reference point. The handler wired
				// to the module's ButtonOKClick, coordSelect_ButtonOK_Click, stores the choice.
				m_CoordSelect.SelectListCoord(this, m_Data.CoordHeightRefPoint);
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		// *********************************************************************
		///	<summary>
		///		地図ボタンメニュー
		///	</summary>
		///	<param name="sender">
		///		イベント発生源
		///	</param>
		///	<param name="e">
		///		イベント情報
		///	</param>
		///	<remarks>
		///		地図ボタンメニューを呼び出す
		///	</remarks>
		// *********************************************************************
		private void Event_ButtonMap_Click(object sender, EventArgs e)
		{
			try
			{
				// Same flow as the list button, but selection is made on the map.
				m_CoordSelect.SelectMapCoord(this, m_Data.CoordHeightRefPoint);
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		// *********************************************************************
		///	<summary>
		///		座標選択コンボに通知されるイベント
		///	</summary>
		///	<param name="sender">
		///		ボタン
		///	</param>
		///	<param name="e">
		///		イベントの情報
		///	</param>
		///	<returns>
		///		なし
		///	</returns>
		///	<remarks>
		///		座標選択コンボに通知される
		///		イベントの時の処理を行います。
		///	</remarks>
		// *********************************************************************
		private void coordSelect_ButtonOK_Click(object sender, EventArgs e)
		{
			try
			{
				// Reads the module's chosen coordinate, rebuilds the combo items around it, and
				// then stores it as the reference point.
				SurveyCoordinate coord = m_CoordSelect.SurveyCoordinate;
				m_CoordSelect.SetComboBoxItems(coord);
				m_Data.CoordHeightRefPoint = coord;
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		/// Module callback for a new point. It opens the height input dialog. On OK it hands back
		/// the dialog's first coordinate through coord and returns true. On Cancel or any exception
		/// it returns false and leaves coord untouched.
		/// </summary>
		private bool coordSelect_SelectedIndexChangedFirst(ref SurveyCoordinate coord)
		{
			try
			{
				using (XSectionInputHeightForm form
					= new XSectionInputHeightForm(m_Data.DataCenter))
				{
					if (DialogResult.OK == form.ShowDialog())
					{
						// Index 0 is read, so the dialog's CoordinateList must hold at least one
						// entry whenever it closes with OK.
						coord = form.CoordinateList[0];
						return true;
					}
					return false;
				}
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
			return false;
		}

		/// <summary>
		/// Module callback for editing the current reference point. A CoordID of 0 is rejected with
		/// the not-editable warning, and false is returned.
		/// </summary>
		private bool coordSelect_SelectedIndexChangedSecond(ref SurveyCoordinate coord)
		{
			if (m_Data.CoordHeightRefPoint.CoordID == 0)
			{
				MesBox.Show(Properties.Resources.WarMes_NotEditData,
					MessageBoxIcon.Warning);
				return false;
			}
			// The dialog is opened with the existing point so it can be edited. OK returns the
			// dialog's first coordinate through coord.
			using (XSectionInputHeightForm form
				= new XSectionInputHeightForm(m_Data.DataCenter, m_Data.CoordHeightRefPoint))
			{
				if (DialogResult.OK == form.ShowDialog())
				{
					coord = form.CoordinateList[0];
					return true;
				}
				return false;
			}
		}

		// *********************************************************************
		///	<summary>
		///		「前へ」ボタン イベント処理
		///	</summary>
		///	<param name="sender">
		///		コントロール
		///	</param>
		///	<param name="e">
		///		イベント情報
		///	</param>
		///	<returns>
		///		なし
		///	</returns>
		// *********************************************************************
		private void Event_ButtonPrev_Click(object sender, EventArgs e)
		{
			// Prev only closes the form; nothing in m_Data is reset here.
			try
			{
				// BaseFormPageManageの「閉じる」処理を呼ぶ
				Close();
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		// *********************************************************************
		///	<summary>
		///		「次へ」ボタン イベント処理
		///	</summary>
		///	<param name="sender">
		///		コントロール
		///	</param>
		///	<param name="e">
		///		イベント情報
		///	</param>
		///	<returns>
		///		なし
		///	</returns>
		///	<remarks>
		///		点名のコンボがフォーカス選択
		///	</remarks>
		// *********************************************************************
		private void Event_ButtonNext_Click(object sender, EventArgs e)
		{
			// Order matters. Validation comes first. Then station data and XMeasurePnts are set
			// while the distance combos still hold the user's values. Only after that are the
			// stacks written and the combos reselected. If validation fails, focus goes back to
			// the name combo and nothing is saved.
			try
			{
				// 座標選択チェック・コンボボックス選択済みチェック
				if (!CheckSelectCoord())
				{
					comboBox_Name.Focus();
					return;
				}

				// Station data is set before Init_XMeasurePnts, which ends by calling
				// UpdateToDB_Pnts. The BS and BM raw data then both take the reference point's
				// CoordID.
				m_Data.SetStationData();
				this.Init_XMeasurePnts();

				// 標高基準点CoordIDセット
				m_Data.TSRawDataBS.CoordID = m_Data.CoordHeightRefPoint.CoordID;
				m_Data.TSRawDataBM.CoordID = m_Data.CoordHeightRefPoint.CoordID;

				// 偏心距離スタックは、必ずスタックしたデータを使う
				if (comboBox_LengthEccentric.Data != Distance.DataEmpty)
				{
					// An empty distance is never stacked. After writing, the combo is set to its
					// first stack item.
					comboBox_LengthEccentric.WriteStack();
					comboBox_LengthEccentric.SelectFirstStackItem();
				}

				// 幅杭距離スタックは、必ずスタックしたデータを使う
				if (comboBox_LengthWidth.Data != Distance.DataEmpty)
				{
					comboBox_LengthWidth.WriteStack();
					comboBox_LengthWidth.SelectFirstStackItem();
				}
				// The name stack is written without a check because CheckSelectCoord has already
				// required a named point. The combo items are then rebuilt around the reference
				// point.
				comboBox_Name.WriteStack();
				m_CoordSelect.SetComboBoxItems(m_Data.CoordHeightRefPoint);

				// InstrumentPosition.Other takes the path that measures BS or BM before paging.
				// Other positions page straight away for Center and Width starts.
				if (m_Data.InstrumentPosition == InstrumentPosition.Other)
				{
					this.NextClick_Other();
				}
				else
				{
					this.NextClick_XSection();
				}
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		// *********************************************************************
		///	<summary>
		///		選択座標確認処理
		///	</summary>
		///	<returns>
		///		すべてOKの時 True
		///		以外の場合 False
		///	</returns>
		///	<remarks>
		///		座標が選択されているか調べます。
		///	</remarks>
		// *********************************************************************
		private bool CheckSelectCoord()
		{
			// Two checks: a point must be chosen and have a non-empty name, and it must have an
			// elevation.
			SurveyCoordinate coord = m_Data.CoordHeightRefPoint;
			string message = Properties.Resources.WarMes_SelectHeightRefCoord;
			if ((null == coord)
				|| (coord.PointName == string.Empty))
			{
				MesBox.Show(message, MessageBoxIcon.Warning);
				return false;
			}
			// 標高未入力の場合にメッセージを出す。
			if (coord.Coordinate.Z == Distance.DataEmpty)
			{
				// With no elevation, the user is asked a question. Answering Yes moves the name
				// combo to index 1. In both cases the result is false, so Next does not go on.
				if (DialogResult.Yes == MesBox.Show(Properties.Resources.QueMes_NotHeightData,
				MessageBoxIcon.Question))
				{
					comboBox_Name.SelectedIndex = 1;
				}
				return false;
			}
			return true;
		}

		// *********************************************************************
		///	<summary>
		///		「次ページ」へのページ移動
		///	</summary>
		///	<returns>
		///		なし
		///	</returns>
		///	<remarks>
		///		「次ページ」へ移動する処理を行います。
		/// </remarks>
		// *********************************************************************
		private void MoveToThe_XSectionBMCenterPage()
		{
			// Created and registered as a child page only once; later calls move to the same
			// instance.
			if (m_XSectionBMCenter == null)
			{
				m_XSectionBMCenter = new XSectionBMCenterForm(m_Data);
				// 前画面の子画面に登録
				Add(m_XSectionBMCenter);
			}
			// 次画面へ移動
			MoveToThePage(m_XSectionBMCenter);
		}

		// *********************************************************************
		///	<summary>
		///		「次ページ」へのページ移動
		///	</summary>
		///	<returns>
		///		なし
		///	</returns>
		///	<remarks>
		///		「次ページ」へ移動する処理を行います。
		/// </remarks>
		// *********************************************************************
		private void MoveToThe_XSectionBMWidthPage()
		{
			// Same lazy creation and registration as the centre page, for the width BM page.
			if (m_XSectionBMWidth == null)
			{
				m_XSectionBMWidth = new XSectionBMWidthForm(m_Data);
				// 前画面の子画面に登録
				Add(m_XSectionBMWidth);
			}
			// 次画面へ移動
			MoveToThePage(m_XSectionBMWidth);
		}

		// *********************************************************************
		///	<summary>
		///		次へボタンクリック時の処理
		///	</summary>
		///	<returns>
		///		次画面へ移動した時 True
		///	</returns>
		///	<remarks>
		///		次へボタンクリック時の処理を行います。
		/// </remarks>
		// *********************************************************************
		private bool NextClick_Other()
		{
			// Returns true only when a measurement succeeded and the page moved; a failed
			// MeasureBS or MeasureBM leaves the user on this page. Center and Width measure BS,
			// labelled with their start position, and go to page 2. BM starts measure BM and go to
			// the matching BM page.
			bool rc = false;
			switch (m_Data.XSectionStartPoint)
			{
				case XSectionStartPoint.Center:
					// BSを測定する
					if (m_Data.MeasureBS(Properties.Resources.View_StartPos_Center))
					{
						this.MoveToThePage(2);
						rc = true;
					}
					break;
				case XSectionStartPoint.Width:
					if (m_Data.MeasureBS(Properties.Resources.View_StartPos_Width))
					{
						this.MoveToThePage(2);
						rc = true;
					}
					break;
				case XSectionStartPoint.BM_Width:
					if (m_Data.MeasureBM(Properties.Resources.Draw_BMPoint))
					{
						this.MoveToThe_XSectionBMWidthPage();
						rc = true;
					}
					break;
				case XSectionStartPoint.BM_Center:
					if (m_Data.MeasureBM(Properties.Resources.Draw_BMPoint))
					{
						this.MoveToThe_XSectionBMCenterPage();
						rc = true;
					}
					break;
			}
			return rc;
		}


		// *********************************************************************
		///	<summary>
		///		次へボタンクリック時の処理
		///	</summary>
		///	<returns>
		///		次画面へ移動した時 True
		///	</returns>
		///	<remarks>
		///		次へボタンクリック時の処理を行います。
		/// </remarks>
		// *********************************************************************
		private bool NextClick_XSection()
		{
			// Center and Width starts go to page 2 without measuring, which is why SetBitmapAndMsg
			// captions the button Next for them. BM starts still measure BM first.
			bool rc = false;
			switch (m_Data.XSectionStartPoint)
			{
				case XSectionStartPoint.Center:
					this.MoveToThePage(2);
					rc = true;
					break;
				case XSectionStartPoint.Width:
					this.MoveToThePage(2);
					rc = true;
					break;
				case XSectionStartPoint.BM_Center:
					if (m_Data.MeasureBM(Properties.Resources.Draw_BMPoint))
					{
						this.MoveToThe_XSectionBMCenterPage();
						rc = true;
					}
					break;
				case XSectionStartPoint.BM_Width:
					// BMを測定する
					if (m_Data.MeasureBM(Properties.Resources.Draw_BMPoint))
					{
						this.MoveToThe_XSectionBMWidthPage();
						rc = true;
					}
					break;
			}
			return rc;
		}

		// *********************************************************************
		///	<summary>
		///		計測座標インスタンス初期化処理
		///	</summary>
		///	<remarks>
		///		計測座標情報を初期化し、標高基準点を更新します。
		/// </remarks>
		// *********************************************************************
		private void Init_XMeasurePnts()
		{
			// 標高計算クラスに選択座標情報(XMeasurePnts.HeightInputはメートル)
			m_Data.XMeasurePnts.HeightType = 0;
			// Every input field is set to DataEmpty and both types to 0 first, so values from an
			// earlier Next never carry over into this one.
			m_Data.XMeasurePnts.HeightBuff =
				m_Data.XMeasurePnts.HeightRef = Distance.DataEmpty;
			m_Data.XMeasurePnts.Width =
				m_Data.XMeasurePnts.WidthBuff =
				m_Data.XMeasurePnts.WidthInput = Distance.DataEmpty;
			m_Data.XMeasurePnts.WidthType = 0;
			m_Data.XMeasurePnts.EccentricDist = Distance.DataEmpty;

			// Distances are taken only from the visible combo, which SetViewLength chooses: the
			// eccentric distance in mode 0, the width distance in mode 1, and none for BM starts.
			if (comboBox_LengthEccentric.Visible)
			{
				m_Data.XMeasurePnts.EccentricDist
					= comboBox_LengthEccentric.Data;
			}
			if (comboBox_LengthWidth.Visible)
			{
				m_Data.XMeasurePnts.WidthInput = comboBox_LengthWidth.Data;
			}
			// A Center start gets HeightCenter from GetHeightCenter. On a Width start, HeightType
			// follows the radio choice. BM_Width sets HeightType to BMWidth, while BM_Center and
			// Center keep the HeightType of 0 set above. Every case copies the reference Z into
			// HeightInput.
			switch (m_Data.XSectionStartPoint)
			{
				case XSectionStartPoint.Center:
					m_Data.XMeasurePnts.HeightCenter = (double)GetHeightCenter();
					m_Data.XMeasurePnts.HeightInput = m_Data.CoordHeightRefPoint.Coordinate.Z;
					break;

				case XSectionStartPoint.Width:
					if (m_Data.XSectionHeightRefPoint == XSectionHeightRefPoint.Center)
					{
						m_Data.XMeasurePnts.HeightCenter
							= Distance.DataEmpty;
						m_Data.XMeasurePnts.HeightType = XMeasureCalc.WidthCenter;
					}
					else
					{
						m_Data.XMeasurePnts.HeightCenter
							= Distance.DataEmpty;
						m_Data.XMeasurePnts.HeightType
							= XMeasureCalc.WidthWidth;
					}
					m_Data.XMeasurePnts.HeightInput = m_Data.CoordHeightRefPoint.Coordinate.Z;
					break;
				case XSectionStartPoint.BM_Center:
					m_Data.XMeasurePnts.HeightCenter
							= Distance.DataEmpty;
					m_Data.XMeasurePnts.HeightInput = m_Data.CoordHeightRefPoint.Coordinate.Z;
					break;
				case XSectionStartPoint.BM_Width:
					m_Data.XMeasurePnts.HeightCenter
							= Distance.DataEmpty;
					m_Data.XMeasurePnts.HeightType
							= XMeasureCalc.BMWidth;
					m_Data.XMeasurePnts.HeightInput = m_Data.CoordHeightRefPoint.Coordinate.Z;
					break;
			}
			// 標高基準点更新
			m_Data.UpdateToDB_Pnts();
		}

		/// <summary>
		/// Returns the reference Z minus the stake height when a stake height is set. For example,
		/// Z 12.500 and HeightStake 0.300 give 12.200. With HeightStake empty, Z is returned
		/// unchanged.
		/// </summary>
		private Distance GetHeightCenter()
		{
			Distance ret = m_Data.CoordHeightRefPoint.Coordinate.Z;
			if (m_Data.HeightStake != Distance.DataEmpty)
			{
				ret -= m_Data.HeightStake;
			}
			return ret;
		}

		// *********************************************************************
		///	<summary>
		///		標高基準点がセンター指定
		///	</summary>
		///	<param name="sender">
		///		イベント発生源
		///	</param>
		///	<param name="e">
		///		イベント情報
		///	</param>
		///	<remarks>
		///		標高基準点がセンター指定
		/// </remarks>
		// *********************************************************************
		private void Event_RadioButtonCenter_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				// CheckedChanged fires for both the newly checked and the newly unchecked button.
				// Only the checked one updates m_Data, so a single change does the work once.
				if (radioButton_Center.Checked)
				{
					// 標高基準点(センター)
					m_Data.XSectionHeightRefPoint
						= XSectionHeightRefPoint.Center;
					// Schedules a repaint of the message picture so it reflects the new reference
					// choice.
					pictureBox_Mes.Invalidate();
					this.SetBitmapAndMsg();
				}
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		// *********************************************************************
		///	<summary>
		///		標高基準点が幅杭指定
		///	</summary>
		///	<param name="sender">
		///		イベント発生源
		///	</param>
		///	<param name="e">
		///		イベント情報
		///	</param>
		///	<remarks>
		///		標高基準点が幅杭指定
		/// </remarks>
		// *********************************************************************
		private void Event_RadioButtonWidth_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				// Mirrors the Center handler: only the newly checked Width button writes the
				// reference choice.
				if (radioButton_Width.Checked)
				{
					// 標高基準点(幅杭)
					m_Data.XSectionHeightRefPoint
						= XSectionHeightRefPoint.Width;
					pictureBox_Mes.Invalidate();
					this.SetBitmapAndMsg();
				}
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		// *********************************************************************
		///	<summary>
		///		ビットマップとメッセージを切り替える
		///	</summary>
		///	<remarks>
		///		ビットマップとメッセージを切り替えます。
		/// </remarks>
		// *********************************************************************
		private void SetBitmapAndMsg()
		{
			// Layout depends on the start point. Only the Width start shows the reference radio
			// group, and it uses ReSize() with panel_Data inside panel_Top. The other starts hide
			// the group and keep panel_Data in groupBox_Data through ReSize(mode).
			switch (m_Data.XSectionStartPoint)
			{
				// センターから計測
				case XSectionStartPoint.Center:
					// 標高基準点(センター固定)
					groupBox.Visible = false;
					this.SetViewLength(0);
					groupBox_Data.Title = Properties.Resources.View_GroupBox_Center;
					textBox_Mes.Text = Properties.Resources.Help_Height_Center;
					// 「ヘルプを見る」のジャンプ先を変更
					HelpContents = "surv_xsect_centlev";
					// サイズの変更(センターから）
					this.ReSize(0);
					break;

				// 幅杭から計測
				case XSectionStartPoint.Width:
					groupBox.Visible = true;
					// For a Width start, a Center reference shows the eccentric distance and a
					// Width reference shows the width distance. groupBox_Data's title is left
					// unchanged on this path.
					switch (m_Data.XSectionHeightRefPoint)
					{
						// 標高基準点(センター)
						case XSectionHeightRefPoint.Center:
							this.SetViewLength(0);
							textBox_Mes.Text = Properties.Resources.Help_Height_Center;
							break;
						// 標高基準点(幅杭)
						case XSectionHeightRefPoint.Width:
							this.SetViewLength(1);
							textBox_Mes.Text = Properties.Resources.Help_Height_Width;
							break;
					}
					// 「ヘルプを見る」のジャンプ先を変更
					HelpContents = "surv_xsect_lev";
					// サイズの変更
					this.ReSize();

					break;

				// BMから計測
				case XSectionStartPoint.BM_Width:
					// 標高基準点(センター固定)
					groupBox.Visible = false;
					this.SetViewLength(2);
					groupBox_Data.Title = Properties.Resources.View_GroupBox_BM;
					textBox_Mes.Text = Properties.Resources.Help_Height_BM;
					// サイズの変更(BMから）
					this.ReSize(2);
					// 「ヘルプを見る」のジャンプ先を変更
					HelpContents = "surv_xsect_bm";
					break;

				// BMから計測
				case XSectionStartPoint.BM_Center:
					// 標高基準点(センター固定)
					groupBox.Visible = false;
					this.SetViewLength(2);
					groupBox_Data.Title = Properties.Resources.View_GroupBox_BM;
					textBox_Mes.Text = Properties.Resources.Help_Height_BM;
					// サイズの変更(BMから）
					this.ReSize(2);
					// 「ヘルプを見る」のジャンプ先を変更
					HelpContents = "surv_xsect_bm";
					break;
			}
			// The caption reads Survey when pressing Next will run a measurement: any start with
			// the Other position, or a BM start. Otherwise it reads Next. This matches
			// NextClick_Other and NextClick_XSection.
			if (m_Data.InstrumentPosition == InstrumentPosition.Other)
			{
				button_Next.Text = Properties.Resources.View_Button_Survey;
			}
			else
			{
				switch (m_Data.XSectionStartPoint)
				{
					case XSectionStartPoint.BM_Width:
					case XSectionStartPoint.BM_Center:
						button_Next.Text = Properties.Resources.View_Button_Survey;
						break;
					default:
						button_Next.Text = Properties.Resources.View_Button_Next;
						break;
				}
			}
		}

		/// <summary>
		/// Mode 0 shows only the eccentric distance. Mode 1, or any unknown value, shows only the
		/// width distance. Mode 2 shows neither. Both combos share one location, so at most one is
		/// ever visible.
		/// </summary>
		private void SetViewLength(int mode)
		{
			bool rsc, rsw;
			switch (mode)
			{
				case 0:
					rsc = true;
					rsw = false;
					break;
				case 1:
				default:
					rsc = false;
					rsw = true;
					break;
				case 2:
					rsc = false;
					rsw = false;
					break;
			}
			comboBox_LengthEccentric.Visible = rsc;
			label_LengthEccentric.Visible = rsc;
			comboBox_LengthWidth.Visible = rsw;
			label_LengthWidth.Visible = rsw;
		}

		/// <summary>
		/// Puts panel_Data back inside groupBox_Data if ReSize() had moved it out, then sizes both.
		/// Modes 0 and 1 give a height of 100, mode 2 gives 80 and any other value 75. The panel is
		/// 25 shorter, so mode 2 yields a 240x80 group holding a 236x55 panel at (2,22).
		/// </summary>
		private void ReSize(int mode)
		{
			if (m_flag)
			{
				groupBox_Data.Controls.Add(panel_Data);
				m_flag = false;
			}

			int h = 75;
			switch (mode)
			{
				// センターから
				case 0:
					h = 100;
					break;
				// 幅杭から
				case 1:
					h = 100;
					break;

					// BMから
				case 2:
					h = 80;
					break;
			}

			groupBox_Data.Visible = true;
			groupBox_Data.Location = NewLocation(0, 0);
			groupBox_Data.Size = NewSize(240, h);
			h -= 25;
			panel_Data.Visible = true;
			panel_Data.Location = NewLocation(2, 22);
			panel_Data.Size = NewSize(236, h);
		}

		// 標高基準点が選択可能なときのサイズ再設定
		private void ReSize()
		{
			// Moves panel_Data out to panel_Top once and hides groupBox_Data. The panel is placed
			// at y 48, just below the radio group, which is 46 high.
			if (!m_flag)
			{
				panel_Top.Controls.Add(panel_Data);
				m_flag = true;
			}

			groupBox_Data.Visible = false;
			groupBox_Data.Location = NewLocation(0, 0);
			groupBox_Data.Size = NewSize(240, 112);
			panel_Data.Location = NewLocation(0, 48);
			panel_Data.Size = NewSize(240, 75);
		}

		/// <summary>
		/// 使用されているすべてのリソースをクリーンアップします。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer container and the controls created with it, then lets the base
			// form release the rest.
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
			this.comboBox_Name = new ObveDex.Mobile.UIParts.ComboBoxString(this.components);
			this.textBox_Hgt = new ObveDex.Mobile.UIParts.TextBoxDistance(this.components);
			this.comboBox_LengthWidth = new ObveDex.Mobile.UIParts.ComboBoxDistance(this.components);
			this.comboBox_LengthEccentric = new ObveDex.Mobile.UIParts.ComboBoxDistance(this.components);
			this.label_Name = new System.Windows.Forms.Label();
			this.label_Hgt = new System.Windows.Forms.Label();
			this.label_LengthWidth = new System.Windows.Forms.Label();
			this.label_LengthEccentric = new System.Windows.Forms.Label();
			this.button_List = new ObveDex.Mobile.UIParts.BaseButton();
			this.button_Map = new ObveDex.Mobile.UIParts.BaseButton();
			this.radioButton_Center = new System.Windows.Forms.RadioButton();
			this.radioButton_Width = new System.Windows.Forms.RadioButton();
			this.groupBox = new ObveDex.Mobile.UIParts.BaseGroupBox();
			this.groupBox_Data = new ObveDex.Mobile.UIParts.BaseGroupBox();
			this.panel_Data = new System.Windows.Forms.Panel();
			this.panel_Button.SuspendLayout();
			this.panel_Top.SuspendLayout();
			this.panel_Bottom.SuspendLayout();
			this.groupBox.SuspendLayout();
			this.groupBox_Data.SuspendLayout();
			this.panel_Data.SuspendLayout();
			this.SuspendLayout();
			// 
			// pictureBox_Mes
			// 
			this.pictureBox_Mes.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
			// 
			// textBox_Mes
			// 
			this.textBox_Mes.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			// 
			// button_First
			// 
			this.button_First.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
			// 
			// button_Second
			// 
			this.button_Second.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
			// 
			// button_Third
			// 
			this.button_Third.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
			// 
			// button_Fourth
			// 
			this.button_Fourth.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
			// 
			// panel_Top
			// 
			this.panel_Top.Controls.Add(this.groupBox_Data);
			this.panel_Top.Controls.Add(this.groupBox);
			// 
			// comboBox_Name
			// 
			this.comboBox_Name.CoordID = 0;
			this.comboBox_Name.DropDownStyleEx = System.Windows.Forms.ComboBoxStyle.DropDown;
			this.comboBox_Name.JobDepend = true;
			this.comboBox_Name.Location = new System.Drawing.Point(72, 1);
			this.comboBox_Name.Name = "comboBox_Name";
			this.comboBox_Name.Size = new System.Drawing.Size(120, 24);
			this.comboBox_Name.TabIndex = 1;
			this.comboBox_Name.TwoByte = ObveDex.Mobile.UIParts.StringType.UNICODE;
			this.comboBox_Name.Type = ObveDex.Mobile.UIParts.ComboBoxStringType.PointName;
			this.comboBox_Name.SelectedIndexChanged += new System.EventHandler(comboBox_Name_SelectedIndexChanged);
			// 
			// textBox_Hgt
			// 
			this.textBox_Hgt.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.textBox_Hgt.Location = new System.Drawing.Point(72, 26);
			this.textBox_Hgt.Multiline = true;
			this.textBox_Hgt.Name = "textBox_Hgt";
			this.textBox_Hgt.ReadOnly = true;
			this.textBox_Hgt.Size = new System.Drawing.Size(120, 26);
			this.textBox_Hgt.TabIndex = 6;
			// 
			// comboBox_LengthWidth
			// 
			this.comboBox_LengthWidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_LengthWidth.DropDownStyleEx = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_LengthWidth.JobDepend = false;
			this.comboBox_LengthWidth.Location = new System.Drawing.Point(72, 51);
			this.comboBox_LengthWidth.Max = 999D;
			this.comboBox_LengthWidth.Min = -999D;
			this.comboBox_LengthWidth.Name = "comboBox_LengthWidth";
			this.comboBox_LengthWidth.Null = true;
			this.comboBox_LengthWidth.Size = new System.Drawing.Size(120, 24);
			this.comboBox_LengthWidth.TabIndex = 13;
			this.comboBox_LengthWidth.Type = ObveDex.Mobile.UIParts.ComboBoxDistanceType.Distance;
			// 
			// comboBox_LengthEccentric
			// 
			this.comboBox_LengthEccentric.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_LengthEccentric.DropDownStyleEx = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_LengthEccentric.JobDepend = false;
			this.comboBox_LengthEccentric.Location = new System.Drawing.Point(72, 51);
			this.comboBox_LengthEccentric.Max = 999D;
			this.comboBox_LengthEccentric.Min = -999D;
			this.comboBox_LengthEccentric.Name = "comboBox_LengthEccentric";
			this.comboBox_LengthEccentric.Null = true;
			this.comboBox_LengthEccentric.Size = new System.Drawing.Size(120, 24);
			this.comboBox_LengthEccentric.TabIndex = 13;
			this.comboBox_LengthEccentric.Type = ObveDex.Mobile.UIParts.ComboBoxDistanceType.Distance;
			// 
			// label_Name
			// 
			this.label_Name.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.label_Name.Location = new System.Drawing.Point(2, 3);
			this.label_Name.Name = "label_Name";
			this.label_Name.Size = new System.Drawing.Size(71, 20);
			this.label_Name.Text = "点名:";
			// 
			// label_Hgt
			// 
			this.label_Hgt.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.label_Hgt.Location = new System.Drawing.Point(2, 28);
			this.label_Hgt.Name = "label_Hgt";
			this.label_Hgt.Size = new System.Drawing.Size(100, 20);
			this.label_Hgt.Text = "杭標高:";
			// 
			// label_LengthWidth
			// 
			this.label_LengthWidth.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.label_LengthWidth.Location = new System.Drawing.Point(2, 54);
			this.label_LengthWidth.Name = "label_LengthWidth";
			this.label_LengthWidth.Size = new System.Drawing.Size(100, 20);
			this.label_LengthWidth.Text = "幅杭距離:";
			// 
			// label_LengthEccentric
			// 
			this.label_LengthEccentric.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.label_LengthEccentric.Location = new System.Drawing.Point(2, 54);
			this.label_LengthEccentric.Name = "label_LengthEccentric";
			this.label_LengthEccentric.Size = new System.Drawing.Size(100, 20);
			this.label_LengthEccentric.Text = "偏心距離:";
			// 
			// button_List
			// 
			this.button_List.ButtonType = ObveDex.Mobile.UIParts.ButtonType.Normal;
			this.button_List.Location = new System.Drawing.Point(191, 0);
			this.button_List.Name = "button_List";
			this.button_List.Size = new System.Drawing.Size(24, 24);
			this.button_List.TabIndex = 2;
			this.button_List.Click += new System.EventHandler(this.button_List_Click);
			// 
			// button_Map
			// 
			this.button_Map.ButtonType = ObveDex.Mobile.UIParts.ButtonType.Normal;
			this.button_Map.Location = new System.Drawing.Point(214, 0);
			this.button_Map.Name = "button_Map";
			this.button_Map.Size = new System.Drawing.Size(24, 24);
			this.button_Map.TabIndex = 3;
			this.button_Map.Click += new System.EventHandler(this.button_Map_Click);
			// 
			// radioButton_Center
			// 
			this.radioButton_Center.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.radioButton_Center.Location = new System.Drawing.Point(10, 20);
			this.radioButton_Center.Name = "radioButton_Center";
			this.radioButton_Center.Size = new System.Drawing.Size(100, 20);
			this.radioButton_Center.TabIndex = 9;
			this.radioButton_Center.Text = "センター";
			this.radioButton_Center.CheckedChanged += new System.EventHandler(this.radioButton_Center_CheckedChanged);
			// 
			// radioButton_Width
			// 
			this.radioButton_Width.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.radioButton_Width.Location = new System.Drawing.Point(120, 20);
			this.radioButton_Width.Name = "radioButton_Width";
			this.radioButton_Width.Size = new System.Drawing.Size(100, 20);
			this.radioButton_Width.TabIndex = 10;
			this.radioButton_Width.Text = "幅杭";
			this.radioButton_Width.CheckedChanged += new System.EventHandler(this.radioButton_Width_CheckedChanged);
			// 
			// groupBox
			// 
			this.groupBox.Controls.Add(this.radioButton_Width);
			this.groupBox.Controls.Add(this.radioButton_Center);
			this.groupBox.Location = new System.Drawing.Point(0, 0);
			this.groupBox.Name = "groupBox";
			this.groupBox.Size = new System.Drawing.Size(240, 46);
			this.groupBox.Title = "標高基準点";
			// 
			// groupBox_Data
			// 
			this.groupBox_Data.Controls.Add(this.panel_Data);
			this.groupBox_Data.Location = new System.Drawing.Point(0, 46);
			this.groupBox_Data.Name = "groupBox_Data";
			this.groupBox_Data.Size = new System.Drawing.Size(240, 112);
			this.groupBox_Data.Title = "センター杭標高入力";
			// 
			// panel_Data
			// 
			this.panel_Data.Controls.Add(this.comboBox_Name);
			this.panel_Data.Controls.Add(this.comboBox_LengthWidth);
			this.panel_Data.Controls.Add(this.comboBox_LengthEccentric);
			this.panel_Data.Controls.Add(this.textBox_Hgt);
			this.panel_Data.Controls.Add(this.button_List);
			this.panel_Data.Controls.Add(this.button_Map);
			this.panel_Data.Controls.Add(this.label_Name);
			this.panel_Data.Controls.Add(this.label_Hgt);
			this.panel_Data.Controls.Add(this.label_LengthWidth);
			this.panel_Data.Controls.Add(this.label_LengthEccentric);
			this.panel_Data.Location = new System.Drawing.Point(2, 22);
			this.panel_Data.Name = "panel_Data";
			this.panel_Data.Size = new System.Drawing.Size(236, 90);
			// 
			// XSectionHeightForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ButtonCancelType = ObveDex.Mobile.UIParts.ButtonCancelType.Prev;
			this.ButtonOKType = ObveDex.Mobile.UIParts.ButtonOKType.Next;
			this.ClientSize = new System.Drawing.Size(318, 215);
			this.HelpContents = "xsect";
			this.MapTsIcon = ObveDex.Mobile.UIParts.MapTsType.None;
			this.MenuItemEndVisible = true;
			this.Name = "XSectionHeightForm";
			this.Text = "標高基準点入力";
			this.ButtonCancelClick += new System.EventHandler(this.button_Prev_Click);
			this.ButtonOKClick += new System.EventHandler(this.button_Next_Click);
			this.panel_Button.ResumeLayout(false);
			this.panel_Top.ResumeLayout(false);
			this.panel_Bottom.ResumeLayout(false);
			this.groupBox.ResumeLayout(false);
			this.groupBox_Data.ResumeLayout(false);
			this.panel_Data.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion Windows フォーム デザイナで生成されたコード
	}
}
