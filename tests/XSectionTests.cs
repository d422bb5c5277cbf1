using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using ObveDex.Mobile.App;
using ObveDex.Mobile.Cad;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;
using Xunit;
using static ObveDex.Tests.UiDriver;

namespace ObveDex.Tests
{
    /// <summary>Part 006: the manual width-stake cross-section survey (XSection), started behind the Road package check.</summary>
    public class XSectionTests : IDisposable
    {
        private readonly string m_Job = Path.Combine(Path.GetTempPath(), "obvedex-job-" + Guid.NewGuid().ToString("N") + ".sdf");

        // A job with the centre stake C1 (its top at 10.000).
        public XSectionTests()
        {
            using (DataCenter dataCenter = Open())
            {
                CoordinateControl.AddToDB_Coordinate(dataCenter, new SurveyCoordinate(new Coordinate(0, 0, 10)) { PointName = "C1" });
            }
            RegistryMgr.SetValue(SurveyXSection.RegRoot, SurveyXSection.RegWay, 0);
        }

        public void Dispose() => File.Delete(m_Job);

        private DataCenter Open()
        {
            DataCenter dataCenter = new DataCenter();
            dataCenter.OpenJob(m_Job);
            return dataCenter;
        }

        private static string Res(string name) => new ResourceManager("ObveDex.Mobile.App.Properties.Resources", typeof(XSecData).Assembly).GetString(name);

        // The page on top: one shown as a dialog of its own (backsight, first shot, poles), else the manager's.
        private static Control Top()
        {
            BaseFormPageManage form = Application.OpenForms.OfType<BaseFormPageManage>().LastOrDefault(f => f.Visible && f.Modal);
            return form == null ? null : (Control)form.Controls.OfType<BaseFormPageManage>().FirstOrDefault(p => p.Visible) ?? form;
        }

        private static T Named<T>(string name) where T : Control => All(Top()).OfType<T>().FirstOrDefault(c => c.Name == name);

        private static bool On(string name) => Top() != null && Top().Name == name && Dialog() == null;

        private static bool ClickOn(string text)
        {
            Button button = Dialog() != null ? null : All(Top()).OfType<Button>().FirstOrDefault(b => b.Visible && b.Enabled && b.Text == text);
            button?.BeginInvoke((MethodInvoker)button.PerformClick);
            return button != null;
        }

        private static bool ClickOK() => Top() is BaseFormNextPrev page && page.ButtonOK.Enabled && ClickOn(page.ButtonOK.Text);

        private static bool Type(string name, string text)
        {
            Named<ComboBox>(name).Text = text;
            if (Named<ComboBox>(name) is ComboBoxString) PressEnter(Named<ComboBox>(name));
            return true;
        }

        // Answers the message box showing the text of part 006's resource.
        private static bool Answer(string resource, string button) => Dialog() != null && Dialog().Controls.OfType<Label>().First().Text == Res(resource) && Click(button);

        // Measures on the page named and takes the shot; the rows shown (across, height) go into shown.
        private static Func<bool> Shoot(string name, List<string> shown)
        {
            bool measuring = false;
            return () =>
            {
                if (!measuring) return (measuring = On(name) && ClickOn("MSR")) && false;
                if (!(Top() is BaseMeasureForm form) || !form.ButtonOK.Enabled) return false;
                if (form.ListData.Count > 0) shown.Add(form.ListData[0].ListMsrF1Data[0] + " " + form.ListData[0].ListMsrF1Data[1]);
                return ClickOK();
            };
        }

        // Enters a value in a box of the centre page that asks it on Enter.
        private static Func<bool> Enter(string name, string value)
        {
            bool asked = false;
            return () => !asked ? (asked = On("XSectionWidthCenterForm") && Named<Control>(name).BeginInvoke((MethodInvoker)(() => PressEnter(Named<Control>(name)))) != null) && false
                : Dialog() != null && (Dialog().Controls.OfType<TextBox>().First().Text = value) != null && Click("OK");
        }

