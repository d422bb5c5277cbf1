using System;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// The measuring page of the cross-section survey by coordinates: MSR measures a point from the
    /// station set up, the rows show the observation and the point hit, and OK stores it as a
    /// cross-section point (the job point with its observation) under the next free name (the settings'
    /// start of names and a number), then measures the next. Cancel goes back to the list.
    /// </summary>
    public class XSecCoordMeasureForm : MeasureForm
    {
        private readonly XSecCoordData m_Data;
        private string m_PointName;

        public XSecCoordMeasureForm(XSecCoordData data)
            : base(data.DataCenter, new TSRawData())
        {
            m_Data = data;
            button_First.Visible = false;
            label_Title4.Text = "Point";
        }

        protected override void OnPageLoad()
        {
            base.OnPageLoad();
            NextPointName();
        }

        /// <summary>Stores the measured point and goes on to the next.</summary>
        protected override void Accept(TSRawData measured)
        {
            Station station = m_Data.DataCenter.CurrentStation;
            Coordinate target = station.GetTargetCoordinate(measured);
            XRadialMeasurePnt pnt = new XRadialMeasurePnt();
            pnt.CLLength = (double)station.InstrumentCoordinate.CalcHorizontalDistance(target);
            pnt.Height = target.Z.HasValue ? (double)target.Z : 0;
            SurveyCoordinate coordinate = new SurveyCoordinate(target);
            coordinate.PointName = m_PointName;
            XRadialMeasureControl.AddToDBXRadialMeasurePnt(m_Data.DataCenter, station, pnt, coordinate, measured);
            MesBoxTimerFormEx.ShowRecordedMessage();
            NextPointName();
            Restart();
        }

        /// <summary>Shows the observation and the point it hits.</summary>
        protected override void ShowData(TSRawData raw)
        {
            base.ShowData(raw);
            if (!raw.SlopeDistance.HasValue)
            {
                label_Data4.Text = string.Empty;
                label_Info4.Text = string.Empty;
                return;
            }
            Coordinate c = m_Data.DataCenter.CurrentStation.GetTargetCoordinate(raw);
            label_Data4.Text = "N " + c.N.ToString("M3");
            label_Info4.Text = "E " + c.E.ToString("M3") + "  Z " + c.Z.ToString("M3");
        }

        /// <summary>The next name not used in the job: the settings' start of names and a number from 1.</summary>
        private void NextPointName()
        {
            XSecCoordMeasurePrmIO prm = new XSecCoordMeasurePrmIO();
            prm.Read();
            m_PointName = PointNameUtility.NextFreePointName(prm.AddString + "0", name => JobCoordinates.FindByName(m_Data.DataCenter, name) != null);
            label_Message.Text = "Measure the point " + m_PointName + ".";
        }
    }
}
