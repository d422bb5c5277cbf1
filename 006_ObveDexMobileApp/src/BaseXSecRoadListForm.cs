using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ObveDex.Mobile.Cad;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// A page listing the points measured on the road cross-section of the centre stake chosen (name,
    /// distance across, height; each point's poles with it), with the cross-section or the road in plan
    /// above the list (IsMapXSec). The list and drawings are read again each time the page is shown and
    /// when a point is recorded (AddMap). A row is chosen in the list or by tapping it on the drawing.
    /// </summary>
    internal class BaseXSecRoadListForm : BaseFormNextPrev
    {
        /// <summary>The list of the section's points and poles.</summary>
        protected BaseVirtualListView virtualListView;

        /// <summary>The cross-section drawing.</summary>
        protected XSectionCadControl xSecCadControl;

        /// <summary>The road drawn in plan.</summary>
        protected RoadCadControl roadCadControl;

        private readonly Panel panel_XSec;
        private readonly Panel panel_Road;
        private readonly XSecRoadDrawTool m_DrawTool;
        private bool m_ZoomExtent;

        public BaseXSecRoadListForm()
            : this(null)
        {
        }

        public BaseXSecRoadListForm(XSecRoadData data)
        {
            Data = data;
            virtualListView = new BaseVirtualListView();
            xSecCadControl = new XSectionCadControl();
            roadCadControl = new RoadCadControl();
            panel_XSec = new Panel();
            panel_Road = new Panel();

            SuspendLayout();
            panel_XSec.SetBounds(0, 0, panel_Top.Width, panel_Top.Height);
            panel_Road.SetBounds(0, 0, panel_Top.Width, panel_Top.Height);
            xSecCadControl.Name = "xSecCadControl";
            xSecCadControl.SetBounds(0, 0, panel_Top.Width, panel_Top.Height);
            xSecCadControl.BorderStyle = BorderStyle.Fixed3D;
            xSecCadControl.OperationMode = CadControl.OpeMode.Select;
            roadCadControl.Name = "roadCadControl";
            roadCadControl.SetBounds(0, 0, panel_Top.Width, panel_Top.Height);
            roadCadControl.BorderStyle = BorderStyle.Fixed3D;
            roadCadControl.OperationMode = CadControl.OpeMode.Select;
            roadCadControl.ShowAzimuth = true;
            panel_XSec.Controls.Add(xSecCadControl);
            panel_Road.Controls.Add(roadCadControl);
            panel_Top.Controls.Add(panel_XSec);
            panel_Top.Controls.Add(panel_Road);
            virtualListView.Name = "virtualListView";
            virtualListView.SetBounds(0, 0, panel_Bottom.Width - 58, panel_Bottom.Height - 1);
            panel_Bottom.Controls.Add(virtualListView);
            ResumeLayout(false);
            MenuItemEndVisible = true;

            if (data == null) return;
            m_DrawTool = new XSecRoadDrawTool(data, roadCadControl, panel_Road, xSecCadControl, panel_XSec);
            virtualListView.DrawListViewItem += virtualListView_DrawListViewItem;
            virtualListView.SelectedIndexChanged += virtualListView_SelectedIndexChanged;
            xSecCadControl.SelectEntity += cadControl_SelectEntity;
            roadCadControl.SelectEntity += cadControl_SelectEntity;
        }

        /// <summary>What the survey works on.</summary>
        protected XSecRoadData Data { get; private set; }

        /// <summary>The rows of the list: the section's points from left to right, each with its poles.</summary>
        protected List<XSecRoadDispData> ListData
        {
            get { return m_DrawTool.ListData; }
        }

        /// <summary>The row chosen (-1: none); setting it selects the row in the list and marks it on the drawings.</summary>
        protected int Index
        {
            get { return virtualListView.GetSelectedIndex(); }
            set
            {
                virtualListView.ScrollToSelectedItems(value);
                m_DrawTool.DrawSelectRow(value);
            }
        }

        /// <summary>Whether the cross-section is shown (else the road in plan).</summary>
        protected bool IsMapXSec
        {
            get { return m_DrawTool.IsMapXSec; }
            set { m_DrawTool.IsMapXSec = value; }
        }

        /// <summary>Set when a new centre stake is chosen: the next time the page is shown, the drawings show the whole section.</summary>
        internal bool ZoomExtent
        {
            set { m_ZoomExtent = value; }
        }

        /// <summary>Shows a point just recorded on the section: the list and drawings are read again.</summary>
        public void AddMap(XRadialMeasurePnt pnt, int coordID)
        {
            RefreshRows(false);
        }

        /// <summary>Sets the list's columns.</summary>
        protected void InitListView()
        {
            if (virtualListView.Columns.Count > 0) return;
            virtualListView.AddColumns("Point", FormLocation.GetWidth(80), HorizontalAlignment.Left);
            virtualListView.AddColumns("CL", FormLocation.GetWidth(70), HorizontalAlignment.Right);
            virtualListView.AddColumns("Height", FormLocation.GetWidth(70), HorizontalAlignment.Right);
        }

        /// <summary>Draws the section and the road again (SelectData marks the row chosen).</summary>
        protected void DrawMap()
        {
            m_DrawTool.DrawMap();
        }

        /// <summary>Marks the row chosen on the drawings again (after a redraw or a change of view).</summary>
        protected void SelectData()
        {
            m_DrawTool.DrawSelectRow(Index);
        }

        /// <summary>Shows the row chosen: name, distance across and height, and where it lies.</summary>
        protected void Detail_Click()
        {
            int index = Index;
            if (index < 0 || index >= ListData.Count)
            {
                MesBox.Show("Select a point.", MessageBoxIcon.Warning);
                return;
            }
            XSecRoadDispData row = ListData[index];
            Coordinate c = row.XSecCoordinate.Coordinate;
            string text = row.Name + Environment.NewLine
                + "CL " + AppResources.ToString(row.CLLength) + "  Height " + AppResources.ToString(row.Height) + Environment.NewLine
                + "N " + AppResources.ToString(c.N) + "  E " + AppResources.ToString(c.E) + "  Z " + AppResources.ToString(c.Z);
            MesBox.Show(text, MessageBoxIcon.Information);
        }

        /// <summary>The list and drawings are read again each time the page is shown.</summary>
        protected override void OnActivated()
        {
            base.OnActivated();
            if (Data == null) return;
            RefreshRows(m_ZoomExtent);
            m_ZoomExtent = false;
        }

        /// <summary>The part of the drawings shown is kept for the page's return.</summary>
        protected override void OnDeactivate()
        {
            base.OnDeactivate();
            if (m_DrawTool != null) m_DrawTool.SetViewPortFromZoomWindow();
        }

        /// <summary>Reads the section's rows again and draws them, keeping the row chosen (zooming to the whole section, or to the part shown before).</summary>
        private void RefreshRows(bool zoomSection)
        {
            int index = Index;
            m_DrawTool.GetXSecData();
            virtualListView.ItemsCount = ListData.Count;
            m_DrawTool.DrawMap();
            if (zoomSection) m_DrawTool.ZoomSection();
            else m_DrawTool.ZoomWindowByViewPort();
            Index = (index < ListData.Count) ? index : ListData.Count - 1;
        }

        private void virtualListView_DrawListViewItem(ListViewItem item, int index)
        {
            XSecRoadDispData row = ListData[index];
            item.SubItems[0].Text = (row.XRadialMeasurePole != null) ? "  " + row.Name : row.Name;
            item.SubItems[1].Text = AppResources.ToString(row.CLLength);
            item.SubItems[2].Text = AppResources.ToString(row.Height);
        }

        private void virtualListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                m_DrawTool.DrawSelectRow(Index);
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        private void cadControl_SelectEntity(object sender, CadControl.SelectEntityEventArgs e)
        {
            try
            {
                foreach (CadEntity entity in e.EntityList)
                {
                    int row = m_DrawTool.FindRow(entity);
                    if (row < 0) continue;
                    Index = row;
                    return;
                }
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }
    }
}
