/*
 * Drives the angle/distance stakeout entry of the menu program through UiDriver against a
 * temporary job database, then reads the job back with SQL to check what was recorded. Each
 * RunMenu call takes a chain of steps; each step is a predicate over the current page and dialog
 * that may also type or click. Tests cover a full stakeout with two records, refusal of a zero
 * length, the HA zero-set question, and starting without a job. The last test checks the offset
 * arithmetic and point-name increments directly.
 */
using System;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ObveDex.Mobile.App;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.Common.Calculation;
using ObveDex.Mobile.DBManager;
using ObveDex.Mobile.Menu;
using ObveDex.Mobile.UIParts;
using Xunit;
using static ObveDex.Tests.UiDriver;

namespace ObveDex.Tests
{
    /// <summary>Part 003: angle/distance stakeout, run from the menu program on a job.</summary>
    public class StakeoutAngleDistTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own job file path; the file is deleted on dispose.
        /// </summary>
        private readonly string m_Job = Path.Combine(Path.GetTempPath(), "obvedex-job-" + Guid.NewGuid().ToString("N") + ".sdf");

        public void Dispose()
        {
            File.Delete(m_Job);
        }

        private void RunMenu(string[] args, params Func<bool>[] steps)
        {
            // Every run enters through the "Angle/distance stakeout" menu item.
            UiDriver.RunMenu(args, "Angle/distance stakeout", steps);
        }

        /// <summary>
        /// Returns false while no page is shown, so a step using it does not pass before the page
        /// appears.
        /// </summary>
        private static bool Type(string label, string text)
        {
            BaseFormPageManage page = Page();
            if (page == null) return false;
            Control name = Find(page, label);
            // The combo box paired with a label is the one whose top edge lies nearest the
            // label's, so fields are found by layout rather than by name.
            Control box = All(page).OfType<ComboBox>().OrderBy(c => Math.Abs(c.Top - name.Top)).First();
            box.Text = text;
            return true;
        }

        private object Scalar(string sql)
        {
            return UiDriver.Scalar(m_Job, sql);
        }

        [Fact]
        public void StakeoutTurnsToThePointMeasuresAndRecordsIt()
        {
            // Two observations are queued before the run, one for each MSR press below.
            Observations("45 90 10.02", "45 90 20.0");
            string firstName = null, secondName = null;
            // Target height 1.5 m, which shows up in the recorded Z.
            TargetSetReg.WriteCurrent(1.5);
            RunMenu(new[] { m_Job },
                () => Page() is BaseFormNextPrevPicture,
                () => Type("Length", "10") && Type("HA", "45") && Type("Height", "0.5"),
                () => Click("OK"),
                () => Page() is StakeoutMeasureForm && Click("MSR"),
                () => Click("Rec"),
                () => Dialog() != null && (firstName = All(Dialog()).OfType<TextBox>().First().Text) != null && Click("OK"),
                () => Page() is BaseFormNextPrevPicture && Dialog() == null,
                () => Click("OK"),
                () => Page() is StakeoutMeasureForm && Click("MSR"),
                () => Click("Rec"),
                () => Dialog() != null && (secondName = All(Dialog()).OfType<TextBox>().First().Text) != null && Click("Cancel"),
                () => Click("Esc"),
                () => Page() is BaseFormNextPrevPicture && Click("Quit"));

            // The record dialog proposes SO1 first and, after that point is stored, SO2.
            Assert.Equal("SO1", firstName);
            Assert.Equal("SO2", secondName);
            // Not set up: the station stands at 0,0,0; HA 45 degrees, 10.02 m level, to a target 1.5 m high.
            Assert.Equal(1, Scalar("SELECT COUNT(*) FROM Coordinate"));
            // Only one coordinate row exists because the second record dialog was cancelled.
            Assert.Equal("SO1", Scalar("SELECT PointName FROM Coordinate"));
            // HA 45° splits the level 10.02 m equally, so N and E are each 10.02 × √0.5 ≈ 7.085
            // from a station at the origin.
            Assert.Equal(10.02 * Math.Sqrt(0.5), (double)Scalar("SELECT N FROM Coordinate"), 6);
            Assert.Equal(10.02 * Math.Sqrt(0.5), (double)Scalar("SELECT E FROM Coordinate"), 6);
            // A level sight from the station's zero height, less the 1.5 m target height, gives Z
            // = -1.5.
            Assert.Equal(-1.5, (double)Scalar("SELECT Z FROM Coordinate"), 6);
            // The raw record keeps the measured 10.02 m of the first observation, not the typed
            // length of 10.
            Assert.Equal(10.02, (double)Scalar("SELECT SD FROM RawData"), 6);
            Assert.Equal("StkAngldstn", Scalar("SELECT Kind FROM LogRecord"));
        }

