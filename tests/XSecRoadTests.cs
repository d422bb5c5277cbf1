/*
 * Builds a job with a road alignment and design cross sections, then checks the road cross-section
 * survey page by page, together with the road, section and height calculations it relies on. The
 * constructor stores points through CoordinateControl and writes the rest straight into the job's
 * tables by SQL. OnRoad recomputes the same geometry in plain code so the tests can compare
 * against it. The first test runs the XSecRoad method of SurveyXSection by reflection through Run,
 * outside the menu; the other two call the calculators directly on the seeded job.
 */
using System;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ObveDex.Mobile.App;
using ObveDex.Mobile.Calculation;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.Communications;
using ObveDex.Mobile.DBManager;
using ObveDex.Mobile.UIParts;
using Xunit;
using static ObveDex.Tests.UiDriver;

namespace ObveDex.Tests
{
    /// <summary>
    /// Part 006: the road cross-section survey (XSecRoad), started behind the Road package check. The job's
    /// road runs north 100 m from BP, then right on an arc of radius 100 for 50 m; centre stakes No.0..No.7
    /// every 20 m, a grade of 1 %, design sections at No.2 and No.3; the station at N 40, E 20, Z 10.
    /// </summary>
    public class XSecRoadTests : IDisposable
    {
        private readonly string m_Job = Path.Combine(Path.GetTempPath(), "obvedex-job-" + Guid.NewGuid().ToString("N") + ".sdf");

        public XSecRoadTests()
        {
            RegistryMgr.RegistryRoot = @"Software\ObveDex\TS-Mode";
            RegistryMgr.ApplicationName = "ObveDexMobile";
            using (DataCenter dc = new DataCenter())
            {
                dc.OpenJob(m_Job);
                DBConnection c = dc.DBConnection;
                // Each entry pairs a name with its cumulative distance: BP at 0, BC at 100, EC at
                // 150, and No.0 to No.7 every 20 m up to 140. The name is split back out and the
                // point is placed on the centre line.
                foreach (string name in new[] { "BP 0", "BC 100", "EC 150" }.Concat(Enumerable.Range(0, 8).Select(k => "No." + k + " " + 20 * k)))
                {
                    CoordinateControl.AddToDB_Coordinate(dc, new SurveyCoordinate(OnRoad(int.Parse(name.Split(' ')[1]), 0)) { PointName = name.Split(' ')[0] });
                }
                Sql(c, "UPDATE Coordinate SET PointType = CASE WHEN PointName LIKE 'No.%' THEN 16 ELSE 4 END");
                // Two geometry elements matching OnRoad: type 0 runs 100 m at azimuth 0 from
                // distance 0, and type 1 runs 50 m on radius 100 from distance 100.
                Sql(c, "INSERT INTO GmElement (ElementType, StartCoordID, Azimuth, Length, Radius, CumulativeDist) VALUES (0, 1, 0, 100, NULL, 0), (1, 2, 0, 50, 100, 100)");
                Sql(c, "INSERT INTO JobInfo (StructureType, XSectType) VALUES (0, 0)");
                Sql(c, "INSERT INTO Vertical (Name) VALUES ('V')");
                // Elevations of 10.0 at 0 and 11.5 at 150 give a 1 percent grade, so the centre
                // height at distance d is 10 + d / 100.
                Sql(c, "INSERT INTO PVIPnt (VerticalID, CumulativeDist, Elevation) VALUES (1, 0, 10.0), (1, 150, 11.5)");
                Sql(c, "INSERT INTO XSect (XSectType, CumulativeDist, Name) VALUES (0, 40, 'No.2'), (0, 60, 'No.3')");
                // Both sections are symmetric. No.2 reaches 6 m each side and No.3 reaches 7 m,
                // with every height of No.3 0.2 higher.
                Sql(c, "INSERT INTO XSectPnt (XSectID, Code, CLLength, Height, LocationType) VALUES (1, 'L2', -6, 10.0, 0), (1, 'L1', -3, 10.34, 0), (1, 'CL', 0, 10.4, 1), (1, 'R1', 3, 10.34, 0), (1, 'R2', 6, 10.0, 0), "
                    + "(2, 'L2', -7, 10.2, 0), (2, 'L1', -3, 10.54, 0), (2, 'CL', 0, 10.6, 1), (2, 'R1', 3, 10.54, 0), (2, 'R2', 7, 10.2, 0)");
                SetUpStation(dc, new Coordinate(40, 20, 10), 1.5);
            }
        }

        public void Dispose()
        {
            File.Delete(m_Job);
        }

