using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ObveDex.Mobile.Cad;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.Communications;

namespace ObveDex.Mobile.UIParts
{
    using ObveDex.Mobile.App;

    /// <summary>
    /// The stakeout page the stakeout modules share. Each time it is loaded it turns the instrument from
    /// the Station to the target (TurnToCoord) and shows the target. Its OK button reads "MSR" until a
    /// distance has been measured; the rows then show what is left to the target (HA to turn, horizontal
    /// distance to go, height difference when both heights are known) and the measured point, and the OK
    /// button reads "Rec" and raises ButtonOKClick, on which the module records through Module. The MSR1
    /// key measures again at any time; Cancel ("Esc") stops a running measurement and goes back to the
    /// page this one was entered from. Beside "Rec" an "OK" button takes the measurement without
    /// recording: IsRecord or IsOK tells the ButtonOKClick handler which was pressed. A measurement is
    /// also handed to the module's data (MeasureOK, TSRawData). Given the map of the page it came from
    /// (CadDraw, with its layer LayerName), the View button shows that map here, with the measured
    /// point marked.
    /// </summary>
    public partial class StakeoutMeasureForm : BaseMeasureForm
    {
        private readonly BaseStakeoutData m_Data;
        private Station m_Station;
        private Coordinate m_TurnToCoord;
        private bool m_CheckDimention;
        private string m_EndMessage;
        private bool m_Measured;
        private Coordinate m_MeasureCoordinate;
        private readonly BaseButton button_Accept;
        private string m_LayerName;
        private CadDraw m_CadDraw;
        private CadIconEntity m_MeasureIcon;
        private bool m_MapShown;
        private Control m_MapParent;
        private Rectangle m_MapBounds;
        private DockStyle m_MapDock;
        private AnchorStyles m_MapAnchor;
        private int m_MapIndex;

        public StakeoutMeasureForm()
            : this(null)
        {
        }

        /// <summary>The page of a module whose data (job, target) is given.</summary>
        public StakeoutMeasureForm(BaseStakeoutData data)
        {
            m_Data = data;

            label_Title1.Text = "Turn HA";
            label_Title2.Text = "HD to go";
            label_Title3.Text = "Height";
            label_Title4.Text = "Meas. Pt";
            ButtonOKType = ButtonOKType.MSR;
            ButtonCancelType = ButtonCancelType.ReDist;

            button_Accept = new BaseButton();
            button_Accept.Name = "button_Accept";
            button_Accept.Text = "OK";
            button_Accept.SetBounds(242, 98, 52, 28);
            button_Accept.Visible = false;
            button_Accept.Click += delegate(object sender, EventArgs e) { Accept(); };
            Controls.Add(button_Accept);
            button_Accept.BringToFront();
            button_View.Click += delegate(object sender, EventArgs e) { ShowMap(!m_MapShown); };
        }

        /// <summary>The station the instrument stands on.</summary>
        public Station Station
        {
            get { return CurrentStation; }
            set { m_Station = value; }
        }

        /// <summary>The target: the point the instrument is turned to and the measurements are compared with.</summary>
        public Coordinate TurnToCoord
        {
            set { m_TurnToCoord = value; }
        }

        /// <summary>Whether heights are compared; they are when both the target's and the station's height are known.</summary>
        public bool CheckDimention
        {
            set { m_CheckDimention = value; }
        }

        /// <summary>The question the menu's End item asks before everything closes with OK.</summary>
        public string EndMessage
        {
            set { m_EndMessage = value; }
        }

        /// <summary>The point last handed to Module, with the measurement.</summary>
        public BaseStakeoutInfo StakeoutInfo { get; private set; }

        /// <summary>The layer of CadDraw that holds the page's target (shown with the map on this page).</summary>
        public string LayerName
        {
            set { m_LayerName = value; }
        }

        /// <summary>The map of the page this one is entered from; when given, the View button shows it here.</summary>
        public CadDraw CadDraw
        {
            set
            {
                ShowMap(false);
                m_CadDraw = value;
                button_View.Visible = value != null;
            }
        }

        /// <summary>Whether the last OK asked to record the measurement ("Rec").</summary>
        public bool IsRecord { get; private set; }

        /// <summary>Whether the last OK took the measurement without recording it ("OK").</summary>
        public bool IsOK { get; private set; }

        /// <summary>
        /// Records the measured point for the info: copies this page's measurement into it, then asks the
        /// point name in the record form, which records the point and calls onRecordOK with itself as
        /// sender. The type and the return page are taken for the caller's own use; the callback makes any
        /// page move itself.
        /// </summary>
        protected void Module(BaseStakeoutInfo info, CoordinateControl.StakeoutType type, EventHandler onRecordOK, BaseFormPageManage returnPage)
        {
            info.TsRawData = new TSRawData(TSRawData);
            info.MeasureCoordinate.Coordinate = m_MeasureCoordinate;
            StakeoutInfo = info;
            DialogResult result;
            using (CoordinateControlEx.RecordSuperClass recordForm = new CoordinateControlEx.RecordSuperClass(m_Data.DataCenter, info, onRecordOK))
            {
                result = recordForm.ShowDialog(TopLevelControl);
            }
            // A return page given is gone back to after a record, unless the callback already left.
            if (result == DialogResult.OK && returnPage != null && IsCurrentPage)
            {
                Close(returnPage);
            }
        }

