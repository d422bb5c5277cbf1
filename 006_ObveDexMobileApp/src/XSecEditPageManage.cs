/*
 * A one-page dialog that lists the points of a section as XMeasureCalc.Solve places them, with
 * bench marks left out. Each row shows the point's kind, its distance across, its height and its
 * side. Deleting the selected point removes its row from the database and flags the manager if the
 * point was a backsight. It then has XSecEditParts recompute the section's centre height, then
 * solves and lists the section again. OK and Close only end the dialog, because every deletion is
 * already stored.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// The dialog editing the points of a section: they are listed across (kind, side, distance across
    /// and height from the start) and the one selected can be deleted. Deleting a backsight
    /// (BSPointDelete) ends the set-up it started: the survey then has to set up again.
    /// </summary>
    internal sealed class XSecEditPageManage : BaseFormPageManage
    {
        private readonly EditPage m_Page;

        public XSecEditPageManage(DataCenter dataCenter, XMeasurePnts pnts, bool survey)
        {
            Text = "Cross-section data";
            ClientSize = new System.Drawing.Size(318, 215);
            m_Page = new EditPage(this, dataCenter, pnts);
            Add(m_Page);
            MoveToTheStartPage(m_Page);
        }

        /// <summary>Whether a backsight was deleted.</summary>
        public bool BSPointDelete { get; private set; }

        private sealed class EditPage : BaseFormNextPrev
        {
            private readonly XSecEditPageManage m_Manager;
            private readonly DataCenter m_DataCenter;
            private readonly XMeasurePnts m_Pnts;
            private readonly BaseListView listView;
            /// <summary>
            /// m_Points matches the list view row for row, and is rebuilt each time ReadList runs.
            /// </summary>
            private List<XMeasureCalc.SolvedPoint> m_Points = new List<XMeasureCalc.SolvedPoint>();

            public EditPage(XSecEditPageManage manager, DataCenter dataCenter, XMeasurePnts pnts)
            {
                m_Manager = manager;
                m_DataCenter = dataCenter;
                m_Pnts = pnts;
                listView = new BaseListView();

                SuspendLayout();
                Name = "XSecEditPage";
                Text = "Cross-section data";
                listView.Name = "listView";
                listView.Dock = DockStyle.Fill;
                listView.AddColumns("Point", 70);
                listView.AddColumns("Across", 70, HorizontalAlignment.Right);
                listView.AddColumns("Height", 70, HorizontalAlignment.Right);
                listView.AddColumns("Side", 50);
                panel_Top.Controls.Add(listView);
                PanelBottom = false;
                button_First.Text = "Del";
                button_First.Visible = true;
                button_First.Click += delegate(object sender, EventArgs e) { DeletePoint(); };
                ButtonOKType = ButtonOKType.OK;
                ButtonCancelType = ButtonCancelType.Close;
                ResumeLayout(false);
                // OK and Close differ only in the result they return. Deletions have already been
                // written either way.
                ButtonOKClick += delegate(object sender, EventArgs e) { CloseAll(true); };
                ButtonCancelClick += delegate(object sender, EventArgs e) { CloseAll(false); };
            }

            protected override void OnPageLoad()
            {
                base.OnPageLoad();
                ReadList();
            }

            private void ReadList()
            {
                XMeasureCalc calc = new XMeasureCalc(m_DataCenter);
                // Bench marks are dropped before the list is filled, so row indices count only the
                // points shown.
                m_Points = calc.Solve(m_Pnts).FindAll(p => p.Pnt.PointType != (int)XMeasurePointType.BM);
                listView.Items.Clear();
                foreach (XMeasureCalc.SolvedPoint point in m_Points)
                {
                    XMeasurePnt pnt = point.Pnt;
                    // The kind is chosen in this order: backsight, then centre line, then turning
                    // point, else a plain point. A backsight that is also a turning point shows
                    // "BS". A turning point with TPNumber 2 shows "TP3".
                    string kind = pnt.BackSight ? "BS" : (pnt.TPNumber == XMeasureCalc.Center) ? "CL"
                        : (pnt.PointType == (int)XMeasurePointType.TurningPoint) ? "TP" + (pnt.TPNumber + 1).ToString(CultureInfo.InvariantCulture) : "Pt";
                    // Any LeftSide value other than Left or Right shows an empty side.
                    string side = (pnt.LeftSide == (int)XMeasureCalc.RightLeft.Left) ? "L" : (pnt.LeftSide == (int)XMeasureCalc.RightLeft.Right) ? "R" : string.Empty;
                    listView.AddList(new object[]
                    {
                        kind,
                        point.Solved ? (Distance)point.X : Distance.DataEmpty,
                        point.Solved ? (Distance)point.H : Distance.DataEmpty,
                        side,
                    });
                }
            }

            private void DeletePoint()
            {
                try
                {
                    int index = listView.GetSelectedIndex();
                    // With nothing selected, the delete does nothing and shows no message.
                    if (index < 0 || index >= m_Points.Count) return;
                    if (MesBox.Show("Delete the point selected?", MessageBoxIcon.Question) != DialogResult.Yes) return;
                    XMeasurePnt pnt = m_Points[index].Pnt;
                    new XMeasureControl(m_DataCenter).DeleteXMeasurePnt(pnt);
                    // The flag is only ever set, never cleared, so it records whether any
                    // backsight was deleted while the dialog was open.
                    if (pnt.BackSight) m_Manager.BSPointDelete = true;
                    // The centre height is recomputed after the deletion and before the list is
                    // solved again, so the new list reflects the change.
                    new XSecEditParts(m_DataCenter).UpdateToDB_HeightCenter(m_Pnts, true);
                    ReadList();
                }
                catch (Exception ex)
                {
                    // On failure the list is not rebuilt, so it may still show a point that was
                    // already deleted.
                    ExceptionMessage.Show(ex);
                }
            }
        }
    }
}
