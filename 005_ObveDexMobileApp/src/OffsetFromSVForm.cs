/*
 * Collects total-station observations of two points, each taken on its own measure page, and
 * passes them to an offset-parameter page. The form keeps its own copies of both observations in
 * m_tsRawDataP1 and m_tsRawDataP2. The shared m_Data holds a second pair that the measure pages
 * are built on. On each activation, any non-empty observation in m_Data is copied into the local
 * pair, and the view shows which points are measured. Next is enabled only when both are. Next
 * computes the points from the local pair, validates them and moves on. Each child page is created
 * on first use and reused afterwards.
 */
using ObveDex.Mobile.UIParts;
using System;
using System.Windows.Forms;
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.App
{
	#region クラス

	partial class OffsetFromSVForm : BaseFormNextPrevPicture
	{
		#region イベント処理

		/// <summary>
		/// Nextボタン:クリック時処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Event_ButtonNext_Click(object sender, EventArgs e)
		{
			// The checks below read m_Data.CoordP1 and CoordP2, so they run only after the
			// calculation from the two local observations.
			try
			{
				// 計算
				m_Data.CalcMsrPoints(m_tsRawDataP1, m_tsRawDataP2);
				
				// 入力チェック
				if (!this.CheckInputCoord()) { return; }
				if (!this.CheckSameCoord()) { return; }	// 最後にチェックすること

				// ページを遷移する
				this.MoveToThe_OffsetPrmPage();
			}
			catch (System.Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		/// 座標入力チェック
		/// </summary>
		/// <returns>true.正常</returns>
		private bool CheckInputCoord()
		{
			// The first failing point gets focus and the method stops, so P2 is not checked while
			// P1 fails. No message is shown here.
			if (!StakeoutTools.CheckSelectCoord(m_Data.CoordP1, m_Data.Station))
			{
				// 1点目未入力
				textBox_P1.Focus();
				return false;
			}
			if (!StakeoutTools.CheckSelectCoord(m_Data.CoordP2, m_Data.Station))
			{
				// 2点目未入力
				textBox_P2.Focus();
				return false;
			}

			return true;
		}

		/// <summary>
		/// 2点同座標チェック
		/// </summary>
		/// <returns>true.正常</returns>
		private bool CheckSameCoord()
		{
			// Two points at one position, as judged by RoundCalc.Equals2D, get a warning, and the
			// page stays open.
			if (RoundCalc.Equals2D(m_Data.CoordP1.Coordinate, m_Data.CoordP2.Coordinate))
			{
				MesBox.Show(Properties.Resources.MsgErrorSameCoord, MessageBoxIcon.Exclamation);
				return false;
			}

			return true;
		}

		/// <summary>
		/// ページを遷移する。（オフセット算出方法入力ページ）
		/// </summary>
		private void MoveToThe_OffsetPrmPage()
		{
			// The parameter page is built and stacked only on the first valid Next. Later calls
			// reuse the same instance, which shares m_Data with this form.
			if (m_OffsetPrmForm == null)
			{
				// オフセット算出方法入力ページクラスのインスタンスを生成する。
				m_OffsetPrmForm = new OffsetPrmForm(m_Data);

				// スタック処理（使わない時は省略可能）
				this.Add(m_OffsetPrmForm);
			}

			// 転送実行
			base.MoveToThePage(m_OffsetPrmForm);
		}

		/// <summary>
		/// Prevボタン:クリック時処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Event_ButtonPrev_Click(object sender, EventArgs e)
		{
			try
			{
				// １つ前のページに戻る
				this.Close();
			}
			catch (System.Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		/// 点1ボタン:クリック時処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Event_ButtonP1_Click(object sender, EventArgs e)
		{
			try
			{
				// The local observations are written into m_Data first, since the measure page was
				// constructed on m_Data.TSRawDataP1 or P2. This way it sees the current values.
				this.CopyTSRawData();

				this.MoveToThe_MeasureP1Page();
			}
			catch (System.Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		/// 点2ボタン:クリック時処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Event_ButtonP2_Click(object sender, EventArgs e)
		{
			try
			{
				this.CopyTSRawData();

				this.MoveToThe_MeasureP2Page();
			}
			catch (System.Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}

		/// <summary>
		/// 現在の観測データをデータ参照インスタンスへ転写
		/// </summary>
		private void CopyTSRawData()
		{
			m_Data.TSRawDataP1.Copy(m_tsRawDataP1);
			m_Data.TSRawDataP2.Copy(m_tsRawDataP2);
		}

		/// <summary>
		/// ページを遷移する。（点１座標観測ページ）
		/// </summary>
		private void MoveToThe_MeasureP1Page()
		{
			// The handlers are attached once, when the page is built, so repeated visits do not
			// add duplicate subscriptions. Reset and check requests from the measure page are
			// answered by m_Data.
			if (m_MeasureFormP1 == null)
			{
				// 測量ページクラスのインスタンスを生成する。
				m_MeasureFormP1 = new MeasureForm(m_Data.DataCenter, m_Data.TSRawDataP1);
				// TS観測値初期化イベント追加
				m_MeasureFormP1.DataHAReset += new MeasureForm.DataHAResetDelegate(m_Data.DataHAReset);
				// 測量成立条件チェックイベント追加
				m_MeasureFormP1.CheckStationSetupDone += new MeasureForm.CheckStationSetupDoneDelegate(m_Data.CheckStationSetupDone);
				// 測量成立条件チェックイベント追加
				m_MeasureFormP1.CheckTSRawData += new MeasureForm.CheckTSRawDataDelegate(m_Data.CheckTSRawData);
				// タイトル名コピー
				m_MeasureFormP1.Text = this.Text;

				// スタック処理（使わない時は省略可能）
				this.Add(m_MeasureFormP1);
			}

			// 転送実行
			base.MoveToThePage(m_MeasureFormP1);
		}

		/// <summary>
		/// ページを遷移する。（点２座標観測ページ）
		/// </summary>
		private void MoveToThe_MeasureP2Page()
		{
			// Same pattern as point 1, but bound to m_Data.TSRawDataP2, so the two measure pages
			// never share an observation object.
			if (m_MeasureFormP2 == null)
			{
				// 測量ページクラスのインスタンスを生成する。
				m_MeasureFormP2 = new MeasureForm(m_Data.DataCenter, m_Data.TSRawDataP2);
				// TS観測値初期化イベント追加
				m_MeasureFormP2.DataHAReset += new MeasureForm.DataHAResetDelegate(m_Data.DataHAReset);
				// 測量成立条件チェックイベント追加
				m_MeasureFormP2.CheckStationSetupDone += new MeasureForm.CheckStationSetupDoneDelegate(m_Data.CheckStationSetupDone);
				// 測量成立条件チェックイベント追加
				m_MeasureFormP2.CheckTSRawData += new MeasureForm.CheckTSRawDataDelegate(m_Data.CheckTSRawData);
				// タイトル名コピー
				m_MeasureFormP2.Text = this.Text;

				// スタック処理（使わない時は省略可能）
				this.Add(m_MeasureFormP2);
			}

			// 転送実行
			base.MoveToThePage(m_MeasureFormP2);
		}

		/// <summary>
		/// メニュー[終了]クリック時処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected override void OnMenuItemEndClick(object sender, EventArgs e)
		{
			try
			{
				// Only a Yes answer closes pages. Any other answer leaves every page open.
				if (MesBox.Show(Properties.Resources.QueMes_EndStakeout, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
				{
					// 親ページ以外を解放
					base.CloseAll(true);
				}
			}
			catch (System.Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}
		#endregion

		#region オーバーライド

		/// <summary>
		/// 表示時イベント
		/// （OnLoad関数後、ページ遷移等による再表示時にも呼ばれる。）
		/// </summary>
		protected override void OnActivated()
		{
			try
			{
				// If ClearObservedCoord is set, both local observations are emptied and the flag
				// is reset, so the clearing happens once per request.
				base.OnActivated();

				// データ参照インスタンスのデータ成立条件データをリセット
				if (m_Data.ClearObservedCoord)
				{
					// 点1と点2の観測値をクリア
					m_tsRawDataP1.Empty();
					m_tsRawDataP2.Empty();
					m_Data.ClearObservedCoord = false;
				}

				// 点1と点2の観測値を次に持っていく時、コピー
				if (m_Data.TSRawDataP1.SlopeDistance != Distance.DataEmpty) 
				{
					// Only a non-empty observation overwrites the local one. For example, with P1
					// measured and P2 still empty in m_Data, P1 is copied and local P2 keeps its
					// value. SetViewData then shows P1 completed and P2 not finished, and Next
					// stays disabled.
					m_tsRawDataP1.Copy(m_Data.TSRawDataP1);
				}
				if (m_Data.TSRawDataP2.SlopeDistance != Distance.DataEmpty) 
				{
					m_tsRawDataP2.Copy(m_Data.TSRawDataP2);
				}
				
				// setting View
				this.SetViewData();
			}
			catch (System.Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}
		#endregion

		#region 更新

		/// <summary>
		/// グループタイトルと説明メッセージを設定
		/// </summary>
		private void SetBitmapAndMsg()
		{
			// Sets the group title and the help text. Putting SelectionStart at 0 shows the help
			// text from its beginning.
			groupBox.Title = Properties.Resources.Title_LineBPEP;
			textBox_Mes.Text = Properties.Resources.Help_LineOffsetSv;
			textBox_Mes.SelectionStart = 0;
		}

		/// <summary>
		/// 点1･点2の観測状態を表示し、[次へ]ボタンの有効/無効を設定する
		/// </summary>
		private void SetViewData()
		{
			// データの有無で点1･点2データ観測完了しているかどうか判定
			if (m_tsRawDataP1.SlopeDistance != Distance.DataEmpty)
			{
				//点1観測完了
				textBox_P1.Text = AppResources.ComboBox_MeasureCompleted;
			}
			else
			{
				//点1観測未完了
				textBox_P1.Text = AppResources.ComboBox_MSRNotFinished;
			}

			// データの有無で点1･点2データ観測完了しているかどうか判定
			if (m_tsRawDataP2.SlopeDistance != Distance.DataEmpty)
			{
				//点2観測完了
				textBox_P2.Text = AppResources.ComboBox_MeasureCompleted;
			}
			else
			{
				//点2観測未完了
				textBox_P2.Text = AppResources.ComboBox_MSRNotFinished;
			}

			// 成立条件（次へボタン無効/有効）
			if(m_tsRawDataP1.SlopeDistance != Distance.DataEmpty && m_tsRawDataP2.SlopeDistance != Distance.DataEmpty) 
			{
				// A point counts as observed when its slope distance is not Distance.DataEmpty.
				// Both must be observed before Next can run the calculation.
				this.button_OK.Enabled = true;
			}
			else
			{
				this.button_OK.Enabled = false;
			}
		}
		#endregion



		protected override void OnPaintDraw(DrawDraw draw)
		{
			try
			{
				// Errors while drawing the diagram are shown in a message rather than thrown out
				// of the paint handler.
				OffsetDraw.Draw_Offset(draw);
			}
			catch (System.Exception ex)
			{
				ExceptionMessage.Show(ex);
			}
		}
	}

	#endregion
}
