/*
 * Drives coordinate stakeout through the menu program against a throwaway job file, then checks
 * the job's tables and the distance helpers directly. The constructor seeds four points and an
 * origin station into a fresh job. Each UI test hands RunMenu a chain of step lambdas that inspect
 * the current page or dialog and press buttons. The asserts afterwards read back what the steps
 * captured and what Scalar finds in the job. The last test needs no UI and covers ordering and the
 * empty-value rules of Distance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ObveDex.Mobile.App;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;
using Xunit;
using static ObveDex.Tests.UiDriver;

namespace ObveDex.Tests
{
    /// <summary>Part 004: coordinate stakeout of one point and of a coordinate list, run from the menu program.</summary>
    public class StakeoutCoordTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID-named file per instance. xUnit builds a new instance for every test, so no
        /// two tests share a job, and Dispose deletes it.
        /// </summary>
        private readonly string m_Job = Path.Combine(Path.GetTempPath(), "obvedex-job-" + Guid.NewGuid().ToString("N") + ".sdf");

        /// <summary>A job with four points and a station set up at the origin.</summary>
        public StakeoutCoordTests()
        {
            // The DataCenter is disposed as soon as seeding ends, before any test opens the same
            // file through the menu program.
            using (DataCenter dataCenter = new DataCenter())
            {
                dataCenter.OpenJob(m_Job);
                // Horizontal distances from the origin station are P1 10.000, P2 10.000, P3 7.071
                // and P4 28.284; the single-point test reads the first and last of these from the
                // HD label.
                AddPoint(dataCenter, "P1", 10, 0, 1);
                AddPoint(dataCenter, "P2", 0, 10, 2);
                AddPoint(dataCenter, "P3", -5, -5, 0);
                AddPoint(dataCenter, "P4", 20, 20, 3);
                SetUpStation(dataCenter, new Coordinate(0, 0, 0), 0);
            }
        }

        public void Dispose()
        {
            File.Delete(m_Job);
        }

        private static void AddPoint(DataCenter dataCenter, string name, double n, double e, double z)
        {
            CoordinateControl.AddToDB_Coordinate(dataCenter, new SurveyCoordinate(new Coordinate(n, e, z)) { PointName = name });
        }

        /// <summary>
        /// Finds the button by control name rather than caption, and only when it is visible and
        /// enabled. BeginInvoke posts the click to the UI thread and returns at once, so the step
        /// is not held up by a modal page the click opens. Returns false while no such button is
        /// shown.
        /// </summary>
        private static bool ClickName(string name)
        {
            Control button = All(Page()).FirstOrDefault(c => c.Name == name && c.Visible && c.Enabled);
            if (button == null) return false;
            button.BeginInvoke((MethodInvoker)((Button)button).PerformClick);
            return true;
        }

        private static bool SelectRow(string pointName)
        {
            // Picks the first visible list holding a row with that point name and selects that
            // row; returns false if no list shows it yet.
            ListView list = All(Page()).OfType<ListView>().FirstOrDefault(l => l.Visible && l.Items.Cast<ListViewItem>().Any(i => i.Text == pointName));
            if (list == null) return false;
            list.Items.Cast<ListViewItem>().First(i => i.Text == pointName).Selected = true;
            return true;
        }

        private object Scalar(string sql)
        {
            return UiDriver.Scalar(m_Job, sql);
        }

        [Fact]
        public void SinglePointIsPickedStakedOutAndLogged()
        {
            Observations("0 90 10.0", "45 90 28.0");
            string hdByName = null, hdFromList = null;
            // Set by a step that ends in || true, so that step passes whether or not the map
            // button lies inside the page; only this flag, asserted later, carries the result.
            bool pickersInReach = false;
            // The steps pick P1 by typing its name and pressing Enter, then measure and record it
            // and accept the dialog that Rec raises. They then open the list with button_List,
            // pick P4 on the page it shows, and return to the result page.
            RunMenu(new[] { m_Job }, "Single point",
                () => Page() is BaseStakeoutResultForm,
                () => (pickersInReach = Unclipped(All(Page()).First(c => c.Name == "button_Map"))) || true,
                () =>
                {
                    ComboBox combo = All(Page()).OfType<ComboBoxString>().First();
                    combo.Text = "P1";
                    PressEnter(combo);
                    return true;
                },
                () => (hdByName = All(Page()).First(c => c.Name == "label_HDValue").Text) != "",
                () => ClickOK(),
                () => Page() is StakeoutMeasureForm && Click("MSR"),
                () => Click("Rec"),
                () => Dialog() != null && Click("OK"),
                () => Page() is BaseStakeoutResultForm && Dialog() == null,
                () => ClickName("button_List"),
                () => Page() != null && !(Page() is BaseStakeoutResultForm) && SelectRow("P4"),
                () => ClickOK(),
                () => Page() is BaseStakeoutResultForm && (hdFromList = All(Page()).First(c => c.Name == "label_HDValue").Text) != "",
                () => Click("Close"));

            Assert.True(pickersInReach);
            Assert.Contains("10.000", hdByName);
            // P4 lies at N 20 E 20, so its HD is sqrt(20^2 + 20^2) = 28.284.
            Assert.Contains("28.284", hdFromList);
            Assert.Equal(1, Scalar("SELECT COUNT(*) FROM LogRecord WHERE Kind = 'StkCoord'"));
            // Four seeded points plus the one stored by Rec make five rows.
            Assert.Equal(5, Scalar("SELECT COUNT(*) FROM Coordinate"));
        }

        [Fact]
        public void StationSetupFromTheSinglePointPageMovesTheStation()
        {
            string hd = null;
            RunMenu(new[] { m_Job }, "Single point",
                () => Page() is BaseStakeoutResultForm,
                () =>
                {
                    ComboBox combo = All(Page()).OfType<ComboBoxString>().First();
                    combo.Text = "P1";
                    PressEnter(combo);
                    return true;
                },
                () => All(Page()).First(c => c.Name == "label_HDValue").Text.Contains("10.000"),
                () =>
                {
                    // The setup button has no public handle, so the private button_First field of
                    // BaseFormNextPrev is read by reflection from the current page and clicked
                    // asynchronously, as ClickName does.
                    Button setup = (Button)typeof(BaseFormNextPrev).GetField("button_First", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Page());
                    setup.BeginInvoke((MethodInvoker)setup.PerformClick);
                    return true;
                },
                () =>
                {
                    Form dialog = Dialog();
                    if (dialog == null) return false;
                    // Moves the station to P3 with a 1.5 instrument height and a backsight azimuth
                    // of 0.
                    All(dialog).First(c => c.Name == "comboBox_Station").Text = "P3";
                    All(dialog).First(c => c.Name == "textBox_Height").Text = "1.5";
                    All(dialog).OfType<RadioButton>().First(r => r.Text.StartsWith("Backsight az")).Checked = true;
                    All(dialog).First(c => c.Name == "textBox_Azimuth").Text = "0";
                    return Click("OK");
                },
                () => Dialog() == null && Page() is BaseStakeoutResultForm && (hd = All(Page()).First(c => c.Name == "label_HDValue").Text).Contains("15.811"),
                () => Click("Close"));

            // From P3 at N -5 E -5 to P1 at N 10 E 0 the plan distance is sqrt(15^2 + 5^2) =
            // 15.811. The label changing from 10.000 to this value shows the station moved.
            Assert.Contains("15.811", hd);
            Assert.Equal("P3", Scalar("SELECT PointName FROM Station ORDER BY StationID DESC LIMIT 1"));
        }

        [Fact]
        public void CoordinateListIsCreatedStakedRecordedAndReadBack()
        {
            Observations("0 90 10.0", "0 90 10.0");
            bool warned = false;
            // Unselecting every point and pressing OK must raise the exact warning before Select
            // all and OK lead on. The next page is recognised by its name, because it also derives
            // from BaseFormNextPrev but not from BaseListForm.
            RunMenu(new[] { m_Job }, "Coordinate list",
                () => Page() != null && ClickOK(),
                () => Page() is BaseListForm && Click("Unselect"),
                () => ClickOK(),
                () => (warned = Dialog() != null && Dialog().Controls[0].Text == "Select at least one point.") && Click("OK"),
                () => Dialog() == null && Click("Select all"),
                () => ClickOK(),
                () => Page() is BaseFormNextPrev && !(Page() is BaseListForm) && Page().Name == "CoordListSelectForm" && SelectRow("P1"),
                () => ClickOK(),
                () => Page() is StakeoutMeasureForm && Click("MSR"),
                () => Click("Rec"),
                () => Dialog() != null && Click("OK"),
                () => Page() != null && Page().Name == "CoordListSelectForm" && Dialog() == null,
                () => Click("Back"),
                () => Page() != null && Click("Close"));

            Assert.True(warned);
            // There is one CoordSOInfo row per selected point, four in all. Only P1 was measured
            // and recorded, and its CoordID joins back to P1.
            Assert.Equal(4, Scalar("SELECT COUNT(*) FROM CoordSOInfo"));
            Assert.Equal(1, Scalar("SELECT COUNT(*) FROM CoordSOInfo WHERE Measured = 1 AND Recorded = 1"));
            Assert.Equal("P1", Scalar("SELECT c.PointName FROM CoordSOInfo s JOIN Coordinate c ON c.CoordID = s.CoordID WHERE s.Measured = 1"));

            // After a restart the saved list is read back.
            string[] rows = null;
            // A second run on the same job must reach the picker page with a single OK and list
            // the four saved rows.
            RunMenu(new[] { m_Job }, "Coordinate list",
                () => Page() != null && ClickOK(),
                () => Page() != null && Page().Name == "CoordListSelectForm" && (rows = All(Page()).OfType<ListView>().First(l => l.Items.Count > 0).Items.Cast<ListViewItem>().Select(i => i.Text).ToArray()) != null,
                () => Click("Back"),
                () => Page() != null && Click("Close"));

            Assert.Equal(4, rows.Length);
        }

        [Fact]
        public void OrderByDistanceHorizontalDistanceAndEmptyValues()
        {
            // Plan distances from the origin are 5 for near (sqrt(3^2 + 4^2)) and 28.284 for far
            // (sqrt(20^2 + 20^2)). The height-only point has empty N and E and so has no plan
            // distance.
            List<SurveyCoordinate> points = new List<SurveyCoordinate>
            {
                new SurveyCoordinate(new Coordinate(20, 20, 0)) { PointName = "far" },
                new SurveyCoordinate(new Coordinate(Distance.DataEmpty, Distance.DataEmpty, 5)) { PointName = "height only" },
                new SurveyCoordinate(new Coordinate(3, 4, 0)) { PointName = "near" },
            };
            Coordinate station = new Coordinate(0, 0, 0);
            // The point without a distance goes last in both orders, rather than counting as
            // nearest or farthest.
            Assert.Equal(new[] { "near", "far", "height only" }, CalcCoordStkOrder.SortFromNearstTs(station, points).Select(p => p.PointName));
            Assert.Equal(new[] { "far", "near", "height only" }, CalcCoordStkOrder.SortFromFarestTs(station, points).Select(p => p.PointName));

            // Height is ignored, so Z 9 still gives 5.0.
            Assert.Equal(5.0, (double)station.CalcHorizontalDistance(new Coordinate(3, 4, 9)), 9);
            Assert.False(station.CalcHorizontalDistance(points[1].Coordinate).HasValue);
            Distance empty = Distance.DataEmpty;
            // Every comparison with an empty Distance is false, and arithmetic with it stays
            // empty, which is why the empty point cannot be ranked.
            Assert.False(empty < 1.0 || empty > 1.0 || empty <= 1.0);
            Assert.True((Distance)2.0 > 1.0);
            Assert.False((empty - 1.0).HasValue);
        }
    }
}
