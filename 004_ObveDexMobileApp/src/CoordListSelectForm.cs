/*
 * Shows the stakeout coordinate list as a page with two tabs, a virtual list view and a CAD map,
 * both reading one shared StakeoutCoordData. On page load UpdateVirtualList filters and sorts
 * m_Data.StakeoutInfoList in place, then rebuilds CoordSOInfoList in the same order. The list view
 * fills its rows by index from that list through a draw callback. Picking a row moves the
 * selection icon and recenters the map. Picking a point on the map scrolls the list to it.
 * OnDeactivate saves the viewport and the selected CoordID, OnActivated redraws the layer and
 * restores them, and OK hands the selected coordinate to a lazily created measuring page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;
using ObveDex.Mobile.Cad;

namespace ObveDex.Mobile.App
{
	/// <summary>
	/// 座標リストの選択ページ
	/// </summary>
	internal sealed class CoordListSelectForm : BaseFormNextPrev
	{
		#region private メンバ変数
		/// <summary>
		/// Cad描画のレイヤ名
		/// </summary>
		private const string Const_LayerName = "CoordListSelectForm";

		/// <summary>
		/// 座標リストで使用するデータ
		/// </summary>
		private StakeoutCoordData m_Data = null;

		/// <summary>
		/// CADコントロールで行うCAD 描画の管理クラス
		/// </summary>
		private CadDraw m_CadDraw = null;

		/// <summary>
		/// 観測画面
		/// </summary>
		private CoordListStakeoutMeasureForm m_StakeoutForm = null;

		/// <summary>
		/// 表示ソート設定画面
		/// </summary>
		private CoordListSortForm m_ListSort = null;

		/// <summary>
		/// 選択されたアイコン
		/// </summary>
		private CadIconEntity m_SelectIcon = null;

		/// <summary>
		/// CadControlのPaintイベントを処理したかどうか
		/// </summary>
		private bool m_CadPaintFlag = false;

		/// <summary>
		/// 現在選択している座標ID
		/// </summary>
		private int m_CoordID = 0;

		#endregion

		#region デザイナ変数

		private IContainer components = null;
		/// <summary>
		/// The map tab's CAD control; m_CadDraw wraps it and every layer of this page is drawn on
		/// it.
		/// </summary>
		private RoadCadControl roadCadControl;
		private CadButtonControl cadButtonControl;
		private BaseVirtualListView virtualListView;
		/// <summary>
		/// Page 0 holds the list and page 1 the map, so the checks for SelectedIndex == 1 elsewhere
		/// mean the map tab is showing.
		/// </summary>
		private TabControl tabControl;
		private TabPage tabPage_List;
		private TabPage tabPage_Map;
		private MenuItem menuItem_Setting;

		#endregion

		#region public method

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CoordListSelectForm()
		{
			// Parameterless path: m_Data and m_CadDraw stay null, so the paint handler returns
			// early and no data methods may be called on such an instance.
			InitializeComponent();
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CoordListSelectForm(StakeoutCoordData data)
		{
			InitializeComponent();

			m_Data = data;
			// m_CadDraw must exist before any drawing; OnActivated, OnDeactivate and FlagInit use
			// it without a null check.
			m_CadDraw = new CadDraw(roadCadControl);
			roadCadControl.AddUserMenuItems_XSection(false);
			roadCadControl.AddUserMenuItems_Coordinate(true);

			// リストビューの初期設定 
			InitListView();
			// The image list must be set before rows are drawn, because GetImageIndex returns
			// positions 0 to 2 in it.
			AddImageList();

			// タブコントロールの座標
			SetTabAlignment(tabControl);
		}

		/// <summary>
		/// リストビューの初期設定
		/// </summary>
		private void InitListView()
		{
			// 横幅
			int width = FormLocation.GetWidth(virtualListView.Width / 2);

			// カラム
			virtualListView.AddColumns(Properties.Resources.PointName, width, HorizontalAlignment.Left);
			// Column order matches SubItems[0] to [3] in Event_VirtualListView_DrawListViewItem:
			// point name, then the three coordinate components from AppResources. Each of the four
			// columns is half the list width passed through FormLocation.GetWidth, so together
			// they are about twice as wide as the view.
			virtualListView.AddColumns(AppResources.GetLabelFirst(), width, HorizontalAlignment.Right);
			virtualListView.AddColumns(AppResources.GetLabelSecond(), width, HorizontalAlignment.Right);
			virtualListView.AddColumns(AppResources.GetLabelThird(), width, HorizontalAlignment.Right);
		}

		/// <summary>
		/// イメージリストを追加
		/// </summary>
		private void AddImageList()
		{
			virtualListView.SmallImageList = StakeoutTools.GetImageList();
		}

		/// <summary>
		/// 図面クリア
		/// </summary>
		/// <param name="cadDraw"></param>
		/// <param name="layerName"></param>
		internal void CadClear(CadDraw cadDraw, string layerName)
		{
			// Deleting and recreating the layer, with visibility true, empties it, so each redraw
			// starts with no points or icons left from earlier.
			cadDraw.DeleteLayer(layerName);
			cadDraw.CreateLayer(layerName, true);
		}

		/// <summary>
		/// 現在展開しているデータ
		/// </summary>
		/// <returns></returns>
		internal BaseStakeoutInfo GetCurrentStakeoutInfo()
		{
			// 選択されたリストのインデックスを取得
			int index = virtualListView.GetSelectedIndex();

			// インデックスの範囲チェック
			if (0 <= index && index < m_Data.StakeoutInfoList.Count)
			{
				// Row positions in the virtual list equal positions in StakeoutInfoList, so the
				// selected index maps straight to an entry.
				return m_Data.StakeoutInfoList[index];
			}
			else
			{
				// Also reached when nothing is selected; callers such as Event_ButtonOK_Click skip
				// their action on null.
				return null;
			}
		}

		/// <summary>
		/// リストに乗ったデータを表示
		/// </summary>
		/// <param name="cadDraw">作図管理クラス</param>
		internal void DrawCadDataMain(CadDraw cadDraw)
		{
			// レイヤーの初期化
			CadClear(cadDraw, Const_LayerName);

			// 観測座標
			SurveyCoordinate upPoint = new SurveyCoordinate();
			// The instrument point is drawn only after station setup, because InstrumentCoordinate
			// has no use before that.
			if (m_Data.DataCenter.CurrentStation.SetupDone)
			{
				upPoint.Coordinate = m_Data.DataCenter.CurrentStation.InstrumentCoordinate;
				cadDraw.DrawPoint("TS", upPoint);
				cadDraw.DrawIcon(IconType.TS, upPoint);
			}

			// ビューポート
			List<SurveyCoordinate> coordList = new List<SurveyCoordinate>();

			// 座標リストに乗っているデータをCADに表示
			foreach (BaseStakeoutInfo info in m_Data.StakeoutInfoList)
			{
				// Entries with an empty point name are neither drawn nor counted toward the zoom
				// extent.
				if (info.StakeoutCoordinate.PointName == string.Empty) continue;

				SurveyCoordinate point = new SurveyCoordinate(info.StakeoutCoordinate);

				BaseStakeoutInfo soInfo = info;
				if (soInfo != null)
				{
					// The icon type depends on the entry's stakeout state, so finished and
					// unfinished points look different on the map.
					IconType iconType = StakeoutTools.GetStakeoutIconType(soInfo);

					cadDraw.DrawPoint(point);
					cadDraw.DrawIcon(iconType, point);

					// 注目範囲をずらさないようにするため、リストにセットする
					if (m_Data.DataCenter.CurrentStation.SetupDone)
					{
						// The station point is added once for each drawn entry, so the zoom box
						// always takes in the instrument as well as the targets.
						coordList.Add(upPoint);
					}
					coordList.Add(point);

					// 測定した座標があるときは注目範囲をリストにセットする
					if (soInfo.IsStakeoutFinished())
					{
						// For finished entries the measured position joins the extent too, so both
						// target and measurement stay in view.
						coordList.Add(soInfo.MeasureCoordinate);
					}
				}
			}

			// 配置範囲をずらさないように注目範囲を表示
			cadDraw.ZoomWindow(coordList);
			// ZoomWindow is called with the gathered points; the list is local and is not reused
			// after this.
			coordList.Clear();
		}

		/// <summary>
		/// リストに乗ったデータを非表示
		/// </summary>
		/// <param name="cadDraw"></param>
		internal void VisibleLayerFalse(CadDraw cadDraw)
		{
			// Hides rather than deletes the layer, so it can be shown again later without
			// redrawing.
			cadDraw.VisibleLayer(Const_LayerName, false);
		}

		/// <summary>
		/// 次の座標を記録DBから記録順に選択する
		/// </summary>
		internal void RecordDB_SelectNextPoint()
		{
			GetNextIndex(virtualListView.GetSelectedIndex());
			virtualListView.ItemsCount = m_Data.StakeoutInfoList.Count;

			// Finds the entry holding the remembered CoordID and stores the ID of the row after
			// it. Example: IDs [5, 8, 3] with m_CoordID 3 gives SetNextData(3), which is past the
			// end and wraps to 5. If m_CoordID is not in the list, it stays unchanged.
			for (int i = 0; i < m_Data.StakeoutInfoList.Count; i++)
			{
				BaseStakeoutInfo info = m_Data.StakeoutInfoList[i];
				if (info.StakeoutCoordinate.CoordID == m_CoordID)
				{
					SetNextData(i + 1);
					break;
				}
			}
		}

		/// <summary>
		/// 次のインデックスを取得
		/// </summary>
		/// <param name="index">現在のインデックス</param>
		/// <returns>次のインデックス</returns>
		private int GetNextIndex(int index)
		{
			// Wraps past the end to 0. Example: count 3, index 2 becomes 3, which is out of range,
			// so 0 is returned. An index of -1 (no selection) gives 0, and an empty list gives -1.
			index++;
			if (0 <= index && index < m_Data.StakeoutInfoList.Count)
			{
				return index;
			}
			else
			{
				index = 0;
				if (0 <= index && index < m_Data.StakeoutInfoList.Count)
				{
					return index;
				}
				else
				{
					return -1;
				}
			}
		}

		/// <summary>
		/// 次のデータを記録DBからセット
		/// </summary>
		/// <param name="index">現在のインデックス</param>
		private void SetNextData(int index)
		{
			// An out-of-range index wraps to the first entry. On an empty list m_CoordID is left
			// as it was.
			if (0 <= index && index < m_Data.StakeoutInfoList.Count)
			{
				BaseStakeoutInfo info = m_Data.StakeoutInfoList[index];
				m_CoordID = info.StakeoutCoordinate.CoordID;
			}
			else
			{
				if (m_Data.StakeoutInfoList.Count > 0)
				{
					BaseStakeoutInfo info = m_Data.StakeoutInfoList[0];
					m_CoordID = info.StakeoutCoordinate.CoordID;
				}
			}
		}

		/// <summary>
		/// リストビューの選択を移動し、地図を動かす
		/// </summary>
		/// <param name="index">リストビューのインデックス</param>
		private void ScrollAndSelectMap(int index)
		{
			// Out-of-range indexes, including 0 on an empty list, do nothing, so SelectCurrentID
			// can pass 0 without checking.
			if (0 <= index && index < m_Data.StakeoutInfoList.Count)
			{
				// リストビューをスクロールさせる。
				virtualListView.ScrollToSelectedItems(index);

				// ビューポート保持
				if (m_Data.ViewPort == null)
				{
					// The first call captures the control's current viewport. After that the
					// stored one is reused, and SelectMapData may shift it and write it back.
					m_Data.ViewPort = roadCadControl.GetCurrentViewport();
				}

				// 地図スクロールを行う
				SelectMapData(index, m_Data.ViewPort);
			}
		}

		#endregion

		#region private method

		/// <summary>
		/// OKボタンクリック
		/// </summary>
		/// <param name="sender">oブジェクト</param>
		/// <param name="e">イベントデータ</param>
		private void Event_ButtonOK_Click(object sender, EventArgs e)
		{
			// All checks return without moving on; any exception is shown to the user rather than
			// passed to the caller.
			try
			{
				// 入力と座標系の整合性チェック
				if (!CheckInputData())
				{
					return;
				}

				// 観測ステーションのチェック
				if (!CheckStationSetup())
				{
					return;
				}

				// TargetCoordinate is set here, before MoveToThe_StakeOutPage, because that method
				// reads it for TurnToCoord.
				BaseStakeoutInfo info = GetCurrentStakeoutInfo();
				if (info != null)
				{
					// 杭打ち座標をセット
					m_Data.TargetCoordinate = info.StakeoutCoordinate;

					// 観測ページに移動
					MoveToThe_StakeOutPage();
				}
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		/// 入力と座標系の整合性チェック
		/// </summary>
		/// <returns></returns>
		private bool CheckInputData()
		{
			// A valid row selection is required; with none, the user gets a warning and OK does
			// nothing.
			int selectedIndex = virtualListView.GetSelectedIndex();
			if (0 <= selectedIndex && selectedIndex < m_Data.StakeoutInfoList.Count)
			{
				return true;
			}
			else
			{
				MesBox.Show(Properties.Resources.WarMes_SelectListData, MessageBoxIcon.Warning);
				return false;
			}
		}

		/// <summary>
		/// 観測ステーションのチェック
		/// </summary>
		/// <returns></returns>
		private bool CheckStationSetup()
		{
			// SetupDone is captured before m_Data.CheckStationSetup runs, so the state before and
			// after the check can be compared.
			bool orgCoordSysFlag = m_Data.DataCenter.CurrentStation.SetupDone;

			// 基準点観測の再設定チェック
			if (!m_Data.CheckStationSetup())
			{
				return false;
			}

			// 基準点観測なし→あり
			if (!orgCoordSysFlag)
			{
				// If the station was not set up before the check but passed it, the list is
				// re-filtered and redrawn, and false is returned. The user then sees the updated
				// list and presses OK again before moving on.
				UpdateVirtualList();
				OnActivated();
				return false;
			}

			return true;
		}

		/// <summary>
		/// 観測ページに移動
		/// </summary>
		private void MoveToThe_StakeOutPage()
		{
			// 観測ページかどうか
			if (m_StakeoutForm == null)
			{
				// The measuring page is built once and registered with Add. Later OK presses reuse
				// it and only refresh its properties.
				m_StakeoutForm = new CoordListStakeoutMeasureForm(this, m_Data);
				m_StakeoutForm.Text = this.Text;
				m_StakeoutForm.MenuItemEndVisible = true;
				m_StakeoutForm.EndMessage = Properties.Resources.QueMes_EndStakeout;
				this.Add(m_StakeoutForm);
			}

			// 観測ページ設定
			m_StakeoutForm.CheckDimention = true;

			// The same index is used in both lists, which relies on SortCoordSOInfoList having put
			// CoordSOInfoList in StakeoutInfoList order.
			int index = virtualListView.GetSelectedIndex();
			if (0 <= index && index < m_Data.CoordSOInfoList.Count)
			{
				m_StakeoutForm.CoordSOInfo = m_Data.CoordSOInfoList[index];
			}

			if (0 <= index && index < m_Data.StakeoutInfoList.Count)
			{
				m_StakeoutForm.StakeoutInfo = m_Data.StakeoutInfoList[index];
			}

			m_StakeoutForm.TurnToCoord = m_Data.TargetCoordinate.Coordinate;
			// 観測ページへ移動
			MoveToThePage(m_StakeoutForm);
		}

		/// <summary>
		/// キャンセルボタンクリック
		/// </summary>
		/// <param name="sender">oブジェクト</param>
		/// <param name="e">イベントデータ</param>
		private void Event_ButtonCancel_Click(object sender, EventArgs e)
		{
			// Returns to the initial settings page held in the shared data object.
			try
			{
				// 座標リストの設定ページに移動
				Close(m_Data.CoordListInitialSettingForm);
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		/// 表示ソートクリック
		/// </summary>
		/// <param name="sender">oブジェクト</param>
		/// <param name="e">イベントデータ</param>
		private void Event_ButtonSort_Click(object sender, EventArgs e)
		{
			try
			{
				MoveToTherSortPage();
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		/// 表示ソートページへ移動
		/// </summary>
		private void MoveToTherSortPage()
		{
			// The sort page is created once and reused. Its settings are read back from file by
			// UpdateVirtualList on the next page load.
			if (m_ListSort == null)
			{
				m_ListSort = new CoordListSortForm(m_Data);
				Add(m_ListSort);
			}
			MoveToThePage(m_ListSort);
		}

		/// <summary>
		/// 編集クリック
		/// </summary>
		/// <param name="sender">oブジェクト</param>
		/// <param name="e">イベントデータ</param>
		private void Event_ButtonEdit_Click(object sender, EventArgs e)
		{
			try
			{
				// 作成済み編集ページの場合、再ロード
				MoveToTheEditPage();
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		/// 座標リスト編集へ移動
		/// </summary>
		private void MoveToTheEditPage()
		{
			// 編集ページへのリンクがあるか
			if (m_Data.CoordListChoiceForm == null)
			{
				// 作成ページに遷移
				m_Data.CoordListChoiceForm = new CoordListChoiceForm(m_Data);
				// The edit page is stored on m_Data rather than on this form, so other pages
				// holding the same data share one instance.
				Add(m_Data.CoordListChoiceForm);
			}
			// ReLoad runs every time, so the edit page always starts from the stored DB contents
			// in edit mode.
			ReLoad();		// 編集ページを再ロード

			// 座標リスト編集ページへ移動
			MoveToThePage(m_Data.CoordListChoiceForm);
		}

		/// <summary>
		/// 再ロード
		/// </summary>
		private void ReLoad()
		{
			m_Data.CoordListChoiceForm.TypeMode = CoordListChoiceForm.Type.Edit;

			// データをクリア
			m_Data.CoordListChoiceForm.ListCoord.Clear();

			// 記録DBからデータを取得
			List<BaseStakeoutInfo> stkCrdList = new List<BaseStakeoutInfo>();
			// The list is filled from the DB through the ref argument rather than from
			// StakeoutInfoList. Points removed by this page's filters therefore still appear on
			// the edit page.
			m_Data.ReadFromDB(ref stkCrdList);

			// 座標リストにセット
			foreach (BaseStakeoutInfo info in stkCrdList)
			{
				m_Data.CoordListChoiceForm.ListCoord.Add(info.StakeoutCoordinate);
			}
		}

		/// <summary>
		/// 基準点観測モジュールクリック
		/// </summary>
		/// <param name="sender">oブジェクト</param>
		/// <param name="e">イベントデータ</param>
		private void Event_ButtonStationSetup_Click(object sender, EventArgs e)
		{
			try
			{
				// 座標データが観測済みかチェック
				if (StakeoutTools.CheckExitStakeoutFinished(m_Data.StakeoutInfoList))
				{
					// When any point is already staked out, the user must confirm; choosing No
					// leaves the station unchanged.
					if (DialogResult.No == MesBox.Show(Properties.Resources.MsgConfirmBack,
						MessageBoxIcon.Question))
					{
						return;
					}
				}

				// モジュール呼出し
				if (m_Data.StationSetupModule())
				{
					// The list is rebuilt only when the module reports success, since filtering
					// and near-point sorting depend on the station.
					UpdateVirtualList();
				}
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		/// メニュー項目 「設定」クリック
		/// </summary>
		/// <param name="sender">oブジェクト</param>
		/// <param name="e">イベントデータ</param>
		private void Event_MenuItemSetting_Click(object sender, EventArgs e)
		{
			try
			{
				// Shown modally and disposed on leaving the using block.
				using (StakeoutSettingForm form = new StakeoutSettingForm(false))
				{
					form.ShowDialog();
				}
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		/// 表示ソートページの描画イベント
		/// </summary>
		/// <param name="item"></param>
		/// <param name="index"></param>
		private void Event_VirtualListView_DrawListViewItem(ListViewItem item, int index)
		{
			// Called by the virtual list for each visible row. An index outside the list leaves
			// the item as the control supplied it.
			try
			{
				// リストに乗ったインデックスの情報を取得
				BaseStakeoutInfo info = GetBaseStakeoutInfo(index);
				if (info != null)
				{
					SurveyCoordinate crd = info.StakeoutCoordinate;

					// 座標情報の更新
					int imgIndex = GetImageIndex(info);
					item.ImageIndex = imgIndex;
					// Sub-item positions follow the column order added in InitListView.
					item.SubItems[0].Text = crd.PointName;
					item.SubItems[1].Text = AppResources.ToString(AppResources.GetCoordinateFirst(crd));
					item.SubItems[2].Text = AppResources.ToString(AppResources.GetCoordinateSecond(crd));
					item.SubItems[3].Text = AppResources.ToString(AppResources.GetCoordinateThird(crd));
				}
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		/// 指定された座標リストの情報を返す
		/// </summary>
		/// <param name="index">リスト番号</param>
		/// <returns>座標リストの情報</returns>
		private BaseStakeoutInfo GetBaseStakeoutInfo(int index)
		{
			if (0 <= index && index < m_Data.StakeoutInfoList.Count)
			{
				return m_Data.StakeoutInfoList[index];
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// リストビューに表示するアイコンのタイプを取得
		/// </summary>
		/// <param name="info">座標の情報</param>
		/// <returns>アイコンのインデックス</returns>
		private int GetImageIndex(BaseStakeoutInfo info)
		{
			// 観測済みの場合
			if (info.Record)
			{
				// Record is tested first, so a recorded entry shows image 2 whether or not its
				// stakeout has finished. An unfinished entry shows 1, and any other entry shows 0.
				return 2;
			}
			// 未測定の場合
			else if (!info.IsStakeoutFinished())
			{
				return 1;
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// 座標リスト選択変更
		/// </summary>
		/// <param name="sender">oブジェクト</param>
		/// <param name="e">イベントデータ</param>
		private void Event_VirtualListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Uses the control's live viewport, not the stored one, so a jump only happens when
			// the point lies outside what is on screen now.
			try
			{
				// 選択されたリストのインデックスを取得
				int selectedIndex = virtualListView.GetSelectedIndex();

				// Mapタブ上での選択変更
				SelectMapData(selectedIndex, roadCadControl.GetCurrentViewport());
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		/// 地図上で選択されたリストを行う
		/// </summary>
		/// <param name="index">選択されたリストのインデックス</param>
		private void SelectMapData(int index, Coordinate[] viewPort)
		{
			// インデックスの範囲チェック
			if (0 <= index && index < m_Data.StakeoutInfoList.Count)
			{
				// 選択されたインデックスから座標データを取得
				BaseStakeoutInfo info = m_Data.StakeoutInfoList[index];
				// The selection icon moves even when no scroll follows.
				SurveyCoordinate crd = info.StakeoutCoordinate;

				// 選択されたアイコンを描画
				SelectIcon_Draw(crd);

				// ビューポートが有効かどうか
				// ビューポート外かどうか
				if (!(m_Data.IsViewPortUseful(viewPort) &&
					  (viewPort[0].N <= crd.Coordinate.N && crd.Coordinate.N < viewPort[1].N) &&
					  (viewPort[0].E <= crd.Coordinate.E && crd.Coordinate.E < viewPort[1].E)))
				{
					// ビューポートから距離を取得
					Distance dN, dE;
					// The box is treated as half-open, from viewPort[0] inclusive to viewPort[1]
					// exclusive. When the point falls outside it, the box is moved to centre on
					// the point and keeps its size. Example: viewport N 0–100, E 0–60 with point N
					// 150, E 30 gives dN 100 and dE 60, so the new box is N 100–200, E 0–60.
					dN = System.Math.Abs((double)(viewPort[1].N - viewPort[0].N));
					dE = System.Math.Abs((double)(viewPort[1].E - viewPort[0].E));

					// 地図を1点の座標を真ん中に移動
					viewPort[0].N = crd.Coordinate.N - dN / 2;
					viewPort[0].E = crd.Coordinate.E - dE / 2;
					viewPort[1].N = crd.Coordinate.N + dN / 2;
					viewPort[1].E = crd.Coordinate.E + dE / 2;
					// The array passed in is changed in place and then stored as m_Data.ViewPort,
					// so later calls start from the moved box.
					roadCadControl.ZoomWindow(viewPort);
					m_Data.ViewPort = viewPort;
				}
			}
		}

		/// <summary>
		/// CADの図で選択されたとき
		/// </summary>
		private void Event_CadControl_SelectEntity(object sender, CadControl.SelectEntityEventArgs e)
		{
			try
			{
				// targetPt and owari stay unset when no picked entity matches a list entry. In
				// that case there is no scroll and no sound.
				CadPointEntity targetPt = null;
				bool owari = false;

				foreach (CadEntity entity in e.EntityList)
				{
					CadPointEntity pt;

					// Null entries and entities other than points are ignored.
					if (entity == null || entity.Type != CadEntity.EntityType.CadPointEntity)
						continue;
					// 画面上で選択された図に該当する座標リストのデータを取得
					pt = (CadPointEntity)entity;
					SurveyCoordinate crd = FindSureyCoordinate(pt);

					// 座標データが下に乗っているかチェック
					if (crd != null)
					{
						// When several picked points match, each one moves the icon in turn, so
						// the last match decides both the icon position and the row scrolled to.
						SelectIcon_Draw(crd);
						targetPt = pt;
						owari = true;
					}
				}

				// スクロールさせる
				if (targetPt != null)
				{
					ScrollToSelectedItems(targetPt);
				}

				if (owari)
				{
					// The sound plays once per selection event, however many points matched.
					Sound_Pic();
				}
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		/// 座標ポイントデータの取得
		/// </summary>
		/// <param name="pt">選択した座標ポイント</param>
		/// <returns>座標ポイントデータ</returns>
		private SurveyCoordinate FindSureyCoordinate(CadPointEntity pt)
		{
			// Only points on this page's layer count, so points drawn by DrawCenterLine on other
			// layers never select a row. A match is found by comparing the entity's DataHandle
			// with each CoordID.
			if (pt.Layer == Const_LayerName)
			{
				foreach (BaseStakeoutInfo info in m_Data.StakeoutInfoList)
				{
					if (info.StakeoutCoordinate.CoordID == pt.DataHandle)
					{
						return info.StakeoutCoordinate;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// 座標IDからインデックスを特定
		/// </summary>
		/// <param name="pt">選択した座標ポイント</param>
		/// <returns>リストビューのインデックス</returns>
		private int GetSelectedIndex(CadPointEntity pt)
		{
			// Unlike FindSureyCoordinate, there is no layer check; the first entry with a matching
			// CoordID wins, and -1 is returned when none matches.
			for (int i = 0; i < m_Data.StakeoutInfoList.Count; i++)
			{
				BaseStakeoutInfo info = m_Data.StakeoutInfoList[i];
				if (info.StakeoutCoordinate.CoordID == pt.DataHandle)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// 選択アイコン描画
		/// </summary>
		/// <param name="coord">座標データ</param>
		private void SelectIcon_Draw(SurveyCoordinate coord)
		{
			// A single selection icon is reused. It is drawn on first use and moved on later
			// calls. UpdateDrawAll sets it back to null after clearing the drawing.
			if (m_SelectIcon == null)
			{
				m_SelectIcon = m_CadDraw.DrawIcon(IconType.Select, coord.Coordinate);
			}
			else
			{
				m_SelectIcon.Location = coord.Coordinate;
				m_CadDraw.EditEntity(m_SelectIcon);
			}
		}

		/// <summary>
		/// スクロール
		/// </summary>
		/// <param name="pt">座標ポイント</param>
		private void ScrollToSelectedItems(CadPointEntity pt)
		{
			int index = GetSelectedIndex(pt);
			virtualListView.ScrollToSelectedItems(index);
		}

		/// <summary>
		/// 音声再生
		/// </summary>
		private void Sound_Pic()
		{
			Sound sound = new Sound(Sound.CommonSound.Target);
			sound.Play();
		}

		/// <summary>
		/// CADControlのPaintイベント時
		/// </summary>
		private void Event_CadControl_Paint(object sender, PaintEventArgs e)
		{
			// m_CadPaintFlag becomes true the first time a paint finds the filter circle drawable.
			// After that the paint handler does nothing more, and UpdateDrawAll draws the circle
			// instead.
			try
			{
				// CAD描画クラスが作成されているときのみ実行
				if (m_CadDraw == null)
				{
					return;
				}

				// CADが表示されたら通す
				if (!m_CadPaintFlag)
				{
					if (DrawTSCircle(m_CadDraw))
					{
						m_CadPaintFlag = true;
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		#endregion

		#region override method

		/// <summary>
		/// ページロード
		/// </summary>
		protected override void OnPageLoad()
		{
			try
			{
				// The base load runs first; UpdateVirtualList then filters and sorts the shared
				// list and resets the row count.
				base.OnPageLoad();

				UpdateVirtualList();
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		/// 実写データ表示
		/// </summary>
		private void UpdateVirtualList()
		{
			// ソート順の定義ファイル
			CoordListSortPrmIO prm = new CoordListSortPrmIO();
			// Sort and filter settings are read from their file on every call, so changes made on
			// the sort page take effect on the next load.
			prm.Read();

			// 基準点観測ありの設定で、返ってきた場合
			if ((prm.SortType == CoordListSortPrmIO.Sort_Type.NearPoint)
				&& !m_Data.DataCenter.CurrentStation.SetupDone)
			{
				// The near-point sort needs the instrument coordinate. Without station setup it
				// falls back to CoordID order, though the stored setting is not rewritten here.
				prm.SortType = CoordListSortPrmIO.Sort_Type.CoordID;
			}

			// 基準点観測から、離れたポイントを除くフィルター
			FilterStation(prm);

			// 測定済みのポイントを除くフィルター
			FilterUnMeasured(prm);

			// 順番の設定でソート
			switch (prm.SortType)
			{
				// Filters run before sorting, so only the entries that remain are ordered. A sort
				// type not listed leaves the filtered order as it is.
				case CoordListSortPrmIO.Sort_Type.CoordID:
					SortCoordID(prm);
					break;
				case CoordListSortPrmIO.Sort_Type.PointName:
					SortPointName(prm);
					break;
				case CoordListSortPrmIO.Sort_Type.NearPoint:
					SortNearPoint(prm);
					break;
			}
			// Runs after every sort so the positions in CoordSOInfoList match the rows in
			// StakeoutInfoList.
			SortCoordSOInfoList();

			// リストビュー数字設定
			virtualListView.ItemsCount = m_Data.StakeoutInfoList.Count;

			// リストビューのスクロールバーを一番上に持っていく
			if (m_Data.StakeoutInfoList.Count > 0)
			{
				// Scrolling to row 0 is skipped on an empty list.
				virtualListView.ScrollToSelectedItems(0);
			}
		}

		/// <summary>
		/// 観測データ観測点からはなれた座標非表示のフィルターを行う
		/// </summary>
		/// <param name="prm">ソート順の定義ファイル</param>
		private void FilterStation(CoordListSortPrmIO prm)
		{
			// 観測データ観測点からはなれた座標非表示のフィルター
			if (prm.FilterStation)
			{
				// 設定の取得
				Station st = m_Data.DataCenter.CurrentStation;
				// The distance filter only applies after station setup, since it measures from
				// InstrumentCoordinate.
				if (st.SetupDone)
				{
					//  離れた距離がList点の点数文だけ計算
					int count = m_Data.StakeoutInfoList.Count;
					for (int i = 0; i < count; i++)
					{
						// Walking from the last index down keeps RemoveAt from shifting entries
						// not yet checked. Example: count 3 visits indexes 2, 1, 0.
						int index = count - i - 1;
						if (0 <= index && index < m_Data.StakeoutInfoList.Count)
						{
							Coordinate result = st.InstrumentCoordinate;									// 観測点から取得
							Coordinate listPoint = m_Data.StakeoutInfoList[index].StakeoutCoordinate.Coordinate;	// List点
							Distance distance = result.CalcHorizontalDistance(listPoint);					// 距離計算
							// A distance exactly equal to the limit is kept. With a limit of 50, a
							// point at 50.0 stays and one at 50.1 is removed from the shared list.
							if (distance > prm.DistanceFromStation)
							{
								m_Data.StakeoutInfoList.RemoveAt(index);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// 測定済みの座標を非表示にする
		/// </summary>
		/// <param name="prm">ソート順の定義ファイル</param>
		private void FilterUnMeasured(CoordListSortPrmIO prm)
		{
			// 測定済み座標のフィルター
			if (prm.FilterUnMeasured)
			{
				//  測定座標があるものを判断
				int count = m_Data.StakeoutInfoList.Count;
				for (int i = 0; i < count; i++)
				{
					// Same backward walk as FilterStation, so removals do not skip entries.
					int index = count - i - 1;
					if (0 <= index && index < m_Data.StakeoutInfoList.Count)
					{
						BaseStakeoutInfo info = m_Data.StakeoutInfoList[index];
						if (info.IsStakeoutFinished())
						{
							// Finished entries are removed from the shared list itself, not just
							// hidden, until the list is next loaded.
							m_Data.StakeoutInfoList.RemoveAt(index);
						}
					}
				}
			}
		}

		/// <summary>
		/// Ptid順にソート
		/// </summary>
		/// <param name="prm">ソート順の定義ファイル</param>
		private void SortCoordID(CoordListSortPrmIO prm)
		{
			m_Data.StakeoutInfoList.Sort(delegate(BaseStakeoutInfo aa, BaseStakeoutInfo bb)
			{
				// bb minus aa sorts by descending CoordID: aa 1 and bb 5 give 4, which puts aa
				// after bb. Setting SortOrder flips this to ascending.
				int result = bb.StakeoutCoordinate.CoordID - aa.StakeoutCoordinate.CoordID;
				if (prm.SortOrder) return result * -1;
				return result;
			});
		}

		/// <summary>
		/// 点名順にソート
		/// </summary>
		/// <param name="prm">ソート順の定義ファイル</param>
		private void SortPointName(CoordListSortPrmIO prm)
		{
			m_Data.StakeoutInfoList.Sort(delegate(BaseStakeoutInfo aa, BaseStakeoutInfo bb)
			{
				// String.Compare orders names ascending under the current culture; SortOrder
				// reverses it to descending.
				int result = String.Compare(aa.StakeoutCoordinate.PointName, bb.StakeoutCoordinate.PointName);
				if (prm.SortOrder) return result * -1;
				return result;
			});
		}

		/// <summary>
		/// 近い順にソート
		/// </summary>
		/// <param name="prm">ソート順の定義ファイル</param>
		private void SortNearPoint(CoordListSortPrmIO prm)
		{
			// 観測点取得
			Coordinate stationCrd = m_Data.DataCenter.CurrentStation.InstrumentCoordinate;

			// 座標リストをコピー
			List<SurveyCoordinate> location = new List<SurveyCoordinate>();
			foreach (BaseStakeoutInfo info in m_Data.StakeoutInfoList)
			{
				// Copies are sorted so the helper gets plain coordinates while the entries
				// themselves are left untouched. Results are mapped back by CoordID.
				SurveyCoordinate coord = new SurveyCoordinate(info.StakeoutCoordinate);
				location.Add(coord);
			}

			// 近い順
			List<SurveyCoordinate> lsTargetSrtd;
			// For this sort, SortOrder false means nearest first and true means farthest first.
			if (!prm.SortOrder)
			{
				lsTargetSrtd = CalcCoordStkOrder.SortFromNearstTs(stationCrd, location);
			}
			else
			{
				// 遠い順
				lsTargetSrtd = CalcCoordStkOrder.SortFromFarestTs(stationCrd, location);
			}
			// 保持し直している
			List<BaseStakeoutInfo> seqCrdSrtd = new List<BaseStakeoutInfo>();
			for (int j = 0; j < lsTargetSrtd.Count; j++)
			{
				SurveyCoordinate coord = lsTargetSrtd[j];
				// Find returns the first entry with the matching CoordID, so entries sharing an ID
				// would all map to that one entry.
				BaseStakeoutInfo info = m_Data.StakeoutInfoList.Find(delegate(BaseStakeoutInfo aa)
				{
					return aa.StakeoutCoordinate.CoordID == coord.CoordID;
				});
				seqCrdSrtd.Add(info);
			}
			// The list is refilled in place so that other holders of m_Data see the new order.
			m_Data.StakeoutInfoList.Clear();
			m_Data.StakeoutInfoList.AddRange(seqCrdSrtd);
		}

		/// <summary>
		/// CoordSOInfoListをコピーし直してSoftする関数
		/// </summary>
		private void SortCoordSOInfoList()
		{
			List<CoordSOInfo> sortCoordSOInfoList = new List<CoordSOInfo>();
			foreach (BaseStakeoutInfo info in m_Data.StakeoutInfoList)
			{
				// Entries are matched by CoordID and copied. StakeoutInfo entries with no matching
				// CoordSOInfo get no slot here.
				int coordID = info.StakeoutCoordinate.CoordID;
				CoordSOInfo orgInfo = m_Data.CoordSOInfoList.Find(delegate(CoordSOInfo aa)
				{
					return aa.CoordID == coordID;
				});
				if (orgInfo != null)
				{
					CoordSOInfo newInfo = new CoordSOInfo(orgInfo);
					sortCoordSOInfoList.Add(newInfo);
				}
			}
			m_Data.CoordSOInfoList.Clear();
			m_Data.CoordSOInfoList.AddRange(sortCoordSOInfoList);
		}

		/// <summary>
		/// ページをアクティブに
		/// </summary>
		protected override void OnActivated()
		{
			try
			{
				base.OnActivated();

				// The order matters. The drawing is rebuilt and the selection icon reset first.
				// SelectCurrentID then places the icon on the new drawing, and finally the stored
				// viewport is reapplied.
				UpdateDrawAll();
				SelectCurrentID();
				m_CadDraw.VisibleLayer(Const_LayerName, true);
				// ZoomWindowをDefault以外に変更したとき対応
				m_Data.ZoomWindowByViewPort(roadCadControl);
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		/// 選択中の座標IDを保持
		/// </summary>
		private void SetCurrentID()
		{
			// With no valid selection the saved ID is 0. SelectCurrentID then falls back to the
			// first row unless some entry has CoordID 0.
			int index = virtualListView.GetSelectedIndex();
			if (0 <= index && index < m_Data.StakeoutInfoList.Count)
			{
				BaseStakeoutInfo info = m_Data.StakeoutInfoList[index];
				m_CoordID = info.StakeoutCoordinate.CoordID;
			}
			else
			{
				m_CoordID = 0;
			}
		}

		/// <summary>
		/// 保持している座標IDを選択
		/// </summary>
		private void SelectCurrentID()
		{
			bool found = false;
			// Restores the selection by CoordID rather than by index, because filtering and
			// sorting on reload can change positions.
			for (int i = 0; i < m_Data.StakeoutInfoList.Count; i++)
			{
				BaseStakeoutInfo info = m_Data.StakeoutInfoList[i];
				if (info.StakeoutCoordinate.CoordID == m_CoordID)
				{
					ScrollAndSelectMap(i);
					found = true;
					break;
				}
			}

			// 見つからない場合は先頭を選択
			if (!found)
			{
				ScrollAndSelectMap(0);
			}
		}

		/// <summary>
		/// 全体の再描画
		/// </summary>
		private void UpdateDrawAll()
		{
			// The old icon entity goes away when the layer is cleared, so the reference is dropped
			// and the next SelectIcon_Draw draws a new icon.
			m_SelectIcon = null;
			DrawCenterLine();
			DrawCadDataMain(m_CadDraw);
			// Before the first successful paint the flag is false, and the circle is drawn by the
			// paint handler instead.
			DrawTSCircle(m_CadDraw, m_CadPaintFlag);
		}

		/// <summary>
		/// 中心線の描画
		/// </summary>
		private void DrawCenterLine()
		{
			// Draws the road data held in DataCenter and then calls UnDrawStation on the control,
			// before DrawCadDataMain draws this page's own points.
			roadCadControl.DrawCoordinate(m_Data.DataCenter);
			roadCadControl.DrawXSectionAll(m_Data.DataCenter);
			roadCadControl.UnDrawStation();
		}

		/// <summary>
		/// 座標リストの順に点を青線で結ぶ
		/// </summary>
		private void DrawPointBlueLine()
		{
			if (m_Data.DataCenter.CurrentStation.SetupDone)
			{
				for (int i = 0; i < m_Data.StakeoutInfoList.Count - 1; i++)
				{
					BaseStakeoutInfo info = m_Data.StakeoutInfoList[i];
					BaseStakeoutInfo nextInfo = m_Data.StakeoutInfoList[i + 1];
					m_CadDraw.DrawLine(info.StakeoutCoordinate, nextInfo.StakeoutCoordinate, CadDraw.CadDrawColor.Blue);
				}
			}
		}

		/// <summary>
		/// 観測点からのフィルター範囲の円を描画
		/// </summary>
		/// <param name="cadDraw">作図管理クラス</param>
		/// <returns>true:描画した / false:描画しない</returns>
		private bool DrawTSCircle(CadDraw cadDraw)
		{
			// Returns true only when the station filter is on and the station is set up. The
			// circle's radius is the filter distance, so it marks which points FilterStation
			// keeps.
			CoordListSortPrmIO prm = new CoordListSortPrmIO();
			prm.Read();
			Station st = m_Data.DataCenter.CurrentStation;
			if (prm.FilterStation && st.SetupDone)
			{
				Coordinate center = st.InstrumentCoordinate;
				cadDraw.DrawCircle(center, prm.DistanceFromStation, CadDraw.CadDrawColor.Blue, CadEntity.LineStyle.DashDot);
				return true;
			}
			return false;
		}

		/// <summary>
		/// ビューポートを保持して円を描画
		/// </summary>
		/// <param name="cadDraw">作図管理クラス</param>
		/// <param name="cadPaintFlag">CADが表示済みかどうか</param>
		private void DrawTSCircle(CadDraw cadDraw, bool cadPaintFlag)
		{
			if (cadPaintFlag)
			{
				// The viewport is taken before the circle is drawn and reapplied afterwards
				// through m_Data.ZoomWindowByViewPort, so the map keeps its current view.
				Coordinate[] viewPort = cadDraw.CadControl.GetCurrentViewport();
				DrawTSCircle(cadDraw);
				m_Data.ZoomWindowByViewPort(cadDraw.CadControl, viewPort);
			}
		}

		/// <summary>
		/// ページ非アクティブに
		/// </summary>
		protected override void OnDeactivate()
		{
			try
			{
				base.OnDeactivate();
				// Order: the viewport and selected ID are saved before the layer is hidden, so
				// OnActivated can restore both.
				SetViewPortFromZoomWindow();
				SetCurrentID();
				m_CadDraw.VisibleLayer(Const_LayerName, false);
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		// CADの基準点観測ボタンクリック
		protected override void OnButtonTSClicked()
		{
			try
			{
				// Station setup only continues when a job is selected; the list is rebuilt only
				// when the setup check returns true.
				JobManagerTool jobMngTool = new JobManagerTool(m_Data.DataCenter);
				if (!jobMngTool.CheckSelected_JobInfo())
				{
					return;
				}
				if (m_Data.StationSetup.CheckStationSetupModule())
				{
					UpdateVirtualList();
				}
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		/// 終了ボタンが選択された時の処理です
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected override void OnMenuItemEndClick(object sender, EventArgs e)
		{
			try
			{
				// 観測終了ページへ移動
				DialogResult result = MesBox.Show(Properties.Resources.QueMes_EndStakeout, MessageBoxIcon.Question);
				// Only Yes ends; any other answer keeps the page open.
				if (DialogResult.Yes == result)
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
		/// 終了時処理
		/// </summary>
		/// <param name="mode">TS切断フラグ</param>
		public new void CloseAll(bool mode)
		{
			// FlagInit clears the shared list and deletes this page's layer before the base close.
			// CloseAll hides the base method rather than overriding it, so FlagInit runs only when
			// it is called through a CoordListSelectForm reference, as OnMenuItemEndClick does.
			FlagInit();
			base.CloseAll(mode);
		}

		/// <summary>
		/// フラグの初期化
		/// </summary>
		private void FlagInit()
		{
			// フラグ初期化
			m_Data.StakeoutInfoList.Clear();
			m_Data.StakeoutInfoList.Clear();
			m_CadDraw.DeleteLayer(Const_LayerName);
		}

		/// <summary>
		/// ビューポートをアスペクト比を考慮したものに差し替える。
		/// </summary>
		private void SetViewPortFromZoomWindow()
		{
			// MAPタブのとき
			if (tabControl.SelectedIndex == 1)
			{
				// The viewport is stored only while the map tab is showing; on the list tab the
				// stored viewport is kept.
				m_Data.SetViewPortFromZoomWindow(roadCadControl);
			}
		}

		/// <summary>
		/// タブコントロールのインデックスが変化した時
		/// </summary>
		/// <param name="sender">oブジェクト</param>
		/// <param name="e">イベントデータ</param>
		private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			// When switching to the map tab, the stored viewport is reapplied so the map shows the
			// area last used.
			try
			{
				// MAPタブのとき
				if (tabControl.SelectedIndex == 1)
				{
					// ZoomWindowをDefault以外に変更したとき対応
					m_Data.ZoomWindowByViewPort(roadCadControl);
				}
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		/// OKボタン選択
		/// </summary>
		private void form_ButtonOK_Click(object sender, EventArgs e)
		{
			// Designer-bound handlers like this one just pass through to the Event_ methods, which
			// hold the try/catch.
			Event_ButtonOK_Click(sender, e);
		}

		/// <summary>
		/// ボタンキャンセルタイプ
		/// </summary>
		private void form_ButtonCancel_Click(object sender, EventArgs e)
		{
			Event_ButtonCancel_Click(sender, e);
		}

		/// <summary>
		/// ボタンTS選択
		/// </summary>
		private void button_StationSetup_Click(object sender, EventArgs e)
		{
			Event_ButtonStationSetup_Click(sender, e);
		}

		/// <summary>
		/// ボタンソート選択
		/// </summary>
		private void button_Sort_Click(object sender, EventArgs e)
		{
			Event_ButtonSort_Click(sender, e);
		}

		/// <summary>
		/// ボタン編集選択
		/// </summary>
		private void button_Edit_Click(object sender, EventArgs e)
		{
			Event_ButtonEdit_Click(sender, e);
		}

		/// <summary>
		/// Menu Settingクリック
		/// </summary>
		/// <param name="sender">oブジェクト</param>
		/// <param name="e">イベントデータ</param>
		private void menuItem_Setting_Click(object sender, EventArgs e)
		{
			Event_MenuItemSetting_Click(sender, e);
		}

		/// <summary>
		/// 表示順ソートページ  リスト描画
		/// </summary>
		/// <param name="Item">アイテム</param>
		/// <param name="Index">Index</param>
		private void virtualListView_DrawListViewItem(ListViewItem Item, int Index)
		{
			Event_VirtualListView_DrawListViewItem(Item, Index);
		}

		/// <summary>
		/// インデックスが変わった時
		/// </summary>
		private void virtualListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			Event_VirtualListView_SelectedIndexChanged(sender, e);
		}

		/// <summary>
		/// CADコントロール選択エンキティチェンジ
		/// </summary>
		private void cadControl_SelectEntity(object sender, CadControl.SelectEntityEventArgs e)
		{
			Event_CadControl_SelectEntity(sender, e);
		}

		/// <summary>
		/// ペイント
		/// </summary>
		private void cadControl_Paint(object sender, PaintEventArgs e)
		{
			Event_CadControl_Paint(sender, e);
		}
		#endregion

		#region デザイナ

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true</param>
		protected override void Dispose(bool disposing)
		{
			// components is the designer container; base.Dispose always runs, whether or not it
			// exists.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// デザイナ サポートに必要なメソッド
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(CoordListSelectForm));
			this.roadCadControl = new RoadCadControl();
			this.cadButtonControl = new CadButtonControl();
			this.virtualListView = new BaseVirtualListView();
			this.tabControl = new TabControl();
			this.tabPage_List = new TabPage();
			this.tabPage_Map = new TabPage();
			this.menuItem_Setting = new MenuItem();
			this.panel_Top.SuspendLayout();
			this.panel_Button.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.tabPage_List.SuspendLayout();
			this.tabPage_Map.SuspendLayout();
			this.SuspendLayout();
			// 
			// button_First
			// 
			resources.ApplyResources(this.button_First, "button_First");
			this.button_First.Click += new EventHandler(this.button_StationSetup_Click);
			// 
			// button_Second
			// 
			resources.ApplyResources(this.button_Second, "button_Second");
			this.button_Second.Click += new EventHandler(this.button_Edit_Click);
			// 
			// button_Third
			// 
			resources.ApplyResources(this.button_Third, "button_Third");
			this.button_Third.Click += new EventHandler(this.button_Sort_Click);
			// 
			// button_Fourth
			// 
			resources.ApplyResources(this.button_Fourth, "button_Fourth");
			// 
			// panel_Top
			// 
			this.panel_Top.Controls.Add(this.tabControl);
			resources.ApplyResources(this.panel_Top, "panel_Top");
			// 
			// BaseFormMenu
			// 
			this.BaseFormMenu.MenuItems.Add(this.menuItem_Setting);
			// 
			// roadCadControl
			// 
			this.roadCadControl.BorderStyle = BorderStyle.Fixed3D;
			this.roadCadControl.DataCenter = null;
			this.roadCadControl.DistanceUnit = DistanceUnit.Meter;
			resources.ApplyResources(this.roadCadControl, "roadCadControl");
			this.roadCadControl.Name = "roadCadControl";
			this.roadCadControl.OperationMode = CadControl.OpeMode.Select;
			this.roadCadControl.ShowAzimuth = true;
			this.roadCadControl.Paint += new PaintEventHandler(this.cadControl_Paint);
			this.roadCadControl.SelectEntity += new CadControl.SelectEntityHandler(this.cadControl_SelectEntity);
			// 
			// cadButtonControl
			// 
			this.cadButtonControl.ButtonType = CadButtonControl.CadButtonType.All;
			this.cadButtonControl.CadControl = this.roadCadControl;
			resources.ApplyResources(this.cadButtonControl, "cadButtonControl");
			this.cadButtonControl.Name = "cadButtonControl";
			this.cadButtonControl.OperationMode = CadControl.OpeMode.Select;
			// 
			// virtualListView
			// 
			this.virtualListView.AdjustmentCE = 0;
			this.virtualListView.AdjustmentCE_TSC2 = 0;
			this.virtualListView.AdjustmentCE_TSC3 = 1;
			this.virtualListView.AdjustmentPC = 1;
			this.virtualListView.AdjustmentCE_QGA = -1;
			this.virtualListView.AdjustmentVScrollOffset = 5;
			this.virtualListView.FullRowSelect = true;
			resources.ApplyResources(this.virtualListView, "virtualListView");
			this.virtualListView.Name = "virtualListView";
			this.virtualListView.View = View.Details;
			this.virtualListView.SelectedIndexChanged += new EventHandler(this.virtualListView_SelectedIndexChanged);
			this.virtualListView.DrawListViewItem += new BaseVirtualListView.DrawListViewItemEventHandler(this.virtualListView_DrawListViewItem);
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tabPage_List);
			this.tabControl.Controls.Add(this.tabPage_Map);
			resources.ApplyResources(this.tabControl, "tabControl");
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.SelectedIndexChanged += new EventHandler(this.tabControl_SelectedIndexChanged);
			// 
			// tabPage_List
			// 
			this.tabPage_List.Controls.Add(this.virtualListView);
			resources.ApplyResources(this.tabPage_List, "tabPage_List");
			this.tabPage_List.Name = "tabPage_List";
			// 
			// tabPage_Map
			// 
			this.tabPage_Map.Controls.Add(this.roadCadControl);
			this.tabPage_Map.Controls.Add(this.cadButtonControl);
			resources.ApplyResources(this.tabPage_Map, "tabPage_Map");
			this.tabPage_Map.Name = "tabPage_Map";
			// 
			// menuItem_Setting
			// 
			resources.ApplyResources(this.menuItem_Setting, "menuItem_Setting");
			this.menuItem_Setting.Click += new EventHandler(this.menuItem_Setting_Click);
			// 
			// CoordListSelectForm
			// 
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.ButtonCancelType = ButtonCancelType.Back;
			this.ButtonOKType = ButtonOKType.Stakeout;
			resources.ApplyResources(this, "$this");
			this.HelpContents = "so_coord_list_select";
			this.MenuItemEndVisible = true;
			this.Name = "CoordListSelectForm";
			this.PanelBottom = false;
			this.ButtonCancelClick += new EventHandler(this.form_ButtonCancel_Click);
			this.ButtonOKClick += new EventHandler(this.form_ButtonOK_Click);
			this.panel_Top.ResumeLayout(false);
			this.panel_Button.ResumeLayout(false);
			this.tabControl.ResumeLayout(false);
			this.tabPage_List.ResumeLayout(false);
			this.tabPage_Map.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
