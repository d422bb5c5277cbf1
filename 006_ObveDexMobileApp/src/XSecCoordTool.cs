/*
 * Shows a Yes/No question asking whether to end the cross-section coordinate survey, and turns the
 * answer into a stop-or-continue flag.
 */
using System.Windows.Forms;

using ObveDex.Mobile.Common;
using ObveDex.Mobile.DBManager;
using ObveDex.Mobile.SharedData;
using ObveDex.Mobile.UIParts;

using ObveDex.Mobile.App.Properties;

namespace ObveDex.Mobile.App
{
	/// <summary>
	/// [計測-座標観測-横断設計座標] 設計座標関連のツール
	/// </summary>
	class XSecCoordTool
	{
		/// <summary>
		/// モジュール機能の終了
		/// </summary>
		/// <returns>true : 観測中止, false : 計算の継続</returns>
		static internal bool AskEndModule()
		{
			if( DialogResult.Yes == MesBox.Show( Resources.QueMes_EndXSecCoordSurvey, MessageBoxIcon.Question ) )
			{
				// Any result other than Yes gives false, so the calculation goes on.
				return true;
			}
			return false;
		}
	}
}
