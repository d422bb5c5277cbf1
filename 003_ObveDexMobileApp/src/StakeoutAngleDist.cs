/*
 * Registers one menu entry for angle-distance stakeout and runs it. The entry's handler builds an
 * AngleDistData from the caller's data center and station setup. Only when a job is selected does
 * it initialize the station, show the page form if its start page opened, and then clear the
 * station. It also supplies the registry key paths under which the initial form stacks its length,
 * angle and height inputs.
 */
using System.Windows.Forms;
using System.Data.OleDb;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.Communications;
using ObveDex.Mobile.UIParts;
using ObveDex.Mobile.Common.CommandLine;


namespace ObveDex.Mobile.App
{
	public class StakeoutAngleDist : RootModule
	{
		public StakeoutAngleDist()
		{
            // メニュー登録
            this.AppMenu = new AppMenuItem[1];
			this.AppMenu[0] = new AppMenuItem();
            this.AppMenu[0].LargeIcon = AppResources.LoadIcon(AppResources.IconType.MenuAnglDist);
			this.AppMenu[0].Title = Properties.Resources.TitleStakeoutAngleDist;
			this.AppMenu[0].ExecFunc = new AppMenuItem.ExecFunction(AngleDist);
			this.AppMenu[0].MenuItemString = MyMenuDefine.AngleDistOffsetSO.ToString();
		}

		private DialogResult AngleDist(
			object sender)
		{
			// sender must be AppInstanceData; the cast throws otherwise.
			AppInstanceData appInstanceData = (AppInstanceData)sender;
			// 角度距離用データ
			AngleDistData data = new AngleDistData();
			data.DataCenter = appInstanceData.DataCenter;
			data.StationSetup = appInstanceData.StationSetup;

			// ジョブが選択されているか確認
			JobManagerTool jobManagerTool = new JobManagerTool(data.DataCenter);
			if (jobManagerTool.CheckSelected_JobInfo())
			{
                // 局をデフォルトの値に初期化する
                data.InitStation();

				using (AngleDistPageForm frm = new AngleDistPageForm(data))
				{
					// ページ移動の前にキャンセルボタンを押されたら０ページに帰ってくるが
					// ５番が表示される。その振る舞いを止めるために。
					// Dlgが開けないことを確認。
					// Stakeout移動せずにInitialで終了したとき何もしない、になる
					if (frm.m_SettingStatus == true)
					{
						// Shown only when the start page opened; otherwise the form is disposed
						// without being displayed.
						frm.ShowDialog();
					}
				}

                // 局を使われていない値に戻します。
                data.ClearStation();
			}

			// OK is returned whether or not a job was selected or the dialog was shown.
			return DialogResult.OK;
		}

        #region	レジストリキー

        /// <summary>
        /// スタックで使用するレジストリの親キー
        /// </summary>
        private static string RegRoot
        {
            get { return "StakeoutAngleDist"; }
        }

        /// <summary>
        /// スタック用のレジストリキー
        /// </summary>
        /// <param name="keyName"></param>
        /// <returns></returns>
        static string GetRegKey(string keyName)
        {
            // Example: "Length" becomes "StakeoutAngleDist\Length" with the Windows path
            // separator.
            return System.IO.Path.Combine(RegRoot, keyName);
        }

        internal static string StackLength
        {
            get { return GetRegKey("Length"); }
        }
        internal static string StackAngle
        {
            get { return GetRegKey("Angle"); }
        }
        internal static string StackHeight
        {
            get { return GetRegKey("Height"); }
        }

        #endregion
    }
}
