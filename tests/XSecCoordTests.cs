/*
 * Runs the cross-section survey by coordinates from the menu program and checks the
 * XRadialMeasurePnt, Coordinate and RawData rows it leaves behind. There is no constructor, so
 * each test must call CreateJob first, which also decides whether a station is set up. OnList
 * waits for the results page with no dialog and a given row count, and Select marks a row on it.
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
    /// <summary>Part 006: the cross-section radial survey by coordinates (XSecCoord), run from the menu program.</summary>
    public class XSecCoordTests : IDisposable
    {
        private readonly string m_Job = Path.Combine(Path.GetTempPath(), "obvedex-job-" + Guid.NewGuid().ToString("N") + ".sdf");

        public void Dispose()
        {
            File.Delete(m_Job);
        }

        /// <summary>A job, with a station set up at N 100, E 200, Z 10 (instrument height 1.5) or none.</summary>
        private void CreateJob(bool station)
        {
            using (DataCenter dataCenter = new DataCenter())
            {
                dataCenter.OpenJob(m_Job);
                TargetSetReg.WriteCurrent(0);
                // Returning here skips the station setup, while the job itself is still created.
                if (!station) return;
                SetUpStation(dataCenter, new Coordinate(100, 200, 10), 1.5);
            }
        }

        private static bool OnList(int rows)
        {
            BaseFormPageManage page = Page();
            return page != null && page.Name == "XSecCoordResultsForm" && Dialog() == null && All(page).OfType<ListView>().Single().Items.Count == rows;
        }

        private static bool Select(int row)
        {
            All(Page()).OfType<ListView>().Single().Items[row].Selected = true;
            return true;
        }

        [Fact]
        public void PointsAreMeasuredListedDetailedDeletedAndTheModuleEnds()
        {
            CreateJob(true);
            // With the station at N 100 E 200 Z 10 and height 1.5, the first shot of 10 at 45
            // degrees and vertical 90 lands at N 107.071, E 207.071, Z 11.5, which the detail
            // dialog must show.
            Observations("45 90 10", "90 80 20");
            string[] entries = null;
            string detail = null;
            // The first step reads the menu tree's entries under Cross-section survey. Two shots
            // are then taken, row 0 is opened for its detail text, and row 1 (the second shot) is
            // deleted after Yes. End then leaves the module, which is confirmed with Yes.
            RunMenu(new[] { m_Job }, "By coordinates",
                () => (entries = All(Application.OpenForms.OfType<ObveDex.Mobile.Menu.MainMenuForm>().First()).OfType<TreeView>().Single().Nodes.Cast<TreeNode>()
                    .Where(n => n.Text == "Cross-section survey").SelectMany(n => n.Nodes.Cast<TreeNode>()).Select(n => n.Text).ToArray()) != null,
                () => OnList(0) && Click("Meas"),
                () => Page() is XSecCoordMeasureForm && Click("MSR"),
                () => Click("OK"),
                () => Dialog() == null && Page() is XSecCoordMeasureForm && Click("MSR"),
                () => Click("OK"),
                () => Dialog() == null && Click("Esc"),
                () => OnList(2) && Select(0) && Click("確認"),
                () => Dialog() != null && (detail = Dialog().Controls[0].Text) != null && Click("OK"),
                () => OnList(2) && Select(1) && Click("削除"),
                () => Dialog() != null && Click("Yes"),
                () => OnList(1) && End(),
                () => Dialog() != null && Click("Yes"));

            // Only By coordinates is listed, matching the Road package check that is asserted
            // false next.
            Assert.Equal(new[] { "By coordinates" }, entries);
            Assert.False(AppPackageTool.CheckPackageRoad());
            Assert.Contains("N 107.071  E 207.071  Z 11.500", detail);
            Assert.Contains("HA 45.0000°  VA 90.0000°  SD 10.000", detail);
            // After the deletion, one survey point named 1 and one RawData row are left.
            Assert.Equal(1, Scalar(m_Job, "SELECT COUNT(*) FROM XRadialMeasurePnt"));
            Assert.Equal("1", Scalar(m_Job, "SELECT c.PointName FROM XRadialMeasurePnt p JOIN Coordinate c ON c.CoordID = p.CoordID"));
            Assert.Equal(1, Scalar(m_Job, "SELECT COUNT(*) FROM RawData"));
        }

        [Fact]
        public void MeasuringIsRefusedWithoutAStationSetUp()
        {
            CreateJob(false);
            string message = null;
            RunMenu(new[] { m_Job }, "By coordinates",
                () => OnList(0) && Click("Meas"),
                () => Dialog() != null && (message = Dialog().Controls[0].Text) != null && Click("OK"),
                () => OnList(0) && Click("Esc"));

            Assert.Equal("The station is not set up. Set up the station first.", message);
        }
    }
}
