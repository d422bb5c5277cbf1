/*
 * Holds the working state of one cross-section measuring session and passes it between dialogs,
 * the database and the UI. This state covers the station, the instrument and stake heights, the
 * raw total-station readings for the backsight, the benchmark, the first point and the current
 * point, and the point set being edited. DataCenter must be assigned first, because its setter
 * creates the XMeasureControl that every database method here calls through. The BS and BM
 * measuring dialogs receive this object itself, so they read and write the same fields the caller
 * later saves. The remaining methods fill the point-type combo box, set up the station before
 * measuring, and stamp IDs on points and readings before they are written through XMeasureControl
 * and StationControl.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using ObveDex.Mobile.DataCenter;
using ObveDex.Mobile.UIParts;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.TSMeasure;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// クラス名   : InstrumentPosition
    /// クラス概要 : 器械位置
    /// </summary>
    internal enum InstrumentPosition
    {
        /// <summary>
        /// XSection and Pole both have value 0, so they are the same value at run time, and every
        /// check against XSection in this class is also true for Pole.
        /// </summary>
        XSection = 0,
        Pole = 0,

        /// <summary>
        /// Other is the only value that takes the else branches: SetStationData uses a zero
        /// instrument height and SetMsrState writes MsrState 1.
        /// </summary>
        Other = 1
    }

    /// <summary>
    /// クラス名   : XSectionHeightRefPoint
    /// クラス概要 : 高さの基準点
    /// </summary>
    internal enum XSectionHeightRefPoint
    {
        Center = 0,

        Width = 1,

        Benchmark = 2,

        PrevPoint = 3
    }

    /// <summary>
    /// クラス名   : XSectionPointType
    /// クラス概要 : 点種類
    /// </summary>
    internal enum XSectionPointType
    {
        Regular = 0,

        Continue= 1,

        TurningPoint = 2,

        Center = 3
    }

    /// <summary>
    /// クラス名   : XSectionStartPoint
    /// クラス概要 : 開始点
    /// </summary>
    internal enum XSectionStartPoint
    {
        /// <summary>
        /// SetComboBox_Type skips the center search only for Center and BM_Center; every other
        /// start point may add a center entry to the combo box.
        /// </summary>
        Center = 0,

        Width = 1,

        BM_Center = 2,

        BM_Width = 3,

        TurningPoint = 4,

        PrevPoint = 5
    }

    /// <summary>
    /// クラス名   : XSecData
    /// クラス概要 : 縦横断データ
    /// </summary>
    internal class XSecData
    {
        /// <summary>
        /// Set through the DataCenter property; the coordinate lookup in the CoordHeightRefPoint
        /// setter and every database call depend on it.
        /// </summary>
        private DataCenter m_DataCenter;
        /// <summary>
        /// Stays null until DataCenter is first assigned; after that it is not rebuilt.
        /// </summary>
        private XMeasureControl m_XMeasureControl;
        private Station m_Station = new Station();
        private InstrumentPosition m_InstrumentPosition;
        private XMeasureCalc.RightLeft m_LeftSideFirst;
        private XSectionPointType m_XSectionPointType;
        private MeasureWay m_MeasureWay;
        private XSectionHeightRefPoint m_XSectionHeightRefPoint;
        private XSectionStartPoint m_XSectionStartPoint;

        /// <summary>
        /// Starts at -1 and keeps that value until a caller assigns it; nothing in this class reads
        /// it other than the property.
        /// </summary>
        private int m_TPNumber = -1;

        /// <summary>
        /// Exposed through get-only properties, so callers and dialogs fill these instances in
        /// place rather than replacing them; MeasureAngle_XSection overwrites the BS reading with
        /// SetData.
        /// </summary>
        private TSRawData m_TSRawDataBS = new TSRawData();
        private TSRawData m_TSRawDataBM = new TSRawData();
        private TSRawData m_TSRawDataFirst = new TSRawData();
        private TSRawData m_TSRawData = new TSRawData();

        /// <summary>
        /// Unlike the raw readings, these point objects can be replaced through their setters;
        /// SetMsrState updates only the instances held at the time it runs.
        /// </summary>
        private XMeasurePnt m_XMeasurePntBS = new XMeasurePnt();
        private XMeasurePnt m_XMeasurePntBM = new XMeasurePnt();
        private XMeasurePnt m_XMeasurePnt = new XMeasurePnt();

        /// <summary>
        /// Defaults to Main until a caller assigns another type.
        /// </summary>
        private XSectionManageType m_XSectionManageType = XSectionManageType.Main;
        private XMeasurePnts m_XMeasurePnts = new XMeasurePnts();

        private XSectionPageManage m_XSectionPageFrom;

        /// <summary>
        /// Assigned only through a setter that swaps the given value for a database record, so this
        /// field holds either a stored match or a newly inserted copy.
        /// </summary>
        private SurveyCoordinate m_CoordHeightRefPoint = new SurveyCoordinate();
        private SurveyCoordinate m_CoordHeightCenterPoint = new SurveyCoordinate();

        /// <summary>
        /// Distance.DataEmpty marks a height that has not been entered; the same sentinel is
        /// compared against WidthInput in SetComboBox_Type.
        /// </summary>
        private Distance m_HeightTarget = Distance.DataEmpty;
        private Distance m_HeightInstrument = Distance.DataEmpty;
        private Distance m_HeightStake = Distance.DataEmpty;
        /// <summary>
        /// Filled by MeasureAngle_XSection with a copy of HeightStake taken at the moment of the
        /// backsight setup.
        /// </summary>
        private Distance m_HeightStakeBS = Distance.DataEmpty;
        private Distance m_HeightInstZ = Distance.DataEmpty;
        private List<TSRawData> m_ListTSRawData = new List<TSRawData>();
        /// <summary>
        /// A plain flag with no logic attached here; it is only read and written through the
        /// Continue property.
        /// </summary>
        private bool m_Continue;
        /// <summary>
        /// プロパティ名 : DataCenter
        /// 説明         : DataCenterを取得／設定する
        /// </summary>
        public DataCenter DataCenter
        {
            get
            {
                return m_DataCenter;
            }
            set
            {
                m_DataCenter = value;
                // The control is built from the first DataCenter only; later assignments change
                // m_DataCenter but keep the control bound to the earlier instance.
                if (m_XMeasureControl == null)
                {
                    m_XMeasureControl = new XMeasureControl(value);
                }
            }
        }

        /// <summary>
        /// プロパティ名 : XMeasureControl
        /// 説明         : XMeasureControlを取得する
        /// </summary>
        public XMeasureControl XMeasureControl
        {
            get
            {

                // Returns null if DataCenter has never been set, so AddToDB, UpdateToDB_Pnts and
                // FindFirstDirection must run after that assignment.
                return m_XMeasureControl;
            }
        }

        /// <summary>
        /// プロパティ名 : Station
        /// 説明         : Stationを取得する
        /// </summary>
        public Station Station
        {
            get
            {
                return m_Station;
            }
        }
        
        /// <summary>
        /// プロパティ名 : InstrumentPosition
        /// 説明         : InstrumentPositionを取得／設定する
        /// </summary>
        public InstrumentPosition InstrumentPosition
        {
            get
            {
                return m_InstrumentPosition;
            }
            set
            {
                m_InstrumentPosition = value;
            }
        }
        
        /// <summary>
        /// プロパティ名 : LeftSideFirst
        /// 説明         : LeftSideFirstを取得／設定する
        /// </summary>
        public XMeasureCalc.RightLeft LeftSideFirst
        {
            get
            {
                return m_LeftSideFirst;
            }
            set
            {
                m_LeftSideFirst = value;
            }
        }

        /// <summary>
        /// プロパティ名 : XSectionPointType
        /// 説明         : XSectionPointTypeを取得／設定する
        /// </summary>
        public XSectionPointType XSectionPointType
        {
            get
            {
                return m_XSectionPointType;
            }
            set
            {
                m_XSectionPointType = value;
            }
        }
        
        /// <summary>
        /// プロパティ名 : MeasureWay
        /// 説明         : MeasureWayを取得／設定する
        /// </summary>
        public MeasureWay MeasureWay
        {
            get
            {
                return m_MeasureWay;
            }
            set
            {
                m_MeasureWay = value;
            }
        }

        /// <summary>
        /// プロパティ名 : XSectionHeightRefPoint
        /// 説明         : XSectionHeightRefPointを取得／設定する
        /// </summary>
        public XSectionHeightRefPoint XSectionHeightRefPoint
        {
            get
            {
                return m_XSectionHeightRefPoint;
            }
            set
            {
                m_XSectionHeightRefPoint = value;
            }
        }

        /// <summary>
        /// プロパティ名 : XSectionStartPoint
        /// 説明         : XSectionStartPointを取得／設定する
        /// </summary>
        public XSectionStartPoint XSectionStartPoint
        {
            get
            {
                return m_XSectionStartPoint;
            }
            set
            {
                m_XSectionStartPoint = value;
            }
        }

        /// <summary>
        /// プロパティ名 : TPNumber
        /// 説明         : TPNumberを取得／設定する
        /// </summary>
        public int TPNumber
        {
            get
            {
                return m_TPNumber;
            }
            set
            {
                m_TPNumber = value;
            }
        }
        
        /// <summary>
        /// プロパティ名 : XSectionPageFrom
        /// 説明         : XSectionPageFromを取得／設定する
        /// </summary>
        public XSectionPageManage XSectionPageFrom
        {
            get
            {
                return m_XSectionPageFrom;
            }
            set
            {
                m_XSectionPageFrom = value;
            }
        }

        /// <summary>
        /// プロパティ名 : TSRawDataBS
        /// 説明         : TSRawDataBSを取得する
        /// </summary>
        public TSRawData TSRawDataBS
        {
            get
            {
                return m_TSRawDataBS;
            }
        }

        /// <summary>
        /// プロパティ名 : TSRawDataBM
        /// 説明         : TSRawDataBMを取得する
        /// </summary>
        public TSRawData TSRawDataBM
        {
            get
            {
                return m_TSRawDataBM;
            }
        }

        /// <summary>
        /// プロパティ名 : TSRawDataFirst
        /// 説明         : TSRawDataFirstを取得する
        /// </summary>
        public TSRawData TSRawDataFirst
        {
            get
            {
                return m_TSRawDataFirst;
            }
        }

        /// <summary>
        /// プロパティ名 : TSRawData
        /// 説明         : TSRawDataを取得する
        /// </summary>
        public TSRawData TSRawData
        {
            get
            {
                return m_TSRawData;
            }
        }

        /// <summary>
        /// プロパティ名 : XMeasurePntBS
        /// 説明         : XMeasurePntBSを取得／設定する
        /// </summary>
        public XMeasurePnt XMeasurePntBS
        {
            get
            {
                return m_XMeasurePntBS;
            }
            set
            {
                m_XMeasurePntBS = value;
            }
        }

        /// <summary>
        /// プロパティ名 : XMeasurePntBM
        /// 説明         : XMeasurePntBMを取得／設定する
        /// </summary>
        public XMeasurePnt XMeasurePntBM
        {
            get
            {
                return m_XMeasurePntBM;
            }
            set
            {
                m_XMeasurePntBM = value;
            }
        }

        /// <summary>
        /// プロパティ名 : XMeasurePnt
        /// 説明         : XMeasurePntを取得／設定する
        /// </summary>
        public XMeasurePnt XMeasurePnt
        {
            get
            {
                return m_XMeasurePnt;
            }
            set
            {
                m_XMeasurePnt = value;
            }
        }

        /// <summary>
        /// プロパティ名 : XSectionManageType
        /// 説明         : XSectionManageTypeを取得／設定する
        /// </summary>
        public XSectionManageType XSectionManageType
        {
            get
            {
                return m_XSectionManageType;
            }
            set
            {
                m_XSectionManageType = value;
            }
        }

        /// <summary>
        /// プロパティ名 : XMeasurePnts
        /// 説明         : XMeasurePntsを取得／設定する
        /// </summary>
        public XMeasurePnts XMeasurePnts
        {
            get
            {
                return m_XMeasurePnts;
            }
            set
            {
                m_XMeasurePnts = value;
            }
        }
        /// <summary>
        /// プロパティ名 : CoordHeightRefPoint
        /// 説明         : CoordHeightRefPointを取得／設定する
        /// </summary>
        public SurveyCoordinate CoordHeightRefPoint
        {
            get
            {
                return m_CoordHeightRefPoint;
            }
            set
            {
                // The coordinate control is built on m_DataCenter, so DataCenter must be set
                // before this setter runs.
                CoordinateControl cdContl = new CoordinateControl(m_DataCenter);
                //searchcoordinatebynameandtype
                int pointType = 4224;
                // The lookup searches by the point name of value together with the fixed type code
                // 4224; because it reads value.PointName, a null value throws
                // NullReferenceException here.
                List<SurveyCoordinate> ListSuevCoord = cdContl.SearchCoordinateByNameAndType(value.PointName, pointType);
                // Find returns the first record that matches on both name and Equals, so if
                // duplicate records exist, the earliest one in the search result is reused.
                SurveyCoordinate tmpsuev = ListSuevCoord.Find((SurveyCoordinate aa) => { return CompareSurveCoordinate(aa, value); });
                // When no record matches, a new coordinate is built from the N, E and Z of value
                // plus its name and code, with the fixed type. It is inserted into the database,
                // so later assignments of an equal point find it instead of inserting again.
                if (tmpsuev == null)
                {
                    Coordinate tmpCoord = value.Coordinate;
                    tmpsuev = new SurveyCoordinate(tmpCoord.N, tmpCoord.E, tmpCoord.Z, pointType, value.PointName, value.PointCode);
                    CoordinateControl.AddToDB_Coordinate(m_DataCenter, tmpsuev);
                }

                // After the branch above, tmpsuev is either the database match or the newly
                // inserted copy, so the stored object is never the instance that was passed in.
                m_CoordHeightRefPoint = tmpsuev ?? value;
            }
        }
        /// <summary>
        /// 座標を比較する
        /// </summary>
        /// <param name="aa"></param>
        /// <param name="bb"></param>
        private static bool CompareSurveCoordinate(SurveyCoordinate aa, SurveyCoordinate bb)
        {
            // Either side being null counts as not equal, which lets the Find predicate skip null
            // list entries instead of throwing.
            if (aa == null || bb == null) return false;

            // The names are compared first as a cheap reject, and full equality is then left to
            // SurveyCoordinate.Equals.
            if (aa.PointName != bb.PointName)
                return false;

            return aa.Equals(bb);
        }

        /// <summary>
        /// プロパティ名 : CoordHeightCenterPoint
        /// 説明         : CoordHeightCenterPointを取得／設定する
        /// </summary>
        public SurveyCoordinate CoordHeightCenterPoint
        {
            get
            {
                return m_CoordHeightCenterPoint;
            }
            set
            {
                m_CoordHeightCenterPoint = value;
            }
        }
        /// <summary>
        /// プロパティ名 : HeightTarget
        /// 説明         : HeightTargetを取得／設定する
        /// </summary>
        public Distance HeightTarget
        {
            get
            {
                return m_HeightTarget;
            }
            set
            {
                m_HeightTarget = value;
            }
        }
        
        /// <summary>
        /// プロパティ名 : HeightInstrument
        /// 説明         : HeightInstrumentを取得／設定する
        /// </summary>
        public Distance HeightInstrument
        {
            get
            {
                return m_HeightInstrument;
            }
            set
            {
                m_HeightInstrument = value;
            }
        }
        
        /// <summary>
        /// プロパティ名 : HeightStake
        /// 説明         : HeightStakeを取得／設定する
        /// </summary>
        public Distance HeightStake
        {
            get
            {
                return m_HeightStake;
            }
            set
            {
                m_HeightStake = value;
            }
        }
        
        /// <summary>
        /// プロパティ名 : HeightStakeBS
        /// 説明         : HeightStakeBSを取得／設定する
        /// </summary>
        public Distance HeightStakeBS
        {
            get
            {
                return m_HeightStakeBS;
            }
            set
            {
                m_HeightStakeBS = value;
            }
        }

        /// <summary>
        /// プロパティ名 : HeightInstrumentZ
        /// 説明         : HeightInstrumentZを取得／設定する
        /// </summary>
        public Distance HeightInstrumentZ
        {
            get
            {
                return m_HeightInstZ;
            }
            set
            {
                m_HeightInstZ = value;
            }
        }

        /// <summary>
        /// プロパティ名 : Continue
        /// 説明         : Continueを取得／設定する
        /// </summary>
        public bool Continue
        {
            get
            {
                return m_Continue;
            }
            set
            {
                m_Continue = value;
            }
        }

        /// <summary>
        /// メソッド名 : SetStationData
        /// 説明       : Station情報をセットする
        /// </summary>
        public void SetStationData()
        {
            // The instrument is always placed at the local origin (0, 0, 0), so positions measured
            // from this station are relative to the instrument.
            Coordinate pos = new Coordinate(0.0, 0.0, 0.0);
            Station.SetInstrumentCoordinate(pos);

            // Pole shares value 0 with XSection, so it also takes this branch and uses the entered
            // instrument height; only Other forces a height of 0.
            if (InstrumentPosition == InstrumentPosition.XSection)
            {
                Station.SetInstrumentHeight(HeightInstrument);
            }
            else
            {
                Station.SetInstrumentHeight((Distance)0);
            }
        }

        /// <summary>
        /// メソッド名 : TurningPointNew
        /// 説明       : 盛替点の新規処理を呼び出す
        /// </summary>
        public void TurningPointNew(ComboBoxString comboBox_Type)
        {
            // Delegates straight to the page, so XSectionPageFrom must be assigned first or this
            // throws NullReferenceException.
            m_XSectionPageFrom.TuningPointNew(comboBox_Type);
        }

        /// <summary>
        /// メソッド名 : SetComboBox_Type
        /// 説明       : 点種類コンボボックスをセットする
        /// </summary>
        public void SetComboBox_Type(ComboBoxString comboBox_Type)
        {
            // The list is cleared and refilled with three fixed entries in this order, so index 0
            // is always the first resource added here, whatever the start point.
            comboBox_Type.Items.Clear();
            comboBox_Type.Items.Add(Properties.Resources.View_TypeChengePoint);
            comboBox_Type.Items.Add(Properties.Resources.View_StartPos_TP);
            comboBox_Type.Items.Add(Properties.Resources.View_TypeContinious);

            switch (XSectionStartPoint)
            {
                case XSectionStartPoint.Center:
                case XSectionStartPoint.BM_Center:
                    break;
                // For example, with start point Width and WidthInput still DataEmpty, FindCenter
                // runs, and a fourth Center entry appears if no center point is found among the
                // points.
                default:
                    //一応値を検索する。
                    //ここでデータからの中心を割り出さないと「中心」が表示されない。
                    if (XMeasurePnts.WidthInput == Distance.DataEmpty)
                    {
                        FindCenter(comboBox_Type);
                    }
                    break;
            }
            // The selection is reset to the first entry every time, even when a Center entry was
            // just appended.
            comboBox_Type.SelectedIndex = 0;

        }

        /// <summary>
        /// メソッド名 : FindCenter
        /// 説明       : センターを追加するか検索する
        /// </summary>
        private void FindCenter(ComboBoxString comboBox_Type)
        {
            // Asks XMeasureCalc for the center candidate of the current point set. The Center
            // option is offered only when IsExistCenter reports that this candidate is not already
            // among the points.
            XMeasureCalc clc = new XMeasureCalc(DataCenter);
            XMeasurePnt centerPnt = clc.FindCenter(XMeasurePnts);
            if (!XMeasureCalc.IsExistCenter(XMeasurePnts, centerPnt))
            {
                comboBox_Type.Items.Add(Properties.Resources.View_StartPos_Center);
            }
        }

        /// <summary>
        /// メソッド名 : FindFirstDirection
        /// 説明       : 始点の方向を指定する
        /// </summary>
        public void FindFirstDirection()
        {
            XMeasurePnt mainPnt = XMeasurePnt;
            List<XMeasurePnt> list = new List<XMeasurePnt>();
            // Loads the points that belong to the current point set and share the ParentID of the
            // current XMeasurePnt; the empty list created above is simply replaced by this result.
            list = XMeasureControl.SearchDbByParentID(DataCenter, XMeasurePnts.XMeasurePntsID, mainPnt.ParentID);

            foreach (XMeasurePnt pnt in list)
            {
                // The first point that is not a backsight and that IsFirst accepts decides the
                // direction; if no point qualifies, LeftSideFirst keeps its previous value.
                if (pnt.BackSight == false && XSecEditParts.IsFirst(pnt))
                {
                    // The stored LeftSide value is cast directly to the RightLeft enum, so the
                    // stored numbers must match that enum's values.
                    LeftSideFirst = (XMeasureCalc.RightLeft)pnt.LeftSide;
                    break;
                }
            }
        }

        /// <summary>
        /// メソッド名 : MeasureBS
        /// 説明       : BS観測を行う
        /// </summary>
        public bool MeasureBS(string message)
        {
            // The form receives this object and edits its fields directly. The method returns true
            // only when the dialog closes with OK, and the using block disposes the form on every
            // path.
            using (XSectionMeasureBSForm frm = new XSectionMeasureBSForm(this, message))
            {
                if (DialogResult.OK == frm.ShowDialog())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// メソッド名 : MeasureBM
        /// 説明       : BM観測を行う
        /// </summary>
        public bool MeasureBM(string message)
        {
            // Same pattern as MeasureBS: the BM form edits this object, true means OK, and any
            // other result returns false after disposal.
            using (XSectionMeasureBMForm frm = new XSectionMeasureBMForm(this, message))
            {
                if (DialogResult.OK == frm.ShowDialog())
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// メソッド名 : MeasureAngle_XSection
        /// 説明       : BSBM観測を行う
        /// </summary>
        public void MeasureAngle_XSection()
        {
            // Zero start values are passed by ref so that ReadTempPressPrm can overwrite them with
            // the stored temperature, pressure and prism constant.
            Temperature temp = (Temperature)0;
            Pressure press = (Pressure)0;
            Distance prism = (Distance)0;

            BaseMeasure.ReadTempPressPrm(ref temp, ref press, ref prism);

            DateTime now = DateTime.UtcNow;
            // The backsight reading is stored with zero angles and zero distances, stamped with
            // the current UTC time and the environment values just read.
            m_TSRawDataBS.SetData((Angle)0, (Angle)0, (Distance)0, (Distance)0, now, temp, press, prism);

            //器械高設定
            Station.SetInstrumentHeight(m_HeightInstrument);
            //通過設定
            m_HeightStakeBS = m_HeightStake;
        }


        /// <summary>
        /// プロパティ名 : ListTSRawData
        /// 説明         : ListTSRawDataを取得／設定する
        /// </summary>
        public List<TSRawData> ListTSRawData
        {
            get
            {
                return this.m_ListTSRawData;
            }
            set
            {
                this.m_ListTSRawData = value;
            }
        }

        /// <summary>
        /// メソッド名 : SetMsrState
        /// 説明       : 測量状態を、器械位置状態に合わせて設定
        /// </summary>
        internal void SetMsrState()
        {
            // Writes the same state to all three points: 0 for XSection or Pole and 1 otherwise.
            // Points assigned through the setters after this call keep whatever state they already
            // had.
            if (InstrumentPosition == InstrumentPosition.XSection)
            {
                XMeasurePntBM.MsrState = 0;
                XMeasurePntBS.MsrState = 0;
                XMeasurePnt.MsrState = 0;
            }
            else
            {
                XMeasurePntBM.MsrState = 1;
                XMeasurePntBS.MsrState = 1;
                XMeasurePnt.MsrState = 1;
            }
        }

        /// <summary>
        /// メソッド名 : AddToDB
        /// 説明       : 計測データをDBに登録
        /// </summary>
        internal void AddToDB(XMeasurePnt pt, TSRawData tsRawData)
        {
            // Both IDs are stamped just before saving, so the point is linked to the current point
            // set and the reading to the Station's StationID as it stands at this moment.
            pt.XMeasurePntsID = XMeasurePnts.XMeasurePntsID;
            tsRawData.StationID = Station.StationID;
            XMeasureControl.AddToDB(Station, pt, tsRawData);
        }

        /// <summary>
        /// メソッド名 : AddToDBLocalStation
        /// 説明       : DBにローカル局方向角・局標高の情報(Stationテーブル)を挿入する
        /// </summary>
        internal void AddToDBLocalStation()
        {
            try
            {
                // A DCException is shown in an error box and then swallowed, so the caller cannot
                // tell that the insert failed; any other exception type still propagates.
                StationControl.AddToDBLocalStation(DataCenter , Station);
            }
            catch (DCException err)
            {
                MesBox.Show(err.Message, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// メソッド名 : UpdateToDB_Pnts
        /// 説明       : XMeasurePntsをDBに更新
        /// </summary>
        public void UpdateToDB_Pnts()
        {
            // Writes the current XMeasurePnts object back through the control, which must already
            // exist because DataCenter was assigned.
            XMeasureControl.UpdateToDB(XMeasurePnts);
        }

    }

}
