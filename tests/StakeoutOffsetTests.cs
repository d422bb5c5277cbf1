/*
 * Runs offset stakeout through the menu program, where a target is placed a length along the line
 * from P1 to P2 and a width to its right. It then checks the stored points, the log text and the
 * BasicCalc2D offset calculation behind it. Each UI test builds its step list by joining arrays:
 * the start-page choice, PickFromList or MeasurePoint chains that fill P1 and P2, Offset to fill
 * the parameter page, and the stakeout measuring steps. Named, OnPage, ClickName and Type all find
 * controls by Name on the current page, so every step depends on those control names.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ObveDex.Mobile.App;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.Common.Calculation;
using ObveDex.Mobile.UIParts;
using Xunit;
using static ObveDex.Tests.UiDriver;

namespace ObveDex.Tests
{
    /// <summary>Part 005: offset stakeout from a P1-P2 line, run from the menu program.</summary>
    public class StakeoutOffsetTests : IDisposable
    {
        /// <summary>
        /// The menu entry both UI tests start from.
        /// </summary>
        private const string Title = "Offset stakeout [local]";

        private readonly string m_Job = Path.Combine(Path.GetTempPath(), "obvedex-job-" + Guid.NewGuid().ToString("N") + ".sdf");

        /// <summary>A job with two points and a station set up at the origin.</summary>
        public StakeoutOffsetTests()
        {
            using (DataCenter dataCenter = new DataCenter())
            {
                dataCenter.OpenJob(m_Job);
                TargetSetReg.WriteCurrent(0);
                // A lies at N 10 E 0 Z 1 and B at N 0 E 10 Z 2, so the line from A to B has
                // azimuth 135 degrees and plan length 14.142.
                CoordinateControl.AddToDB_Coordinate(dataCenter, new SurveyCoordinate(new Coordinate(10, 0, 1)) { PointName = "A" });
                CoordinateControl.AddToDB_Coordinate(dataCenter, new SurveyCoordinate(new Coordinate(0, 10, 2)) { PointName = "B" });
                SetUpStation(dataCenter, new Coordinate(0, 0, 0), 0);
            }
        }

        public void Dispose()
        {
            File.Delete(m_Job);
        }

        private static T Named<T>(string name) where T : Control
        {
            // Returns null both when no page is up and when no control of that type has the name.
            return Page() == null ? null : All(Page()).OfType<T>().FirstOrDefault(c => c.Name == name);
        }

        private static bool OnPage(string name)
        {
            // True only on the named page with no dialog over it, which keeps a step from acting
            // while a message box is still open.
            return Page() != null && Page().Name == name && Dialog() == null;
        }

        private static bool ClickName(string name)
        {
            Button button = Named<Button>(name);
            if (button == null || !button.Enabled) return false;
            button.BeginInvoke((MethodInvoker)button.PerformClick);
            return true;
        }

        private static bool Type(string name, string text)
        {
            ComboBox combo = Named<ComboBox>(name);
            if (combo == null) return false;
            combo.Text = text;
            // Only a ComboBoxString gets the Enter press; a plain ComboBox keeps the typed text as
            // is.
            if (combo is ComboBoxString) PressEnter(combo);
            return true;
        }

        /// <summary>Sets the offset page (2D or 3D, reference point, length, width to the right) and goes on.</summary>
        private static bool Offset(bool threeD, int reference, string length, string width)
        {
            if (!OnPage("OffsetPrmForm")) return false;
            Named<CheckBox>("checkBox_3D").Checked = threeD;
            Named<ComboBox>("comboBox_RefPoint").SelectedIndex = reference;
            // button_Width changes its caption when clicked. One click is made only when it does
            // not already read Right.
            if (Named<Button>("button_Width").Text != "Right") Named<Button>("button_Width").PerformClick();
            // Both values go through Type, so a missing combo makes the step return false before
            // OK is pressed.
            return Type("comboBox_Distance", length) && Type("comboBox_Width", width) && ClickOK();
        }

        /// <summary>Picks a job point on the list page the button opens.</summary>
        private static Func<bool>[] PickFromList(string button, string name)
        {
            // Two steps: open the list with the P1 or P2 button from the job-points page, then
            // select the named row in the first visible non-empty list and confirm.
            return new Func<bool>[]
            {
                () => OnPage("OffsetFromDBForm") && ClickName(button),
                () =>
                {
                    ListView list = Page() == null ? null : All(Page()).OfType<ListView>().FirstOrDefault(l => l.Visible && l.Items.Count > 0);
                    if (list == null) return false;
                    list.Items.Cast<ListViewItem>().First(i => i.Text == name).Selected = true;
                    return ClickOK();
                },
            };
        }

        /// <summary>Measures a point on the measuring page the button opens, and goes back with it.</summary>
        private static Func<bool>[] MeasurePoint(string button)
        {
            // Three steps: open the measuring page from the site-measure page, take one shot with
            // MSR, and return the measured point with OK.
            return new Func<bool>[]
            {
                () => OnPage("OffsetFromSVForm") && ClickName(button),
                () => Page() is MeasureForm && Click("MSR"),
                () => Page() is MeasureForm && Click("OK"),
            };
        }

        [Fact]
        public void PointsMeasuredOnSiteAreStakedOut2DRecordedAndLogged()
        {
            // P1 at N 10 E 0 and P2 at N 0 E 10 from the station; then the stake measured.
            Observations("0 90 10.0", "90 90 10.0", "22.78 90 5.48");
            string target = null, nameAfter = null;
            // OK on the site-measure page stays disabled until P1 and P2 are both measured. After
            // Rec and its dialog the flow comes back to the parameter page. There OK opens the
            // measuring page for the next stake, whose message now starts with P1, and Esc then
            // backs out page by page.
            RunMenu(new[] { m_Job }, Title, new Func<bool>[]
                {
                    () => OnPage("OffsetInitialForm"),
                    () => { Named<RadioButton>("radioButton_SV").Checked = true; return ClickOK(); },
                    () => OnPage("OffsetFromSVForm") && !((BaseFormNextPrev)Page()).ButtonOK.Enabled,
                }
                .Concat(MeasurePoint("button_P1")).Concat(MeasurePoint("button_P2")).Concat(new Func<bool>[]
                {
                    () => OnPage("OffsetFromSVForm") && ClickOK(),
                    () => Offset(false, 0, "5", "2"),
                    () => Page() is OffsetStakeoutMeasureForm && (target = Named<Label>("label_Message").Text) != null && Click("MSR"),
                    () => Click("Rec"),
                    () => Dialog() != null && Click("OK"),
                    () => OnPage("OffsetPrmForm") && ClickOK(),
                    () => Page() is OffsetStakeoutMeasureForm && (nameAfter = Named<Label>("label_Message").Text) != null && Click("Esc"),
                    () => OnPage("OffsetPrmForm") && Click("Back"),
                    () => OnPage("OffsetFromSVForm") && Click("Back"),
                    () => OnPage("OffsetInitialForm") && Click("Back"),
                }).ToArray());

            // Along 135 degrees the unit direction is N -0.7071 E 0.7071, and right of it is N
            // -0.7071 E -0.7071. P1 plus 5 along and 2 right gives N 10 - 7 * 0.7071 = 5.050 and E
            // 3 * 0.7071 = 2.121. The third observation, 5.48 at 22.78 degrees, lands on that
            // point.
            Assert.StartsWith("P0:  N 5.050 E 2.121", target);
            Assert.StartsWith("P1:", nameAfter);
            Assert.Equal("P0", Scalar(m_Job, "SELECT PointName FROM Coordinate WHERE CoordID = (SELECT MAX(CoordID) FROM Coordinate)"));
            // The StakeoutOffset log line carries P1's coordinates, the 5 and 2 entered, and the
            // line azimuth of 135.
            Assert.Equal(1, Scalar(m_Job, "SELECT COUNT(*) FROM LogRecord WHERE Kind = 'StakeoutOffset' AND [Text] LIKE '%P1 P1 10.0000,0.0000%| Length 5.0000 | Width 2.0000 | BsPntZ 0%| AZ 135.0000'"));
            Assert.Equal(1, Scalar(m_Job, "SELECT COUNT(*) FROM LogRecord WHERE Kind = 'StkOffset' AND [Text] LIKE '%REF P1%'"));
        }

        [Fact]
        public void JobPointsSameCoordinateIsRefusedThen3DFromP2()
        {
            string sameMessage = null, target = null, sloped = null;
            bool sketchWhole = false;
            // Choosing A for both P1 and P2 makes OK raise the same-coordinates message, after
            // which B replaces P2. With two job points that carry heights the 3D box is enabled,
            // and reference index 1 lays the offset out from P2. On the section page, input type 0
            // takes a height of 0.5 above the line and type 1 a slope of 10 percent. The || true
            // keeps the sketch step passing either way, so only sketchWhole records whether the
            // sketch fits.
            RunMenu(new[] { m_Job }, Title, new Func<bool>[]
                {
                    () => OnPage("OffsetInitialForm"),
                    () => { Named<RadioButton>("radioButton_DB").Checked = true; return ClickOK(); },
                }
                .Concat(PickFromList("button_ListP1", "A")).Concat(PickFromList("button_ListP2", "A")).Concat(new Func<bool>[]
                {
                    () => OnPage("OffsetFromDBForm") && ClickOK(),
                    () => Dialog() != null && (sameMessage = Dialog().Controls[0].Text) != null && Click("OK"),
                })
                .Concat(PickFromList("button_ListP2", "B")).Concat(new Func<bool>[]
                {
                    () => OnPage("OffsetFromDBForm") && ClickOK(),
                    () => OnPage("OffsetPrmForm") && Named<CheckBox>("checkBox_3D").Enabled && Offset(true, 1, "5", "2"),
                    () => OnPage("OffsetPrmSelectForm") && ((sketchWhole = Unclipped(Named<Control>("xSectionCadControl"))) || true),
                    () => OnPage("OffsetPrmSelectForm") && (Named<ComboBox>("comboBox_InputType").SelectedIndex = 0) == 0 && Type("comboBox_Height", "0.5") && ClickOK(),
                    () => Page() is OffsetStakeoutMeasureForm && (target = Named<Label>("label_Message").Text) != null && Click("Esc"),
                    () => OnPage("OffsetPrmSelectForm") && (Named<ComboBox>("comboBox_InputType").SelectedIndex = 1) == 1 && Type("comboBox_Slope", "10") && ClickOK(),
                    () => Page() is OffsetStakeoutMeasureForm && (sloped = Named<Label>("label_Message").Text) != null && Click("Esc"),
                    () => OnPage("OffsetPrmSelectForm") && Click("Back"),
                    () => OnPage("OffsetPrmForm") && Click("Back"),
                    () => OnPage("OffsetFromDBForm") && Click("Back"),
                    () => OnPage("OffsetInitialForm") && Click("Back"),
                }).ToArray());

            Assert.True(sketchWhole);
            Assert.Equal("P1 and P2 have the same coordinates.", sameMessage);
            // From P2 at N 0 E 10, 5 along and 2 right give N -3.536 - 1.414 = -4.950 and E 10 +
            // 3.536 - 1.414 = 12.121. That point lies 19.142 along A-B, where the line's height is
            // 1 + 19.142 / 14.142 = 2.354, and 0.5 more gives 2.854.
            Assert.Equal("P0:  N -4.950 E 12.121 Z 2.854", target);
            // A 10 % slope over the 2 m width rises 0.2 m.
            Assert.Equal("P0:  N -4.950 E 12.121 Z 2.554", sloped);
        }

        [Fact]
        public void OffsetCalculationRulesAndErrors()
        {
            // P1 to P2 runs due east, 20 m long, rising 2 m.
            Coordinate p1 = new Coordinate(0, 0, 10), p2 = new Coordinate(0, 20, 12), result;

            // Along P1-P2 (east) 5 m, 2 m to the right (south), 1 m above the line's height there.
            Assert.Equal(BasicCalc2D.Status.Succeeded, BasicCalc2D.GetCoordFromOffset(p1, p2, 5, 2, 1, out result));
            Assert.Equal(-2.0, (double)result.N, 9);
            Assert.Equal(5.0, (double)result.E, 9);
            // At 5 m along, the line height is 10 + 2 * 5 / 20 = 10.5, and the height argument of
            // 1 is added to that.
            Assert.Equal(11.5, (double)result.Z, 9);

            // No height: a point in plan.
            Assert.Equal(BasicCalc2D.Status.Succeeded, BasicCalc2D.GetCoordFromOffset(p1, p2, 5, -2, Distance.DataEmpty, out result));
            Assert.Equal(2.0, (double)result.N, 9);
            Assert.False(result.Z.HasValue);

            // A P2 only 0.0004 m from P1 in plan counts as the same coordinate, even with a
            // different height.
            Assert.Equal(BasicCalc2D.Status.SameCoordinate, BasicCalc2D.GetCoordFromOffset(p1, new Coordinate(0.0004, 0, 5), 5, 2, 1, out result));
            // An empty length is rejected with either sign.
            Assert.Equal(BasicCalc2D.Status.InvalidParameter, BasicCalc2D.GetCoordFromOffset(p1, p2, Distance.DataEmpty, 2, 1, out result));
            Assert.Equal(BasicCalc2D.Status.InvalidParameter, BasicCalc2D.GetCoordFromOffset(p1, p2, -1 * Distance.DataEmpty, 2, 1, out result));
            // A P2 without Z is refused when a height is asked for, and an empty P1 is refused
            // even without a height.
            Assert.Equal(BasicCalc2D.Status.InvalidCoordinate, BasicCalc2D.GetCoordFromOffset(p1, new Coordinate(0, 20), 5, 2, 1, out result));
            Assert.Equal(BasicCalc2D.Status.InvalidCoordinate, BasicCalc2D.GetCoordFromOffset(new Coordinate(), p2, 5, 2, Distance.DataEmpty, out result));
        }
    }
}
