using System;
using System.Windows.Forms;
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.UIParts
{
    using ObveDex.Mobile.App;

    /// <summary>
    /// A page that observes one point into the TSRawData it is given. OK ("MSR") asks the module through
    /// CheckStationSetupDone whether measuring may go on, then measures; the rows show the observation
    /// and OK goes back with it in the TSRawData. Cancel stops a running measurement and goes back
    /// without it. The first function button ("0 Set") makes the instrument's HA read 0 and raises
    /// DataHAReset, asking first when CheckTSRawData tells that observations are held.
    /// </summary>
    public class MeasureForm : BaseMeasureForm
    {
        public delegate void DataHAResetDelegate();

        public delegate bool CheckStationSetupDoneDelegate();

        public delegate bool CheckTSRawDataDelegate();

        private readonly TSRawData m_Target;
        private TSRawData m_Measured;

        public MeasureForm(DataCenter dataCenter, TSRawData target)
        {
            m_Target = target;
            label_Title1.Text = "HA";
            label_Title2.Text = "VA";
            label_Title3.Text = "SD";
            button_First.Text = "0 Set";
            button_First.Click += delegate(object sender, EventArgs e) { HAReset(); };
            ButtonOKType = ButtonOKType.MSR;
            ButtonCancelType = ButtonCancelType.ReDist;
        }

        /// <summary>The HA has been set to 0: what was observed from the station no longer holds.</summary>
        public event DataHAResetDelegate DataHAReset;

        /// <summary>Asked before measuring: true lets the measurement go on.</summary>
        public event CheckStationSetupDoneDelegate CheckStationSetupDone;

        /// <summary>Asked before the HA is set to 0: true when observations are held that it clears.</summary>
        public event CheckTSRawDataDelegate CheckTSRawData;

        protected override void OnPageLoad()
        {
            base.OnPageLoad();
            m_Measured = null;
            ButtonOKType = ButtonOKType.MSR;
            label_Message.Text = "Sight the point and measure.";
            ShowData(m_Target);
        }

        /// <summary>OK measures; once measured, goes back with the observation.</summary>
        protected override void OnButtonOKClick(EventArgs e)
        {
            if (m_Measured != null)
            {
                Accept(m_Measured);
                return;
            }
            if (IsMeasuring() || (CheckStationSetupDone != null && !CheckStationSetupDone())) return;
            StartMeasuring();
        }

        protected override void OnButtonCancelClick(EventArgs e)
        {
            StopMeasuring();
            Close();
        }

        protected override void OnMSR1KeyDown()
        {
            m_Measured = null;
            OnButtonOKClick(EventArgs.Empty);
        }

        /// <summary>OK on a measurement: it goes into the page's TSRawData and the page goes back.</summary>
        protected virtual void Accept(TSRawData measured)
        {
            m_Target.Copy(measured);
            Close();
        }

        /// <summary>Back to measuring: the last measurement is dropped and OK measures again.</summary>
        protected void Restart()
        {
            m_Measured = null;
            ButtonOKType = ButtonOKType.MSR;
            ShowData(m_Target);
        }

        private void HAReset()
        {
            if (CheckTSRawData != null && CheckTSRawData()
                && MesBox.Show("Setting HA to 0 clears the observations and the station setup. Continue?", MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            if (!ResetHA()) return;
            if (DataHAReset != null) DataHAReset();
            Restart();
        }

        /// <summary>The measurement is shown and OK goes back with it.</summary>
        protected override void OnMeasureFinished()
        {
            m_Measured = TSRawData;
            ShowData(m_Measured);
            ButtonOKType = ButtonOKType.OK;
        }

        /// <summary>Shows an observation (nothing for one not yet made).</summary>
        protected virtual void ShowData(TSRawData raw)
        {
            bool observed = raw.SlopeDistance.HasValue;
            label_Data1.Text = observed ? raw.HA.ToDegrees() + "°" : string.Empty;
            label_Data2.Text = observed ? raw.VA.ToDegrees() + "°" : string.Empty;
            label_Data3.Text = observed ? raw.SlopeDistance.ToString("M3") + " m" : string.Empty;
        }
    }
}
