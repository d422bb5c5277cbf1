using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.DBManager;

namespace ObveDex.Mobile.UIParts
{
    using ObveDex.Mobile.App;

    /// <summary>
    /// A page listing the job's points (ListAll) in a list view, with a check box per row when the list
    /// has check boxes (the check boxes and the entries' Checked follow each other). The list is built
    /// by ListViewSetItem, anew, or refreshed by ListViewSetItemForce, keeping its entries; each run
    /// calls OnAddAllList (adds the job's points meeting SearchPointType and SortItem that are not listed
    /// yet), OnListAllAdded (sorts ListAll by SortItem), OnInitCheckBoxes (ListViewSetItemForce sets
    /// every check box as told) and then shows the rows, checked points first for a list of
    /// CoordSelectModule.Type.Checked. The page has no lower area: OK and Cancel sit in the bar under
    /// the list.
    /// </summary>
    public class BaseListForm : BaseFormNextPrev
    {
        /// <summary>An entry of the list: a job point, whether it is checked, and its kind.</summary>
        public class CoordinateAllList
        {
            public bool Checked { get; set; }

            /// <summary>The point as the job stores it.</summary>
            public DbCoordBase CoordBase { get; set; }

            /// <summary>The point's kind as the job stores it (DbCoordBase.PointType).</summary>
            public object PointType { get; set; }

            /// <summary>The code of the job list the point comes from (CC 256, SS 32, UDF 0, BM 2, CP 1, EM 4, Mid 16, IP 8).</summary>
            public int PointTypeT { get; set; }
        }

        /// <summary>The list of the points.</summary>
        protected BaseVirtualListView virtualListView;

        private readonly DataCenter m_DataCenter;
        private readonly List<CoordinateAllList> m_ListAll = new List<CoordinateAllList>();
        private SortPrmSettingsForm.SortItemData m_SortItem = new SortPrmSettingsForm.SortItemData();
        private bool m_Filling;
        private bool m_ForceChecks;
        private bool m_CheckMode;

        public BaseListForm()
            : this(null)
        {
        }

        /// <summary>A list of the points of the data center's job.</summary>
        public BaseListForm(DataCenter dataCenter)
        {
            m_DataCenter = dataCenter;
            virtualListView = new BaseVirtualListView();

            SuspendLayout();
            PanelBottom = false;
            virtualListView.Name = "virtualListView";
            virtualListView.Dock = DockStyle.Fill;
            panel_Top.Controls.Add(virtualListView);
            ResumeLayout(false);

            virtualListView.DrawListViewItem += virtualListView_DrawListViewItem;
            virtualListView.ItemCheck += virtualListView_ItemCheck;
            SearchPointType = CoordSelectModule.Type.StakeoutCoord;
        }

        /// <summary>The entries of the list, in the order shown.</summary>
        public List<CoordinateAllList> ListAll
        {
            get { return m_ListAll; }
        }

        /// <summary>While set, check box clicks are refused (the page is being refilled or is not shown).</summary>
        public bool ListViewItemCheck_Block { get; set; }

        /// <summary>Which points are listed (see CoordSelectModule.Type); Checked lists them checked at first.</summary>
        public CoordSelectModule.Type SearchPointType { get; set; }

        /// <summary>
        /// The conditions the list is searched and sorted by. Setting it empties the list: the next
        /// ListViewSetItem or ListViewSetItemForce fills it by the new conditions.
        /// </summary>
        public SortPrmSettingsForm.SortItemData SortItem
        {
            get { return m_SortItem; }
            set
            {
                m_SortItem = value ?? new SortPrmSettingsForm.SortItemData();
                m_ListAll.Clear();
            }
        }