        // The instrument page: the start point, target height 1.5 and the stake length.
        private static bool Setup(int start, string stake)
        {
            Named<ComboBox>("comboBox_Instrument").SelectedIndex = start;
            return Type("comboBox_HT", "1.5") && Type("comboBox_StakeH", stake) && ClickOK();
        }

        private static bool Pole(string width, string height)
        {
            ComboBox[] boxes = All(Top()).OfType<ComboBoxDistance>().OrderBy(c => c.Left).ToArray();
            return (boxes[0].Text = width) != null && (boxes[1].Text = height) != null;
        }

        [Fact]
        public void SectionsAreSurveyedCarriedOnAndEndedWithTheCentreQuestions()
        {
            // No.1, instrument off the section: backsight on the centre stake (HT 1.5, stake 0.1), a point 3 m
            // right 0.3 m lower, one 4 m left 0.3 m higher. No.2 from the same place: backsight on a width
            // stake (top 10.5, stake 0.2), a point 3 m right of it 0.3 m lower.
            Observations("0 86.566370 5.008992", "30.963757 90.982518 5.831809", "321.340192 85.535012 6.422616",
                "9.462322 86.237670 12.191801", "22.619865 88.678024 13.003461");
            List<string> shown = new List<string>();
            DialogResult result = Run(() =>
            {
                using (DataCenter dataCenter = Open())
                using (XSectionPageManage manager = new XSectionPageManage(new XSecData { DataCenter = dataCenter }))
                {
                    return manager.ShowDialog();
                }
            },
                () => On("XSectionManageSelectForm") && ClickOn("新規"),
                () => Dialog() != null && Click("OK"),
                () => On("XSectionInstrumentForm") && (Named<RadioButton>("radioButton_Other").Checked = true) && Setup(0, "0.1"),
                () => On("XSectionHeightForm") && Type("comboBox_Name", "C1"),
                () => Named<TextBox>("textBox_Hgt").Text == "10.000" && ClickOK(),
                Shoot("XSectionMeasureBSForm", shown),
                () => On("XSectionFirstPrmForm") && Type("comboBox_HT", "1.5") && Type("comboBox_StakeH", "") && ClickOK(),
                Shoot("XSectionMeasureForm", shown),
                () => On("XSectionPrmForm") && Type("comboBox_HT", "1.5") && ClickOK(),
                Shoot("XSectionMeasureForm", shown),
                // The section view is drawn round the three points, across from 4 m left to 3 m right.
                () => On("XSectionPrmForm") && All(Page()).OfType<CadControl>().First().GetCurrentViewport().Select(c => Math.Round((double)c.E, 3)).SequenceEqual(new[] { -4.0, 3.0 }) && ClickOn("ポール"),
                () => On("PoleForm") && Pole("0.5", "-0.2") && ClickOn(Res("View_Button_OK")),
                () => On("PoleForm") && Named<ListView>("listView").Items.Count == 1 && ClickOK(),
                () => On("XSectionPrmForm") && ClickOn("次断面"),
                () => Answer("QueMes_StationSetup", "Yes"),
                // Carried on into No.1, which has points: the instrument may stand on the section.
                () => On("XSectionManageSelectForm") && (Named<ListView>("listView").Items[0].Selected = true) && ClickOK(),
                () => Answer("QueMes_ContinueHeight", "Yes"),
                () => On("XSectionInstrumentForm") && Named<RadioButton>("radioButton_OnXSection").Enabled && ClickOn("Back"),
                () => On("XSectionManageSelectForm") && ClickOn("新規"),
                () => Dialog() != null && Click("OK"),
                () => On("XSectionInstrumentForm") && Named<RadioButton>("radioButton_Other").Checked && !Named<RadioButton>("radioButton_OnXSection").Enabled && Setup(1, "0.2"),
                Shoot("XSectionMeasureBSForm", shown),
                () => On("XSectionFirstPrmForm") && Type("comboBox_StakeH", "") && ClickOK(),
                Shoot("XSectionMeasureForm", shown),
                () => On("XSectionPrmForm") && End(),
                () => Answer("QueMes_EndSurveyCenter", "No"),
                () => Answer("QueMes_InputWidthLength", "Yes"),
                Enter("comboBox_HeightCenter", "10.3"),
                Enter("comboBox_LengthWidth", "6"),
                () => On("XSectionWidthCenterForm") && ClickOK(),
                () => On("XSectionPrmForm") && End(),
                () => Answer("Mes_EndSurvey", "Yes"));

            Assert.Equal(DialogResult.OK, result);
            // The survey's local stations do not become the job's station setup.
            using (DataCenter dataCenter = Open()) Assert.False(dataCenter.CurrentStation.SetupDone);
            // Across from the start point (right negative, left positive) and height above its ground.
            Assert.Equal(new[] { "-3.000 -0.300", "4.000 0.300", "-3.000 -0.300" }, shown);
            Assert.Equal("9.9 3 1", Scalar(m_Job, "SELECT HeightCenter || ' ' || (SELECT COUNT(*) FROM XMeasurePnt WHERE XMeasurePntsID = 1) || ' ' || "
                + "(SELECT COUNT(*) FROM XMeasureTapeOffset WHERE OffsetW = 0.5 AND OffsetH = -0.2) FROM XMeasurePnts WHERE Name = 'No.1'"));
            // No.2: the width stake's height from the instrument height carried over; the centre typed in.
            Assert.Equal("2 10.5 10.3 6.0", Scalar(m_Job, "SELECT HeightType || ' ' || ROUND(HeightInput, 3) || ' ' || HeightBuff || ' ' || WidthInput FROM XMeasurePnts WHERE Name = 'No.2'"));
        }

