/*
 * A one-page dialog for choosing the span of the road by the names of its start and end stakes.
 * The page opens showing the span already held in the shared XSecRoadData, and "Whole" refills
 * both boxes with the default start and end found by BaseCalcAsBuildModule. OK looks up both names
 * as road positions and checks that they are in order, then writes cumulative distances and centre
 * coordinates into that same data object and closes with true. Cancel closes with false, so the
 * caller reads any result from the object it passed in.
 */
using System;
using System.Windows.Forms;
using ObveDex.Mobile.Calculation;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// The span of the road that points measured are looked for on: a dialog with the centre stakes of
    /// its start (BP) and end (EP). OK takes the span into the survey's data; "Whole" offers the whole
    /// road again; Cancel keeps the span as it was.
    /// </summary>
    internal sealed class CalcAsBuildPageManage : BaseFormPageManage
    {
        /// <summary>
        /// The data object is the one OK writes into. The manager holds only this page, so the
        /// dialog starts and ends on it.
        /// </summary>
        public CalcAsBuildPageManage(XSecRoadData data)
        {
            Text = "Span";
            ClientSize = new System.Drawing.Size(318, 215);
            CalcAsBuildSpanForm page = new CalcAsBuildSpanForm(data);
            Add(page);
            MoveToTheStartPage(page);
        }

        /// <summary>The page of the span: the start and end stake names.</summary>
        private sealed class CalcAsBuildSpanForm : BaseFormNextPrev
        {
            /// <summary>
            /// This is the caller's object, not a copy, so a successful OK changes what the caller
            /// sees.
            /// </summary>
            private readonly XSecRoadData m_Data;
            private readonly ComboBoxString comboBox_BP = new ComboBoxString();
            private readonly ComboBoxString comboBox_EP = new ComboBoxString();

            public CalcAsBuildSpanForm(XSecRoadData data)
            {
                m_Data = data;
                Text = "Span";
                Name = "CalcAsBuildSpanForm";
                PanelBottom = false;
                ButtonOKType = ButtonOKType.OK;
                ButtonCancelType = ButtonCancelType.Cancel;
                Label label_BP = new Label { Text = "Start (BP)", Bounds = new System.Drawing.Rectangle(4, 12, 80, 20) };
                Label label_EP = new Label { Text = "End (EP)", Bounds = new System.Drawing.Rectangle(4, 42, 80, 20) };
                comboBox_BP.Name = "comboBox_BP";
                comboBox_BP.SetBounds(88, 10, 150, 22);
                comboBox_EP.Name = "comboBox_EP";
                comboBox_EP.SetBounds(88, 40, 150, 22);
                panel_Top.Controls.AddRange(new Control[] { label_BP, comboBox_BP, label_EP, comboBox_EP });
                button_First.Text = "Whole";
                // "Whole" only fills the combo boxes. Nothing reaches m_Data until OK accepts the
                // names.
                button_First.Click += delegate(object sender, EventArgs e) { ShowSpan(true); };
                // Only the first button is used, so the other three are hidden.
                button_Second.Visible = false;
                button_Third.Visible = false;
                button_Fourth.Visible = false;
            }

            protected override void OnPageLoad()
            {
                base.OnPageLoad();
                // On opening, the boxes show the stored span's stake names, or stay empty when no
                // span is stored yet.
                ShowSpan(false);
            }

            /// <summary>OK takes the span of the two stakes, which must lie on the road in order.</summary>
            protected override void OnButtonOKClick(EventArgs e)
            {
                try
                {
                    RoadPosition bp = null, ep = null;
                    // The || chain stops at the first failed lookup, so the order test only runs
                    // when both bp and ep were found. The start must lie strictly before the end:
                    // BP 120.0 with EP 120.0 is rejected, as is BP 200.0 with EP 100.0.
                    if (!ListMapSelectRoadForm.CalcRoadPosition(m_Data.DataCenter, ListMapSelectRoadForm.TypeSelect.PLAN, comboBox_BP.Text.Trim(), Properties.Resources.WarningNoCalc, ref bp)
                        || !ListMapSelectRoadForm.CalcRoadPosition(m_Data.DataCenter, ListMapSelectRoadForm.TypeSelect.PLAN, comboBox_EP.Text.Trim(), Properties.Resources.WarningNoCalc, ref ep)
                        || !(bp.CumulativeDist < ep.CumulativeDist))
                    {
                        MesBox.Show(Properties.Resources.WarningNoCalc, MessageBoxIcon.Warning);
                        return;
                    }
                    // All four fields are written only after every check has passed, so a rejected
                    // OK leaves the stored span as it was.
                    m_Data.CumulativeBP = bp.CumulativeDist;
                    m_Data.CumulativeEP = ep.CumulativeDist;
                    // Each coordinate carries its stake name, which ShowSpan reads back as
                    // PointName to fill the boxes.
                    m_Data.CoordBP = new SurveyCoordinate(bp.CenterCoord) { PointName = bp.Name };
                    m_Data.CoordEP = new SurveyCoordinate(ep.CenterCoord) { PointName = ep.Name };
                    CloseAll(true);
                }
                catch (Exception ex)
                {
                    // An exception is only reported. The dialog stays open and m_Data may hold
                    // whatever was written before the failure.
                    ExceptionMessage.Show(ex);
                }
            }

            protected override void OnButtonCancelClick(EventArgs e)
            {
                // Cancel writes nothing, so the span stays as it was before the dialog opened.
                CloseAll(false);
            }

            /// <summary>Shows the span taken (or the whole road).</summary>
            private void ShowSpan(bool whole)
            {
                // The boxes start from the stored span. "Whole" replaces it only in what is shown.
                SurveyCoordinate bp = m_Data.CoordBP, ep = m_Data.CoordEP;
                if (whole)
                {
                    BaseCalcAsBuildModule module = new BaseCalcAsBuildModule(m_Data.DataCenter);
                    // When no default start and end can be found, the boxes keep their current
                    // text.
                    if (!module.FindDefaultBPEP()) return;
                    bp = module.CoordBP;
                    ep = module.CoordEP;
                }
                // A span end that was never set shows as an empty box.
                comboBox_BP.Text = (bp != null) ? bp.PointName : string.Empty;
                comboBox_EP.Text = (ep != null) ? ep.PointName : string.Empty;
            }
        }
    }
}
