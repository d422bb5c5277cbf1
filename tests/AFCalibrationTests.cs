/*
 * Drives the AF calibration wizard through its real forms with UiDriver and checks what it writes
 * to a TSControl instrument. Each test queues observations, then hands Run the wizard's entry
 * point and a list of Func<bool> steps. Many steps are chains of && whose final Click only runs
 * once the earlier checks hold, for example once the wizard shows the expected page or dialog.
 * Values read along the way are kept in locals and asserted after Run returns. The instrument's
 * focus count for a given distance then shows whether a calibration was written.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ObveDex.Mobile.App;
using ObveDex.Mobile.Communications;
using Xunit;
using static ObveDex.Tests.UiDriver;

namespace ObveDex.Tests
{
    /// <summary>Part 002: the AF calibration wizard driven through its real pages.</summary>
    public class AFCalibrationTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own instrument, reset
        /// by the constructor below.
        /// </summary>
        private readonly TSControl m_Instrument = new TSControl(null);

        public AFCalibrationTests()
        {
            // The instrument starts uncalibrated.
            m_Instrument.SetFocusCalibrationResult(new TSControl.TFocusCalibResult { nCountOffset = 0, dMagnify = 1.0 });
        }

        /// <summary>
        /// The step holds only while the current page is a T and no dialog is open, so a dialog
        /// left up on the right page still fails it.
        /// </summary>
        private static Func<bool> OnPage<T>()
        {
            return () => Page() is T && Dialog() == null;
        }

        [Fact]
        public void CalibrationMeasuresNearAndFarAndWritesTheResult()
        {
            // The third number of each observation is the distance measured, 3.0021 near and
            // 150.1234 far; the closing focus check uses the same 3.0021.
            Observations("0 90 3.0021", "0 90 150.1234");
            string offset = null, magnify = null;
            bool laserIconShown = false;
            // Each flag starts at the opposite of the value asserted, so a step that never runs
            // makes its assertion fail.
            TSControl.HardwareSwitch laserAfterTap = TSControl.HardwareSwitch.Off, laserAfterSecondTap = TSControl.HardwareSwitch.On;
            DialogResult result = Run(AFCalibration.LoadCalibrationModule,
                OnPage<AFCalibrationMeasureP1Form>(),
                // The laser pointer icon lies in the work area and a tap switches the laser pointer on and off.
                () => { Control icon = All(Page()).First(c => c.Name == "pictureBox_LaserPointer"); laserIconShown = icon.Visible && icon.Left < icon.Parent.Width; Tap(icon); return true; },
                () => { laserAfterTap = m_Instrument.LaserPointer; Tap(All(Page()).First(c => c.Name == "pictureBox_LaserPointer")); return true; },
                () => { laserAfterSecondTap = m_Instrument.LaserPointer; return true; },
                () => Click("+"), () => Click("MSR"),
                OnPage<AFCalibrationMeasureP2Form>(), () => Click("+"), () => Click("MSR"),
                OnPage<AFCalibrationResultForm>(),
                () => { offset = Find(Page(), "103")?.Text; magnify = Find(Page(), "0.9905")?.Text; return true; },
                () => Click("OK"));

            Assert.Equal(DialogResult.OK, result);
            Assert.True(laserIconShown);
            Assert.Equal(TSControl.HardwareSwitch.On, laserAfterTap);
            Assert.Equal(TSControl.HardwareSwitch.Off, laserAfterSecondTap);
            Assert.Equal("103", offset);
            Assert.Equal("0.9905", magnify);
            // The instrument now focuses along the calibrated curve: 3 m lands on the near count measured.
            TSControl.TFocusStatus status = new TSControl.TFocusStatus();
            m_Instrument.FocusToPosition(3.0021);
            m_Instrument.GetFocusStatus(ref status);
            Assert.Equal(10001, status.nFocusCount);
        }

        [Fact]
        public void OutOfRangeDistancesAreRefusedAndCancelStopsAMeasurementBeforeExit()
        {
            // The steps expect the first near measurement to raise a Warning and the far
            // measurement a dialog. In between, one measurement is cancelled while running, and
            // one reaches P2.
            Observations("0 90 5.0", "0 90 3.0", "0 90 99.99");
            bool stayedOnP1 = false, stayedOnP2 = false, stopped = false;
            DialogResult result = Run(AFCalibration.LoadCalibrationModule,
                OnPage<AFCalibrationMeasureP1Form>(),
                () => Click("+"), () => Click("MSR"),
                () => Dialog() != null && Dialog().Text == "Warning" && Click("OK"),
                () => stayedOnP1 = Page() is AFCalibrationMeasureP1Form && Find(Page(), "+").Enabled,
                // Cancel while measuring stops the measurement instead of asking to exit.
                () => Click("+"), () => Click("MSR"), () => Find(Page(), "Stop") != null && Click("Esc"),
                () => Find(Page(), "MSR") != null && (stopped = Dialog() == null && Find(Page(), "+").Enabled),
                () => Click("+"), () => Click("MSR"),
                OnPage<AFCalibrationMeasureP2Form>(),
                () => Click("+"), () => Click("MSR"),
                () => Dialog() != null && Click("OK"),
                () => stayedOnP2 = Page() is AFCalibrationMeasureP2Form,
                () => Click("Esc"),
                () => Dialog() != null && Dialog().Text == "Question" && Click("Yes"));

            Assert.True(stayedOnP1);
            Assert.True(stopped);
            Assert.True(stayedOnP2);
            Assert.Equal(DialogResult.OK, result);
        }

        [Fact]
        public void AFailedFitOffersToMeasureAgainFromP1()
        {
            // 2 m focused at the 3 m count cannot lie on the focus curve with the far point.
            Observations("0 90 2.0", "0 90 150.0");
            // The count for 3.0 is read before the wizard runs, so the comparison at the end shows
            // whether the failed fit changed the focus curve.
            TSControl.TFocusStatus before = new TSControl.TFocusStatus(), after = new TSControl.TFocusStatus();
            m_Instrument.FocusToPosition(3.0);
            m_Instrument.GetFocusStatus(ref before);
            string shownSD = null;
            bool msrEnabled = true;
            Run(AFCalibration.LoadCalibrationModule,
                OnPage<AFCalibrationMeasureP1Form>(), () => Click("+"), () => Click("MSR"),
                OnPage<AFCalibrationMeasureP2Form>(), () => Click("+"), () => Click("MSR"),
                () => Dialog() != null && Dialog().Controls[0].Text.StartsWith("Calibration failed") && Click("Yes"),
                OnPage<AFCalibrationMeasureP1Form>(),
                () => { shownSD = All(Page()).Single(c => c.Name == "label_DataSD").Text; msrEnabled = Find(Page(), "MSR").Enabled; return true; },
                () => Click("Esc"), () => Dialog() != null && Click("No"),
                OnPage<AFCalibrationMeasureP1Form>(),
                () => Click("Esc"), () => Dialog() != null && Click("Yes"));

            // Back on P1 for a new near measurement: no distance shown, MSR waits for the focus to move.
            Assert.Equal("", shownSD);
            Assert.False(msrEnabled);
            // Nothing was written to the instrument: it still focuses along its uncalibrated curve.
            m_Instrument.FocusToPosition(3.0);
            m_Instrument.GetFocusStatus(ref after);
            Assert.Equal(before.nFocusCount, after.nFocusCount);
        }

        [Fact]
        public void DistancesConvertToTenthsOfAMillimetre()
        {
            Assert.Equal(20000, AFCalibrationData.ToIntegerDistance(2.0));
            // One tenth of a millimetre is 0.0001 m, so 2.0 gives 20000. 1.99995 rounds up to
            // 20000, and 1.99994 rounds down to 19999.
            Assert.Equal(20000, AFCalibrationData.ToIntegerDistance(1.99995));
            Assert.Equal(19999, AFCalibrationData.ToIntegerDistance(1.99994));
            // 100000.1 would be 1000001000 tenths, but the test expects 1000000000, so larger
            // distances are capped there.
            Assert.Equal(1000000000, AFCalibrationData.ToIntegerDistance(100000.1));
            Assert.Equal(2.5, (double)AFCalibrationData.ToRealDistance(25000));
        }
    }
}
