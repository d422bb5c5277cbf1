/*
 * Sets up the cross-section survey as one top-level menu entry whose child entries each open a
 * modal page manager, and supplies the registry key paths and layer name that the survey screens
 * share. The coordinate-input child is always created, while the road-detection and width-stake
 * children are added only when the Road package check passes. Each launcher casts the menu sender
 * to AppInstanceData and runs a job-selection check. It then fills a data object from the shared
 * DataCenter and returns the dialog's result, or Cancel if a precondition fails. The width-stake
 * launcher also requires a clockwise V0 direction and no kept station setup.
 */
using System.Windows.Forms;
using System.IO;
using ObveDex.Mobile.App.Properties;
using ObveDex.Mobile.DBManager;
using ObveDex.Mobile.UIParts;
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.App
{
	/// <summary>
	/// 縦横断測量
	/// 用語
	///  “BM設定”は“幅杭設定”とは違います。BM設定はその名の通りベンチマークの設定。
	/// </summary>
	public class SurveyXSection : RootModule
	{
		/// <summary>
		/// Root segment for every key built by GetRegKey and for RegRoot, so changing it moves
		/// where all stored stack values are read and written.
		/// </summary>
		private static string m_Root = "SurveyXSection";

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public SurveyXSection()
		{
			//子メニュー作成
			this.AppMenu = new AppMenuItem[1];
			this.AppMenu[0] = new AppMenuItem();
			this.AppMenu[0].LargeIcon = AppResources.LoadIcon(IconType.Xsec1);
			this.AppMenu[0].Title = Resources.TitleSurveyXSection;
			this.AppMenu[0].MenuItemString = MyMenuDefine.MenuItem_Survey_3DA.ToString();
			this.AppMenu[0].HelpContents = "surv_xseccoord_int";


			//子メニュー作成
			int nMenu = 1;
			
			// Road パッケージ存在チェック
			if (AppPackageTool.CheckPackageRoad()) nMenu = 3;
		
			// The size must match the slots filled below: 1 without the Road package, or 3 with
			// it, where indices 1 and 2 are assigned inside the same package check.
			this.AppMenu[0].ChildMenu = new AppMenuItem[nMenu];


			//座標入力
			this.AppMenu[0].ChildMenu[0] = new AppMenuItem();
			this.AppMenu[0].ChildMenu[0].LargeIcon = AppResources.LoadIcon(IconType.Xsec2);
			this.AppMenu[0].ChildMenu[0].Title = Resources.TitleSurveyXSecCoord;
			this.AppMenu[0].ChildMenu[0].ExecFunc = new AppMenuItem.ExecFunction(this.XSecCoord);
			this.AppMenu[0].ChildMenu[0].MenuItemString = MyMenuDefine.MenuItem_Survey_4aSk.ToString();


			// Road パッケージ存在時
			if (AppPackageTool.CheckPackageRoad())
			{
				//道路検出
				this.AppMenu[0].ChildMenu[1] = new AppMenuItem();
				this.AppMenu[0].ChildMenu[1].LargeIcon = AppResources.LoadIcon(IconType.Xsec3);
				this.AppMenu[0].ChildMenu[1].Title = Resources.TitleSurveyXSecRoad;
				this.AppMenu[0].ChildMenu[1].ExecFunc = new AppMenuItem.ExecFunction(this.XSecRoad);
				this.AppMenu[0].ChildMenu[1].MenuItemString = MyMenuDefine.MenuItem_Survey_4aRd.ToString();


				//幅杭手動
				this.AppMenu[0].ChildMenu[2] = new AppMenuItem();
				this.AppMenu[0].ChildMenu[2].LargeIcon = AppResources.LoadIcon(IconType.Xsec4);
				this.AppMenu[0].ChildMenu[2].Title = Resources.TitleSurveyXSecWL;
				this.AppMenu[0].ChildMenu[2].ExecFunc = new AppMenuItem.ExecFunction(XSection);
				this.AppMenu[0].ChildMenu[2].MenuItemString = MyMenuDefine.MenuItem_Survey_4aWH.ToString();
			}

		}


		#region AppMenu
		/// <summary>
		/// 座標入力
		/// </summary>
		/// <param name="sender"></param>
		/// <returns></returns>
		private DialogResult XSecCoord(object sender)
		{
			// The menu passes the application instance as sender; a sender of any other type
			// throws InvalidCastException here.
			AppInstanceData appData = (AppInstanceData)sender;

			// 環境依存対策
			JobManagerTool jobManagerTool = new JobManagerTool(appData.DataCenter);
			// Without a selected job, the coordinate page is never shown and Cancel goes back to
			// the menu.
			if (!jobManagerTool.CheckSelected_JobInfo()) return DialogResult.Cancel;

			XSecCoordData xsecData = new XSecCoordData();
			xsecData.DataCenter = appData.DataCenter;
			xsecData.StationSetup = appData.StationSetup;

			//座標入力モジュールを起動
			DialogResult result;
			// The page manager is disposed as soon as the modal dialog returns; only its
			// DialogResult leaves this method.
			using (XSecCoordPageManage page = new XSecCoordPageManage(xsecData))
			{
				result = page.ShowDialog();
			}
			return result;
		}


        /// <summary>
        /// 道路検出
        /// </summary>
        /// <param name="sender"></param>
        /// <returns></returns>
        private DialogResult XSecRoad(object sender)
        {
			AppInstanceData appData = (AppInstanceData)sender;

			// 環境依存対策
			JobManagerTool jobManagerTool = new JobManagerTool(appData.DataCenter);
			// Road detection requires a selected road job, unlike XSecCoord, which checks job
			// info.
			if (!jobManagerTool.CheckSelected_JobRoad()) return DialogResult.Cancel;

			XSecRoadData xsecData = new XSecRoadData();
            xsecData.DataCenter = appData.DataCenter;
            xsecData.StationSetup = appData.StationSetup;

            // BP,EPを求めておく
            BaseCalcAsBuildModule moAsB = new BaseCalcAsBuildModule(xsecData.DataCenter);
            // If the default BP/EP cannot be found, the road page is not opened. Their coordinates
            // and cumulative values are copied below so the page starts with them.
            if (!moAsB.FindDefaultBPEP()) return DialogResult.Cancel;

            // BP,EPを渡す
            xsecData.CoordBP = moAsB.CoordBP;
            xsecData.CoordEP = moAsB.CoordEP;
            xsecData.CumulativeBP = moAsB.CumulativeBP;
            xsecData.CumulativeEP = moAsB.CumulativeEP;

            //道路検出モジュールを起動
            DialogResult result;
            using (XSecRoadPageManage page = new XSecRoadPageManage(xsecData))
            {
                result = page.ShowDialog();
            }
            return result;
        }


        /// <summary>
        /// 幅杭点検出
        /// </summary>
        /// <param name="sender"></param>
        /// <returns></returns>
        private DialogResult XSection(object sender)
        {
            AppInstanceData appData = (AppInstanceData)sender;

            //データインスタンス初期化
            XSecData data = new XSecData();
            // DataCenter must be set before CheckVadirection, which reaches the current station
            // through it.
            data.DataCenter = appData.DataCenter;

			// 環境依存対策
			JobManagerTool jobManagerTool = new JobManagerTool(appData.DataCenter);
			if (!jobManagerTool.CheckSelected_JobRoad()) return DialogResult.Cancel;

			// Va0、オフセット方位参照方向設定が「逆向」かをチェックしてOKであれば起動
			if (!CheckVadirection(data)) return DialogResult.Cancel;

            //起動
            DialogResult result;
            using (XSectionPageManage page = new XSectionPageManage(data))
            {
                result = page.ShowDialog();
            }
            return result;
        }


        #endregion

		#region 共通メソッド
		/// <summary>
		/// Va0、オフセット方位参照方向設定が「逆向」かをチェックしてOKであれば起動
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
        private bool CheckVadirection(XSecData data)
        {
            // Reads the stored angle parameters; the width-stake module runs only with a ClockWise
            // V0 direction.
            AnglePrmIO anglePrmIO = new AnglePrmIO();
            anglePrmIO.Read();

            if (anglePrmIO.V0Direction != AngleV0Direction.ClockWise)
            {
                // ガイダンスメッセージ
                MesBox.Show(Resources.WarMes_Va0isAvairable, MessageBoxIcon.Warning);

                // 初期設定画面呼出し
                using (InitialPrmForm frm = new InitialPrmForm(data.DataCenter.CurrentStation))
                {
                    frm.ActivePages = InitialPrmForm.Pages.WayDirection;
                    frm.ShowDialog();
                }

                // Re-read after the settings form closes, so a change the user made on the
                // WayDirection page is seen by the next check.
                anglePrmIO.Read();
            }

            // If the direction is still not ClockWise after the user had the chance to change it,
            // the launch is refused and XSection returns Cancel.
            if (anglePrmIO.V0Direction != AngleV0Direction.ClockWise) return false;

            // 既設定の場合はクリアメッセージ
            if (data.DataCenter.CurrentStation.SetupDone)
            {
                // An existing station setup is cleared only on Yes; any other answer aborts the
                // launch, so the module never starts over a kept setup.
                if (MesBox.Show(Resources.MessageConfirmStnClear, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    data.DataCenter.CurrentStation.ClearSetup();
                }
                else
                {
                    return false;
                }
            }

            return true;
        }


		/// <summary>
		/// レジストリのキーパスを取得する
		/// </summary>
		private static string GetRegKey(string keyName)
        {
			// Path.Combine joins with the directory separator, e.g. "StakeHeight" gives
			// "SurveyXSection\StakeHeight" on Windows.
			return Path.Combine(m_Root, keyName);
        }
		/// <summary>
		/// 高低・幅杭レジストリキー
		/// </summary>
		public static string StackStakeHeight
		{
			get { return GetRegKey("StakeHeight"); }
		}
		/// <summary>
		/// 高低・幅杭レジストリキー
		/// </summary>
		public static string StackLengthWidth
		{
			get { return GetRegKey("LengthWidth"); }
		}
		/// <summary>
		/// high low横断のレジストリキー
		/// </summary>
		public static string StackHeightCenter
		{
			get { return GetRegKey("HeightCenter"); }
		}
		/// <summary>
		/// high low横断のレジストリキー
		/// </summary>
		public static string StackLengthEccentric
		{
			get { return GetRegKey("LengthEccentric"); }
		}
		/// <summary>
		/// 座標入力縦横断の変更（20220806）
		/// </summary>
		public static string StackCoordHeightRefPoint
		{
			get { return GetRegKey("CoordHeightRefPoint"); }
		}
		/// <summary>
		/// 座標入力縦横断の変更（20220806）
		/// </summary>
		public static string StackCoordHeightCenterPoint
		{
			get { return GetRegKey("CoordHeightCenterPoint"); }
		}
		/// <summary>
		/// 現場用のレジストリキー
		/// </summary>
		public static string RegRoot
		{
			// Unlike the Stack* keys, which start at m_Root, this path adds an "App" segment in
			// front: "App\SurveyXSection".
			get { return Path.Combine("App", m_Root); }
		}
		/// <summary>
		/// 当方延長側設定のレジストリキー
		/// </summary>
		public static string RegWay
		{
			// Returned as a bare name without the m_Root prefix, unlike the Stack* keys.
			get { return "Way"; }
		}
		/// <summary>
		/// 器械搬入位置設定のレジストリに使用するキー
		/// </summary>
		public static string RegInstrumentPosition
		{
			// Also a bare name without the m_Root prefix.
			get { return "InstrumentPosition"; }
		}

		/// <summary>
		/// ポール標高のリスト
		/// </summary>
		public static string StackPoleHeight
		{
			get { return GetRegKey("PoleHeight"); }
		}
		/// <summary>
		/// ポール幅のリスト
		/// </summary>
		public static string StackPoleWidth
		{
			get { return GetRegKey("PoleWidth"); }
		}
		/// <summary>
		/// レイヤ名
		/// </summary>
		public static string LayerName
        {
			// Fixed name, not built from m_Root.
			get { return "SurveyXSectionLayer"; }
        }

		
		#endregion
	}
}
