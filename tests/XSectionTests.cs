using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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

        /// <summary>A job with the centre stake C1 (its top at 10.000).</summary>
        public XSectionTests()
        {
            using (DataCenter dataCenter = new DataCenter())
            {
                dataCenter.OpenJob(m_Job);
                CoordinateControl.AddToDB_Coordinate(dataCenter, new SurveyCoordinate(new Coordinate(0, 0, 10)) { PointName = "C1" });
            }
            RegistryMgr.SetValue(SurveyXSection.RegRoot, SurveyXSection.RegWay, 0);
        }

        public void Dispose()
        {
            File.Delete(m_Job);
        }

        /// <summary>A text of part 006's resources.</summary>
        private static string Res(string name)
        {
            return new ResourceManager("ObveDex.Mobile.App.Properties.Resources", typeof(XSecData).Assembly).GetString(name);
        }

        /// <summary>A page shown as a dialog of its own (backsight, first shot, poles), else the page shown.</summary>
        private static Control Top()
        {
            List<BaseFormPageManage> shown = Application.OpenForms.OfType<BaseFormPageManage>().Where(f => f.Visible && f.Modal).ToList();
            return (shown.Count > 1) ? shown.Last() : Page();
        }

        private static T Named<T>(string name) where T : Control
        {
            return Top() == null ? null : All(Top()).OfType<T>().FirstOrDefault(c => c.Name == name);
        }

        private static bool On(string name)
        {
            return Top() != null && Top().Name == name && Dialog() == null;
        }

        private static bool ClickOn(string text)
        {
            Button button = Top() == null || Dialog() != null ? null : All(Top()).OfType<Button>().FirstOrDefault(b => b.Visible && b.Enabled && b.Text == text);
            if (button == null) return false;
            button.BeginInvoke((MethodInvoker)button.PerformClick);
            return true;
        }

        private static bool ClickOK()
        {
            BaseFormNextPrev page = Top() as BaseFormNextPrev;
            return page != null && Dialog() == null && page.ButtonOK.Enabled && ClickOn(page.ButtonOK.Text);
        }

        private static bool Type(string name, string text)
        {
            ComboBox combo = Named<ComboBox>(name);
            if (combo == null) return false;
            combo.Text = text;
            if (combo is ComboBoxString) PressEnter(combo);
            return true;
        }

        private static bool Answer(string message, string button)
        {
            return Dialog() != null && Dialog().Controls.OfType<Label>().First().Text == message && Click(button);
        }

        /// <summary>Measures on the measuring page named and takes the shot; the rows shown (across, height) go into shown.</summary>
        private static Func<bool>[] Shoot(string name, List<string> shown)
        {
            return new Func<bool>[]
            {
                () => On(name) && ClickOn("MSR"),
                () =>
                {
                    BaseMeasureForm form = Top() as BaseMeasureForm;
                    if (form == null || !form.ButtonOK.Enabled) return false;
                    if (form.ListData.Count > 0) shown.Add(form.ListData[0].ListMsrF1Data[0] + " " + form.ListData[0].ListMsrF1Data[1]);
                    return ClickOK();
                },
            };
        }

        [Fact]
        public void SectionsAreSurveyedCarriedOnAndEndedWithTheCentreQuestions()
        {
            // Section A, instrument off the section: backsight on the centre stake (HT 1.5, stake 0.1), a
            // point 3 m right 0.3 m lower, one 4 m left 0.3 m higher. Section B from the same place:
            // backsight on a width stake (top 10.5, stake 0.2), a point 3 m from it.
            Observations("0 86.566370 5.008992", "30.963757 90.982518 5.831809", "321.340192 85.535012 6.422616",
                "9.462322 86.237670 12.191801", "22.619865 88.678024 13.003461");
            List<string> shown = new List<string>();
            int drawn = 0;
            Func<bool>[] steps = new Func<bool>[]
            {
                () => On("XSectionManageSelectForm") && ClickOn("新規"),
                () => Dialog() != null && Dialog().Text == "New cross-section" && Click("OK"),
                () => On("XSectionInstrumentForm") && (Named<RadioButton>("radioButton_Other").Checked = true),
                () => { Named<ComboBox>("comboBox_Instrument").SelectedIndex = 0; return Type("comboBox_HT", "1.5") && Type("comboBox_StakeH", "0.1") && ClickOK(); },
                () => On("XSectionHeightForm") && Type("comboBox_Name", "C1"),
                () => Named<TextBox>("textBox_Hgt").Text == "10.000" && ClickOK(),
            }
            .Concat(Shoot("XSectionMeasureBSForm", shown)).Concat(new Func<bool>[]
            {
                () => On("XSectionFirstPrmForm") && Type("comboBox_HT", "1.5") && Type("comboBox_StakeH", "") && ClickOK(),
            })
            .Concat(Shoot("XSectionMeasureForm", shown)).Concat(new Func<bool>[]
            {
                () => On("XSectionPrmForm") && ClickOK(),
            })
            .Concat(Shoot("XSectionMeasureForm", shown)).Concat(new Func<bool>[]
            {
                () => On("XSectionPrmForm") && (drawn = All(Page()).OfType<CadControl>().First().Entities.Count) > 0 && ClickOn("ポール"),
                () => On("PoleForm") && Pole("0.5", "-0.2") && ClickOn(Res("View_Button_OK")),
                () => On("PoleForm") && Named<ListView>("listView").Items.Count == 1 && ClickOK(),
                () => On("XSectionPrmForm") && ClickOn("次断面"),
                () => Answer(Res("QueMes_StationSetup"), "Yes"),
                () => On("XSectionManageSelectForm") && ClickOn("新規"),
                () => Dialog() != null && Click("OK"),
                () => Answer(Res("QueMes_ContinueHeight"), "Yes"),
                () => On("XSectionInstrumentForm") && Named<RadioButton>("radioButton_Other").Checked && !Named<RadioButton>("radioButton_OnXSection").Enabled,
                () => { Named<ComboBox>("comboBox_Instrument").SelectedIndex = 1; return Type("comboBox_HT", "1.5") && Type("comboBox_StakeH", "0.2") && ClickOK(); },
            })
            .Concat(Shoot("XSectionMeasureBSForm", shown)).Concat(new Func<bool>[]
            {
                () => On("XSectionFirstPrmForm") && Type("comboBox_StakeH", "") && ClickOK(),
            })
            .Concat(Shoot("XSectionMeasureForm", shown)).Concat(new Func<bool>[]
            {
                () => On("XSectionPrmForm") && End(),
                () => Answer(Res("QueMes_EndSurveyCenter"), "No"),
                () => Answer(Res("QueMes_InputWidthLength"), "Yes"),
                () => On("XSectionWidthCenterForm") && Enter("comboBox_HeightCenter"),
                () => Dialog() != null && (Dialog().Controls.OfType<TextBox>().First().Text = "10.3") != null && Click("OK"),
                () => On("XSectionWidthCenterForm") && Enter("comboBox_LengthWidth"),
                () => Dialog() != null && (Dialog().Controls.OfType<TextBox>().First().Text = "6") != null && Click("OK"),
                () => On("XSectionWidthCenterForm") && ClickOK(),
                () => On("XSectionPrmForm") && End(),
                () => Answer(Res("Mes_EndSurvey"), "Yes"),
            }).ToArray();

            DialogResult result = Run(() =>
            {
                using (DataCenter dataCenter = new DataCenter())
                {
                    dataCenter.OpenJob(m_Job);
                    using (XSectionPageManage manager = new XSectionPageManage(new XSecData { DataCenter = dataCenter }))
                    {
                        return manager.ShowDialog();
                    }
                }
            }, steps);

            Assert.Equal(DialogResult.OK, result);
            // Across from the start point (right negative, left positive) and height above its ground.
            Assert.Equal(new[] { "-3.000 -0.300", "4.000 0.300", "-3.000 -0.300" }, shown);
            Assert.True(drawn >= 5);
            Assert.Equal(9.9, (double)Scalar(m_Job, "SELECT HeightCenter FROM XMeasurePnts WHERE Name = 'No.1'"), 6);
            Assert.Equal(3, Convert.ToInt32(Scalar(m_Job, "SELECT COUNT(*) FROM XMeasurePnt p JOIN XMeasurePnts s ON s.XMeasurePntsID = p.XMeasurePntsID WHERE s.Name = 'No.1'")));
            Assert.Equal(1, Convert.ToInt32(Scalar(m_Job, "SELECT COUNT(*) FROM XMeasureTapeOffset WHERE OffsetW = 0.5 AND OffsetH = -0.2")));
            // Section B: the width stake's height from the instrument height carried over.
            Assert.Equal(10.5, (double)Scalar(m_Job, "SELECT HeightInput FROM XMeasurePnts WHERE Name = 'No.2'"), 6);
            Assert.Equal(XMeasureCalc.WidthWidth, Convert.ToInt32(Scalar(m_Job, "SELECT HeightType FROM XMeasurePnts WHERE Name = 'No.2'")));
            Assert.Equal(10.3, (double)Scalar(m_Job, "SELECT HeightBuff FROM XMeasurePnts WHERE Name = 'No.2'"), 6);
            Assert.Equal(6.0, (double)Scalar(m_Job, "SELECT WidthInput FROM XMeasurePnts WHERE Name = 'No.2'"), 6);
        }

        /// <summary>Types a pole's width and height (the boxes left and right on the pole page).</summary>
        private static bool Pole(string width, string height)
        {
            List<ComboBox> boxes = All(Top()).OfType<ComboBoxDistance>().OrderBy(c => c.Left).Cast<ComboBox>().ToList();
            boxes[0].Text = width;
            boxes[1].Text = height;
            return true;
        }

        /// <summary>Opens the menu's End item of the page manager.</summary>
        private static bool End()
        {
            Form manager = (Form)Page().Parent;
            MenuItem end = manager.Menu.MenuItems[0].MenuItems.Cast<MenuItem>().Last();
            manager.BeginInvoke((MethodInvoker)end.PerformClick);
            return true;
        }

        /// <summary>Presses Enter on a box, which asks its value.</summary>
        private static bool Enter(string name)
        {
            Control box = Named<Control>(name);
            if (box == null) return false;
            box.BeginInvoke((MethodInvoker)(() => PressEnter(box)));
            return true;
        }
    }
}
