/*
 * Drives cross-section measurement of a point relative to a backsight. The constructor adds an
 * optional user page with length and height titles, then works on a copy of the current station; a
 * station without setup gets the origin and a zero instrument height. When data arrives, a
 * measurement completes or the angle changes with a slope distance present, CalcMain turns the
 * backsight and current raw data into coordinates and shows a signed horizontal distance and a
 * height difference. OK records rows to the database: in first mode it records BM and/or backsight
 * rows by start point, then the forward point; in normal mode it records the forward point and
 * keeps a copy of the raw data. It then resets per-point state and either stays open for the next
 * point or closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;
using ObveDex.Mobile.Logger;
using ObveDex.Mobile.RM;

namespace ObveDex.Mobile.App
{
    //...........................................................................
    /// <summary>
    /// 横断観測測定画面
    /// </summary>
    //...........................................................................
    internal sealed partial class XSectionMeasureForm : BaseMeasureForm
    {
        /// <summary>
        /// Shared cross-section state; it supplies the station and backsight data and receives
        /// every record.
        /// </summary>
        private XSecData m_Data;
        /// <summary>
        /// True selects the first-measurement path: BM and backsight records, side taken from
        /// LeftSideFirst, and TSRawDataFirst captured. False enables the End menu, point-name
        /// messages, the cancel-type choice and the raw-data list.
        /// </summary>
        private bool m_Mode;
        /// <summary>
        /// Running number shown in the message for regular points. It starts at 1 and rises by one
        /// per recorded regular point.
        /// </summary>
        private int m_Point = 1;
        //左右判断
        private XMeasureCalc.RightLeft m_LeftSideNormal = XMeasureCalc.RightLeft.Left;

        //----------------------------------------
        // 生成
        //----------------------------------------
        #region 生成

        public XSectionMeasureForm( XSecData data, bool mode )
        {
            // Must run before AddUserPage, which adds to the page list and sets MeasurePageIndex.
            InitializeComponent();

            AddUserPage();

            // m_Data is assigned before InitalStationSetup, which reads it.
            m_Data = data;
            m_Mode = mode;

            // Gives the form its own Station so that zeroing coordinates for an unset-up station
            // doesn't touch the data center's station object.
            InitalStationSetup();

            //画面設定
            Message = BaseMeasure.MeasureMessage( "" );
            FaceDirection = FaceDirectionType.Forward;
            // Point-name controls are hidden; the point label appears in Message instead.
            ViewControl.ControlPointName.Visible = false;
            ViewControl.ControlPointNameLabel.Visible = false;
            // OK starts disabled.
            ViewControl.ControlOK.Enabled = false;
            // Only normal mode shows the End menu item; first mode ends through OK or Cancel.
            if ( m_Mode == false )
                MenuItemEndVisible = true;
        }

        //..............................................................
        /// <summary>
        /// ユーザページを追加
        /// </summary>
        //..............................................................
        private void AddUserPage()
        {
            // Starts from the default titles, then overrides only the entries below.
            MeasureDataTool tool = new MeasureDataTool();
            tool.SetDefaultTitleString();

            // Slots 0 and 1 line up with the values CalcMain writes: signed horizontal distance
            // and height difference. Slots 2 and 3 are blanked.
            tool.ListTitleF1[0] = Properties.Resources.Msr_Title_Length;//"観測距離"
            tool.ListTitleF1[1] = Properties.Resources.Msr_Title_Height;//"比高"
            tool.ListTitleF1[2] = "";
            tool.ListTitleF1[3] = "";
            // Every second-face title is set to horizontal distance.
            tool.ListTitleF2[0] = MeasureDataTool.Title.HorizontalDistance;
            tool.ListTitleF2[1] = MeasureDataTool.Title.HorizontalDistance;
            tool.ListTitleF2[2] = MeasureDataTool.Title.HorizontalDistance;
            tool.ListTitleF2[3] = MeasureDataTool.Title.HorizontalDistance;

            // Slots 0 and 1 use the HD view type; slots 2 and 3 use HA.
            tool.ListViewType[0] = MeasureDataTool.MeasureViewType.HD;
            tool.ListViewType[1] = MeasureDataTool.MeasureViewType.HD;
            tool.ListViewType[2] = MeasureDataTool.MeasureViewType.HA;
            tool.ListViewType[3] = MeasureDataTool.MeasureViewType.HA;

            // The page is tagged Optional, and the form's own MeasurePageIndex is set to match.
            tool.MeasurePageIndex = MeasureDataTool.MeasurePageIndexType.Optional;


            ListData.Add(tool);
            MeasurePageIndex = MeasureDataTool.MeasurePageIndexType.Optional;
        }

        //..............................................................
        /// <summary>
        /// 機械設定を行う
        /// </summary>
        //..............................................................
        private void InitalStationSetup()
        {
            // A new Station filled by Copy, not the CurrentStation object itself.
            Station = new Station();
            Station.Copy( m_Data.DataCenter.CurrentStation);

            //アフター・バックセットでない場合,後視０扱いで座標計算
            if ( !Station.SetupDone ) 
            {
                // Places the instrument at the origin with zero height, so computed coordinates
                // are relative to the instrument.
                Station.SetInstrumentCoordinate( new Coordinate(0, 0, 0) );
                Station.SetInstrumentHeight( (Distance)0.0 );
            }
        }

        /// <summary>
        /// Exposes the running point number, so callers can read or reset it.
        /// </summary>
        public int Point
        {
            get { return m_Point; }
            set { m_Point = value; }
        }
        //.................................................................
        /// <summary>
        /// [終了]メニューが選択された時の処理を行う
        /// </summary>
        //.................................................................
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnMenuItemEndClick( object sender, EventArgs e )
        {
            try
            {
                // Tells the page manager which end type applies, first or normal measurement.
                if ( m_Mode )
                    m_Data.XSectionPageFrom.AskEndModule( XSectionPageManage.XSectionMsrEndType.FirstMsr );
                else
                    m_Data.XSectionPageFrom.AskEndModule( XSectionPageManage.XSectionMsrEndType.NormalMsr );
            }
            catch ( Exception exp )
            {
                ExceptionMessage.Show( exp );
            }

        }
        #endregion

        //----------------------------------------
        // 画面イベントここから
        //----------------------------------------
        #region 測定イベント
        //.....................................................................
        //「観測」画面がロードされた時の処理を行う
        //.....................................................................
        protected override void OnPageLoad()
        {
            try
            {
                // The base load runs first; the cancel type and message are adjusted after it.
                base.OnPageLoad();

                // In first mode the cancel button type and message are left as the base set them.
                if ( !m_Mode )
                {
                    // Continuous measuring gives Cancel a menu; otherwise Cancel only cancels.
                    if ( m_Data.MeasureWay == MeasureWay.Continue )
                        ButtonCancelType = ButtonCancelType.Menu;
                    else
                        ButtonCancelType = ButtonCancelType.CancelOnly;

                    SetPointName();
                }
            }
            catch ( Exception exp )
            {
                ExceptionMessage.Show( exp );
            }
        }

        //.............................................................................
        ///<summary>
        /// 点名を更新する
        ///</summary>
        //.............................................................................
        private void SetPointName()
        {
            // -1 marks a regular point, whose label is m_Point. A point number of 0 shows the
            // empty-label message.
            if ( m_Data.TPNumber == -1 )
            {
                if ( m_Point == 0 )
                {
                    Message = BaseMeasure.MeasureMessage( "");
                    return;
                }

                Message = BaseMeasure.MeasureMessage(m_Point.ToString());
                return;
            }

            // The center point is recognised by the XMeasureCalc.Center marker, which
            // Record_Forward also stores for center points.
            if ( m_Data.TPNumber == XMeasureCalc.Center )
            {
                Message = BaseMeasure.MeasureMessage(Properties.Resources.Draw_CenterPoint);
                return;
            }

            // Turning points are shown one-based, so TPNumber 2 is labelled with the turning-point
            // prefix followed by 3.
            string strPoint = Properties.Resources.ListView_TPPoint + (m_Data.TPNumber + 1).ToString();
            Message = BaseMeasure.MeasureMessage(strPoint);
        }

        //.............................................................................
        /// <summary>
        /// 入力画面を終了
        /// </summary>
        //.............................................................................
        protected override void OnDeactivate()
        {
            try
            {
                // Wrapped so that a failure in the base deactivate is shown rather than thrown.
                base.OnDeactivate();
            }
            catch ( Exception exp )
            {
                ExceptionMessage.Show( exp );
            }
        }
        #endregion

        #region ボタンクリックイベント
        //.........................................................................
        /// <summary>
        /// ESCボタン ／ キャンセルボタン押下時の処理を行う
        /// </summary>
        //.........................................................................
        /// <param name="sender"></param>
        /// <param name="e"></param>        
        private void Event_ButtonCancel_Click( object sender, EventArgs e )
        {
            try
            {
                // Cancel is ignored mid-measurement; otherwise the form clears its data before
                // closing.
                if ( !IsMeasuring() )
                {
                    Clear();
                    this.Close();
                }
            }
            catch ( Exception exp )
            {
                ExceptionMessage.Show( exp );
            }
        }


        //.........................................................................
        /// <summary>
        /// OKボタン押下時の処理を行う
        /// </summary>
        //.........................................................................
        /// <param name="sender"></param>
        /// <param name="e"></param>        
        private void Event_ButtonOK_Click( object sender, EventArgs e )
        {
            try
            {
                // 記録メッセージの表示
                MesBoxTimerFormEx.ShowRecordedMessage();

                #region タイプ別記録作業

                // Backsight and BM rows are recorded only on the first measurement, and always
                // before the forward point.
                if ( m_Mode )
                {
                    // BM start points record the BM row and then the backsight row. Other listed
                    // start points record only the backsight row. A start point not listed records
                    // neither.
                    switch ( m_Data.XSectionStartPoint )
                    {
                        case XSectionStartPoint.BM_Center:
                        case XSectionStartPoint.BM_Width:
                            Record_BM();
                            Record_BS();
                            break;
                        case XSectionStartPoint.Center:
                        case XSectionStartPoint.Width:
                        case XSectionStartPoint.TurningPoint:
                        case XSectionStartPoint.PrevPoint:
                            Record_BS();
                            break;
                    }

                    Record_Forward( this.TSRawData, m_Mode );
                }
                else
                {
                    // Normal mode records the forward point, then appends a new TSRawData built
                    // from the current raw data, so the list entry is a separate object from
                    // this.TSRawData.
                    Record_Forward( this.TSRawData, m_Mode );
                    TSRawData tsRawData = new TSRawData( this.TSRawData );
                    m_Data.ListTSRawData.Add( tsRawData );
                }

                // ステーク高をクリア
                m_Data.HeightStake = Distance.DataEmpty;
                // Only regular points advance the counter; turning and center points keep it. For
                // example, recording regular point 3 makes the next label 4.
                if ( m_Data.TPNumber == -1 )
                    m_Point++;

                // The TP number and point type reset to regular, so each special point has to be
                // chosen again for the next measurement.
                m_Data.TPNumber = -1;
                m_Data.XSectionPointType = XSectionPointType.Regular;
                // Clear runs after recording, since the records above read this.TSRawData.
                Clear();

                // First mode always closes. Normal mode stays open and shows the next label only
                // when measuring continuously.
                if ( m_Mode )
                {
                    CloseMsrPage();
                }
                else
                {
                    if ( m_Data.MeasureWay == MeasureWay.Continue )
                        SetPointName();
                    else
                        CloseMsrPage();
                }

                #endregion
            }
            catch ( Exception exp )
            {
                ExceptionMessage.Show( exp );
            }
        }
        #endregion

        //----------------------------------------
        // 各観測種別ルーチンここから
        //----------------------------------------
        #region 各観測ルーチン




        //..............................................................
        /// <summary>
        /// 断面部記録
        /// </summary>
        //..............................................................
        private void Record_BM()
        {
            // The local station is recorded before the BM point, and the BM raw data is first
            // linked to the height reference point's coordinate ID.
            m_Data.AddToDBLocalStation();
            m_Data.TSRawDataBM.CoordID = m_Data.CoordHeightRefPoint.CoordID;
            m_Data.AddToDB( m_Data.XMeasurePntBM, m_Data.TSRawDataBM );

            // Only a BM-to-center start derives a center height; a BM-to-width start just records
            // the BM row.
            if ( m_Data.XSectionStartPoint == XSectionStartPoint.BM_Center )
            {
                //センター高さ計算 ＝ BM高さ － (BM比高 － BS比高)
                Distance dH = XMeasureCalc.CalcBMtoBS_dH( m_Data.TSRawDataBM, m_Data.TSRawDataBS );
                // The center height is the BM's Z plus dH, minus the instrument height on a pole,
                // minus the backsight stake when set. For example, Z 10.000 and dH 0.500 give
                // 10.500; a pole of 1.500 gives 9.000; a stake of 0.200 gives 8.800.
                m_Data.XMeasurePnts.HeightCenter = m_Data.CoordHeightRefPoint.Coordinate.Z + dH;

                // 機械高補正
                if ( m_Data.InstrumentPosition == InstrumentPosition.Pole )
                    m_Data.XMeasurePnts.HeightCenter -= m_Data.HeightInstrument;

                if ( m_Data.XMeasurePntBS.StakeLen != Distance.DataEmpty )
                    m_Data.XMeasurePnts.HeightCenter -= m_Data.XMeasurePntBS.StakeLen;

                // The center height is saved here before being cleared below.
                m_Data.UpdateToDB_Pnts();
            }
            //データをクリア
            m_Data.XMeasurePnts.HeightCenter = Distance.DataEmpty;
            // Both BM cases reset the reference point to the origin after recording.
            m_Data.CoordHeightRefPoint = new SurveyCoordinate(0, 0, 0);
        }

        //..............................................................
        /// <summary>
        /// 後視部記録
        /// </summary>
        //..............................................................
        private void Record_BS()
        {
            // The local station row is added before the backsight point.
            m_Data.AddToDBLocalStation();
            m_Data.AddToDB( m_Data.XMeasurePntBS, m_Data.TSRawDataBS );
            //データをクリア
            m_Data.XMeasurePnts.HeightCenter = Distance.DataEmpty;
        }

        //..............................................................
        /// <summary>
        /// 前視記録
        /// </summary>
        /// <param name="tsRawData"></param>
        //..............................................................
        private void Record_Forward( TSRawData tsRawData, bool mode )
        {
            // The forward point is attached to the same parent as the backsight point and marked
            // as a foresight.
            m_Data.XMeasurePnt.ParentID = m_Data.XMeasurePntBS.ParentID;
            m_Data.XMeasurePnt.BackSight = false;
            m_Data.SetMsrState();
            // The stake length is copied as is, including DataEmpty.
            m_Data.XMeasurePnt.StakeLen = m_Data.HeightStake;
            bool isCenter = false;
            // Turning points keep the chosen TPNumber. Center points are stored with the
            // TurningPoint type and the XMeasureCalc.Center number. A type not listed keeps
            // whatever the point already held.
            switch( m_Data.XSectionPointType)
            {
                case XSectionPointType.Regular:
                    // Regular and continued points share the Msr point type; Continue differs only in
                    // that NoSortFlag keeps the order in which they were taken.
                    m_Data.XMeasurePnt.PointType = (int)XMeasurePointType.Msr;
                    m_Data.XMeasurePnt.NoSortFlag = false;
                    m_Data.XMeasurePnt.TPNumber = -1;
                    break;
                case XSectionPointType.Continue:
                    m_Data.XMeasurePnt.PointType = (int)XMeasurePointType.Msr;
                    m_Data.XMeasurePnt.NoSortFlag = true;
                    m_Data.XMeasurePnt.TPNumber = -1;
                    break;
                case XSectionPointType.TurningPoint:
                    m_Data.XMeasurePnt.PointType = (int)XMeasurePointType.TurningPoint;
                    m_Data.XMeasurePnt.NoSortFlag = false;
                    m_Data.XMeasurePnt.TPNumber = m_Data.TPNumber;
                    break;
                case XSectionPointType.Center:
                    m_Data.XMeasurePnt.PointType = (int)XMeasurePointType.TurningPoint;
                    m_Data.XMeasurePnt.NoSortFlag = false;
                    m_Data.XMeasurePnt.TPNumber = XMeasureCalc.Center;
                    isCenter =true;
                    break;
            }

            //左右
            if ( mode )
            {
                // First mode takes the side chosen up front. Normal mode uses the side CalcDirect
                // stored during the last calculation, which stays Left if none has run.
                m_Data.XMeasurePnt.LeftSide = (int)m_Data.LeftSideFirst;
            }
            else
            {
                m_Data.XMeasurePnt.LeftSide = (int)m_LeftSideNormal;
            }

            
            // The point is written to the database before any center follow-up, which reads the
            // updated point set.
            m_Data.AddToDB( m_Data.XMeasurePnt, tsRawData );

            // Recording a center point also updates the stored center height and recomputes the
            // width.
            if ( isCenter )
            {
                XSecEditParts editParts = new XSecEditParts( m_Data.DataCenter );
                editParts.UpdateToDB_HeightCenter( m_Data.XMeasurePnts, false );
                UpdateToDB_Width( m_Data.XMeasurePnts );
            }
        }

        //..............................................................
        /// <summary>
        /// 幅杭更新
        /// </summary>
        //..............................................................
        private void UpdateToDB_Width( XMeasurePnts xMeasurePnts )
        {
            // The difference result supplies both the height used for the reference and the length
            // used for the width.
            XMeasureCalc calc = new XMeasureCalc(m_Data.DataCenter);
            XMsrResult xMsrResult = calc.CalcXSecDiff( xMeasurePnts );
            switch( m_Data.XSectionHeightRefPoint)
            {
                case XSectionHeightRefPoint.Center:
                    // With a center reference, HeightRef is the center height minus the result
                    // height. For example, 12.000 − 0.300 gives 11.700.
                    xMeasurePnts.HeightRef = calc.GetHeightCenter( xMeasurePnts ) - xMsrResult.Height;
                    break;
                case XSectionHeightRefPoint.Width:
                    //更新必要ない
                    break;
            }
            // Width is stored negated; a length of 4.200 becomes −4.200.
            xMeasurePnts.Width = -1 * xMsrResult.Length;
            m_Data.XMeasureControl.UpdateToDB( xMeasurePnts );


        }

        //.............................................................
        /// <summary>
        /// 観測ページを閉じる
        /// </summary>
        //.............................................................
        private void CloseMsrPage()
        {
            // A page shown by its manager is closed through CloseOK; otherwise the form is closed
            // directly.
            if ( ShowFlag )
                CloseOK();
            else
                this.Close();
        }


        #endregion

        //----------------------------------------
        // 測定データ解析処理ここから
        //----------------------------------------
        #region 測定データ解析処理
        //.............................................................
        /// <summary>
        /// クリアする
        /// </summary>
        //.............................................................
        public void Clear()
        {
            // Exposes the base Clear publicly with nothing added.
            base.Clear();
        }

        //.............................................................
        /// <summary>
        /// 測定が完了し、測定データが受信されたときに呼び出されるハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        //.............................................................
        private bool Event_MeasureCompleted( object sender, MeasureEventArgs e )
        {
            // Errors in the calculation are shown, not thrown.
            try
            {
                CalcMain();
            }
            catch ( Exception exp )
            {
                ExceptionMessage.Show( exp );
            }
            // Returns false in every case.
            return false;
        }

        //.............................................................
        /// <summary>
        /// 測定データを計算し表示する
        /// </summary>
        //.............................................................
        private void CalcMain()
        {
            #region 後視観測
            // Works on a new TSRawData so the target-height changes stay off the stored backsight
            // data.
            TSRawData tsRawBS = new TSRawData( m_Data.TSRawDataBS );
            // On a pole the target height is replaced by the instrument height, and any backsight
            // stake is added on top. For example, 1.500 plus 0.300 gives 1.800.
            if ( m_Data.InstrumentPosition == InstrumentPosition.Pole )
                tsRawBS.TargetHeight = m_Data.HeightInstrument;

            if ( m_Data.HeightStakeBS != Distance.DataEmpty )
                tsRawBS.TargetHeight += m_Data.HeightStakeBS;

            //観測値から座標値を求める
            Coordinate coordBS = m_Data.Station.GetTargetCoordinate( tsRawBS );
            #endregion

            #region 現時点観測
            // The current point gets its stake added to the target height in the same way.
            TSRawData tsRawWork = new TSRawData( TSRawData );
            if ( m_Data.HeightStake != Distance.DataEmpty )
                tsRawWork.TargetHeight += m_Data.HeightStake;

            Coordinate coordWork = m_Data.Station.GetTargetCoordinate( tsRawWork );
            #endregion

            #region 観測値計算

            // In first mode TSRawDataFirst is captured before CalcDirect, which reads it.
            if ( m_Mode )
                m_Data.TSRawDataFirst.Copy( TSRawData );

            // The direction sign is applied only to the horizontal distance; the height difference
            // stays unsigned.
            int dir = CalcDirect( TSRawData );

            //平面距離
            Distance hd = dir * coordBS.CalcHorizontalDistance( coordWork );
            //比高
            Distance ht = coordBS.CalcVerticalDistance( coordWork );
            #endregion

            #region 表示
            //平面距離
            ListData[0].ListMsrF1Data[0] = AppResources.ToString( hd );
            //比高
            ListData[0].ListMsrF1Data[1] = AppResources.ToString( ht );
            #endregion
        }

        /// <summary>
        /// Sets pole to 0 for a pole setup and 1 otherwise, and left to false only when
        /// LeftSideFirst is Default. It passes these with the backsight, first and current raw data
        /// to XMeasureCalc.CalcDirect. A result of 1 stores Left in m_LeftSideNormal and anything
        /// else stores Right, which Record_Forward uses in normal mode.
        /// </summary>
        internal int CalcDirect(TSRawData tsRawData)
        {
            // 機械高の位置を取得
            int pole = 0;
            if ( m_Data.InstrumentPosition == InstrumentPosition.Pole )
                pole = 0;
            else
                pole = 1;

            bool left = false;
            if ( m_Data.LeftSideFirst == XMeasureCalc.RightLeft.Default )
                left = false;
            else
                left = true;


            int dir = 0;
            dir = XMeasureCalc.CalcDirect( m_Data.TSRawDataBS, m_Data.TSRawDataFirst, tsRawData,
                pole, left, m_Mode );

            if (dir == 1)
                m_LeftSideNormal = XMeasureCalc.RightLeft.Left;
            else
                m_LeftSideNormal = XMeasureCalc.RightLeft.Right;
            return dir;
        }
        #endregion

        #region UserPage イベント

        //.............................................................
        /// <summary>
        /// 「観測データ受信」イベントが発生した時の処理を行う
        /// ( UserPageで「観測データ受信」イベントが発生した時に呼ばれる )
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        //.............................................................
        private void Event_MeasureDataRecv( object sender, MeasureEventArgs e )
        {
            // Runs the same calculation as a completed measurement.
            try
            {
                // 測定データ受信時の処理               
                CalcMain();
            }
            catch ( Exception exp )
            {
                ExceptionMessage.Show( exp );
            }
        }

        protected override void OnAngleChanged()
        {
            try
            {
                // The base handler runs first.
                base.OnAngleChanged();

                // Recalculates only after a distance has been measured; an angle change alone
                // doesn't redraw the values.
                if ( TSRawData.SlopeDistance != Distance.DataEmpty )
                {
                    CalcMain();

                    // The page data is pushed to the display list before SetViewItem refreshes the
                    // view.
                    UserAddPageDataToListDspData();
                    SetViewItem();
                }
            }
            catch ( Exception exp )
            {
                ExceptionMessage.Show( exp );
            }
        }

        #endregion

        /// <summary>
        /// The designer wires this and the next three handlers to the form's events.
        /// </summary>
        private void form_ButtonCancel_Click( object sender, EventArgs e )
        {
            Event_ButtonCancel_Click( sender, e );
        }

        private void form_ButtonOK_Click( object sender, EventArgs e )
        {
            Event_ButtonOK_Click( sender, e );
        }

        private bool form_MeasureCompleted( object sender, MeasureEventArgs e )
        {
            return Event_MeasureCompleted( sender, e );
        }

        private void form_MeasureDataRecv( object sender, MeasureEventArgs e )
        {
            Event_MeasureDataRecv( sender, e );
        }

        private void timer_Tick( object sender, EventArgs e )
        {
        }
    }
}