        [Fact]
        public void ZeroLengthIsRefused()
        {
            bool stayed = false;
            // The assignment inside the step returns its own result, so the step passes only when
            // the page stayed open with no dialog.
            RunMenu(new[] { m_Job },
                () => Page() is BaseFormNextPrevPicture,
                () => Type("Length", "0"),
                () => Click("OK"),
                () => Dialog() != null && Dialog().Text == "Warning" && Click("OK"),
                () => stayed = Dialog() == null && Page() is BaseFormNextPrevPicture,
                () => Click("Quit"));

            Assert.True(stayed);
            // The refused input stores nothing.
            Assert.Equal(0, Scalar("SELECT COUNT(*) FROM Coordinate"));
        }

        [Fact]
        public void HAZeroSetAsksThenResetsAndStoresTheStation()
        {
            // A station at N 100, E 200, Z 30 with a 1.5 m instrument is stored before the menu
            // starts.
            using (DataCenter dataCenter = new DataCenter())
            {
                dataCenter.OpenJob(m_Job);
                SetUpStation(dataCenter, new Coordinate(100, 200, 30), 1.5);
            }
            RunMenu(new[] { m_Job },
                () => Page() is BaseFormNextPrevPicture,
                () => Click("HA0"),
                () => Dialog() != null && Dialog().Text == "Question" && Click("Yes"),
                () => Dialog() == null && Click("Quit"));

            // Answering Yes adds a second station row instead of changing the first.
            Assert.Equal(2, Scalar("SELECT COUNT(*) FROM Station"));
            // The new station's coordinates and instrument height add up to zero.
            Assert.Equal(0.0, Scalar("SELECT N + E + Z + InstrumentHeight FROM Station WHERE StationID = 2"));
        }

        [Fact]
        public void WithoutAJobTheEntrySaysSo()
        {
            string message = null;
            // With no job argument a dialog comes up before any page, and after OK no page is left
            // open.
            RunMenu(new string[0],
                () => Dialog() != null && (message = Dialog().Controls[0].Text) != null && Click("OK"),
                () => Dialog() == null && Page() == null);

            Assert.StartsWith("No job is selected", message);
        }

        [Fact]
        public void OffsetCalculationAndPointNames()
        {
            // HA turns clockwise from north; the offset goes length along it, width to its right.
            Coordinate result = new Coordinate();
            // HA 90° points east: length 3 moves E from 20 to 23, width 1 to the right of east
            // moves N from 10 to 9, and height 2 lifts Z from 5 to 7.
            BasicCalc2D.GetCoordFromOffset(new Coordinate(10, 20, 5), BasicCalc2D.TurnHAngle(Math.PI / 2), 3, 1, 2, ref result);
            Assert.Equal(9.0, (double)result.N, 9);
            Assert.Equal(23.0, (double)result.E, 9);
            Assert.Equal(7.0, (double)result.Z, 9);
            // HA 0 points north, so length 3 gives N = 3; an empty Z stays empty instead of taking
            // the height.
            BasicCalc2D.GetCoordFromOffset(new Coordinate(0, 0, Distance.DataEmpty), BasicCalc2D.TurnHAngle(0), 3, 0, 2, ref result);
            Assert.Equal(3.0, (double)result.N, 9);
            Assert.False(result.Z.HasValue);

            // A trailing number is incremented, and P9 grows to P10.
            Assert.Equal("P10", PointNameUtility.IncrementPointName("P9"));
            // Zero padding keeps its width: A009 becomes A010.
            Assert.Equal("A010", PointNameUtility.IncrementPointName("A009"));
            // A name without a trailing number gets 1 appended.
            Assert.Equal("PT1", PointNameUtility.IncrementPointName("PT"));
        }
    }
}
