// Stand-in for the total station (the instrument), which this machine does not have. It answers the
// calls the program makes on TSControl with plain state of its own:
// - pointing: the current HA and VA (TurnTo sets both, SetHAngle makes the current HA read a given
//   value, GetHAngle reads it);
// - distance measurement: each completed measurement takes the next line "HA VA SD" (degrees, degrees,
//   metres) of the text file named by the environment variable OBVEDEX_TS_OBSERVATIONS, which also
//   becomes the current pointing; with no file, or past its end, it measures along its current pointing
//   (the last turn-to) at the last distance. MeasureDistData reports HA, VA and SD of each reading.
//   Events come in the order Start, Measuring (once per reading), Finished, Stopped, on the thread that
//   started it, and through a control's SynchronizationObject when that is set;
// - focus motor: a count that follows its own curve count = offset + magnify * FocusScale / distance;
//   CalcFocusCalibration fits offset and magnify to two (distance, count) pairs against that curve;
// - laser pointer, Lumiguide, battery and angle updates are plain state; AF auto-calibration is not kept.
// All TSControl components talk to the one instrument: its state is shared and its events reach all.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Threading;
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.Communications
{
    public enum MsrDistEventType
    {
        Start,
        Measuring,
        Finished,
        Stopped,
    }

    public class MsrDistEventArgs : EventArgs
    {
        public MsrDistEventArgs(MsrDistEventType eventType)
        {
            EventType = eventType;
        }

        public MsrDistEventType EventType { get; private set; }
    }

    public delegate void MsrDistEventHandler(object sender, MsrDistEventArgs e);

    public class TSControl : Component
    {
        public enum LumiguideSwitch { Off }
        public enum HardwareSwitch { Off, On }
        public enum MeasuringType { None, MsrDistStatus }
        public enum CurrentUsed { Left, Right, External }
        public enum FocusStat { FOCUS_OK, FOCUS_NEAR }
        public enum MsrMode { NoPrism }
        public enum MsrTarget { Direct }

        public struct TFocusStatus
        {
            public FocusStat nFocusStatus;
            public int nFocusCount;

            public TFocusStatus(FocusStat status, int count)
            {
                nFocusStatus = status;
                nFocusCount = count;
            }
        }

        public struct TFocusCalibData
        {
            public int nNearDistance;
            public int nNearCount;
            public int nFarDistance;
            public int nFarCount;
        }

        public struct TFocusCalibResult
        {
            public int nCountOffset;
            public double dMagnify;
        }

        public struct TMeasureDistData
        {
            public Angle HA;
            public Angle VA;
            public Distance SD;
        }

        public class TInstInformation
        {
            public bool LaserPointer { get; set; }
        }

        public class TBatteryInfo
        {
            public CurrentUsed Type { get; set; }
            public int BatteryLeft { get; set; }
            public int BatteryRight { get; set; }
            public int BatteryEx { get; set; }
        }

        public class TMeasureDistStatus
        {
            public MeasuringType Measuring { get; set; }
        }

        /// <summary>Focus count per metre of distance: count = offset + magnify * FocusScale / distance.</summary>
        private const double FocusScale = 30000;
        /// <summary>The focus motor's near end.</summary>
        private const int MaxFocusCount = 40000;
        /// <summary>How far a calibration may move the focus curve before it is refused.</summary>
        private const double MinMagnify = 0.8, MaxMagnify = 1.2, MaxCountOffset = 1000;
        /// <summary>Time between two readings of a distance measurement.</summary>
        private const int ReadingInterval = 150;

        private static readonly List<TSControl> s_Controls = new List<TSControl>();
        private static readonly TMeasureDistStatus s_MeasureDistStatus = new TMeasureDistStatus();
        private static readonly TInstInformation s_InstInformation = new TInstInformation { LaserPointer = true };
        private static readonly TBatteryInfo s_BatteryInfo = new TBatteryInfo { Type = CurrentUsed.Left, BatteryLeft = 80, BatteryRight = 60 };
        private static HardwareSwitch s_LaserPointer = HardwareSwitch.Off;
        private static LumiguideSwitch s_Lumiguide = LumiguideSwitch.Off;
        private static int s_FocusCount;
        private static double s_CountOffset = 0, s_Magnify = 1.0;
        private static bool s_AngleUpdateEnabled = true;
        private static TMeasureDistData s_MeasureDistData;
        private static double s_HA, s_VA = 90, s_SD = 10;
        private static string s_ObservationFile;
        private static string[] s_Observations = new string[0];
        private static int s_NextObservation;
        private static Measurement s_Measurement;

        private EventHandler m_BatteryChanged;
        private EventHandler m_LaserPointerChanged;

        public TSControl(IContainer container)
        {
            if (container != null) container.Add(this);
            lock (s_Controls) s_Controls.Add(this);
        }

        /// <summary>When set, measurement events reach this control's listeners through it (e.g. a form).</summary>
        public ISynchronizeInvoke SynchronizationObject { get; set; }

        /// <summary>The instrument reports its laser pointer to each new listener, and again on each change.</summary>
        public event EventHandler LaserPointerChanged
        {
            add
            {
                m_LaserPointerChanged += value;
                value(this, EventArgs.Empty);
            }
            remove { m_LaserPointerChanged -= value; }
        }

        public event MsrDistEventHandler MsrDistChanged;

        /// <summary>The instrument reports its battery to each new listener, and again on each change.</summary>
        public event EventHandler BatteryChanged
        {
            add
            {
                m_BatteryChanged += value;
                value(this, EventArgs.Empty);
            }
            remove { m_BatteryChanged -= value; }
        }

        public HardwareSwitch LaserPointer
        {
            get { return s_LaserPointer; }
            set
            {
                if (s_LaserPointer == value) return;
                s_LaserPointer = value;
                foreach (TSControl control in Controls())
                {
                    if (control.m_LaserPointerChanged != null) control.m_LaserPointerChanged(control, EventArgs.Empty);
                }
            }
        }

        public LumiguideSwitch Lumiguide
        {
            get { return s_Lumiguide; }
            set { s_Lumiguide = value; }
        }

        public TInstInformation InstInformation
        {
            get { return s_InstInformation; }
        }

        public TBatteryInfo BatteryInfo
        {
            get { return s_BatteryInfo; }
        }

        public TMeasureDistStatus MeasureDistStatus
        {
            get { return s_MeasureDistStatus; }
        }

        public TMeasureDistData MeasureDistData
        {
            get { return s_MeasureDistData; }
        }

        #region angles

        /// <summary>Whether the instrument keeps sending its angle readings.</summary>
        public bool AngleUpdateEnabled
        {
            get { return s_AngleUpdateEnabled; }
            set { s_AngleUpdateEnabled = value; }
        }

        /// <summary>The current horizontal angle reading.</summary>
        public Angle GetHAngle()
        {
            return ToRadians(s_HA);
        }

        /// <summary>Makes the current horizontal angle read the given value (0 for an HA 0-set).</summary>
        public void SetHAngle(Angle angle)
        {
            s_HA = ToDegrees(angle);
        }

        /// <summary>Turns the instrument to the given horizontal and vertical (zenith) angle.</summary>
        public void TurnTo(Angle ha, Angle va)
        {
            s_HA = ToDegrees(ha);
            s_VA = ToDegrees(va);
        }

        private static Angle ToRadians(double degrees)
        {
            return degrees * Math.PI / 180;
        }

        private static double ToDegrees(Angle angle)
        {
            return Angle.Normalization((double)angle) * 180 / Math.PI;
        }

        #endregion

        #region focus

        /// <summary>The stand-in focuses only when told to, so the setting is not kept.</summary>
        public void EnableFocusAutoCalibration(bool enable)
        {
        }

        public void FocusToPosition(Distance distance)
        {
            s_FocusCount = ClampFocus((int)Math.Round(s_CountOffset + s_Magnify * FocusScale / (double)distance));
        }

        public void FocusToRelCount(int count)
        {
            s_FocusCount = ClampFocus(s_FocusCount + count);
        }

        public void GetFocusStatus(ref TFocusStatus status)
        {
            status.nFocusCount = s_FocusCount;
            status.nFocusStatus = (s_FocusCount >= MaxFocusCount) ? FocusStat.FOCUS_NEAR : FocusStat.FOCUS_OK;
        }

        /// <summary>
        /// Fits offset and magnify of the focus curve through the near and far pairs (distances in
        /// 0.0001 m). Refuses a fit that moves the curve further than the motor allows.
        /// </summary>
        public bool CalcFocusCalibration(TFocusCalibData data, ref TFocusCalibResult result)
        {
            if (data.nNearDistance <= 0 || data.nFarDistance <= 0) return false;
            double near = FocusScale * 10000.0 / data.nNearDistance;
            double far = FocusScale * 10000.0 / data.nFarDistance;
            if (near == far) return false;
            double magnify = (data.nNearCount - data.nFarCount) / (near - far);
            double offset = data.nNearCount - magnify * near;
            if (magnify < MinMagnify || MaxMagnify < magnify || Math.Abs(offset) > MaxCountOffset) return false;
            result.nCountOffset = (int)Math.Round(offset);
            result.dMagnify = magnify;
            return true;
        }

        public void SetFocusCalibrationResult(TFocusCalibResult result)
        {
            s_CountOffset = result.nCountOffset;
            s_Magnify = result.dMagnify;
        }

        private static int ClampFocus(int count)
        {
            return Math.Max(0, Math.Min(MaxFocusCount, count));
        }

        #endregion

        #region distance measurement

        /// <summary>Starts a distance measurement of the given number of readings; ignored while one runs.</summary>
        public static void MeasureStartDist(MsrMode mode, MsrTarget target, int count, bool continuous)
        {
            if (s_Measurement != null) return;
            s_Measurement = new Measurement(Math.Max(1, count));
            s_MeasureDistStatus.Measuring = MeasuringType.MsrDistStatus;
            s_MeasureDistData.HA = Angle.DataEmpty;
            s_MeasureDistData.VA = Angle.DataEmpty;
            s_MeasureDistData.SD = Distance.DataEmpty;
            RaiseMsrDist(MsrDistEventType.Start);
            s_Measurement.Next();
        }

        /// <summary>Stops a running distance measurement; it ends with Stopped and no Finished.</summary>
        public static void MeasureStopDist()
        {
            if (s_Measurement != null) s_Measurement.StopRequested = true;
        }

        /// <summary>The observation the running measurement aims at: the next line of the file, or the current pointing.</summary>
        private static void AimAtNextObservation()
        {
            string file = Environment.GetEnvironmentVariable("OBVEDEX_TS_OBSERVATIONS");
            if (file != s_ObservationFile)
            {
                s_ObservationFile = file;
                s_Observations = (!string.IsNullOrEmpty(file) && File.Exists(file)) ? File.ReadAllLines(file) : new string[0];
                s_NextObservation = 0;
            }
            while (s_NextObservation < s_Observations.Length)
            {
                string[] values = s_Observations[s_NextObservation].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (values.Length >= 3)
                {
                    s_HA = double.Parse(values[0], CultureInfo.InvariantCulture);
                    s_VA = double.Parse(values[1], CultureInfo.InvariantCulture);
                    s_SD = double.Parse(values[2], CultureInfo.InvariantCulture);
                    return;
                }
                s_NextObservation++;
            }
        }

        private static void RaiseMsrDist(MsrDistEventType type)
        {
            foreach (TSControl control in Controls())
            {
                control.OnMsrDistChanged(new MsrDistEventArgs(type));
            }
        }

        private void OnMsrDistChanged(MsrDistEventArgs e)
        {
            MsrDistEventHandler handler = MsrDistChanged;
            if (handler == null) return;
            ISynchronizeInvoke synchronization = SynchronizationObject;
            if (synchronization != null && synchronization.InvokeRequired)
            {
                synchronization.Invoke(handler, new object[] { this, e });
            }
            else
            {
                handler(this, e);
            }
        }

        private static TSControl[] Controls()
        {
            lock (s_Controls) return s_Controls.ToArray();
        }

        /// <summary>One running measurement: its readings come one by one on the starting thread.</summary>
        private class Measurement
        {
            private readonly SynchronizationContext m_Context;
            private readonly int m_Count;
            private int m_Readings;
            private Timer m_Timer;

            public Measurement(int count)
            {
                m_Context = SynchronizationContext.Current ?? new SynchronizationContext();
                m_Count = count;
                AimAtNextObservation();
            }

            public bool StopRequested { get; set; }

            public void Next()
            {
                m_Timer = new Timer(delegate { m_Context.Post(delegate { Step(); }, null); }, null, ReadingInterval, Timeout.Infinite);
            }

            private void Step()
            {
                m_Timer.Dispose();
                if (!StopRequested && m_Readings < m_Count)
                {
                    m_Readings++;
                    s_MeasureDistData.HA = ToRadians(s_HA);
                    s_MeasureDistData.VA = ToRadians(s_VA);
                    s_MeasureDistData.SD = s_SD;
                    RaiseMsrDist(MsrDistEventType.Measuring);
                    Next();
                    return;
                }
                if (!StopRequested)
                {
                    s_NextObservation++;
                    RaiseMsrDist(MsrDistEventType.Finished);
                }
                s_Measurement = null;
                s_MeasureDistStatus.Measuring = MeasuringType.None;
                RaiseMsrDist(MsrDistEventType.Stopped);
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            lock (s_Controls) s_Controls.Remove(this);
            base.Dispose(disposing);
        }
    }
}