        protected override void OnPageLoad()
        {
            base.OnPageLoad();
            m_Measured = false;
            IsRecord = false;
            IsOK = false;
            button_Accept.Visible = false;
            ButtonOKType = ButtonOKType.MSR;
            ClearData();
            TurnToTarget();
            string name = (m_Data != null && m_Data.TargetCoordinate != null) ? m_Data.TargetCoordinate.PointName : null;
            label_Message.Text = (string.IsNullOrEmpty(name) ? "Target" : name) + ":  " + Format(m_TurnToCoord);
        }

        /// <summary>OK measures until a measurement is taken, then ("Rec") asks to record it: IsRecord, ButtonOKClick.</summary>
        protected override void OnButtonOKClick(EventArgs e)
        {
            if (m_Measured)
            {
                IsRecord = true;
                IsOK = false;
                base.OnButtonOKClick(e);
            }
            else
            {
                Measure();
            }
        }

        /// <summary>Cancel stops a running measurement and goes back.</summary>
        protected override void OnButtonCancelClick(EventArgs e)
        {
            StopMeasuring();
            Close();
        }

        protected override void OnMSR1KeyDown()
        {
            Measure();
        }

        /// <summary>Gives the map back to its page and takes the measured point's mark off it.</summary>
        protected override void OnDeactivate()
        {
            base.OnDeactivate();
            ShowMap(false);
            DeleteMeasureIcon();
        }

        /// <summary>"OK" takes the measurement without recording it: IsOK, ButtonOKClick.</summary>
        private void Accept()
        {
            if (!m_Measured) return;
            IsRecord = false;
            IsOK = true;
            base.OnButtonOKClick(EventArgs.Empty);
        }

        protected override void OnMenuItemEndClick(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(m_EndMessage))
            {
                base.OnMenuItemEndClick(sender, e);
            }
            else if (MesBox.Show(m_EndMessage, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                StopMeasuring();
                CloseAll(true);
            }
        }

        /// <summary>The station: the one given, else the module's.</summary>
        private Station CurrentStation
        {
            get { return m_Station ?? ((m_Data != null) ? m_Data.Station : null); }
        }

        /// <summary>Whether heights are compared.</summary>
        private bool Is3D
        {
            get { return m_CheckDimention && m_TurnToCoord.Z.HasValue && CurrentStation != null && CurrentStation.InstrumentCoordinate.Z.HasValue; }
        }

        /// <summary>The instrument height, 0 when not known.</summary>
        private double InstrumentHeight
        {
            get { return CurrentStation.InstrumentHeight.HasValue ? (double)CurrentStation.InstrumentHeight : 0; }
        }

        /// <summary>Turns the instrument to the target: HA the azimuth, VA level or along the height difference.</summary>
        private void TurnToTarget()
        {
            if (CurrentStation == null || !CommPortTool.AutoConnect(Instrument)) return;
            Coordinate from = CurrentStation.InstrumentCoordinate;
            double dN = (double)m_TurnToCoord.N - (double)from.N, dE = (double)m_TurnToCoord.E - (double)from.E;
            double va = Math.PI / 2;
            if (Is3D)
            {
                double dZ = (double)m_TurnToCoord.Z - ((double)from.Z + InstrumentHeight);
                va = Math.Atan2(Math.Sqrt(dN * dN + dE * dE), dZ);
            }
            Instrument.TurnTo(from.CalcAzimuth(m_TurnToCoord), va);
        }

        /// <summary>Starts a distance measurement unless one runs.</summary>
        private void Measure()
        {
            if (CurrentStation == null || !StartMeasuring()) return;
            m_Measured = false;
            ButtonOKType = ButtonOKType.MSR;
            ClearData();
        }

        /// <summary>Shows the measurement against the target; "Rec" records it.</summary>
        protected override void OnMeasureFinished()
        {
            m_MeasureCoordinate = CurrentStation.GetTargetCoordinate(TSRawData);
            m_Measured = true;
            HandOverMeasurement();
            ShowData();
            ButtonOKType = ButtonOKType.OK;
            ButtonOK.Text = "Rec";
            button_Accept.Visible = true;
            DrawMeasureIcon();
        }

