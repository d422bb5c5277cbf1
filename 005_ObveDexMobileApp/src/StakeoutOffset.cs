/*
 * Entry module for the offset stakeout. The constructor registers one menu item whose action is
 * Offset. Offset builds a fresh OffsetData from the running app's data center and station setup,
 * then shows the offset page form as a modal dialog. The class also supplies the registry root and
 * the stack names under it that the offset forms use to remember inputs.
 */
using System.Windows.Forms;
using ObveDex.Mobile.AppUnit;
using ObveDex.Mobile.AppUnit.DataCenter;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.Common.Calculation;
using ObveDex.Mobile.UIParts;
using System.IO;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// スタックアウトオフセットモジュール。
    /// </summary>
    public class StakeoutOffset : RootModule
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public StakeoutOffset()
        {
            // メニューアイテムを設定します。
            //メニュー項目作成
            this.AppMenu = new AppMenuItem[1];
            this.AppMenu[0] = new AppMenuItem();
            this.AppMenu[0].LargeIcon = AppResources.LoadIcon(IconType.Stakeout_Offset);
            this.AppMenu[0].Title = Properties.Resources.TitleStakeoutOffset;
            this.AppMenu[0].ExecFunc = new AppMenuItem.ExecFunction(this.Offset);
            this.AppMenu[0].MenuItemString = MyMenuDefine.MainIndex92.ToString();
        }

        /// <summary>
        /// 実行
        /// </summary>
        /// <param name="sender"></param>
        /// <returns>実行後のアクション</returns>
        private DialogResult Offset(object sender)
        {
            // The menu passes the app instance data as sender, and the cast relies on that type.
            AppInstanceData appInstanceData = (AppInstanceData)sender;

            // オフセットモジュールのデータ
            OffsetData data = new OffsetData();
            data.DataCenter = appInstanceData.DataCenter;
            data.StationSetup = appInstanceData.StationSetup;

            // JOBが選択済みであるかチェック
            JobManagerTool jobManagerTool = new JobManagerTool(data.DataCenter);
            // Without a selected job nothing is shown, yet OK is still returned.
            if (jobManagerTool.CheckSelected_JobInfo())
            {
                // API21解決対策
                data.StationSetup.CoordCheckDone = false;

                // Result and raw data are reset and the station initialized before the form opens;
                // ClearStation undoes the station part after the modal dialog returns.
                data.Clear();
                data.InitStation();
                using (OffsetPageForm offsetPageForm = new OffsetPageForm(data))
                {
                    offsetPageForm.ShowDialog();
                }

                data.ClearStation();
            }

            return DialogResult.OK;
        }

        #region Register

        internal static string RegRoot
        {
            get
            {
                return "StakeoutOffset";
            }
        }

        /// <summary>
        /// レジストリキー取得
        /// </summary>
        private static string GetRegKey(string keyName)
        {
            // Joined with Path.Combine, so on Windows the key "Height" becomes
            // StakeoutOffset\Height.
            return Path.Combine(RegRoot, keyName);
        }

        /// <summary>
        /// 座標リストのスタック名
        /// </summary>
        internal static string StackCoordP1
        {
            get { return GetRegKey("CoordP1"); }
        }

        /// <summary>
        /// 座標リストのスタック名
        /// </summary>
        internal static string StackCoordP2
        {
            get { return GetRegKey("CoordP2"); }
        }

        /// <summary>
        /// 測定距離リストのスタック名
        /// </summary>
        internal static string StackDistance
        {
            get { return GetRegKey("Distance"); }
        }

        /// <summary>
        /// 幅リストのスタック名
        /// </summary>
        internal static string StackWidth
        {
            get { return GetRegKey("Width"); }
        }

        /// <summary>
        /// Stack names read and written by the height and slope combo boxes of the selection form.
        /// </summary>
        internal static string StackHeight
        {
            get { return GetRegKey("Height"); }
        }

        internal static string StackSlope
        {
            get { return GetRegKey("Slope"); }
        }
        #endregion
        }
}
