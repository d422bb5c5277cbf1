/*
 * Holds the state of a coordinate stakeout session: the stakeout points, their database rows, the
 * related forms and a cached CAD viewport. ReadFromDB loads every row through CoordStakeout and
 * resolves each row's coordinate into a BaseStakeoutInfo in row order. SetupMeasured then copies
 * the measured and recorded flags onto the points, matching them by CoordID. SetFromDB reloads
 * only the rows and reapplies the flags to a point list the caller already has. The viewport is
 * saved from the road CAD control while it is visible and reused for later zooms.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using ObveDex.Mobile.Cad;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.DataCenter;
using ObveDex.Mobile.StationSetup;
using ObveDex.Mobile.TSMeasure;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// 座標杭打ちデータクラス
    /// </summary>
    internal class StakeoutCoordData : BaseStakeoutData
    {
        #region properties

        /// <summary>
        /// Paired with CoordSOInfoList by CoordID in SetupMeasured, not by index.
        /// </summary>
        private List<BaseStakeoutInfo> m_stakeoutInfoList = new List<BaseStakeoutInfo>();

        /// <summary>
        /// 放針座標リスト
        /// </summary>
        public List<BaseStakeoutInfo> StakeoutInfoList
        {
            get { return m_stakeoutInfoList;}
            set { m_stakeoutInfoList = value; }
        }
        private List<CoordSOInfo> m_CoordSOInfoList = new List<CoordSOInfo>();

        /// <summary>
        /// 放針座標リスト
        /// </summary>
        public List<CoordSOInfo>  CoordSOInfoList
        {
            get { return m_CoordSOInfoList; }
            set { m_CoordSOInfoList = value; }
        }

        public CoordListInitialForm CoordListInitialSettingForm
        {
            get;
            set;
        }

        public CoordListSelectForm CoordListSelectForm
        {
            get;
            set;
        }
        public CoordListChoiceForm CoordListChoiceForm
        {
            get;
            set;
        }
        /// <summary>
        /// Holds the last visible view, or stays null until SetViewPortFromZoomWindow first runs
        /// while the control is visible.
        /// </summary>
        private Coordinate[] m_ViewPort;
        

        public Coordinate[] ViewPort
        {
            set { m_ViewPort = value; }
            get { return m_ViewPort; }
        }

        /// <summary>
        /// Zooms only when the control is visible and the viewport passes IsViewPortUseful; a null
        /// or degenerate viewport leaves the current view as it is.
        /// </summary>
        public void ZoomWindowByViewPort(CadControl roadCadControl, Coordinate[] viewPort)
        {
            // Zoomのたびにrendar処理してラグが発生するのでViewPortを使いまわすことで
            // Zoomの処理の頻度を減らす
            if (roadCadControl.Visible && viewPort != null && IsViewPortUseful(viewPort))
            {
                roadCadControl.ZoomWindow(viewPort);
            }
        }

        public void ZoomWindowByViewPort(RoadCadControl roadCadControl)
        {
            ZoomWindowByViewPort(roadCadControl, this.ViewPort);
        }

        /// <summary>
        /// Needs at least two points, and the first two must differ in 2D per RoundCalc.Equals2D;
        /// e.g. (0,0),(0,0) gives false and (0,0),(10,5) gives true, and extra points are not
        /// checked.
        /// </summary>
        public bool IsViewPortUseful(Coordinate[] viewPort)
        {
            if (viewPort == null)
            {
                return false;
            }

            if (viewPort.Length >= 2)
            {
                if (!RoundCalc.Equals2D(viewPort[0], viewPort[1]))
                {
                    return true;
                }
            }
            return false;
        }

        public void SetViewPortFromZoomWindow(RoadCadControl roadCadControl)
        {
            // Zoom操作ははこの２箇所で行われる

            // 案内画面を一度も表示せずに終了してしまうと
            // ViewPortに何もセットされないので、初回の表示速度を上げることを優先する

            // このメソットでのVisibleはMain画面上設定のRoad画面表示有無で切り替え
            if (roadCadControl.Visible)
            {
                // Only updated while visible; when the control is hidden the previous ViewPort is
                // kept.
                ViewPort = roadCadControl.GetCurrentViewport();
            }
        }
#endregion

        #region Databace

        /// <summary>
        /// ﾃﾞｰﾀﾍﾞｰｽから現況座標、放針座標のﾘｽﾄ作成
        /// </summary>
        internal void ReadFromDB()
        {
            // ﾃﾞｰﾀﾍﾞｰｽから現況座標、放針座標のﾘｽﾄ作成
            List<BaseStakeoutInfo> listInfo = null;
            List<CoordSOInfo> listCoordSOInfo = null;

            // Null lists make the private overload create new ones, so both properties receive
            // fresh lists.
            ReadFromDB(ref listInfo, ref listCoordSOInfo);

            StakeoutInfoList = listInfo;
            CoordSOInfoList = listCoordSOInfo;

        }

        /// <summary>
        /// ﾃﾞｰﾀﾍﾞｰｽからﾃﾞｰﾀ取得。
        /// </summary>
        /// <param name="listInfo">参照渡し</param>
        /// <param name="listCoordSOInfo">参照渡し</param>
        private void ReadFromDB(ref List<BaseStakeoutInfo> listInfo, ref  List<CoordSOInfo> listCoordSOInfo)
        {
            // それぞれのリストがnullならば
            if (listInfo == null)
                listInfo = new List<BaseStakeoutInfo>();
            // それぞれを十分確保されていれば、クリアして空に
            listInfo.Clear();

            if (listCoordSOInfo == null)
                listCoordSOInfo = new List<CoordSOInfo>();
            listCoordSOInfo.Clear();

            // 座標放射座標テーブルから座標放射ポイントのリストを取得
            CoordStakeout cs = new CoordStakeout(this.DataCenter);
            // Replaces the list created and cleared above with the one read from the database, and
            // point order follows this list.
            listCoordSOInfo = cs.GetCoordSOInfoList();

            // すべてのデータが格納されたリストを取得
            foreach (CoordSOInfo info in listCoordSOInfo)
            {

                // One lookup per stored row, by its CoordID.
                BaseListForm.CoordinateAllList allList = CoordListChoiceForm.GetCoordinateAllListFromCoordID(this.DataCenter, info.CoordID);

                // CoordinateAllListからSurveyCoordinateへ変換
                SurveyCoordinate coord = CoordinateControl.ConvertToSurveyCoordinate(allList.CoordBase);

                BaseStakeoutInfo baseStakeoutInfo = new BaseStakeoutInfo(coord);
                listInfo.Add(baseStakeoutInfo);
                
            }

            //記録＆計測済みかどうか
            SetupMeasured(listCoordSOInfo, ref listInfo);
        }


        /// <summary>
        /// 計測済み・記録済みの状態を設定
        /// </summary>
        /// <param name="listCoordSOInfo"></param>
        /// <param name="listInfo"></param>
        private void SetupMeasured(List<CoordSOInfo> listCoordSOInfo, ref List<BaseStakeoutInfo> listInfo)
        {
            foreach (BaseStakeoutInfo info in listInfo)
            {
                // The first row with the same CoordID is used; a point with no matching row keeps
                // its current TsRawData and Record.
                CoordSOInfo value = listCoordSOInfo.Find(aa => aa.CoordID == info.StakeoutCoordinate.CoordID);

                if (value != null)
                {
                    // A measured row gets an empty TSRawData as a non-null marker, since raw
                    // values are not read here; an unmeasured row gets null.
                    if (value.Measured == true)
                    {
                        //数値計測済のデータを取得
                        info.TsRawData = new TSRawData();
                    }
                    else
                    {
                        info.TsRawData = null;
                    }

                    info.Record = value.Recorded;
                }
            }
        }

        /// <summary>
        /// ﾃﾞｰﾀﾍﾞｰｽから放射ポイント取得。
        /// </summary>
        /// <param name="listInfo">格納されるList(参照渡し)</param>
        internal void ReadFromDB(ref List<BaseStakeoutInfo> listInfo)
        {
            // ﾃﾞｰﾀﾍﾞｰｽから現況座標、放針座標のﾘｽﾄ作成
            List<CoordSOInfo> listCoordSOInfo = null;
            // Fills the caller's list in place when non-null, updates CoordSOInfoList, and leaves
            // StakeoutInfoList untouched.
            ReadFromDB(ref listInfo, ref listCoordSOInfo);
            CoordSOInfoList = listCoordSOInfo;
        }
        #endregion

        #region Save

        /// <summary>
        /// DBから取得したデータをヘッダーに保存
        /// </summary>
        internal void SetFromDB(List<BaseStakeoutInfo> listInfo)
        {
            // Clears the existing list objects, so other holders of them see them empty; passing
            // StakeoutInfoList itself as listInfo empties it here.
            CoordSOInfoList.Clear();
            StakeoutInfoList.Clear();

            // 座標放射座標テーブルから座標放射ポイントのリストを取得
            CoordStakeout cs = new CoordStakeout(this.DataCenter);
            CoordSOInfoList = cs.GetCoordSOInfoList();

            SetupMeasured(CoordSOInfoList, ref listInfo);

            // Adopts the caller's list as the same reference, now carrying flags from the freshly
            // read rows.
            StakeoutInfoList = listInfo;
        }
        #endregion

    }
}
