using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// A page listing the cross-section points measured in the job (name, N, E, Z), read again each time
    /// the page is shown. Detail_Click shows the selected point with its observation; DeleteData_Click
    /// deletes it after asking. OK and Cancel sit in the bar under the list.
    /// </summary>
    public class BaseXSecCoordListForm : BaseFormNextPrev
    {
        /// <summary>The list of the points.</summary>
        protected BaseVirtualListView virtualListView;
        private List<KeyValuePair<XRadialMeasurePnt, SurveyCoordinate>> m_Points = new List<KeyValuePair<XRadialMeasurePnt, SurveyCoordinate>>();

        public BaseXSecCoordListForm()
            : this(null)
        {
        }

        public BaseXSecCoordListForm(XSecCoordData data)
        {
            Data = data;
            virtualListView = new BaseVirtualListView();
            SuspendLayout();
            PanelBottom = false;
            virtualListView.Name = "virtualListView";
            virtualListView.Dock = DockStyle.Fill;
            panel_Top.Controls.Add(virtualListView);
            ResumeLayout(false);
            virtualListView.DrawListViewItem += virtualListView_DrawListViewItem;
        }

        protected XSecCoordData Data { get; private set; }

        /// <summary>Sets the list's columns and fills it with the job's measured points.</summary>
        protected void InitListView()
        {
            if (virtualListView.Columns.Count == 0)
            {
                virtualListView.AddColumns("Point", FormLocation.GetWidth(86), HorizontalAlignment.Left);
                virtualListView.AddColumns(AppResources.GetLabelFirst(), FormLocation.GetWidth(68), HorizontalAlignment.Right);
                virtualListView.AddColumns(AppResources.GetLabelSecond(), FormLocation.GetWidth(68), HorizontalAlignment.Right);
                virtualListView.AddColumns(AppResources.GetLabelThird(), FormLocation.GetWidth(56), HorizontalAlignment.Right);
            }
            m_Points = XRadialMeasureControl.GetXRadialMeasurePntListFromDB(Data.DataCenter);
            virtualListView.ItemsCount = m_Points.Count;
            if (m_Points.Count > 0 && virtualListView.GetSelectedIndex() < 0) virtualListView.ScrollToSelectedItems(m_Points.Count - 1);
        }

        /// <summary>Shows the selected point: its coordinate and the observation it was measured with.</summary>
        protected void Detail_Click()
        {
            int index = virtualListView.GetSelectedIndex();
            if (index < 0)
            {
                MesBox.Show("Select a point.", MessageBoxIcon.Warning);
                return;
            }
            SurveyCoordinate point = m_Points[index].Value;
            Coordinate c = point.Coordinate;
            string text = point.PointName + Environment.NewLine
                + "N " + c.N.ToString("M3") + "  E " + c.E.ToString("M3") + "  Z " + c.Z.ToString("M3");
            TSRawData raw = XRadialMeasureControl.GetRawDataFromDB(Data.DataCenter, point.CoordID);
            if (raw != null)
            {
                text += Environment.NewLine + "HA " + raw.HA.ToDegrees() + "°  VA " + raw.VA.ToDegrees() + "°  SD " + raw.SlopeDistance.ToString("M3");
            }
            MesBox.Show(text, MessageBoxIcon.Information);
        }

        /// <summary>Deletes the selected point (with its observation) after asking.</summary>
        protected void DeleteData_Click()
        {
            int index = virtualListView.GetSelectedIndex();
            if (index < 0)
            {
                MesBox.Show("Select a point.", MessageBoxIcon.Warning);
                return;
            }
            if (MesBox.Show("Delete the point " + m_Points[index].Value.PointName + "?", MessageBoxIcon.Question) != DialogResult.Yes) return;
            XRadialMeasureControl.DeleteXRadialMeasurePnt(Data.DataCenter, m_Points[index].Key);
            virtualListView.SelectedIndices.Clear();
            InitListView();
        }

        /// <summary>The list is read again each time the page is shown (points may have been measured).</summary>
        protected override void OnActivated()
        {
            base.OnActivated();
            if (Data != null && Data.DataCenter != null) InitListView();
        }

        private void virtualListView_DrawListViewItem(ListViewItem item, int index)
        {
            SurveyCoordinate point = m_Points[index].Value;
            item.SubItems[0].Text = point.PointName;
            item.SubItems[1].Text = AppResources.ToString(point.Coordinate.N);
            item.SubItems[2].Text = AppResources.ToString(point.Coordinate.E);
            item.SubItems[3].Text = AppResources.ToString(point.Coordinate.Z);
        }
    }
}