        /// <summary>Gives the list its columns (point name, then the three coordinates), once.</summary>
        protected void InitListView()
        {
            if (virtualListView.Columns.Count > 0) return;
            virtualListView.AddColumns("Point", FormLocation.GetWidth(86), HorizontalAlignment.Left);
            virtualListView.AddColumns(AppResources.GetLabelFirst(), FormLocation.GetWidth(68), HorizontalAlignment.Right);
            virtualListView.AddColumns(AppResources.GetLabelSecond(), FormLocation.GetWidth(68), HorizontalAlignment.Right);
            virtualListView.AddColumns(AppResources.GetLabelThird(), FormLocation.GetWidth(56), HorizontalAlignment.Right);
        }

        /// <summary>Builds the list anew (by the conditions given, or SortItem when null) and shows it; check boxes keep the entries' states.</summary>
        protected void ListViewSetItem(SortPrmSettingsForm.SortItemData sortItem)
        {
            if (sortItem != null) SortItem = sortItem;
            m_ListAll.Clear();
            Fill(false, false);
        }

        /// <summary>
        /// Refreshes the list keeping its entries (by the conditions given, or SortItem when null: new
        /// conditions start it anew), and sets every check box to the mode given.
        /// </summary>
        protected void ListViewSetItemForce(SortPrmSettingsForm.SortItemData sortItem, bool mode)
        {
            if (sortItem != null) SortItem = sortItem;
            Fill(true, mode);
        }