        [Fact]
        public void OnTheSectionTheInstrumentHeightIsNotTakenForTheTargetHeight()
        {
            DialogResult result = Run(() =>
            {
                using (DataCenter dataCenter = Open())
                using (XSectionPageManage manager = new XSectionPageManage(new XSecData { DataCenter = dataCenter }))
                {
                    return manager.ShowDialog();
                }
            },
                () => On("XSectionManageSelectForm") && ClickOn("新規"),
                () => Dialog() != null && Click("OK"),
                // On the section, over a bench mark for the centre: target height 1.5 on this page.
                () => On("XSectionInstrumentForm") && (Named<RadioButton>("radioButton_OnXSection").Checked = true) && Setup(2, ""),
                () => On("XSectionHeightForm") && Type("comboBox_Name", "C1"),
                () => Named<TextBox>("textBox_Hgt").Text == "10.000" && ClickOK(),
                Shoot("XSectionMeasureBMForm", new List<string>()),
                // The instrument height on the centre page.
                () => On("XSectionBMCenterForm") && Type("comboBox_HT", "1.62") && ClickOK(),
                () => On("XSectionFirstPrmForm") && End(),
                () => Answer("QueMes_EndSurveyUncomplete", "Yes"));

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(1.5, (double)TargetSetReg.ReadCurrent(), 9);
        }

