/*
 * Lets the user choose which survey coordinates belong to a stakeout, using a checkbox list on one
 * tab and a CAD map on the other, and saves the choice as CoordStakeout records and into
 * StakeoutCoordData. ListAll, owned by the base list form, is the shared state: the list
 * checkboxes, the map icons (linked through DataHandle = CoordID) and the database steps all read
 * or flip its Checked flags. TypeMode decides how the overrides build and check ListAll. New and
 * Change defer to the base, Edit marks the rows already in ListCoord, and Add appends manually
 * added points while restoring a checked-state snapshot taken by GetChecked. On OK, New deletes
 * and rewrites every stakeout record, while Edit asks first and then adds and deletes only the
 * differences; both then move to m_Data.CoordListSelectForm. ListViewItemCheck_Block stays true
 * until page load or activation, so checkbox events raised while the list is rebuilt do not touch
 * the map.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ObveDex.Mobile.App.Properties;
using ObveDex.Mobile.Cad;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.DBManager;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
	internal sealed partial class CoordListChoiceForm : BaseListForm
	{
		/// <summary>
		/// How the list-building overrides treat ListAll. New and Change leave it to the base, Edit
		/// adds ListCoord points and checks only those, and Add appends m_ListAdd and restores the
		/// saved check states.
		/// </summary>
		public enum Type
		{
			New,
			Edit,
			Add,
			Change,
		}

		/// <summary>
		/// Used both as the form's Name and as the CAD layer that holds this form's icons;
		/// FindSureyCoordinate ignores icons on any other layer.
		/// </summary>
		private const string Const_LayerName = "CoordListChoiceForm";

		#region フィールド

		/// <summary>
		/// Alias for button_Second, whose caption alternates between select-all and unselect.
		/// </summary>
		private BaseButton button_AllChange;

		/// <summary>
		/// Source of the DataCenter, the saved map viewport, and the destination for the chosen
		/// stakeout points.
		/// </summary>
		private StakeoutCoordData m_Data;
		/// <summary>
		/// Draws into roadCadControl; icons it creates are tracked in m_ListCadIconEntity so they
		/// can be recoloured or deleted later.
		/// </summary>
		private CadDraw m_CadDraw;

		/// <summary>カードアイコンのリスト</summary>
		private List<CadIconEntity> m_ListCadIconEntity = new List<CadIconEntity>();

		/// <summary>
		/// Created on first use and then reused, so its OK handler is attached only once.
		/// </summary>
		private InputManualCoordinateForm m_InputCoord;
		private CoordListSearchForm m_SearchForm;

		/// <summary>
		/// Value passed to the next select-all/unselect press; it is flipped after each press and
		/// reset to false after a search.
		/// </summary>
		private bool m_CheckedFlag;

		/// <summary>選択されたアイコン</summary>
		private CadIconEntity m_SelectIcon;

		/// <summary> 手入力点の一時保存先 </summary>
		private List<CoordinateAllList> m_ListAdd = new List<CoordinateAllList>();

		/// <summary> 座標一覧 </summary>
		private List<SurveyCoordinate> m_ListCoord = new List<SurveyCoordinate>();

		/// <summary> チェックボックス一覧 </summary>
		private List<ListCheckData> m_ListChecked = new List<ListCheckData>();

		/// <summary>Cadを一度げペイントしたかどうか</summary>
		private bool m_CadPaintFlag;

		#endregion

		/// <summary>
		/// Only builds the controls; m_Data and m_CadDraw stay null, so the handlers below need the
		/// other constructor.
		/// </summary>
		public CoordListChoiceForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// InitializeComponent must run first because SetButtonInstance and InitListView use the
		/// designer-created controls, and CadDraw needs roadCadControl to exist.
		/// </summary>
		public CoordListChoiceForm(StakeoutCoordData data)
			: base(data.DataCenter)
		{
			InitializeComponent();
			SetButtonInstance();
			InitListView();
			m_Data = data;
			m_CadDraw = new CadDraw(roadCadControl);
			roadCadControl.AddUserMenuItems_XSection(false);
			roadCadControl.AddUserMenuItems_Coordinate(true);

			// Check events are ignored from here until OnPageLoad or OnActivated clears the flag,
			// because the list is filled later.
			ListViewItemCheck_Block = true;
			virtualListView.CheckBoxes = true;

			// Default mode; callers may set TypeMode to Edit before the page loads so that
			// ListCoord points start out checked.
			TypeMode = Type.New;
			SearchPointType = CoordSelectModule.Type.Checked;
			virtualListView.ResetVScrollBarLocation();

			SetTabAlignment(tabControl);

			ReControlsAdd(tabPage_List);//タブのリストではButton_OKは使わない
		}

		/// <summary>
		/// ボタンのインスタンスを設定する
		/// </summary>
		private void SetButtonInstance()
		{
			// The second button doubles as the select-all toggle, so SetButtonAllChangeCaption
			// rewrites its text.
			button_AllChange = button_Second;
			virtualListView.SetUseVisibleEx(true);
		}

		/// <summary>
		/// 地図タブ表示中ならば地図のウィンドウを覚えておく
		/// </summary>
		private void SetViewPortFromZoomWindow()
		{
			// Index 1 is the map tab. When the list tab is showing, the previously saved viewport
			// is kept as it is.
			if (tabControl.SelectedIndex == 1)
			{
				m_Data.SetViewPortFromZoomWindow(roadCadControl);
			}
		}

		#region Event

		/// <summary>
		/// The designer wires the controls to these thin handlers, and each one forwards to an
		/// Event_ method below with the same arguments.
		/// </summary>
		private void form_ButtonOK_Click(object sender, EventArgs e)
		{
			Event_ButtonOK_Click(sender, e);
		}

		private void form_ButtonCancel_Click(object sender, EventArgs e)
		{
			Event_ButtonCancel_Click(sender, e);
		}

		private void button_New_Click(object sender, EventArgs e)
		{
			Event_ButtonNew_Click(sender, e);
		}

		private void button_SelectChanged_Click(object sender, EventArgs e)
		{
			Event_ButtonSelectChanged_Click(sender, e);
		}

		private void button_Search_Click(object sender, EventArgs e)
		{
			Event_ButtonSearch_Click(sender, e);
		}

		private void virtualListView_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			Event_VirtualListView_ItemCheck(sender, e);
		}

		private void virtualListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			Event_VirtualListView_SelectedIndexChanged(sender, e);
		}

		private void cadControl_SelectEntity(object sender, CadControl.SelectEntityEventArgs e)
		{
			Event_CadControl_SelectEntity(sender, e);
		}

		private void cadControl_Paint(object sender, PaintEventArgs e)
		{
			Event_CadControl_Paint(sender, e);
		}

		/// <summary>
		/// タブ切り替え時処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// Index 0 is the list tab. Any other index hides the list and restores the
				// viewport saved in m_Data, so the map reopens where it was left.
				if (tabControl.SelectedIndex == 0)
				{
					virtualListView.SetVisibleEx(true);
				}
				else
				{
					virtualListView.SetVisibleEx(false);
					m_Data.ZoomWindowByViewPort(roadCadControl);
				}
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		/// OKボタン押下時処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Event_ButtonOK_Click(object sender, EventArgs e)
		{
			// Nothing is saved unless at least one row is checked; otherwise a warning is shown
			// and the page stays.
			try
			{
				//データチェック
				if (CheckData() == false)
				{
					MesBox.Show(Resources.WarMes_SelectListData, MessageBoxIcon.Warning);
					return;
				}

				//更新処理か登録処理を行う
				switch (TypeMode)
				{
					// Only Edit and New touch the database. In Add or Change mode the code goes
					// straight to the recorded message and the page move, and a declined Edit
					// returns before either.
					case Type.Edit:
						if (DBRecord_EditDB() == false)
						{
							return;
						}

						break;
					case Type.New:
						DBRecord_CreateDB();

						break;
				}

				//レコード登録メッセージボックス
				MesBoxTimerForm.ShowRecordedMessage();

				//地図のウィンドウを覚えておく
				SetViewPortFromZoomWindow();

				//MovePageはCloseしないようにする
				MoveToThePage(m_Data.CoordListSelectForm);
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		/// データにチェックが入っているかどうか
		/// </summary>
		/// <returns></returns>
		private bool CheckData()
		{
			// True as soon as any ListAll row is checked; an empty ListAll gives false.
			foreach (CoordinateAllList coord in ListAll)
			{
				if (coord.Checked)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// データベースを編集する
		/// </summary>
		/// <returns></returns>
		private bool DBRecord_EditDB()
		{
			// False only when the user refuses the edit prompt. On success m_Data is reloaded from
			// the checked rows without writing new records, because EditDB_Main has already
			// written the differences.
			if (EditDB_Main())
			{
				CoordSOInfo_WriteRead(false);

				return true;
			}

			return false;
		}

		/// <summary>
		/// データベースの編集メイン処理
		/// </summary>
		/// <returns></returns>
		private bool EditDB_Main()
		{
			//後から追加された新規の座標ID
			List<int> listNew = CheckNewData();
			//このステークアウトから削除された座標ID
			List<int> listDel = CheckDelData();
			//DBに登録されていない新しいデータか、削除されたデータがあれば更新する
			if (listNew.Count > 0 || listDel.Count > 0)
			{
				//編集していいかどうかを聞く
				if (DialogResult.Yes == MesBox.Show(Resources.QueMes_EditCoordList, MessageBoxIcon.Question))
				{
					//Stakeout座標一覧を編集
					CoordSOInfo_Edit(listNew, listDel);

					return true;
				}
				//編集しないならreturnFalse
				return false;
			}

			// With no additions or removals the user is not asked, and the caller treats this as
			// success.
			return true;
		}

		/// <summary>
		/// ステークアウトの座標一覧に新規登録された座標IDがあるかどうか
		/// </summary>
		/// <returns></returns>
		private List<int> CheckNewData()
		{
			// Collects checked rows whose CoordID is not in ListCoord. Example: ListCoord {1,2}
			// and ListAll {1 checked, 2 unchecked, 3 checked} give {3}.
			List<int> tempList = new List<int>();
			foreach (CoordinateAllList data in ListAll)
			{
				SurveyCoordinate coord = ListCoord.Find(aa => aa.CoordID == data.CoordBase.CoordID);

				//ステークアウト座標一覧にないが、チェックが入っているなら
				if (coord == null && data.Checked)
				{
					tempList.Add(data.CoordBase.CoordID);
				}
			}

			return tempList;
		}

		/// <summary>
		/// ステークアウトの座標一覧から削除された座標IDがあるかどうか
		/// </summary>
		/// <returns></returns>
		private List<int> CheckDelData()
		{
			// Collects ListCoord IDs that are either missing from ListAll or present but
			// unchecked. With the same example as CheckNewData this gives {2}.
			List<int> tempList = new List<int>();
			foreach (SurveyCoordinate coord in ListCoord)
			{
				CoordinateAllList data = ListAll.Find(aa => aa.CoordBase.CoordID == coord.CoordID);

				//選択した座標一覧の中になくても、すでにステークアウトに登録されているならば
				if (data == null)
				{
					// A registered point that the current search no longer lists counts as
					// removed.
					tempList.Add(coord.CoordID);
					continue;
				}

				//データシートの中にあるけど、チェックが外れているならば
				if (data.Checked == false)
				{
					tempList.Add(data.CoordBase.CoordID);
				}
			}

			return tempList;
		}

		/// <summary>
		/// ステークアウトの座標データのEdit
		/// </summary>
		private void CoordSOInfo_Edit(List<int> listNew, List<int> listDel)
		{
			//データベースに登録されていない座標を登録
			CoordStakeout dbRecord = new CoordStakeout(m_Data.DataCenter);
			// New records are created before the list is read, and each deletion then looks its
			// CoordID up in that one list.
			foreach (int id in listNew)
			{
				dbRecord.CreateSOInfo(id);
			}

			//削除リストに入っているのならば削除する
			List<CoordSOInfo> listSOInfo = dbRecord.GetCoordSOInfoList();
			// A null list skips every deletion, while the creations above are already done.
			if (listSOInfo != null)
			{
				foreach (int id in listDel)
				{
					CoordSOInfo_Delete(id, listSOInfo, dbRecord);
				}
			}
		}

		/// <summary>
		/// CoordSOInfoからデータを削除する
		/// </summary>
		/// <param name="id"></param>
		/// <param name="listSOInfo"></param>
		/// <param name="dbRecord"></param>
		private void CoordSOInfo_Delete(int id, List<CoordSOInfo> listSOInfo, CoordStakeout dbRecord)
		{
			if (listSOInfo != null)
			{
				// IDs with no matching record are skipped silently.
				CoordSOInfo soInf = listSOInfo.Find(aa => aa.CoordID == id);
				if (soInf != null)
				{
					dbRecord.DeleteSOInfo(soInf);
				}
			}
		}

		/// <summary>
		/// New mode does not compare: it removes every stored record, then writes one for each
		/// checked row and loads them into m_Data.
		/// </summary>
		private void DBRecord_CreateDB()
		{
			//すべでも一度削除して再度登録を行うようにする
			CoordSOInfo_DeleteAll();
			//次へボタンを押した時の処理
			CoordSOInfo_WriteRead(true);
		}

		/// <summary>
		/// すべて一度削除する
		/// </summary>
		private void CoordSOInfo_DeleteAll()
		{
			CoordStakeout dbRecord = new CoordStakeout(m_Data.DataCenter);

			List<CoordSOInfo> listSOInfo = dbRecord.GetCoordSOInfoList();
			foreach (CoordSOInfo coord in listSOInfo)
			{
				dbRecord.DeleteSOInfo(coord);
			}

			// Clears only the local list that was returned; the deletions were done record by
			// record above.
			listSOInfo.Clear();
		}

		/// <summary>
		/// 座標情報を書き込み/読み込みする
		/// </summary>
		/// <param name="mode"></param>
		private void CoordSOInfo_WriteRead(bool mode)
		{
			//次へボタンを押した時の処理
			List<BaseStakeoutInfo> listInfo = GetStakeoutInfoList(mode);

			//Dataに入れる
			m_Data.SetFromDB(listInfo);
		}

		/// <summary>
		/// リストにチェックが入ってるか
		/// </summary>
		/// <param name="mode"></param>
		/// <returns></returns>
		private List<BaseStakeoutInfo> GetStakeoutInfoList(bool mode)
		{
			// Shared by New (mode true writes a record per checked row) and Edit (mode false only
			// reads). In both cases m_Data receives only the rows that have plane coordinates.
			CoordStakeout coordSO = new CoordStakeout(m_Data.DataCenter);
			List<BaseStakeoutInfo> list = new List<BaseStakeoutInfo>();
			foreach (CoordinateAllList data in ListAll)
			{
				if (data.Checked)
				{
					//Modeがtrueの時、データベースに登録する
					if (mode)
					{
						// The record is written before the coordinate check below, so a checked
						// point lacking N or E is stored but not passed to m_Data.
						coordSO.CreateSOInfo(data.CoordBase);
					}

					//登録するだけするだけ登録して、平面座標を持たないCoordinate情報は除く
					Coordinate coord = data.CoordBase.CoordValue;
					// Skips a point when either N or E is empty, which is stricter than
					// RemoveHeightOnlyData, which needs both to be empty.
					if (coord.N == Distance.DataEmpty || data.CoordBase.CoordValue.E == Distance.DataEmpty)
					{
						continue;
					}

					//SurveyCoordinateを作る
					SurveyCoordinate sCoord = CoordinateControl.ConvertToSurveyCoordinate(data.CoordBase);
					BaseStakeoutInfo info = new BaseStakeoutInfo(sCoord);
					list.Add(info);
				}
			}

			return list;
		}

		/// <summary>
		/// Cancelボタン押下時処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Event_ButtonCancel_Click(object sender, EventArgs e)
		{
			// Leaves without saving; only the map viewport is remembered.
			try
			{
				//地図のウィンドウを覚えておく
				SetViewPortFromZoomWindow();

				Close();
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		/// Newボタン押下時
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Event_ButtonNew_Click(object sender, EventArgs e)
		{
			try
			{
				MoveToTheNewCoordPage();
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		/// 新規座標入力画面へ移る
		/// </summary>
		private void MoveToTheNewCoordPage()
		{
			// The input page is added once and reused, so repeated presses do not stack handlers.
			if (m_InputCoord == null)
			{
				//手動入力の座標
				m_InputCoord = new InputManualCoordinateForm(m_Data.DataCenter, false);
				m_InputCoord.ButtonOKClick += inputCoord_ButtonOK_Click;
				Add(m_InputCoord);
			}

			MoveToThePage(m_InputCoord);
		}

		/// <summary>
		/// 新規座標画面で作った手入力点をリストに入れる
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void inputCoord_ButtonOK_Click(object sender, EventArgs e)
		{
			try
			{
				// Always reads the first entry of the input form's CoordinateList; nothing happens
				// when that list is empty.
				int index = 0;
				//返ってきた値が手入力点のリストにあれば
				if (0 <= index && index < m_InputCoord.CoordinateList.Count)
				{
					//入力した座標を取得する
					SurveyCoordinate coord = m_InputCoord.CoordinateList[index];

					// Goes through the same path as picking a map point, so an ID already in
					// ListAll is ignored.
					AddManualPoint(coord.CoordID, coord.Coordinate);
				}
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		/// 検索ボタン押下時処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Event_ButtonSearch_Click(object sender, EventArgs e)
		{
			try
			{
				MoveToTheSeachPage();
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		private void MoveToTheSeachPage()
		{
			// Same lazy, single-subscription setup as the new-coordinate page.
			if (m_SearchForm == null)
			{
				m_SearchForm = new CoordListSearchForm(m_Data);
				m_SearchForm.ButtonOKClick += sortForm_ButtonOK_Click;
				Add(m_SearchForm);
			}

			MoveToThePage(m_SearchForm);
		}

		private void sortForm_ButtonOK_Click(object sender, EventArgs e)
		{
			try
			{
				//ここでだけ ListAll.Count は0にしておかない
				m_ListAdd.Clear();

				//押されたフォームのソート条件
				SortItem = m_SearchForm.SortItem;

				//ソート条件を検索へ入れて
				ListViewSetItemForce(Type.New, true);
				// The list was rebuilt in New mode, so icons are deleted and redrawn to match the
				// new ListAll and its check states.
				DrawCheckIcon_ReDraw();

				// After a search the next toggle press will uncheck everything, and the caption is
				// set to match.
				m_CheckedFlag = false;
				SetButtonAllChangeCaption(m_CheckedFlag);
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		/// チェックボタンが押されたあとに切り替わったCheckedデータを
		/// アイコンで図示し直す
		/// </summary>
		private void DrawCheckIcon_ReDraw()
		{
			//まずは全部消しておいて
			foreach (CadIconEntity ce in m_ListCadIconEntity)
			{
				// Each tracked icon is removed from the map before the tracking list is cleared,
				// so no orphan icons stay drawn.
				m_CadDraw.DeleteIcon(ce);
			}

			//リストを初期化しておいて
			m_ListCadIconEntity.Clear();
			//Checkボックスの変更に合わせて
			DrawIcons();
		}

		private void Event_ButtonSelectChanged_Click(object sender, EventArgs e)
		{
			try
			{
				//すべてアイコンとチェックボックスを反転させる
				CheckBoxesModule();
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		/// すべてのアイコンのチェックをたてる
		/// </summary>
		private void CheckBoxesModule()
		{
			//チェックフラグで判定する
			ListViewSetItemForce(Type.Change, m_CheckedFlag);

			// Icons get the same state as the rows. With m_CheckedFlag false, every icon becomes
			// the candidate icon; with true, every icon becomes the selected icon.
			DrawCheckIcon_Refresh(m_CheckedFlag);

			//フラグも変更しておく
			m_CheckedFlag = !m_CheckedFlag;
			// Example: the first press after loading passes false and unchecks all rows, then the
			// flag becomes true and the caption switches to the select-all text for the next
			// press.
			SetButtonAllChangeCaption(m_CheckedFlag);

			//CheckItemを更新
			tabControl_SelectedIndexChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// ボタンAllChangeのCaptionを変更
		/// CheckしてたらUnselect
		/// UnCheckしてたらAllSelect
		/// </summary>
		/// <param name="mode"></param>
		private void SetButtonAllChangeCaption(bool mode)
		{
			//条件ではcheckflagと同じなのでそのまま使える
			string caption = mode ? Resources.Button_AllSelect : Resources.Button_UnSelect;
			// A true mode shows the select-all caption, meaning the next press will check
			// everything.
			button_AllChange.Text = caption;
		}

		/// <summary>
		/// ListViewの更新
		/// </summary>
		private void ListViewSetItemForce(Type type, bool mode)
		{
			// TypeMode is swapped only for the base refresh, so overrides that switch on TypeMode
			// act on the given type while it runs; the previous mode is restored afterwards.
			Type origin = TypeMode;
			TypeMode = type;

			ListViewSetItemForce(null, mode);

			TypeMode = origin;
		}
		/// <summary>
		/// チェックされた状態ならば座標をチェックの座標へ
		/// </summary>
		/// <param name="checkedFlag"></param>
		private void DrawCheckIcon_Refresh(bool checkedFlag)
		{
			// Both icons are loaded once and shared by every entity in the loop.
			Icon checkIcon = AppResources.LoadIcon(IconType.SO_Selected);
			Icon unCheckIcon = AppResources.LoadIcon(IconType.SO_Candidate);

			//リストにある図面上に描かれているアイコンをセットする
			for (int i = 0; i < m_ListCadIconEntity.Count; i++)
			{
				CadIconEntity temp = m_ListCadIconEntity[i];
				// Only rows that have an icon are changed here; rows drawn without an icon keep
				// only their checkbox state.
				temp.Icon = checkedFlag ? checkIcon : unCheckIcon;
				m_CadDraw.EditEntity(temp);
			}
		}

		/// <summary>
		/// Cad上で選択されたidを探す
		/// 選択状態ならば未選択に
		/// 未選択状態ならば選択状態にしてチェックボックスも切り替える
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Event_CadControl_SelectEntity(object sender, CadControl.SelectEntityEventArgs e)
		{
			try
			{
				// Despite its name, this ends up holding the last icon toggled in the loop, and
				// that icon is the one the list scrolls to.
				CadIconEntity firstEntity = null;
				bool picFlag = false;
				foreach (CadEntity entity in e.EntityList)
				{
					if (entity == null)
					{
						continue;
					}

					//アイコンの場合
					if (entity.Type == CadEntity.EntityType.Icon)
					{
						CadIconEntity ic = (CadIconEntity)entity;

						CoordinateAllList soData = FindSureyCoordinate(ic);

						if (soData != null)
						{
							//アイコンの状態を切り替える
							SelectIcon_Change(soData, ic);
							// Any icon that matches a ListAll row is toggled, so several icons in
							// one selection are each toggled.
							firstEntity = ic;
							picFlag = true;
						}
					}

					// A picked plain point is added as a new checked row with its own icon; points
					// whose CoordID is already listed are ignored.
					if (entity.Type == CadEntity.EntityType.Point)
					{
						CadPointEntity pt = (CadPointEntity)entity;
						if (AddIcon(pt))
						{
							picFlag = true;
						}
					}
				}

				//先頭Entityが見つかったら、virtualListViewへ反映
				if (firstEntity != null)
				{
					// Scrolling happens once after the loop, not once per icon.
					RefreshVirtualView(firstEntity);
				}

				//ピコンと音を出す
				if (picFlag)
				{
					Sound_Pic();
				}
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		/// Iconに相当するSurveyCoordinateを取り出す
		/// </summary>
		/// <param name="pt"></param>
		/// <returns></returns>
		private CoordinateAllList FindSureyCoordinate(CadIconEntity pt)
		{
			//Cadレイヤーに名前が入っていて
			if (pt.Layer == Const_LayerName)
			{
				//座標ID一致してたら
				foreach (CoordinateAllList data in ListAll)
				{
					// DataHandle holds the CoordID, set when the icon was drawn in DrawIcons or
					// AddManualPoint.
					if (data.CoordBase.CoordID == pt.DataHandle)
					{
						return data;
					}
				}
			}

			return null;
		}

		private int GetSelectedIndex(CadIconEntity pt)
		{
			// Returns the ListAll position of the icon's CoordID, or -1 when it is not listed.
			for (int i = 0; i < ListAll.Count; i++)
			{
				CoordinateAllList coord = ListAll[i];
				if (coord.CoordBase.CoordID == pt.DataHandle)
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// 選択されたアイコンを変更して図面上に表示
		/// </summary>
		/// <param name="coord"></param>
		/// <param name="pt"></param>
		private void SelectIcon_Change(CoordinateAllList coord, CadIconEntity pt)
		{
			//選択状態をマイナスにする
			coord.Checked = !coord.Checked;
			//変更した状態をアイコンに反映して図面上で切り替える
			IconType iconType = coord.Checked ? IconType.SO_Selected : IconType.SO_Candidate;
			// The icon always follows the toggled Checked value: checked shows the selected icon
			// and unchecked shows the candidate icon.
			pt.Icon = AppResources.LoadIcon(iconType);
			m_CadDraw.EditEntity(pt);
		}

		private void SelectIcon_Draw(CoordinateAllList data)
		{
			//問答無用で描いてしまう(SSは使わない)
			SurveyCoordinate coord = CoordinateControl.ConvertToSurveyCoordinate(data.CoordBase);

			//描かれているアイコンは先に消してから
			if (m_SelectIcon != null)
			{
				// At most one marker is kept: the previous one is deleted before the new one is
				// drawn.
				m_CadDraw.DeleteIcon(m_SelectIcon);
				m_SelectIcon = null;
			}

			//選択アイコンを表示
			m_SelectIcon = m_CadDraw.DrawIcon(IconType.FromTBC, coord.Coordinate);
		}

		/// <summary>
		/// VirtualListViewでの座標探し
		/// </summary>
		/// <param name="ce"></param>
		private void RefreshVirtualView(CadIconEntity ce)
		{
			//チェックボックス遅延防止のため
			ListViewItemCheck_Block = true;
			//以下はvirtualListView更新のため
			virtualListView.ItemsCount = ListAll.Count;

			// ItemsCount is reset first so that an index taken from a list that has just grown is
			// within the view's range.
			int selectIndex = GetSelectedIndex(ce);
			virtualListView.ScrollToSelectedItems(selectIndex);
			// Check events are accepted again only after the scroll.
			ListViewItemCheck_Block = false;
		}

		private void Sound_Pic()
		{
			// A notice sound is played once per selection that changed something.
			Sound sound = new ObveDex.Mobile.App.Sound(Sound.CommonSound.Notice);
			sound.Play();
		}

		/// <summary>
		/// 座標を手入力で追加
		/// </summary>
		/// <param name="pt"></param>
		/// <returns></returns>
		private bool AddIcon(CadPointEntity pt)
		{
			// The point's DataHandle is used as the CoordID and its location as the icon position.
			return AddManualPoint(pt.DataHandle, pt.Location);
		}

		/// <summary>
		/// 座標を追加する
		/// </summary>
		/// <param name="coordID"></param>
		/// <param name="coord"></param>
		/// <returns></returns>
		private bool AddManualPoint(int coordID, Coordinate coord)
		{
			//ここで入力された座標を追加する
			//同じ座標IDがなかったら
			if (IsExsitInListAll(coordID) == false)
			{
				//ここでDataが切り替わる前にCheckData取得しておく
				GetChecked();

				// Check states are captured before this lookup so that the Add-mode rebuild can
				// restore them. The lookup returns null for an ID that is in none of the
				// DataCenter lists, and then nothing is added.
				CoordinateAllList newCoord = GetCoordinateAllListFromCoordID(m_Data.DataCenter, coordID);

				if (newCoord != null)
				{
					//座標をCadに登録
					IconType iconType = IconType.SO_Selected;
					// Manually added points start checked, matching ConvertDbCoordBase, which sets
					// Checked to true.
					CadIconEntity icon = m_CadDraw.DrawIcon(iconType, coord);
					m_ListCadIconEntity.Add(icon);
					icon.DataHandle = coordID;


					//追加予定リストに座標を追加しておき
					m_ListAdd.Add(newCoord);

					//設置した座標が見える位置に移動
					ListViewSetItemForce(Type.Add, false);

					// Rebuilding in Add mode moves m_ListAdd into ListAll and empties it again.
					return true;
				}
			}

			return false;
		}

		private bool IsExsitInListAll(int coordID)
		{
			// Compares CoordIDs only, so two different objects with the same ID count as a
			// duplicate.
			CoordinateAllList data = ListAll.Find(aa => aa.CoordBase.CoordID == coordID);
			if (data != null)
			{
				return true;
			}

			return false;
		}

		private void GetChecked()
		{
			// The snapshot covers only the rows present now, so rows appended afterwards stay
			// checked when OnInitCheckBoxes runs in Add mode.
			ListChecked.Clear();
			foreach (CoordinateAllList data in ListAll)
			{
				ListCheckData listData = new ListCheckData(data.Checked, data.CoordBase.CoordID);
				ListChecked.Add(listData);
			}
		}

		/// <summary>
		/// A read-only pair of check state and CoordID, kept while ListAll is rebuilt.
		/// </summary>
		private class ListCheckData
		{
			public ListCheckData(bool checkedFlag, int coordID)
			{
				Checked = checkedFlag;
				CoordID = coordID;
			}

			public bool Checked { get; private set; }

			public int CoordID { get; private set; }
		}

		/// <summary>
		/// 指示点のIDから座標オブジェクトを取得する
		/// </summary>
		/// <param name="dc"></param>
		/// <param name="coordID"></param>
		/// <returns></returns>
		internal static CoordinateAllList GetCoordinateAllListFromCoordID(DataCenter dc, int coordID)
		{
			//ここで座標オブジェクト取得して
			DbCoordinate dbCoord = dc.CoordinateControlList.ListCC.Find(aa => aa.CoordID == coordID);
			// The lists are searched in a fixed order and the first list holding the ID wins; each
			// list passes its own PointTypeT value.
			if (dbCoord != null)
			{
				return ConvertDbCoordBase(dbCoord, 256);
			}

			dbCoord = dc.CoordinateControlList.ListSS.Find(aa => aa.CoordID == coordID);
			if (dbCoord != null)
			{
				return ConvertDbCoordBase(dbCoord, 32);
			}

			dbCoord = dc.CoordinateControlList.ListUDF.Find(aa => aa.CoordID == coordID);
			if (dbCoord != null)
			{
				return ConvertDbCoordBase(dbCoord, 0);
			}

			DbBenchMark dbBM = dc.CoordinateControlList.ListBM.Find(aa => aa.CoordID == coordID);
			if (dbBM != null)
			{
				return ConvertDbCoordBase(dbBM, 2);
			}

			DbControlPoint dbCP = dc.CoordinateControlList.ListCP.Find(aa => aa.CoordID == coordID);
			if (dbCP != null)
			{
				return ConvertDbCoordBase(dbCP, 1);
			}

			DbElementPnt dbEM = dc.CoordinateControlList.ListEM.Find(aa => aa.CoordID == coordID);
			if (dbEM != null)
			{
				return ConvertDbCoordBase(dbEM, 4);
			}

			DbIntermediatePnt dbMid = dc.CoordinateControlList.ListMid.Find(aa => aa.CoordID == coordID);
			if (dbMid != null)
			{
				return ConvertDbCoordBase(dbMid, 16);
			}

			DbPI dbPI = dc.CoordinateControlList.ListIP.Find(aa => aa.CoordID == coordID);
			if (dbPI != null)
			{
				return ConvertDbCoordBase(dbPI, 8);
			}

			return null;
		}

		/// <summary>
		/// Every converted row starts checked and keeps the record's own PointType alongside the
		/// given PointTypeT.
		/// </summary>
		private static CoordinateAllList ConvertDbCoordBase(DbCoordBase dbCoord, int pointTypeT)
		{
			CoordinateAllList bb = new CoordinateAllList()
			{
				Checked = true,
				CoordBase = dbCoord,
				PointType = dbCoord.PointType,
				PointTypeT = pointTypeT
			};

			return bb;
		}

		private void Event_CadControl_Paint(object sender, PaintEventArgs e)
		{
			// Tries to draw the circle on each paint until one attempt succeeds; after that the
			// flag stops further attempts, and OnPageLoad redraws the circle itself.
			if (m_CadPaintFlag == false)
			{
				if (DrawTSCircle(m_CadDraw))
				{
					m_CadPaintFlag = true;
				}
			}
		}

		/// <summary>
		/// チェックが入ったら赤、チェックが外れたら白へ
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Event_VirtualListView_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			try
			{
				// The flag is true during construction, while the form is deactivated, and while
				// RefreshVirtualView resizes the list.
				if (ListViewItemCheck_Block == false)
				{
					// The view index is mapped to the ListAll position before any lookup, and
					// out-of-range results are ignored.
					int index = virtualListView.GetSelectedRealIndex(e.Index);
					if (0 <= index && index < ListAll.Count)
					{
						int coordID = ListAll[index].CoordBase.CoordID;
						// Only coordinates with a point name and 2D values have icons, so a row
						// may have none; in that case only the scroll and recentring below happen.
						CadIconEntity ce = m_ListCadIconEntity.Find(ic => ic.DataHandle == coordID);
						if (ce != null)
						{
							IconType iconType = (e.NewValue == CheckState.Checked) ? IconType.SO_Selected : IconType.SO_Candidate;
							ce.Icon = AppResources.LoadIcon(iconType);
							m_CadDraw.EditEntity(ce);
						}

						virtualListView.ScrollToSelectedItems(index);

						// Called directly so that checking a row also recentres the map on it.
						Event_VirtualListView_SelectedIndexChanged(this, EventArgs.Empty);
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		/// 座標点をクリックした時は、図面の中心点をその座標にする
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Event_VirtualListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// Nothing happens when no row is selected or the index is outside ListAll.
				int index = virtualListView.GetSelectedIndex();
				if (0 <= index && index < ListAll.Count)
				{
					CoordinateAllList data = ListAll[index];
					SurveyCoordinate coord = CoordinateControl.ConvertToSurveyCoordinate(data.CoordBase);

					Coordinate[] viewPorts = roadCadControl.GetCurrentViewport();

					//画面上にCoordが存在しているならば、動かない
					if (m_Data.IsViewPortUseful(viewPorts))
					{
						// A point inside the current viewport (lower edges included, upper edges
						// excluded) leaves the map where it is, but only when m_Data accepts the
						// viewport as usable.
						if (viewPorts[0].N <= coord.Coordinate.N && coord.Coordinate.N < viewPorts[1].N)
						{
							if (viewPorts[0].E <= coord.Coordinate.E && coord.Coordinate.E < viewPorts[1].E)
							{
								return;
							}
						}
					}

					//地図上にCoordが存在しないなら、画面の中心を移動させる
					Distance width = Math.Abs(viewPorts[1].N - viewPorts[0].N);
					Distance height = Math.Abs(viewPorts[1].E - viewPorts[0].E);

					// The window keeps its size and is centred on the point. Example: corners
					// N100/E200 and N140/E260 with a point at N300/E500 give width 40 and height
					// 60, so the new corners are N280/E470 and N320/E530.
					viewPorts[0].N = coord.Coordinate.N - width / 2.0;
					viewPorts[0].E = coord.Coordinate.E - height / 2.0;

					viewPorts[1].N = coord.Coordinate.N + width / 2.0;
					viewPorts[1].E = coord.Coordinate.E + height / 2.0;

					roadCadControl.ZoomWindow(viewPorts);

					// Stored so the same window is restored when the map tab is shown again.
					m_Data.ViewPort = viewPorts;
				}
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		#endregion

		/// <summary>
		/// 図面更新以外にも、SortForm用の描画も描かれる
		/// </summary>
		protected override void OnPageLoad()
		{
			try
			{
				// m_ListAdd is emptied before the list is built, so a New-mode rebuild does not
				// append stale manual points.
				base.OnPageLoad();
				//検索用に確実に追加予定リストに追加した座標データを作る
				m_ListAdd.Clear();
				//どちらにしてもListSortをしないことには始まらない
				ListViewSetItem(null);

				//図面
				DrawCenterLine();
				// Only this form's layer is recreated, so the centre line and coordinates drawn
				// just before it stay on the map.
				CadClear();
				// Icons are drawn after the list is built, so they follow the current ListAll and
				// its check states.
				DrawIcons();
				// Redraws the circle only if an earlier paint already drew it once, and keeps the
				// current view.
				DrawTSCircle(m_CadDraw, roadCadControl, m_CadPaintFlag);

				//地図の窓を開いたところまでCloseする
				m_Data.ZoomWindowByViewPort(roadCadControl);

				// Check events are accepted only after the list and the icons are in place.
				ListViewItemCheck_Block = false;

				// Applies the current tab's list visibility and map viewport.
				tabControl_SelectedIndexChanged(this, EventArgs.Empty);
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		/// 図面を描くより先にやらないといけないこと
		/// </summary>
		private void CadClear()
		{
			// Deleting and recreating the layer removes every icon at once, which is why the
			// tracking list and the marker are reset to match.
			m_CadDraw.DeleteLayer(Const_LayerName);
			m_CadDraw.CreateLayer(Const_LayerName, true);

			m_ListCadIconEntity.Clear();

			m_SelectIcon = null;

			m_ListAdd.Clear();
		}

		/// <summary>
		/// 中心線をお描く
		/// </summary>
		private void DrawCenterLine()
		{
			// Draws the shared base map before this form's own layer is cleared and refilled.
			roadCadControl.DrawXSectionAll(m_Data.DataCenter);
			roadCadControl.DrawCoordinate(m_Data.DataCenter);
			roadCadControl.UnDrawStation();
		}

		/// <summary>
		/// 図面上に描くアイコンの色を選択
		/// </summary>
		private void DrawIcons()
		{
			//可視で表示されるアイコンの分け(DATパスの考慮)
			Icon checkIcon = AppResources.LoadIcon(IconType.SO_Selected);
			// A row with a point name and 2D values gets the selected icon if it is checked and
			// the candidate icon otherwise.
			Icon unCheckIcon = AppResources.LoadIcon(IconType.SO_Candidate);

			//座標オブジェクトからCAD座標を取得
			foreach (CoordinateAllList data in ListAll)
			{
				SurveyCoordinate coord = CoordinateControl.ConvertToSurveyCoordinate(data.CoordBase);

				// Rows with an empty point name or no 2D position stay in the list but get no map
				// icon.
				if (coord.PointName != string.Empty)
				{
					//点名を持っている座標のみ図面上に表示する
					if (coord.IsExist2D())
					{
						Icon tempIcon = data.Checked ? checkIcon : unCheckIcon;
						CadIconEntity ice = m_CadDraw.DrawIcon(tempIcon, coord.Coordinate);
						// The CoordID stored here lets map picks and list checks find each other.
						ice.DataHandle = coord.CoordID;

						m_ListCadIconEntity.Add(ice);
					}
				}
			}
		}

		/// <summary>
		/// 器械点を中心に円を描く
		/// </summary>
		/// <param name="cadDraw"></param>
		private bool DrawTSCircle(CadDraw cadDraw)
		{
			// Filter settings are read again on every call, so changes made on the search page
			// apply to the next draw.
			CoordListSortPrmIO sortPrms = new CoordListSortPrmIO();
			sortPrms.Read();

			Station st = m_Data.DataCenter.CurrentStation;
			// The circle is drawn only when the station filter is on and the station is set up;
			// its radius is the filter distance around the instrument coordinate.
			if (sortPrms.FilterStation && st.SetupDone)
			{
				//器械点を中心に、器械高からの距離の範囲で描く
				Coordinate coord = st.InstrumentCoordinate;
				cadDraw.DrawCircle(coord, sortPrms.DistanceFromStation, CadDraw.CadDrawColor.CoordList_Circle);

				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// 現在の表示範囲を保ったまま器械点の円を描く
		/// </summary>
		/// <param name="cadDraw"></param>
		/// <param name="cont"></param>
		/// <param name="cadPaintFlag"></param>
		private void DrawTSCircle(CadDraw cadDraw, RoadCadControl cont, bool cadPaintFlag)
		{
			if (cadPaintFlag)
			{
				// The view is captured before drawing and applied again afterwards.
				Coordinate[] viewPort = cont.GetCurrentViewport();
				DrawTSCircle(cadDraw);
				m_Data.ZoomWindowByViewPort(cont, viewPort);
			}
		}

		protected override void OnActivated()
		{
			try
			{
				base.OnActivated();
				// This form's icons are shown only while it is active, and check events are
				// accepted again.
				m_CadDraw.VisibleLayer(Const_LayerName, true);
				ListViewItemCheck_Block = false;

			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		protected override void OnDeactivate()
		{
			try
			{
				base.OnDeactivate();
				// Hides this form's layer from other pages and blocks check events while another
				// page is in front.
				m_CadDraw.VisibleLayer(Const_LayerName, false);
				ListViewItemCheck_Block = true;

			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		/// コルピッツ終了時処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected override void OnMenuItemEndClick(object sender, EventArgs e)
		{
			try
			{
				// Everything is closed only after the user confirms; any other answer leaves the
				// page open.
				DialogResult result = MesBox.Show(Resources.QueMes_EndStakeout, MessageBoxIcon.Question);
				if (DialogResult.Yes == result)
				{
					//答えがイエスならば最初のフォームまで戻る
					CloseAll(true);
				}
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}


		#region プロパティ

		/// <summary>
		/// Read by every override below. ListViewSetItemForce changes it only for the time of a
		/// refresh.
		/// </summary>
		public Type TypeMode { get; set; }

		/// <summary>
		/// 座標表を使って図面上に描くための座標のリスト
		/// </summary>
		/// <remarks>プロパティになっていたので正しくして = で代入できるようにしました</remarks>
		public List<SurveyCoordinate> ListCoord
		{
			// The points already registered for the stakeout, against which Edit mode and the
			// OK-time difference checks compare ListAll.
			get { return m_ListCoord; }
			set { m_ListCoord = value; }
		}

		private List<ListCheckData> ListChecked
		{
			// Written by GetChecked and read only by OnInitCheckBoxes in Add mode.
			get { return m_ListChecked; }
			set { m_ListChecked = value; }
		}

		public SortPrmSettingsForm.SortItemData SortItem
		{
			get
			{
				// Passes straight through to the base list form's sort settings.
				return base.SortItem;
			}
			set
			{
				base.SortItem = value;
			}
		}
		#endregion

		#region オーバーライド

		/// <summary>
		/// 一覧用の座標オブジェクトを追加
		/// </summary>
		protected override void OnAddAllList(SurveyCoordinate coord, SortPrmSettingsForm.SortItemData sortItem)
		{
			try
			{
				// After any of these branches, rows without N and E are removed.
				switch (TypeMode)
				{
					case Type.New:
						//新規の時
						base.OnAddAllList(coord, sortItem);//強制的に描き直す時のみ使われる
						break;
					case Type.Edit:
						// Brings in registered points that the current search did not list, so
						// they can be checked and kept.
						List<CoordinateAllList> tempList = AddListAdd();
						ListAll.AddRange(tempList);
						break;
					case Type.Add:
						// The pending manual points are moved into ListAll once and the buffer is
						// emptied.
						ListAll.AddRange(m_ListAdd);
						m_ListAdd.Clear();
						break;
					// Change rebuilds the view from the existing ListAll without adding rows.
					case Type.Change:
						//ここでは何も起きない
						break;
				}

				RemoveHeightOnlyData();
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		private List<CoordinateAllList> AddListAdd()
		{
			// Collects a row for each ListCoord point whose ID is not yet in ListAll.
			List<CoordinateAllList> list = new List<CoordinateAllList>();
			foreach (SurveyCoordinate data in ListCoord)
			{
				if (IsExsitInListAll(data.CoordID) == false)
				{
					CoordinateAllList temp = GetCoordinateAllListFromCoordID(m_Data.DataCenter, data.CoordID);
					list.Add(temp);
				}
			}

			return list;
		}

		/// <summary>
		/// 高さしか含まない座標を除外する
		/// </summary>
		/// <remarks>高さのみ座標がもしList_Allに入っていたとき、描けないので、消しておきます</remarks>
		private void RemoveHeightOnlyData()
		{
			int firstC = ListAll.Count;
			//後ろから調べる
			for (int i = 0; i < firstC; i++)
			{
				//後ろから
				int lastC = (firstC - i - 1);
				// The index runs from the end so that RemoveAt does not shift rows still to be
				// visited. Example: with 3 rows the order is 2, 1, 0.
				if (0 <= lastC && lastC < ListAll.Count)
				{
					CoordinateAllList data = ListAll[lastC];
					Coordinate coord = data.CoordBase.CoordValue;

					//D以外は高さデータしか入っていないことになるので、削除
					if (coord.N == Distance.DataEmpty)
					{
						// Only rows missing both N and E are removed; a row missing just one of
						// them stays.
						if (data.CoordBase.CoordValue.E == Distance.DataEmpty)
						{
							ListAll.RemoveAt(lastC);
						}
					}
				}
			}
		}

		/// <summary>
		/// ListAllをソートする
		/// </summary>
		/// <remarks>virtualListViewで指定番目のアイテムを表示するためのListを整適化しておきます</remarks>
		protected override void OnListAllAdded()
		{
			try
			{
				base.OnListAllAdded();

				switch (TypeMode)
				{
					case Type.New:
						// Only New appends the pending manual points here, after the base has
						// filled the list.
						ListAll.AddRange(m_ListAdd);
						break;
					case Type.Edit:
						break;
					case Type.Add:
						break;
					case Type.Change:
						break;
				}
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		protected override void OnInitCheckBoxes()
		{
			try
			{
				switch (TypeMode)
				{
					case Type.New:
					case Type.Change:
						base.OnInitCheckBoxes();
						break;
					// Every row is unchecked, and then only the rows whose ID is in ListCoord are
					// checked again.
					case Type.Edit:
						//ここにチェックが入っているので、ListSortの時に先頭へ持ってこれる
						foreach (CoordinateAllList data in ListAll)
						{
							data.Checked = false;
						}

						foreach (SurveyCoordinate data in ListCoord)
						{
							CoordinateAllList find = ListAll.Find(aa => aa.CoordBase.CoordID == data.CoordID);
							if (find != null)
							{
								find.Checked = true;
							}
						}

						break;
					case Type.Add:
						{
							//手入力か選択を押してからのみ
							foreach (CoordinateAllList data in ListAll)
							{
								// Every row starts checked, so rows added since the snapshot,
								// which includes the new manual point, stay checked.
								data.Checked = true;
							}

							// Rows present in the snapshot get back the state they had before the
							// rebuild.
							foreach (ListCheckData data in ListChecked)
							{
								CoordinateAllList find = ListAll.Find(aa => aa.CoordBase.CoordID == data.CoordID);
								if (find != null)
								{
									find.Checked = data.Checked;
								}
							}
						}

						break;
				}
			}
			catch (Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		#endregion
	}
}
