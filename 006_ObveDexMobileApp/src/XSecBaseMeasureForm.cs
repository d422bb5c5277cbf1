using System;
using System.Collections.Generic;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.DBManager;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
    /// <summary>What a cross-section measuring page works on: the job.</summary>
    internal class XSecBaseMsrData
    {
        public DataCenter DataCenter { get; set; }
    }

    /// <summary>
    /// A cross-section measuring page: MSR measures a point from the job's current station (the rows
    /// show the page's own results, the angles beside them), the point gets the next free name
    /// (ComboBox_Name: the settings' start of names and a number), and OK ("Rec") records it through
    /// OnAddToDBNewCoordData, after which the next point can be measured. Back leaves the page unless a
    /// measurement runs.
    /// </summary>
    internal class XSecBaseMeasureForm : BaseMeasureForm
    {
        /// <summary>Asks the page that opened this one for the rows of its cross-section.</summary>
        public delegate List<XSecRoadDispData> GetListXSecRoadDispDataHandler();

        private readonly XSecBaseMsrData m_MsrData;

        public XSecBaseMeasureForm()
        {
        }

        public XSecBaseMeasureForm(XSecBaseMsrData data)
        {
            m_MsrData = data;
            Station = data.DataCenter.CurrentStation;
            ViewMsrType = ViewMsrControl.ViewType.Both;
            ButtonCancelType = ButtonCancelType.Back;
        }

        /// <summary>Asked for the rows of the cross-section measured on (the points recorded there so far).</summary>
        public event GetListXSecRoadDispDataHandler OnGetListXSecRoadDispData;

        /// <summary>The name of the point measured.</summary>
        protected ComboBoxString ComboBox_Name
        {
            get { return ViewControl.ControlPointName; }
        }

        /// <summary>The job's points whose names the names given must not repeat.</summary>
        protected virtual List<DbCoordinate> ListDBCoordinate
        {
            get { return m_MsrData.DataCenter.CoordinateControlList.ListSS; }
        }

        /// <summary>The first name of a series: the start of names, then the number.</summary>
        public static string GetDefaultPointName(string number, string addString)
        {
            return (addString ?? string.Empty) + number;
        }

        /// <summary>The point measured has been recorded: "Recorded." is shown and the name moves on to the next free one.</summary>
        protected virtual void OnAddToDBNewCoordData()
        {
            MesBoxTimerForm.ShowRecordedMessage();
            ComboBox_Name.Text = NextFreeName(ComboBox_Name.Text);
        }

        /// <summary>The page starts with the next free name after the first of a series.</summary>
        protected override void OnPageLoad()
        {
            base.OnPageLoad();
            if (m_MsrData == null) return;
            ButtonOK.Text = "Rec";
            XSecCoordMeasurePrmIO prm = new XSecCoordMeasurePrmIO();
            prm.Read();
            ComboBox_Name.Text = NextFreeName(GetDefaultPointName("0", prm.AddString));
            ShowSection();
        }

        /// <summary>OK records the point measured, then the page waits for the next measurement.</summary>
        protected override void OnButtonOKClick(EventArgs e)
        {
            if (m_MsrData == null || !TSRawData.SlopeDistance.HasValue) return;
            OnAddToDBNewCoordData();
            base.OnButtonOKClick(e);
            Clear();
            ShowSection();
        }

        /// <summary>Back leaves the page, but not while a measurement runs.</summary>
        protected override void OnButtonCancelClick(EventArgs e)
        {
            base.OnButtonCancelClick(e);
            if (!IsMeasuring()) Close();
        }

        /// <summary>The name after a name that no point of ListDBCoordinate has.</summary>
        private string NextFreeName(string name)
        {
            List<DbCoordinate> points = ListDBCoordinate;
            return PointNameUtility.NextFreePointName(name, next => points.Exists(p => p.PointName == next));
        }

        /// <summary>The message line says how many points the section has (kept short: the point name follows on its line).</summary>
        private void ShowSection()
        {
            if (OnGetListXSecRoadDispData == null) return;
            List<XSecRoadDispData> rows = OnGetListXSecRoadDispData();
            int count = (rows == null) ? 0 : rows.FindAll(r => r.XRadialMeasurePnt != null).Count;
            Message = "Recorded: " + count;
        }
    }
}