        [Fact]
        public void TheModuleStartsWithAClockwiseV0AndAClearedStationSetup()
        {
            // A road job with a station set up.
            Scalar(m_Job, "INSERT INTO JobInfo (StructureType, XSectType) VALUES (0, 0)");
            Scalar(m_Job, "INSERT INTO Station (N, E, Z, InstrumentHeight, BackSightAngle) VALUES (0, 0, 0, 0, 0)");
            Scalar(m_Job, "INSERT INTO StationSetup (StationID) VALUES (1)");
            AnglePrmIO.WriteV0Direction(AngleV0Direction.CounterClockWise);
            bool cleared = false;
            DialogResult result = Run(() =>
            {
                using (DataCenter dataCenter = Open())
                {
                    object answer = typeof(SurveyXSection).GetMethod("XSection", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(new SurveyXSection(), new object[] { new AppInstanceData(dataCenter, new StationSetup()) });
                    cleared = !dataCenter.CurrentStation.SetupDone;
                    return (DialogResult)answer;
                }
            },
                () => Answer("WarMes_Va0isAvairable", "OK"),
                () => On("InitialPrmForm") && Named<RadioButton>("radioButton_CounterClockWise").Checked && (Named<RadioButton>("radioButton_ClockWise").Checked = true) && ClickOK(),
                () => Answer("MessageConfirmStnClear", "Yes"),
                () => On("XSectionManageSelectForm") && ClickOn("Cancel"),
                () => Answer("Mes_EndSurvey", "Yes"));

            Assert.Equal(DialogResult.OK, result);
            Assert.True(cleared);
            Assert.Equal(AngleV0Direction.ClockWise, new AnglePrmIO().V0Direction);
        }

        [Fact]
        public void HeightDifferencesTakeTargetHeightsOffAndTheSideFollowsTheFirstPoint()
        {
            // A bench mark level with the instrument, a backsight 0.3 above it, both HT 1.5.
            Assert.Equal(0.3, (double)XMeasureCalc.CalcBMtoBS_dH(Raw(0, 10), Raw(0, 5, 0.3)), 9);
            Station station = new Station();
            station.SetInstrumentCoordinate(new Coordinate(0, 0, 100));
            station.SetInstrumentHeight(1.2);
            Assert.Equal(99.7, (double)station.GetTargetCoordinate(Raw(0, 5)).Z, 9);
            // Backsight at N 5; the first point (3 m across) on the side chosen (1 left, -1 right), the others
            // on its side of the start point or not. On the section the station is the start point (pole 0).
            TSRawData bs = Raw(0, 5), first = Raw(30.963757, 5.830952);
            Assert.Equal(new[] { 1, -1, 1, -1, -1 }, new[]
            {
                XMeasureCalc.CalcDirect(bs, first, first, 1, true, true), XMeasureCalc.CalcDirect(bs, first, first, 1, false, true),
                XMeasureCalc.CalcDirect(bs, first, Raw(-38.659808, 6.403124), 1, false, false), XMeasureCalc.CalcDirect(bs, first, Raw(50.194429, 7.81025), 1, false, false),
                XMeasureCalc.CalcDirect(new TSRawData(), Raw(90, 3), Raw(270, 4), 0, true, false),
            });
        }

        [Fact]
        public void TheCentreIsFoundAndItsHeightWorkedOut()
        {
            using (DataCenter dataCenter = Open())
            {
                XMeasureControl control = new XMeasureControl(dataCenter);
                XMeasureCalc calc = new XMeasureCalc(dataCenter);
                XMeasurePnts pnts = new XMeasurePnts { HeightType = XMeasureCalc.WidthWidth, HeightInput = 10.5 };
                Station station = new Station();
                control.AddToDB(pnts);
                StationControl.AddToDBLocalStation(dataCenter, station);
                // Backsight on the width stake (top 10.5, stake 0.2), then the centre 6 m right, 0.2 m lower.
                control.AddToDB(station, new XMeasurePnt { XMeasurePntsID = 1, BackSight = true, StakeLen = 0.2, PointType = (int)XMeasurePointType.Width, MsrState = 1 }, Raw(0, 10, 0.8));
                Assert.True(calc.FindCenter(pnts) == null && !XMeasureCalc.IsExistCenter(pnts, null) && !calc.GetHeightCenter(pnts).HasValue);
                control.AddToDB(station, new XMeasurePnt { XMeasurePntsID = 1, PointType = (int)XMeasurePointType.TurningPoint, TPNumber = XMeasureCalc.Center, LeftSide = 0, MsrState = 1 }, Raw(30.963757, 11.661904, 0.4));
                XMsrResult centre = calc.CalcXSecDiff(pnts);
                Assert.Equal("6.000 -0.200 10.100", centre.Length.ToString("M3") + " " + centre.Height.ToString("M3") + " " + calc.GetHeightCenter(pnts).ToString("M3"));
            }
        }

        // An observation at HA (degrees), horizontal distance and height (m), target height 1.5.
        private static TSRawData Raw(double ha, double hd, double dz = 0) =>
            new TSRawData { HA = ha * Math.PI / 180, VA = Math.Atan2(hd, dz), SlopeDistance = Math.Sqrt(hd * hd + dz * dz), TargetHeight = 1.5 };
    }
}
