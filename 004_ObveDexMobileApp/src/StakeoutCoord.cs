/*
 * Registers the coordinate stakeout menu and starts its two modes. The constructor builds one top
 * menu item with two children, one calling CoordPoint and one calling CoordList. Both handlers
 * take the caller's AppInstanceData and build a StakeoutCoordData on its data center and station
 * setup. Only if a job is selected do they reset the coordinate check, initialise the station,
 * show CoordPageForm modally and clear the station after it closes. The two handlers differ only
 * in the flag passed to CoordPageForm, and static members build registry key paths under a fixed
 * root.
 */
using System.Windows.Forms;
using ObveDex.Mobile.Cad;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.DataCenter;
using ObveDex.Mobile.UIParts;
using ObveDex.Mobile.Settings;

namespace ObveDex.Mobile.App
{
    public class StakeoutCoord : RootModule
    {
        public StakeoutCoord()
        {
            AppMenu = new AppMenuItem[1];
            AppMenu[0] = new AppMenuItem();
            AppMenu[0].LargeIcon = AppResources.LoadIcon(IconType.CoordPoint);
            AppMenu[0].Title = global::ObveDex.Mobile.App.Properties.Resources.TitleStakeoutCoord;
            AppMenu[0].MenuItemString = MyMenuDefine.MENU_STAKEOUT_COORD.ToString();
            // Sized for exactly the two children filled in below; adding a mode means enlarging
            // this array.
            AppMenu[0].ChildMenu = new AppMenuItem[2];
            AppMenu[0].HelpContents = "so_coord";
            // 座標計算
            AppMenu[0].ChildMenu[0] = new AppMenuItem();
            AppMenu[0].ChildMenu[0].LargeIcon = AppResources.LoadIcon(IconType.CoordInput1);
            AppMenu[0].ChildMenu[0].Title = global::ObveDex.Mobile.App.Properties.Resources.TitleStakeoutCoordPoint;
            AppMenu[0].ChildMenu[0].ExecFunc = new AppMenuItem.ExecFunction(this.CoordPoint);
            AppMenu[0].ChildMenu[0].MenuItemString = MyMenuDefine.MENU_STAKEOUT_COORD_POINT.ToString();
            // 座標リスト
            AppMenu[0].ChildMenu[1] = new AppMenuItem();
            AppMenu[0].ChildMenu[1].LargeIcon = AppResources.LoadIcon(IconType.CoordInput2);
            AppMenu[0].ChildMenu[1].Title = global::ObveDex.Mobile.App.Properties.Resources.TitleStakeoutCoordList;
            AppMenu[0].ChildMenu[1].ExecFunc = new AppMenuItem.ExecFunction(this.CoordList);
            AppMenu[0].ChildMenu[1].MenuItemString = MyMenuDefine.MENU_STAKEOUT_COORD_LIST.ToString();
        }

        #region ExecFunctionイベント

        /// <summary>
        /// 座標計算
        /// </summary>
        /// <param name="sender">呼び出し元インスタンスID</param>
        private DialogResult CoordPoint(object sender)
        {
            // 引数デシリアライズ
            AppInstanceData appData = (AppInstanceData)sender;

            // 引数格納
            StakeoutCoordData data = new StakeoutCoordData();

            data.DataCenter = appData.DataCenter;
            data.StationSetup = appData.StationSetup;

            // Stays OK when no job is selected, so the menu gets OK even though no form was shown.
            DialogResult ret = DialogResult.OK;
            JobManagerTool ts = new JobManagerTool(data.DataCenter);
            if (ts.CheckSelected_JobInfo() == true)
            {
                // Reset before InitStation, so each entry starts with the coordinate check marked
                // not done.
                data.StationSetup.CoordCheckDone = false;
                data.InitStation();

                using (CoordPageForm form = new CoordPageForm(data, false))
                {
                    ret = form.ShowDialog();
                }

                // Runs after the using block has disposed the form, pairing the InitStation call
                // above.
                data.ClearStation();
            }

            return ret;
        }

        /// <summary>
        /// 座標リスト
        /// </summary>
        /// <param name="sender">呼び出し元インスタンスID</param>
        private DialogResult CoordList(object sender)
        {
            // 引数デシリアライズ
            AppInstanceData appData = (AppInstanceData)sender;

            // 引数格納
            StakeoutCoordData data = new StakeoutCoordData();

            data.DataCenter = appData.DataCenter;
            data.StationSetup = appData.StationSetup;

            DialogResult ret = DialogResult.OK;
            JobManagerTool ts = new JobManagerTool(data.DataCenter);
            if (ts.CheckSelected_JobInfo() == true)
            {
                data.StationSetup.CoordCheckDone = false;
                data.InitStation();

                // true selects the list mode; CoordPoint passes false and otherwise runs identical
                // steps.
                using (CoordPageForm form = new CoordPageForm(data, true))
                {
                    ret = form.ShowDialog();
                }

                data.ClearStation();
            }

            return ret;
        }
        #endregion
        #region registory

        internal static string RegRoot
        {
            get
            {
                return "StakeoutCoord";
            }
        }
        /// <summary>
        /// Path.Combine joins with the platform separator, so on Windows GetRegKey("CoordP0") gives
        /// StakeoutCoord\CoordP0.
        /// </summary>
        private static string GetRegKey(string keyName)
        {
            return System.IO.Path.Combine(RegRoot, keyName);
        }
        // P0カラー
        internal static string StackCoordP0
        {
            get
            {
                return GetRegKey("CoordP0");
            }
        }
        #endregion

    }
}
