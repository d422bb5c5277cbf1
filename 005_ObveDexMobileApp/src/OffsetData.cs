/*
 * Holds the state of one offset stakeout run and computes the stakeout point from it. Two observed
 * points (CoordP1 and CoordP2, built from raw observations by CalcMsrPoints) plus an offset
 * length, width and height are passed to BasicCalc2D.GetCoordFromOffset. A successful result is
 * wrapped in a BaseStakeoutInfo carrying the current stakeout point name. SelectWayRefPoint
 * decides which observed point is the reference, and P1HeightConst decides whether the other point
 * takes the reference's elevation. One instance is handed from form to form, and Clear and
 * DataHAReset drop the result and raw observations between runs.
 */
using ObveDex.Mobile.AppUnit;
using ObveDex.Mobile.AppUnit.DataCenter;
using ObveDex.Mobile.Cad;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.Common.Calculation;
using ObveDex.Mobile.Common.Survey;
using ObveDex.Mobile.TSMeasure;
using ObveDex.Mobile.UIParts;
using System.Windows.Forms;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// オフセットモジュールのデータ
    /// </summary>
    internal class OffsetData : BaseStakeoutData
    {
        #region Value
        /// <summary> 法線方向のオフセット幅 </summary>
        Distance m_Length = Distance.DataEmpty;

        /// <summary> 垂直方向のオフセット幅 </summary>
        Distance m_Width = Distance.DataEmpty;       

        /// <summary> 法面の高さ </summary>
        Distance m_Height = Distance.DataEmpty;

        /// <summary> 杭座標入力方法 </summary>
        DefSelectWayCoord m_SelectWayCoord = DefSelectWayCoord.Survey;

        /// <summary> 杭座標観測値を削除するか </summary>
        bool m_clearOservedCoord = true;

        /// <summary>
        /// Result of the last successful calculation: null after Clear, and left as it was when a
        /// calculation fails.
        /// </summary>
        private  BaseStakeoutInfo m_stakeoutInfo;

        // 画面を行き来しても保持
        private bool m_SelectWayRefPoint = false;
        private DefSelectWayHeight m_SelectWayHight = DefSelectWayHeight.Height;       
        /// <summary>
        /// When true, GetCoordP2 replaces the second point's elevation with the reference point's
        /// before the offset is computed.
        /// </summary>
        private bool m_P1HeightConst = false;
        private CadIconEntity m_CadIconEntity;

        /// <summary> 再器械点補正リストで選択したか </summary>
        private bool m_ReStationSetup;

        /// <summary> 杭名称 </summary>
        string m_StakeoutPointName = Properties.Resources.StakeoutPoint;

        /// <summary> オフセット前座標 観測値 </summary>
        private SurveyCoordinate m_CoordP1 = new SurveyCoordinate();

        /// <summary> オフセット前座標 コーディネートメジャー観測値 </summary>
        private SurveyCoordinate m_CoordP2 = new SurveyCoordinate();

        /// <summary> 決定点観測データ </summary>
        TSRawData m_TSRawDataP1 = new TSRawData();

        /// <summary> レーザ点観測データ </summary>
        TSRawData m_TSRawDataP2 = new TSRawData();
        #endregion

        #region Prop
        /// <summary>
        /// 算出結果
        /// </summary>
        public BaseStakeoutInfo StakeoutInfo
        {
            get { return m_stakeoutInfo; }
            set { m_stakeoutInfo = value; }
        }

        #region ステークアウトプロパティ
        /// <summary>
        /// 法線方向のオフセット幅
        /// </summary>
        public Distance Length
        {
            get { return m_Length; }
            set { m_Length = value; }
        }

        /// <summary>
        /// 垂直方向のオフセット幅
        /// </summary>
        public Distance Width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        /// <summary>
        /// 法面の高さ
        /// </summary>
        public Distance Height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        /// <summary>
        /// 幅水平入力方法
        /// </summary>
        public bool SelectWayRefPoint
        {
            get { return m_SelectWayRefPoint; }
            set { m_SelectWayRefPoint = value; }
        }

        /// <summary>
        /// 高さ設定方法
        /// </summary>
        public DefSelectWayHeight SelectWayHeight
        {
            get { return m_SelectWayHight; }
            set { m_SelectWayHight = value; }
        }

        /// <summary>
        /// 杭座標入力方法
        /// </summary>
        public DefSelectWayCoord SelectWayCoord
        {
            get { return m_SelectWayCoord; }
            set 
            {
                // The flag is raised only on a real change, so assigning the current method again
                // keeps the observed coordinates; nothing in this class lowers it again.
                if (m_SelectWayCoord != value)
                {
                    ClearObservedCoord = true;

                }

                m_SelectWayCoord = value;
            }
        }

        /// <summary>
        /// P1の高さを考慮するチェックボックス
        /// </summary>
        public bool P1HeightConst
        {
            get { return m_P1HeightConst; }
            set { m_P1HeightConst = value; }
        }

        /// <summary>
        /// 杭座標入力方法切替時に杭座標観測値を削除
        /// </summary>
        public bool ClearObservedCoord
        {
            get { return m_clearOservedCoord; }
            set { m_clearOservedCoord = value; }
        }

        /// <summary>
        /// アイコン
        /// </summary>
        public CadIconEntity CadIconEntity
        {
            get { return m_CadIconEntity; }
            set { m_CadIconEntity = value; }
        }
        
        /// <summary>
        /// 再器械点補正リストで選択したか
        /// </summary>
        public bool ReStationSetup
        {
            get { return m_ReStationSetup; }
            set { m_ReStationSetup = value; }
        }

        /// <summary>
        /// 杭名称
        /// </summary>
        public string StakeoutPointName
        {
            // Read-only from outside: it starts as the StakeoutPoint resource string and changes
            // only through IncrementStakeoutPoineName.
            get { return m_StakeoutPointName; }
        }

        #endregion

        #region フォーム
        /// <summary>
        /// WH_SelectPrmForm
        /// </summary>
        public OffsetPrmForm OffsetPrmForm { get; set; }
        /// <summary>
        /// OffsetHeight_SelectPrmForm
        /// </summary>
        public OffsetPrmSelectForm OffsetPrmSelectForm { get; set; }

        #endregion

        #region 観測値
        /// <summary>
        /// オフセット前座標 観測値
        /// </summary>
        public SurveyCoordinate CoordP1
        {
            get { return m_CoordP1; }
            set { m_CoordP1 = value; }
        }

        /// <summary>
        /// オフセット前座標 コーディネートメジャー観測値
        /// </summary>
        public SurveyCoordinate CoordP2
        {
            get { return m_CoordP2; }
            set { m_CoordP2 = value; }
        }

        /// <summary>
        ///基準点生データ-決定点観測データ
        /// </summary>
        public TSRawData TSRawDataP1
        {
            get { return m_TSRawDataP1; }
            set { m_TSRawDataP1 = value; }
        }

        /// <summary>
        /// 基準点生データ-レーザ点観測データ
        /// </summary>
        public TSRawData TSRawDataP2
        {
            get { return m_TSRawDataP2; }
            set { m_TSRawDataP2 = value; }
        }
        #endregion
        #endregion
        #region Define Constant Field

        /// <summary>
        /// 杭座標入力方法
        /// </summary>
        public enum DefSelectWayCoord : int
        {
            /// <summary>データベースから入力する</summary>
            SelectFromDB = 0,
            /// <summary>現場で測定する</summary>
            Survey = 1,
        }

        /// <summary>
        /// 高さ設定方法
        /// </summary>
        public enum DefSelectWayHeight : int
        {
            /// <summary>高さ設定</summary>
            Height = 0,
            /// <summary>勾配を入れる</summary>
            Slope = 1,
        }
        #endregion

        #region Mehtod

        /// <summary>
        /// 計算
        /// </summary>
        /// <returns>計算可能か</returns>
        public bool CalcStakeOutOffset()
        {
            // Turns any failing status into a single warning box, so callers only need the
            // boolean; on false the previous StakeoutInfo is kept.
            BasicCalc2D.Status calcResult = this.CalcStakeOutOffsetMain();
            if (calcResult == BasicCalc2D.Status.Succeeded)
            {

                return true;
            }

            string message;
            switch (calcResult)
            {
                case BasicCalc2D.Status.SameCoordinate:
                    message = Properties.Resources.MsgErrorSameCoord;
                    break;

                case BasicCalc2D.Status.InvalidParameter:
                    message = Properties.Resources.MsgErrorParameter;
                    break;

                case BasicCalc2D.Status.InvalidCoordinate:
                // Any status not listed above falls through to the invalid-coordinate message, so
                // no failure ends without a warning.
                default:
                    message = Properties.Resources.MsgErrorInvalidCoord;
                    break;
            }

            MesBox.Show(message, MessageBoxIcon.Warning);
            return false;
        }

        /// <summary>
        /// 杭ずれ量算出
        /// </summary>
        /// <returns>結果ステータス</returns>
        private BasicCalc2D.Status CalcStakeOutOffsetMain()
        {
            BasicCalc2D.Status result;
            Coordinate coordP3 = new Coordinate();
            Coordinate coordP2 = new Coordinate();

            // Chooses which observed point is the second argument and, when P1HeightConst is set,
            // levels its elevation to the reference.
            this.GetCoordP2(out coordP2);

            if (!SelectWayRefPoint)
            {
                // Normal orientation: CoordP1 is the reference and the offsets are passed as
                // entered.
                result = BasicCalc2D.GetCoordFromOffset(m_CoordP1.Coordinate, coordP2, m_Length, m_Width, m_Height, out coordP3);
            }
            else
            {
                // Reversed orientation: CoordP2 is the reference and CoordP1 the second point, and
                // Length and Width are passed negated (2.0 and 1.5 become -2.0 and -1.5) while
                // Height keeps its sign.
                result = BasicCalc2D.GetCoordFromOffset(m_CoordP2.Coordinate, coordP2, -1 * m_Length, -1 * m_Width, m_Height, out coordP3);
            }

            if (result != BasicCalc2D.Status.Succeeded)
            {
                // Returning before the result is built means a failed run leaves m_stakeoutInfo
                // untouched.
                return result;
            }

            // Only success reaches here; the point name is copied in now, so a later rename has to
            // go through IncrementStakeoutPoineName to reach the result.
            SurveyCoordinate newCoordinate = new SurveyCoordinate(coordP3);
            newCoordinate.PointName = this.m_StakeoutPointName;

            m_stakeoutInfo = new BaseStakeoutInfo(newCoordinate);
             
            return result;
        }

        /// <summary>
        /// P2座標を高さ変更方法によって計算
        /// </summary>
        /// <param name="coordP2"></param>
        private void GetCoordP2(out Coordinate coordP2)
        {
            // Same swap as in CalcStakeOutOffsetMain: the reference here must match the first
            // point passed there, or the elevation copy below would take the wrong point's Z.
            Coordinate coordRef;

            if (!SelectWayRefPoint)
            {
                coordRef = this.CoordP1.Coordinate;
                coordP2 = this.CoordP2.Coordinate;
            }
            else
            {
                coordRef = this.CoordP2.Coordinate;
                coordP2 = this.CoordP1.Coordinate;
            }

            if (P1HeightConst)
            {
                // Keeps N and E and takes the reference Z; for example, reference Z 10.0 and
                // second point (N 5.0, E 3.0, Z 12.5) give (5.0, 3.0, 10.0).
                coordP2 = new Coordinate(coordP2.N, coordP2.E, coordRef.Z);             
            }
        }

        /// <summary>
        /// 測点名称アップダウン
        /// </summary>
        public void IncrementStakeoutPoineName(string input)
        {
            // The incremented name becomes the default for the next point and is also written into
            // the current result, so a successful calculation must have set StakeoutInfo before
            // this is called.
            m_StakeoutPointName = PointNameUtility.IncrementPointName(input);

            m_stakeoutInfo.StakeoutCoordinate.PointName = this.m_StakeoutPointName;
        }

        /// <summary>
        /// 単点計算
        /// </summary>
        public void CalcMsrPoints(TSRawData tsRawDataP1, TSRawData tsRawDataP2)
        {
            // Both points are computed from the current Station and the given raw observations and
            // replace CoordP1 and CoordP2 outright through the out parameters, each with its own
            // AppResources drawing value.
            StakeoutTools.CalcMsrPoint3D(Station, tsRawDataP1, AppResources.Draw_P1, out m_CoordP1);
            StakeoutTools.CalcMsrPoint3D(Station, tsRawDataP2, AppResources.Draw_P2, out m_CoordP2);
        }

        /// <summary>
        /// データ消去(保存チェック画面へ進む時)
        /// </summary>
        public void Clear()
        {
            // Only the result and the raw observations are reset; offsets, observed coordinates
            // and input choices carry over to the next run.
            m_stakeoutInfo = null;

            this.TSRawDataP1.Empty();
            this.TSRawDataP2.Empty();
        }

        /// <summary>
        /// 器械点倍程画面の「リセットボタン」によるデータ再読込
        /// </summary>
        public void DataHAReset()
        {
            this.Clear();
            // Also forces the observed stakeout coordinates to be cleared, then calls ClearSetup
            // on the current station of the shared DataCenter.
            this.ClearObservedCoord = true;

            this.DataCenter.CurrentStation.ClearSetup();
        }

        /// <summary>
        /// 観測値、トゥルーデータが取れているかどうかを判断する
        /// </summary>
        public bool CheckTSRawData()
        {
            // P1ないしP2の観測値がHzは方位角0であるので、観測値がないことを示すDistance.DataEmptyと比較する。
            if ((TSRawDataP1.SlopeDistance != Distance.DataEmpty)
                ||(TSRawDataP2.SlopeDistance != Distance.DataEmpty))
            {
                // A slope distance on either point is enough to report that observations exist.
                return true;
            }
            return false;
        }
        #endregion

   
    }
}