        /// <summary>Shows what is left to the target after the measurement, and the measured point.</summary>
        private void ShowData()
        {
            Coordinate from = CurrentStation.InstrumentCoordinate;
            double dHA = Angle.Normalization((double)(from.CalcAzimuth(m_TurnToCoord) - TSRawData.HA)) * 180 / Math.PI;
            if (dHA > 180) dHA -= 360;
            dHA = Math.Round(dHA, 4);
            label_Data1.Text = Signed(dHA, "0.0000") + "°";
            label_Info1.Text = (dHA > 0) ? "turn right" : (dHA < 0) ? "turn left" : "on line";

            double targetHD = (double)from.CalcHorizontalDistance(m_TurnToCoord);
            double dHD = Math.Round(targetHD - (double)HorizontalDistance(TSRawData), 3);
            label_Data2.Text = Signed(dHD, "0.000") + " m";
            label_Info2.Text = (dHD > 0) ? "go farther" : (dHD < 0) ? "come nearer" : "at distance";

            if (Is3D)
            {
                double dZ = Math.Round((double)m_TurnToCoord.Z - (double)m_MeasureCoordinate.Z, 3);
                label_Data3.Text = Signed(dZ, "0.000") + " m";
                label_Info3.Text = (dZ > 0) ? "fill" : (dZ < 0) ? "cut" : "at height";
            }
            else
            {
                label_Data3.Text = string.Empty;
                label_Info3.Text = "no height (2D)";
            }

            label_Data4.Text = "N " + m_MeasureCoordinate.N.ToString("M3");
            label_Info4.Text = "E " + m_MeasureCoordinate.E.ToString("M3") + "  Z " + m_MeasureCoordinate.Z.ToString("M3");
        }

        /// <summary>Hands the measurement to the module's data: MeasureOK and a copy in its TSRawData.</summary>
        private void HandOverMeasurement()
        {
            if (m_Data == null) return;
            m_Data.TSRawData = new TSRawData(TSRawData);
            m_Data.MeasureOK = true;
        }

        /// <summary>Marks the measured point on the map given.</summary>
        private void DrawMeasureIcon()
        {
            if (m_CadDraw == null) return;
            DeleteMeasureIcon();
            m_MeasureIcon = m_CadDraw.DrawIcon(IconType.MeasurementIcon, m_MeasureCoordinate);
            m_CadDraw.CadControl.Invalidate();
        }

        private void DeleteMeasureIcon()
        {
            if (m_CadDraw == null || m_MeasureIcon == null) return;
            m_CadDraw.DeleteIcon(m_MeasureIcon);
            m_MeasureIcon = null;
        }

        /// <summary>
        /// Shows the map given in place of the rows, with its layer shown and fitted to the station, the
        /// target and the measured point; or gives the map back to its page as it was.
        /// </summary>
        private void ShowMap(bool show)
        {
            if (m_CadDraw == null || show == m_MapShown) return;
            Control map = m_CadDraw.CadControl;
            if (show)
            {
                m_MapParent = map.Parent;
                m_MapBounds = map.Bounds;
                m_MapDock = map.Dock;
                m_MapAnchor = map.Anchor;
                m_MapIndex = (m_MapParent != null) ? m_MapParent.Controls.GetChildIndex(map) : 0;
                map.Dock = DockStyle.None;
                Controls.Add(map);
                map.Bounds = panel_Back.Bounds;
                map.Visible = true;
                map.BringToFront();
                panel_Back.Visible = false;
                if (!string.IsNullOrEmpty(m_LayerName)) m_CadDraw.VisibleLayer(m_LayerName, true);
                List<SurveyCoordinate> points = new List<SurveyCoordinate>();
                if (CurrentStation != null && CurrentStation.SetupDone) points.Add(new SurveyCoordinate(CurrentStation.InstrumentCoordinate));
                points.Add(new SurveyCoordinate(m_TurnToCoord));
                if (m_Measured) points.Add(new SurveyCoordinate(m_MeasureCoordinate));
                m_CadDraw.ZoomWindow(points);
                button_View.Text = "Data";
            }
            else
            {
                if (!string.IsNullOrEmpty(m_LayerName)) m_CadDraw.VisibleLayer(m_LayerName, false);
                map.Dock = m_MapDock;
                map.Anchor = m_MapAnchor;
                if (m_MapParent != null)
                {
                    m_MapParent.Controls.Add(map);
                    m_MapParent.Controls.SetChildIndex(map, m_MapIndex);
                }
                map.Bounds = m_MapBounds;
                panel_Back.Visible = true;
                button_View.Text = "View";
            }
            m_MapShown = show;
        }

        private void ClearData()
        {
            foreach (Label label in new[] { label_Data1, label_Data2, label_Data3, label_Data4, label_Info1, label_Info2, label_Info3, label_Info4 })
            {
                label.Text = string.Empty;
            }
        }

        private static string Signed(double value, string format)
        {
            return value.ToString("+" + format + ";-" + format + ";" + format, CultureInfo.InvariantCulture);
        }

        private static string Format(Coordinate c)
        {
            return "N " + c.N.ToString("M3") + " E " + c.E.ToString("M3") + " Z " + c.Z.ToString("M3");
        }
    }
}
