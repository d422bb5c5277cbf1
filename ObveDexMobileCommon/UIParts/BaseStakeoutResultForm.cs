using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ObveDex.Mobile.Cad;
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.UIParts
{
    using ObveDex.Mobile.App;

    /// <summary>
    /// The result page of a single point stakeout. On top: the point to stake out (a combo box of
    /// names with a List and a Map button beside it), the horizontal and vertical distance (HD, VD)
    /// from the station to it, and a map of the job's points (tapping one raises the map's
    /// SelectEntity). Below: the results list (design, measured and difference of N, E and Z) beside
    /// OK and Cancel, and the four function buttons at the right edge. The pages it moves to (such as
    /// the measuring page) are added to its manager as usual. The map keeps its window while the page
    /// is left: ZoomWindowByViewPort shows the window it had, or the one DrawZoomWindow chose last.
    /// </summary>
    public class BaseStakeoutResultForm : BaseFormNextPrev
    {
        /// <summary>Heights of the point row and of the HD/VD row above the map.</summary>
        private const int TopRowHeight = 25;
        private const int DistanceRowHeight = 19;

        protected ListView listView_Result;
        protected RoadCadControl roadCadControl;
        protected CadButtonControl cadButtonControl;
        protected Label label_HD;
        protected Label label_VD;
        protected Label label_HDValue;
        protected Label label_VDValue;
        protected Label label_StakeoutPt;
        protected BaseButton button_List;
        protected BaseButton button_Map;
        protected ComboBoxString comboBox_StakeoutPt;

        private readonly BaseStakeoutData m_Data;
        private readonly bool m_Height;
        private readonly Panel panel_Map;
        private CadDraw m_CadDraw;
        private Coordinate[] m_ViewPort;

        public BaseStakeoutResultForm()
            : this(null, true)
        {
        }

        /// <summary>The result page of the module's data; height tells whether heights (VD, Z) are shown.</summary>
        public BaseStakeoutResultForm(BaseStakeoutData data, bool height)
        {
            m_Data = data;
            m_Height = height;
            listView_Result = new ListView();
            roadCadControl = new RoadCadControl();
            cadButtonControl = new CadButtonControl();
            label_HD = new Label();
            label_VD = new Label();
            label_HDValue = new Label();
            label_VDValue = new Label();
            label_StakeoutPt = new Label();
            button_List = new BaseButton();
            button_Map = new BaseButton();
            comboBox_StakeoutPt = new ComboBoxString();
            panel_Map = new Panel();

            SuspendLayout();
            int width = panel_Top.Width;
            label_StakeoutPt.Name = "label_StakeoutPt";
            label_StakeoutPt.Text = "Point";
            label_StakeoutPt.TextAlign = ContentAlignment.MiddleLeft;
            label_StakeoutPt.SetBounds(2, 2, 40, 21);
            comboBox_StakeoutPt.Name = "comboBox_StakeoutPt";
            comboBox_StakeoutPt.DropDownStyle = ComboBoxStyle.DropDown;
            comboBox_StakeoutPt.SetBounds(44, 2, width - 44 - 62, 21);
            button_List.Name = "button_List";
            button_List.SetBounds(width - 60, 1, 29, 23);
            button_Map.Name = "button_Map";
            button_Map.SetBounds(width - 30, 1, 29, 23);

            int y = TopRowHeight;
            label_HD.Name = "label_HD";
            label_HD.Text = "HD";
            label_HD.SetBounds(2, y, 26, DistanceRowHeight - 2);
            label_HDValue.Name = "label_HDValue";
            label_HDValue.TextAlign = ContentAlignment.MiddleRight;
            label_HDValue.SetBounds(30, y, 110, DistanceRowHeight - 2);
            label_VD.Name = "label_VD";
            label_VD.Text = "VD";
            label_VD.SetBounds(150, y, 26, DistanceRowHeight - 2);
            label_VDValue.Name = "label_VDValue";
            label_VDValue.TextAlign = ContentAlignment.MiddleRight;
            label_VDValue.SetBounds(178, y, 110, DistanceRowHeight - 2);
            label_VD.Visible = height;
            label_VDValue.Visible = height;

            y += DistanceRowHeight;
            panel_Map.SetBounds(0, y, width, panel_Top.Height - y);
            roadCadControl.Name = "roadCadControl";
            roadCadControl.BorderStyle = BorderStyle.Fixed3D;
            roadCadControl.OperationMode = CadControl.OpeMode.Select;
            roadCadControl.Dock = DockStyle.Fill;
            cadButtonControl.Name = "cadButtonControl";
            cadButtonControl.ButtonType = CadButtonControl.CadButtonType.All;
            cadButtonControl.CadControl = roadCadControl;
            cadButtonControl.OperationMode = CadControl.OpeMode.Select;
            cadButtonControl.Width = 22;
            cadButtonControl.Dock = DockStyle.Right;
            panel_Map.Controls.Add(roadCadControl);
            panel_Map.Controls.Add(cadButtonControl);

            panel_Top.Controls.Add(label_StakeoutPt);
            panel_Top.Controls.Add(comboBox_StakeoutPt);
            panel_Top.Controls.Add(button_List);
            panel_Top.Controls.Add(button_Map);
            panel_Top.Controls.Add(label_HD);
            panel_Top.Controls.Add(label_HDValue);
            panel_Top.Controls.Add(label_VD);
            panel_Top.Controls.Add(label_VDValue);
            panel_Top.Controls.Add(panel_Map);

            listView_Result.Name = "listView_Result";
            listView_Result.View = View.Details;
            listView_Result.FullRowSelect = true;
            listView_Result.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            listView_Result.SetBounds(0, 0, panel_ButtonOK.Left - 2, panel_Bottom.Height - 1);
            listView_Result.Columns.Add(string.Empty, 22, HorizontalAlignment.Left);
            listView_Result.Columns.Add("Design", 72, HorizontalAlignment.Right);
            listView_Result.Columns.Add("Meas.", 72, HorizontalAlignment.Right);
            listView_Result.Columns.Add("Diff.", 66, HorizontalAlignment.Right);
            panel_Bottom.Controls.Add(listView_Result);

            button_First.Text = "Stn setup";
            button_Second.Visible = button_Third.Visible = button_Fourth.Visible = false;
            ButtonOKType = ButtonOKType.Stakeout;
            ButtonCancelType = ButtonCancelType.Close;
            MapTsIcon = MapTsType.Hide;
            ResumeLayout(false);

            if (data != null) roadCadControl.DataCenter = data.DataCenter;
            m_CadDraw = new CadDraw(roadCadControl);
        }

        /// <summary>The drawing of the page's map.</summary>
        public CadDraw CadDraw
        {
            get { return m_CadDraw; }
        }

        /// <summary>The icon of the measured point on the map, when one is drawn.</summary>
        public CadIconEntity IconIC { get; set; }

        /// <summary>
        /// Shows the point's results: its design N, E (and Z), and once it is measured the measured
        /// values and the differences measured minus design.
        /// </summary>
        public void SetListViewResultsDB3D(BaseStakeoutInfo info)
        {
            listView_Result.BeginUpdate();
            try
            {
                listView_Result.Items.Clear();
                if (info == null) return;
                Coordinate design = info.StakeoutCoordinate.Coordinate;
                bool measured = info.IsStakeoutFinished();
                Coordinate meas = info.MeasureCoordinate.Coordinate;
                AddResultRow(AppResources.GetLabelFirst(), design.N, meas.N, measured);
                AddResultRow(AppResources.GetLabelSecond(), design.E, meas.E, measured);
                if (m_Height) AddResultRow(AppResources.GetLabelThird(), design.Z, meas.Z, measured);
            }
            finally
            {
                listView_Result.EndUpdate();
            }
        }

        /// <summary>Shows the horizontal distance from the station to the target, and the height difference when both heights are known.</summary>
        public void CalcHDVD_SetLabel(Coordinate station, Coordinate target)
        {
            label_HDValue.Text = string.Empty;
            label_VDValue.Text = string.Empty;
            Distance horizontalDistance = station.CalcHorizontalDistance(target);
            if (!horizontalDistance.HasValue) return;
            label_HDValue.Text = Format((double)horizontalDistance) + " m";
            if (m_Height && station.Z != Distance.DataEmpty && target.Z != Distance.DataEmpty)
            {
                label_VDValue.Text = Format((double)target.Z - (double)station.Z) + " m";
            }
        }

        /// <summary>Shows the page as it stands for the point: its results, and the map with the job's points as they are now.</summary>
        public void DrawNormal(BaseStakeoutInfo info)
        {
            SetListViewResultsDB3D(info);
            if (m_Data != null) roadCadControl.DrawCoordinate(m_Data.DataCenter);
            roadCadControl.Invalidate();
        }

        /// <summary>Shows the map window kept (the one it had when the page was left, or the one DrawZoomWindow chose last).</summary>
        public void ZoomWindowByViewPort()
        {
            if (m_ViewPort != null && !RoundCalc.Equals2D(m_ViewPort[0], m_ViewPort[1]))
            {
                roadCadControl.ZoomWindow(m_ViewPort);
            }
        }

        /// <summary>
        /// Fits the map to the points: Window always, ViewPort only when a point lies outside the window
        /// shown, None never. The window is kept for ZoomWindowByViewPort.
        /// </summary>
        public void DrawZoomWindow(CadDraw cadDraw, ZoomType zoomType, List<SurveyCoordinate> coordinateList)
        {
            if (zoomType == ZoomType.None || coordinateList == null || coordinateList.Count == 0) return;
            if (zoomType == ZoomType.ViewPort && InView(cadDraw.CadControl.GetCurrentViewport(), coordinateList)) return;
            cadDraw.ZoomWindow(coordinateList);
            m_ViewPort = cadDraw.CadControl.GetCurrentViewport();
        }

        /// <summary>Shows the job's points on the map the first time the page is shown.</summary>
        protected override void OnPageLoad()
        {
            base.OnPageLoad();
            if (m_Data != null)
            {
                roadCadControl.DrawCoordinate(m_Data.DataCenter);
                roadCadControl.DrawXSectionAll(m_Data.DataCenter);
                roadCadControl.UnDrawStation();
            }
        }

        /// <summary>Keeps the map's window.</summary>
        protected override void OnDeactivate()
        {
            base.OnDeactivate();
            Coordinate[] viewPort = roadCadControl.GetCurrentViewport();
            if (viewPort != null && viewPort.Length >= 2) m_ViewPort = viewPort;
        }

        private void AddResultRow(string title, Distance design, Distance measured, bool isMeasured)
        {
            ListViewItem item = new ListViewItem(title);
            item.SubItems.Add(AppResources.ToString(design));
            item.SubItems.Add(isMeasured ? AppResources.ToString(measured) : string.Empty);
            string difference = string.Empty;
            if (isMeasured && design != Distance.DataEmpty && measured != Distance.DataEmpty)
            {
                difference = Format((double)measured - (double)design);
            }
            item.SubItems.Add(difference);
            listView_Result.Items.Add(item);
        }

        private static bool InView(Coordinate[] viewPort, List<SurveyCoordinate> coordinateList)
        {
            if (viewPort == null || viewPort.Length < 2 || RoundCalc.Equals2D(viewPort[0], viewPort[1])) return false;
            foreach (SurveyCoordinate coordinate in coordinateList)
            {
                Coordinate c = coordinate.Coordinate;
                if (!JobCoordinates.Has2D(c)) continue;
                if ((double)c.N < (double)viewPort[0].N || (double)c.N > (double)viewPort[1].N) return false;
                if ((double)c.E < (double)viewPort[0].E || (double)c.E > (double)viewPort[1].E) return false;
            }
            return true;
        }

        private static string Format(double metres)
        {
            return metres.ToString("0.000", CultureInfo.InvariantCulture);
        }
    }
}
