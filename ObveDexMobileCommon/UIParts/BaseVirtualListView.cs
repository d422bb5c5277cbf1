using System;
using System.Windows.Forms;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>
    /// A list view whose rows the owner fills on demand: ItemsCount sets how many rows there are, and
    /// each row is filled through DrawListViewItem (row item, index of the data) whenever the rows are
    /// refreshed. Row indexes are the indexes of the owner's data. Setting a row's Checked while it is
    /// filled raises ItemCheck as a click does; owners that keep the check state themselves ignore
    /// ItemCheck while they refresh.
    /// </summary>
    public class BaseVirtualListView : ListView
    {
        /// <summary>Fills a row of the list: the item shown at the index of the owner's data.</summary>
        public delegate void DrawListViewItemEventHandler(ListViewItem item, int index);

        private int m_ItemsCount;
        private bool m_UseVisibleEx;

        /// <summary>Asks the owner to fill a row.</summary>
        public event DrawListViewItemEventHandler DrawListViewItem;

        public BaseVirtualListView()
        {
            View = View.Details;
            FullRowSelect = true;
            HideSelection = false;
            MultiSelect = false;
        }

        /// <summary>Offset of the list's scroll bar on a Windows CE device (the list's own scroll bar is used here).</summary>
        public int AdjustmentCE { get; set; }

        /// <summary>Offset of the list's scroll bar on a TSC2 controller (the list's own scroll bar is used here).</summary>
        public int AdjustmentCE_TSC2 { get; set; }

        /// <summary>Offset of the list's scroll bar on a TSC3 controller (the list's own scroll bar is used here).</summary>
        public int AdjustmentCE_TSC3 { get; set; }

        /// <summary>Offset of the list's scroll bar on a PC (the list's own scroll bar is used here).</summary>
        public int AdjustmentPC { get; set; }

        /// <summary>Offset of the list's scroll bar on a QGA screen (the list's own scroll bar is used here).</summary>
        public int AdjustmentCE_QGA { get; set; }

        /// <summary>Vertical offset of the list's scroll bar (the list's own scroll bar is used here).</summary>
        public int AdjustmentVScrollOffset { get; set; }

        /// <summary>
        /// How many rows the list has. Setting it (even to the same number) refills every row through
        /// DrawListViewItem; the selection is kept when its row still exists.
        /// </summary>
        public int ItemsCount
        {
            get { return m_ItemsCount; }
            set
            {
                m_ItemsCount = Math.Max(0, value);
                RefreshItems();
            }
        }

        /// <summary>Adds a column with its title, width (pixels) and alignment.</summary>
        public void AddColumns(string text, int width, HorizontalAlignment alignment)
        {
            Columns.Add(text, width, alignment);
        }

        /// <summary>The index of the selected row, -1 when none is selected.</summary>
        public int GetSelectedIndex()
        {
            return (SelectedIndices.Count > 0) ? SelectedIndices[0] : -1;
        }

        /// <summary>The index in the owner's data of a row as the list reports it (in ItemCheck and the like).</summary>
        public int GetSelectedRealIndex(int index)
        {
            return index;
        }

        /// <summary>Selects the row and scrolls it into view; an index out of range clears the selection.</summary>
        public void ScrollToSelectedItems(int index)
        {
            if (index < 0 || index >= Items.Count)
            {
                SelectedIndices.Clear();
                return;
            }
            ListViewItem item = Items[index];
            if (!item.Selected)
            {
                SelectedIndices.Clear();
                item.Selected = true;
            }
            item.Focused = true;
            item.EnsureVisible();
        }

        /// <summary>Scrolls the list back to its first row.</summary>
        public void ResetVScrollBarLocation()
        {
            if (Items.Count > 0) Items[0].EnsureVisible();
        }

        /// <summary>Whether SetVisibleEx shows and hides the list (for a list on a tab page that comes and goes).</summary>
        public void SetUseVisibleEx(bool use)
        {
            m_UseVisibleEx = use;
        }

        /// <summary>Shows or hides the list when SetUseVisibleEx allows it.</summary>
        public void SetVisibleEx(bool visible)
        {
            if (m_UseVisibleEx) Visible = visible;
        }

        /// <summary>Makes the list have ItemsCount rows and fills each through DrawListViewItem.</summary>
        private void RefreshItems()
        {
            int selected = GetSelectedIndex();
            int columns = Math.Max(1, Columns.Count);
            BeginUpdate();
            try
            {
                while (Items.Count > m_ItemsCount)
                {
                    Items.RemoveAt(Items.Count - 1);
                }
                while (Items.Count < m_ItemsCount)
                {
                    ListViewItem item = new ListViewItem(string.Empty);
                    for (int i = 1; i < columns; i++)
                    {
                        item.SubItems.Add(string.Empty);
                    }
                    Items.Add(item);
                }
                for (int i = 0; i < Items.Count; i++)
                {
                    ListViewItem item = Items[i];
                    while (item.SubItems.Count < columns)
                    {
                        item.SubItems.Add(string.Empty);
                    }
                    if (DrawListViewItem != null) DrawListViewItem(item, i);
                }
            }
            finally
            {
                EndUpdate();
            }
            if (selected >= m_ItemsCount) SelectedIndices.Clear();
        }
    }
}