        /// <summary>The point of the test road at a cumulative distance and offset (right positive).</summary>
        private static Coordinate OnRoad(double cumulative, double offset)
        {
            // Up to 100 the road runs due north along E 0, so an offset to the right is +E.
            if (cumulative <= 100) return new Coordinate(cumulative, offset);
            // On the arc, a is the turned angle in radians (arc length over radius 100). The curve
            // bends right round a centre at N 100 E 100, so a right offset shortens the radius.
            // For example, distance 150 with offset 0 gives a = 0.5, N = 100 + 100 sin 0.5 =
            // 147.943 and E = 100 - 100 cos 0.5 = 12.242.
            double a = (cumulative - 100) / 100, r = 100 - offset;
            return new Coordinate(100 + r * Math.Sin(a), 100 - r * Math.Cos(a));
        }

        private static void Sql(DBConnection c, string sql)
        {
            // Runs the statement on the job's open SqlCe connection and disposes the command after
            // each call.
            using (SqlCeCommand command = c.SqlConnection.CreateCommand())
            {
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        private static T Named<T>(string name) where T : Control
        {
            return All(Page()).OfType<T>().FirstOrDefault(c => c.Name == name);
        }

        private static bool OnPage(string name, int rows = -1)
        {
            // A rows value of -1 skips the row check; otherwise the first visible list must hold
            // exactly that many rows.
            return Page() != null && Page().Name == name && Dialog() == null
                && (rows < 0 || All(Page()).OfType<ListView>().First(l => l.Visible).Items.Count == rows);
        }

        /// <summary>Types the text into the combo box, or clicks the button until it reads it.</summary>
        private static bool Set(string name, string text)
        {
            Control control = Named<Control>(name);
            // A button changes its caption when clicked, so one click is made when it does not
            // match. The return tells whether the control now shows the text.
            if (control is Button && control.Text != text) ((Button)control).PerformClick();
            else control.Text = text;
            return control.Text == text;
        }

        [Fact]
        public void SectionPointsAreMeasuredPoledAndStakedOutFromACentreStake()
        {
            // The point 3 m right of No.2, 0.04 m below the design; then the offset point 6 m left of it, staked
            // with the current target height 1.5.
            TargetSetReg.WriteCurrent(1.5);
            // HA 270 points due west from the station at N 40 E 20, and a drop of 1.2 m over 17 m
            // in plan puts the shot at N 40 E 3, Z 10 + 1.5 - 1.2 = 10.3 with the target height
            // set to 0. That is 3 m right of No.2, where the design R1 is 10.34, so the rows read
            // 0.000|3.000|-0.040.
            Observations("270 " + (90 + Math.Atan2(1.2, 17) * 180 / Math.PI).ToString("R") + " " + Math.Sqrt(17 * 17 + 1.2 * 1.2).ToString("R"), "270 90 26");
            string warning = null, rows = null;
            double turned = 0;
            DialogResult result;
            using (DataCenter dc = new DataCenter())
            {
                dc.OpenJob(m_Job);
                AppInstanceData app = new AppInstanceData(dc, new StationSetup());
                MethodInfo exec = typeof(SurveyXSection).GetMethod("XSecRoad", BindingFlags.NonPublic | BindingFlags.Instance);
                // XSecRoad is not public, so it is fetched by reflection and called through Run
                // with the AppInstanceData built here. No.99 names no stake and draws the warning,
                // while No.1+20 is 20 past No.1 at 20, which is distance 40. The three data labels
                // are private fields of BaseMeasureForm and are read by reflection once OK is
                // enabled after MSR.
                result = Run(() => (DialogResult)exec.Invoke(new SurveyXSection(), new object[] { app }),
                    () => OnPage("XSecRoadInitialForm") && Set("comboBox_Center", "No.99") && ClickOK(),
                    () => Dialog() != null && (warning = Dialog().Controls[0].Text) != null && Click("OK"),
                    () => OnPage("XSecRoadInitialForm") && Set("comboBox_Center", "No.1+20") && ClickOK(),
                    () => OnPage("XSecRoadResultsForm", 0) && ClickOK(),
                    () => Page() is XSecRoadMeasureForm && Set("comboBox_HT", "0") && Click("MSR"),
                    () => ((BaseFormNextPrev)Page()).ButtonOK.Enabled && (rows = string.Join("|", new[] { 1, 2, 3 }.Select(i =>
                        ((Label)typeof(BaseMeasureForm).GetField("label_Data" + i, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Page())).Text))) != null && Click("Rec"),
                    () => Page() is XSecRoadMeasureForm && Click("Back"),
                    () => OnPage("XSecRoadResultsForm", 1) && (All(Page()).OfType<ListView>().First().Items[0].Selected = true) && Click("Pole"),
                    () => OnPage("XSecRoadPoleForm") && Click("New"),
                    () => Set("comboBox_Width", "1.5") && Set("comboBox_Height", "0.5") && Set("button_LR", "Right") && Set("button_UpDown", "Down") && ClickOK(),
                    () => OnPage("XSecRoadPoleForm", 2) && ((BaseFormNextPrev)Page()).ButtonOK.Text == "OK" && ClickOK(),
                    () => OnPage("XSecRoadResultsForm", 2) && Click("Stakeout"),
                    () => OnPage("XSecRoadStakeoutOffsetForm") && Set("comboBox_Width", "6") && Set("button_LR", "Left") && ClickOK(),
                    () => Page() is XSecRoadStakeoutMeasureForm && (turned = (double)new TSControl(null).GetHAngle() * 180 / Math.PI) > 0 && Click("MSR"),
                    () => Click("Rec"),
                    () => OnPage("XSecRoadResultsForm", 3) && End(),
                    () => Dialog() != null && Click("Yes"));
            }

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("The position of this stake cannot be calculated on the road alignment.", warning);
            Assert.Equal("0.000|3.000|-0.040", rows);
            // Staking 6 m left of the selected point gives N 40 E -6, which lies due west of the
            // station at E 20. The instrument is therefore turned to 270 degrees, and the 26 m
            // shot at 270 hits the point at height 10 + 1.5 - 1.5 = 10.0.
            Assert.Equal(270.0, turned, 6);
            Assert.Equal("No.1+20", Scalar(m_Job, "SELECT Name FROM XRadialMeasurePnts WHERE CumulativeDist = 40"));
            // Point 1 is the shot 3 m right at 10.300 with a pole; point 2 is the staked point 6 m
            // left at 10.000 with no pole.
            Assert.Equal("1 3.000 10.300 1|2 -6.000 10.000 0", Scalar(m_Job, "SELECT group_concat(c.PointName || printf(' %.3f %.3f ', p.CLLength, p.Height) || p.PoleExist, '|') FROM XRadialMeasurePnt p JOIN Coordinate c ON c.CoordID = p.CoordID"));
            // The pole entered as 1.5 wide and 0.5 high, right and down, is stored as width 1.5
            // and height -0.5.
            Assert.Equal("1 1.5 -0.5", Scalar(m_Job, "SELECT PoleNo || ' ' || Width || ' ' || Height FROM XRadialMeasurePole"));
            Assert.Equal("MsrXSection MsrCoord MsrCoord", Scalar(m_Job, "SELECT group_concat(Kind, ' ') FROM LogRecord WHERE Kind LIKE 'Msr%'"));
            Assert.Equal(1, Scalar(m_Job, "SELECT COUNT(*) FROM LogRecord WHERE [Text] LIKE '%CumulativeDist 40.0000 | CenterName No.2 | PT No.2 40.0000,0.0000,10.4000'"));
        }

        [Fact]
        public void PositionsAlongTheRoadAndAsBuiltDistanceAndOffset()
        {
            using (DataCenter dc = new DataCenter())
            {
                dc.OpenJob(m_Job);
                var list = dc.CoordinateControlList;
                Distance none = Distance.DataEmpty;
                // Pairs of cumulative distance and right offset: one on the straight and three on
                // the arc, the last at EC.
                foreach (double[] c in new[] { new[] { 40, 3.0 }, new[] { 120, 0.0 }, new[] { 130, -2.0 }, new[] { 150, 5.0 } })
                {
                    // Each position must match OnRoad in plan and have a tangent angle equal to
                    // the turned arc angle. Its centre height must lie on the 1 percent grade, and
                    // CalcAsBuilt must return the same distance and offset. At 130, for example,
                    // the tangent angle is 0.3 rad and Z is 11.3.
                    RoadPositionInfo at = RoadCalculator.CalcCoordinate(c[0], c[1], list.ListEM, list.ListGM, dc.PVIPntList, dc.AlignmentValid, false);
                    Coordinate expected = OnRoad(c[0], c[1]);
                    Assert.Equal((double)expected.N, (double)at.Coordinate.N, 6);
                    Assert.Equal((double)expected.E, (double)at.Coordinate.E, 6);
                    Assert.Equal(c[0] <= 100 ? 0 : (c[0] - 100) / 100, (double)at.TangentLineAngle, 9);
                    Assert.Equal(10 + c[0] / 100, (double)at.CenterCoord.Z, 9);

                    RoadPosition back = RoadCalc.CalcAsBuilt(dc, expected, none, none, false);
                    Assert.Equal(c[0], (double)back.CumulativeDist, 6);
                    Assert.Equal(c[1], (double)back.Offset, 6);
                }
                // Distance 130 is stake No.6 at 120 plus 10, so the name carries the plus; at 150
                // the point falls on EC and takes that name.
                Assert.Equal("No.6+10.000", RoadCalc.CalcAsBuilt(dc, OnRoad(130, 4), none, none, false).Name);
                Assert.Equal("EC", RoadCalc.CalcAsBuilt(dc, OnRoad(150, 0), none, none, false).Name);
                // A point south of BP, and a point at 120 when the bounds 0 and 100 are passed,
                // both give no as-built position.
                Assert.Null(RoadCalc.CalcAsBuilt(dc, new Coordinate(-1, 0), none, none, false));
                Assert.Null(RoadCalc.CalcAsBuilt(dc, OnRoad(120, 0), 0, 100, false));
                // Past the end at 150 no coordinate comes back. With the last flag set, a distance
                // of -5 still gives a centre 5 m south of BP.
                Assert.Null(RoadCalculator.CalcCoordinate(151, 0, list.ListEM, list.ListGM, null, true, false));
                Assert.Equal(-5.0, (double)RoadCalculator.CalcCoordinate(-5, 0, list.ListEM, list.ListGM, null, true, true).CenterCoord.N, 9);

                // Centre stake names: a stake and a plus; none for an unknown stake or off the road.
                RoadPosition pos = null;
                Assert.True(ListMapSelectRoadForm.CalcRoadPosition(dc, ListMapSelectRoadForm.TypeSelect.PLAN, "No.6+10", "", ref pos));
                Assert.Equal(130.0, (double)pos.CumulativeDist, 6);
                // No.8 names no stake, and No.7+20 falls at 160, past the road's end.
                Assert.False(ListMapSelectRoadForm.CalcRoadPosition(dc, ListMapSelectRoadForm.TypeSelect.PLAN, "No.8", "", ref pos));
                Assert.False(ListMapSelectRoadForm.CalcRoadPosition(dc, ListMapSelectRoadForm.TypeSelect.PLAN, "No.7+20", "", ref pos));
            }
        }

        [Fact]
        public void SectionOffsetsAndHeightAboveTheDesignSection()
        {
            // Tangent north-east: a point 1 m ahead and 2 m to the right of the centre.
            FromXSectionResult result = default(FromXSectionResult);
            double az = Math.PI / 4;
            // The point is the centre plus 1 m along the tangent direction (cos az, sin az) and 2
            // m along its right normal (-sin az, cos az).
            XSecRoadCalc.Calc(new Coordinate(Math.Cos(az) - 2 * Math.Sin(az), Math.Sin(az) + 2 * Math.Cos(az), 5), new Coordinate(0, 0), az, ref result);
            Assert.Equal(1.0, (double)result.FromXSection, 9);
            Assert.Equal(2.0, (double)result.FromCenterLine, 9);

            using (DataCenter dc = new DataCenter())
            {
                dc.OpenJob(m_Job);
                Distance userHeight = Distance.DataEmpty;
                // At No.2, 4.5 m left lies between L2 (-6, 10.0) and L1 (-3, 10.34). The design
                // height there is 10.0 + 0.34 * 1.5 / 3 = 10.17, and the point's 10.5 sits 0.33
                // above it.
                Distance diff = XSecRoadCalc.CalcFormUserHeight(dc, new Coordinate(40, -4.5, 10.5), Distance.DataEmpty, Distance.DataEmpty, -4.5, ref userHeight);
                Assert.Equal(10.17, (double)userHeight, 9);
                Assert.Equal(0.33, (double)diff, 9);
                // Distance 80 has no design section, so no height difference comes back.
                Assert.False(XSecRoadCalc.CalcFormUserHeight(dc, new Coordinate(80, 0, 10.5), Distance.DataEmpty, Distance.DataEmpty, 0, ref userHeight).HasValue);

                // The section at a stake (to the half millimetre), between two alike ones, and past the last.
                XSection section = new XSection();
                Assert.True(XSectionControlEx.CalcXSection(dc, 40.0004, section, XSectType.Plan));
                Assert.Equal("No.2|L2 L1 CL R1 R2", section.Name + "|" + string.Join(" ", section.ComposedPoints.Select(p => p.Code)));
                Assert.True(XSectionControlEx.CalcXSection(dc, 50, section, XSectType.Plan));
                // Halfway between No.2 and No.3 each point is averaged: L2 at (-6 + -7) / 2 = -6.5
                // and (10.0 + 10.2) / 2 = 10.1, and the centre at (10.4 + 10.6) / 2 = 10.5.
                Assert.Equal("-6.5:10.1 10.5", section.ComposedPoints[0].CLLength + ":" + section.ComposedPoints[0].Height + " " + section.ComposedPoints[2].Height);
                // Past No.3 at 60 there is no section, and the points are cleared.
                Assert.False(XSectionControlEx.CalcXSection(dc, 61, section, XSectType.Plan));
                Assert.Empty(section.ComposedPoints);
            }
        }
    }
}