        /// <summary>Moves the list into another container of the page (such as a tab page), which it fills.</summary>
        protected void ReControlsAdd(Control parent)
        {
            parent.Controls.Add(virtualListView);
            virtualListView.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Adds to ListAll the job's points meeting SearchPointType and the conditions that are not listed
        /// yet. coord is the station distances are measured from (null without a station setup).
        /// </summary>
        protected virtual void OnAddAllList(SurveyCoordinate coord, SortPrmSettingsForm.SortItemData sortItem)
        {
            HashSet<int> listed = new HashSet<int>();
            foreach (CoordinateAllList entry in m_ListAll)
            {
                if (entry != null && entry.CoordBase != null) listed.Add(entry.CoordBase.CoordID);
            }
            foreach (KeyValuePair<DbCoordBase, int> point in JobCoordinates.All(m_DataCenter))
            {
                if (listed.Contains(point.Key.CoordID)) continue;
                SurveyCoordinate coordinate = CoordinateControl.ConvertToSurveyCoordinate(point.Key);
                if (SearchPointType != CoordSelectModule.Type.NONE && !JobCoordinates.Has2D(coordinate.Coordinate)) continue;
                if (sortItem != null && !sortItem.Match(coordinate)) continue;
                CoordinateAllList entry = new CoordinateAllList();
                entry.Checked = SearchPointType == CoordSelectModule.Type.Checked;
                entry.CoordBase = point.Key;
                entry.PointType = point.Key.PointType;
                entry.PointTypeT = point.Value;
                m_ListAll.Add(entry);
                listed.Add(point.Key.CoordID);
            }
        }

        /// <summary>Sorts ListAll by SortItem (distances from the station set up; by ID without one).</summary>
        protected virtual void OnListAllAdded()
        {
            SortPrmSettingsForm.SortItemData item = SortItem;
            Coordinate station;
            bool setupDone = TryGetStation(out station);
            Func<CoordinateAllList, IComparable> key;
            if (item.SortType == SortPrmSettingsForm.SortItemData.SortTypeDefine.PointName)
            {
                key = entry => (ToSurveyCoordinate(entry).PointName ?? string.Empty).ToUpperInvariant();
            }
            else if (item.SortType == SortPrmSettingsForm.SortItemData.SortTypeDefine.Distance && setupDone)
            {
                key = entry =>
                {
                    Distance distance = station.CalcHorizontalDistance(ToSurveyCoordinate(entry).Coordinate);
                    return distance.HasValue ? (double)distance : double.MaxValue;
                };
            }
            else
            {
                key = entry => entry.CoordBase.CoordID;
            }
            List<CoordinateAllList> entries = m_ListAll.Where(entry => entry != null && entry.CoordBase != null).ToList();
            List<CoordinateAllList> others = m_ListAll.Where(entry => entry == null || entry.CoordBase == null).ToList();
            entries = item.SortDescending ? entries.OrderByDescending(key).ToList() : entries.OrderBy(key).ToList();
            m_ListAll.Clear();
            m_ListAll.AddRange(entries);
            m_ListAll.AddRange(others);
        }

        /// <summary>Sets the check boxes: ListViewSetItemForce sets every one to its mode; ListViewSetItem keeps them.</summary>
        protected virtual void OnInitCheckBoxes()
        {
            if (!m_ForceChecks) return;
            foreach (CoordinateAllList entry in m_ListAll)
            {
                if (entry != null) entry.Checked = m_CheckMode;
            }
        }

        /// <summary>One run of building the list: add, sort, set the check boxes, then show the rows.</summary>
        private void Fill(bool forceChecks, bool mode)
        {
            m_ForceChecks = forceChecks;
            m_CheckMode = mode;
            SurveyCoordinate station = null;
            Coordinate stationCoordinate;
            if (TryGetStation(out stationCoordinate))
            {
                station = new SurveyCoordinate(stationCoordinate);
            }
            OnAddAllList(station, SortItem);
            OnListAllAdded();
            OnInitCheckBoxes();
            if (SearchPointType == CoordSelectModule.Type.Checked)
            {
                List<CoordinateAllList> ordered = m_ListAll.OrderBy(entry => (entry != null && entry.Checked) ? 0 : 1).ToList();
                m_ListAll.Clear();
                m_ListAll.AddRange(ordered);
            }
            virtualListView.ItemsCount = m_ListAll.Count;
        }

        /// <summary>The station's position; false without a station setup.</summary>
        private bool TryGetStation(out Coordinate coordinate)
        {
            coordinate = new Coordinate();
            if (m_DataCenter == null || m_DataCenter.CurrentStation == null || !m_DataCenter.CurrentStation.SetupDone) return false;
            coordinate = m_DataCenter.CurrentStation.InstrumentCoordinate;
            return true;
        }

        private static SurveyCoordinate ToSurveyCoordinate(CoordinateAllList entry)
        {
            return CoordinateControl.ConvertToSurveyCoordinate(entry.CoordBase);
        }

        private void virtualListView_DrawListViewItem(ListViewItem item, int index)
        {
            CoordinateAllList entry = (index < m_ListAll.Count) ? m_ListAll[index] : null;
            if (entry == null || entry.CoordBase == null)
            {
                for (int i = 0; i < item.SubItems.Count; i++) item.SubItems[i].Text = string.Empty;
                return;
            }
            SurveyCoordinate coordinate = ToSurveyCoordinate(entry);
            item.SubItems[0].Text = coordinate.PointName;
            if (item.SubItems.Count > 3)
            {
                item.SubItems[1].Text = AppResources.ToString(AppResources.GetCoordinateFirst(coordinate));
                item.SubItems[2].Text = AppResources.ToString(AppResources.GetCoordinateSecond(coordinate));
                item.SubItems[3].Text = AppResources.ToString(AppResources.GetCoordinateThird(coordinate));
            }
            if (virtualListView.CheckBoxes && item.Checked != entry.Checked)
            {
                bool filling = m_Filling;
                m_Filling = true;
                try
                {
                    item.Checked = entry.Checked;
                }
                finally
                {
                    m_Filling = filling;
                }
            }
        }

        /// <summary>A click on a check box checks or unchecks its entry; refused while ListViewItemCheck_Block is set.</summary>
        private void virtualListView_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (m_Filling) return;
            if (ListViewItemCheck_Block)
            {
                e.NewValue = e.CurrentValue;
                return;
            }
            int index = virtualListView.GetSelectedRealIndex(e.Index);
            if (index >= 0 && index < m_ListAll.Count && m_ListAll[index] != null)
            {
                m_ListAll[index].Checked = e.NewValue == CheckState.Checked;
            }
        }
    }
}
