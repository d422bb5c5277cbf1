using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.Communications;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>
    /// Measuring on the page itself. Pages of their own (MeasureForm, StakeoutMeasureForm) measure with
    /// StartMeasuring, StopMeasuring and ResetHA, and take the finished observation (TSRawData, with the
    /// target height) in OnMeasureFinished. The first time the page uses its measuring view (ViewControl,
    /// ViewMsrType, Station, ...) the view is put on the page: the MSR button (and the MSR1 key) then
    /// measures a distance with the instrument from Station. Each reading raises MeasureDataRecv; the
    /// finished observation (TSRawData, with the target height) raises MeasureCompleted, and unless its
    /// handler answers true the page shows it and enables its OK button, which raises ButtonOKClick to
    /// take it. Cancel raises ButtonCancelClick. Shown as a dialog of its own (ShowFlag), the page opens
    /// over the window it is shown from, is loaded when it opens, and CloseOK ends the dialog with OK.
    /// On loading, the labels of the rows get fonts that fit them.
    /// </summary>
    public partial class BaseMeasureForm
    {
        /// <summary>An instrument reading has come in.</summary>
        public delegate void MeasureDataRecvHandler(object sender, MeasureEventArgs e);

        /// <summary>The observation is finished; true when the handler has dealt with it all.</summary>
        public delegate bool MeasureCompletedHandler(object sender, MeasureEventArgs e);

        private ViewMsrControl m_View;
        private TSControl m_TSControl;
        private bool m_Measuring;
        private Station m_Station;
        private TSRawData m_TSRawData = new TSRawData();
        private ViewMsrControl.ViewType m_ViewMsrType = ViewMsrControl.ViewType.Angle;
        private bool m_TargetSetRecordWayVisible = true;
        private readonly List<MeasureDataTool> m_ListData = new List<MeasureDataTool>();

        /// <summary>Each reading of a measurement.</summary>
        public event MeasureDataRecvHandler MeasureDataRecv;

        /// <summary>The finished observation.</summary>
        public event MeasureCompletedHandler MeasureCompleted;

        /// <summary>The "0 Set" button was pressed; true lets the instrument's HA be set to 0.</summary>
        public event MeasureButtonAngleEventHandler ButtonHAResetClick;

        /// <summary>The measuring view of the page.</summary>
        public ViewMsrControl ViewControl
        {
            get
            {
                if (m_View == null) CreateView();
                return m_View;
            }
        }

        /// <summary>What the rows show.</summary>
        public ViewMsrControl.ViewType ViewMsrType
        {
            get { return m_ViewMsrType; }
            set
            {
                m_ViewMsrType = value;
                ViewControl.ControlAngle.Visible = value != ViewMsrControl.ViewType.Single;
            }
        }

        /// <summary>The station measured from.</summary>
        public Station Station
        {
            get { return m_Station; }
            set
            {
                if (m_View == null) CreateView();
                m_Station = value;
            }
        }

        /// <summary>The page's observation: the last one made, empty before one (or after Clear).</summary>
        public TSRawData TSRawData
        {
            get { return m_TSRawData; }
        }

        /// <summary>The line above the rows, telling what to measure.</summary>
        public string Message
        {
            get { return label_Message.Text; }
            set { label_Message.Text = value; }
        }

        /// <summary>Which face or way the instrument looks while measuring.</summary>
        public FaceDirectionType FaceDirection { get; set; }

        /// <summary>Whether the page draws the second face too.</summary>
        public bool Face2Draw { get; set; }

        /// <summary>Whether the target height box is shown (when not, the current target height is measured with).</summary>
        public bool TargetSetRecordWayVisible
        {
            get { return m_TargetSetRecordWayVisible; }
            set
            {
                m_TargetSetRecordWayVisible = value;
                ViewControl.ComboBox_HT.Visible = value;
                ViewControl.LabelHT.Visible = value;
            }
        }

        /// <summary>The target height box.</summary>
        public ComboBoxDistance ComboBox_HT
        {
            get { return ViewControl.ComboBox_HT; }
        }

        /// <summary>The page's own pages of results.</summary>
        public List<MeasureDataTool> ListData
        {
            get { return m_ListData; }
        }

        /// <summary>Which of the page's pages the rows show.</summary>
        public MeasureDataTool.MeasurePageIndexType MeasurePageIndex { get; set; }

        /// <summary>Whether the page is shown as a dialog of its own rather than as a page of a manager.</summary>
        public bool ShowFlag
        {
            get { return TopLevel; }
        }

        /// <summary>The instrument the page measures with.</summary>
        protected TSControl Instrument
        {
            get
            {
                if (m_TSControl == null)
                {
                    m_TSControl = new TSControl(null);
                    m_TSControl.SynchronizationObject = this;
                    m_TSControl.MsrDistChanged += tsControl_MsrDistChanged;
                }
                return m_TSControl;
            }
        }

        /// <summary>Whether a measurement is running.</summary>
        public bool IsMeasuring()
        {
            return m_Measuring;
        }

        /// <summary>Drops the observation: the rows are emptied and OK is disabled until the next one.</summary>
        public void Clear()
        {
            m_TSRawData = new TSRawData();
            foreach (MeasureDataTool tool in m_ListData)
            {
                for (int i = 0; i < MeasureDataTool.RowCount; i++) tool.ListMsrF1Data[i] = string.Empty;
            }
            if (m_View == null) return;
            m_View.ControlOK.Enabled = false;
            SetViewItem();
        }

        /// <summary>The rows show the page's own results; they always do, so nothing is left to switch.</summary>
        public void UserAddPageDataToListDspData()
        {
        }

        /// <summary>Shows the observation and the page's results in the rows.</summary>
        public void SetViewItem()
        {
            if (m_View == null) return;
            Label[] titles = { label_Title1, label_Title2, label_Title3, label_Title4 };
            Label[] data = { label_Data1, label_Data2, label_Data3, label_Data4 };
            MeasureDataTool page = UserPage();
            bool observed = m_TSRawData.SlopeDistance.HasValue;
            if (page == null || m_ViewMsrType == ViewMsrControl.ViewType.Angle)
            {
                string[] names = { "HA", "VA", "SD", "HD" };
                string[] values = { m_TSRawData.HA.Normalization().ToDegrees(), m_TSRawData.VA.Normalization().ToDegrees(), Metres(m_TSRawData.SlopeDistance), Metres(HorizontalDistance(m_TSRawData)) };
                for (int i = 0; i < MeasureDataTool.RowCount; i++)
                {
                    titles[i].Text = names[i];
                    data[i].Text = (observed || i < 2) ? values[i] : string.Empty;
                }
            }
            else
            {
                for (int i = 0; i < MeasureDataTool.RowCount; i++)
                {
                    titles[i].Text = page.ListTitleF1[i];
                    data[i].Text = page.ListMsrF1Data[i];
                }
            }
            m_View.ControlAngle.Text = m_TSRawData.HA.HasValue ? "HA " + m_TSRawData.HA.Normalization().ToDegrees() + "\nVA " + m_TSRawData.VA.Normalization().ToDegrees() : string.Empty;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (m_View != null && TopLevel)
            {
                OnPageLoad();
                OnActivated();
            }
        }

        protected override void OnPageLoad()
        {
            base.OnPageLoad();
            if (m_View == null) return;
            m_View.ControlHAReset.Visible = ButtonHAResetClick != null;
            if (m_TargetSetRecordWayVisible) m_View.ComboBox_HT.ReadStack_Height(TargetSetReg.ReadCurrent());
            FitFonts();
            Clear();
        }

        protected override void OnDeactivate()
        {
            base.OnDeactivate();
            StopMeasuring();
        }

        protected override void OnMSR1KeyDown()
        {
            if (m_View == null)
            {
                base.OnMSR1KeyDown();
                return;
            }
            StartMeasuring();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            StopMeasuring();
            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && m_TSControl != null)
            {
                m_TSControl.MsrDistChanged -= tsControl_MsrDistChanged;
                m_TSControl.Dispose();
                m_TSControl = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>Puts the measuring view on the page.</summary>
        private void CreateView()
        {
            m_View = new ViewMsrControl(ButtonOK.Control);
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(m_View);
            Controls.Add(m_View.ControlPointNameLabel);
            Controls.Add(m_View.ControlPointName);
            m_View.BringToFront();
            m_View.ControlPointNameLabel.BringToFront();
            m_View.ControlPointName.BringToFront();
            button_View.Visible = false;
            pictureBox.Visible = false;
            m_View.ControlMeasure.Click += delegate(object sender, EventArgs e) { StartMeasuring(); };
            m_View.ControlHAReset.Click += delegate(object sender, EventArgs e) { HAReset(); };
        }

        /// <summary>Starts a distance measurement unless one runs, dropping the last observation; false when none started.</summary>
        protected bool StartMeasuring()
        {
            if (m_Measuring || Instrument.MeasureDistStatus.Measuring == TSControl.MeasuringType.MsrDistStatus) return false;
            if (!CommPortTool.AutoConnect(m_TSControl)) return false;
            Clear();
            m_Measuring = true;
            TSControl.MeasureStartDist(TSControl.MsrMode.NoPrism, TSControl.MsrTarget.Direct, 1, false);
            return true;
        }

        /// <summary>Stops a running measurement.</summary>
        protected void StopMeasuring()
        {
            if (!m_Measuring) return;
            m_Measuring = false;
            TSControl.MeasureStopDist();
        }

        /// <summary>"0 Set": when the page agrees, the instrument's HA reads 0 and the observation is dropped.</summary>
        private void HAReset()
        {
            try
            {
                if (m_Measuring) return;
                if (ButtonHAResetClick != null && !ButtonHAResetClick(this, EventArgs.Empty)) return;
                ResetHA();
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>Makes the instrument's HA read 0 and drops the observation; false when the instrument is not reached.</summary>
        protected bool ResetHA()
        {
            if (!CommPortTool.AutoConnect(Instrument)) return false;
            m_TSControl.SetHAngle(0);
            Clear();
            return true;
        }

        private void tsControl_MsrDistChanged(object sender, MsrDistEventArgs e)
        {
            if (!m_Measuring) return;
            try
            {
                if (e.EventType == MsrDistEventType.Measuring)
                {
                    m_TSRawData = Observation();
                    if (MeasureDataRecv != null) MeasureDataRecv(this, new MeasureEventArgs());
                    SetViewItem();
                }
                else if (e.EventType == MsrDistEventType.Finished)
                {
                    m_Measuring = false;
                    m_TSRawData = Observation();
                    OnMeasureFinished();
                }
                else if (e.EventType == MsrDistEventType.Stopped)
                {
                    m_Measuring = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// The measurement is finished and TSRawData holds it: MeasureCompleted, and unless its handler
        /// answers true the view shows it and enables OK.
        /// </summary>
        protected virtual void OnMeasureFinished()
        {
            bool handled = (MeasureCompleted != null) && MeasureCompleted(this, new MeasureEventArgs());
            if (!handled)
            {
                SetViewItem();
                m_View.ControlOK.Enabled = true;
            }
        }

        /// <summary>The instrument's reading with the target height (the height box's, or where the page has none the current one) and the time.</summary>
        private TSRawData Observation()
        {
            TSRawData raw = ObveDex.Mobile.TSMeasure.BaseMeasure.GetTSRawData(m_TSControl);
            Distance targetHeight = (m_View != null && m_TargetSetRecordWayVisible) ? m_View.ComboBox_HT.Data : TargetSetReg.ReadCurrent();
            raw.TargetHeight = targetHeight.HasValue ? targetHeight : (Distance)0;
            raw.MeasureTime = DateTime.Now;
            return raw;
        }

        /// <summary>Gives each label of the rows and the message a font no taller than the label, so that its text shows.</summary>
        private void FitFonts()
        {
            List<Label> labels = new List<Label>();
            foreach (Control control in panel_Back.Controls)
            {
                if (control is Label) labels.Add((Label)control);
            }
            labels.Add(label_Message);
            foreach (Label label in labels)
            {
                Font font = label.Font;
                float size = font.SizeInPoints;
                while (size > 6 && new Font(font.FontFamily, size, font.Style).Height > label.Height - 2) size -= 1;
                if (size != font.SizeInPoints) label.Font = new Font(font.FontFamily, size, font.Style);
            }
        }

        /// <summary>The page of the page's own results shown, if any.</summary>
        private MeasureDataTool UserPage()
        {
            if (m_ListData.Count == 0) return null;
            return m_ListData.Find(t => t.MeasurePageIndex == MeasurePageIndex) ?? m_ListData[0];
        }

        /// <summary>The horizontal distance of an observation; empty before one.</summary>
        protected static Distance HorizontalDistance(TSRawData raw)
        {
            return raw.SlopeDistance.HasValue && raw.VA.HasValue ? (Distance)((double)raw.SlopeDistance * Math.Sin((double)raw.VA)) : Distance.DataEmpty;
        }

        private static string Metres(Distance distance)
        {
            return distance.HasValue ? distance.ToString("M3") : string.Empty;
        }
    }
}
