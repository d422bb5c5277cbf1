using System;
using System.ComponentModel;
using System.Windows.Forms;
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>
    /// A list of rows with columns, one row selected at a time. SelectedIndexChanged is raised when a row
    /// becomes selected (not when the selection is only taken away).
    /// </summary>
    public class BaseListView : ListView
    {
        public BaseListView()
        {
            View = View.Details;
            FullRowSelect = true;
            MultiSelect = false;
            HideSelection = false;
            HeaderStyle = ColumnHeaderStyle.Nonclickable;
        }

        public BaseListView(IContainer container)
            : this()
        {
            if (container != null) container.Add(this);
        }

        /// <summary>Adds a column, its text aligned left.</summary>
        public void AddColumns(string text, int width)
        {
            AddColumns(text, width, HorizontalAlignment.Left);
        }

        public void AddColumns(string text, int width, HorizontalAlignment alignment)
        {
            Columns.Add(text, width, alignment);
        }

        /// <summary>Adds a row of the values, one per column; a distance is shown in metres with three decimals.</summary>
        public void AddList(object[] values)
        {
            string[] texts = new string[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                object value = values[i];
                texts[i] = (value is Distance) ? ((Distance)value).ToString("M3") : (value == null) ? string.Empty : value.ToString();
            }
            Items.Add(new ListViewItem(texts));
        }

        /// <summary>The index of the selected row; -1 when none is selected.</summary>
        public int GetSelectedIndex()
        {
            return (SelectedIndices.Count > 0) ? SelectedIndices[0] : -1;
        }

        /// <summary>Takes the selection away.</summary>
        public void SelectedClear()
        {
            SelectedIndices.Clear();
        }

        /// <summary>Selects the row and scrolls it into view; nothing for an index out of the list.</summary>
        public void ScrollToSelectedItems(int index)
        {
            if (index < 0 || index >= Items.Count) return;
            Items[index].Selected = true;
            Items[index].Focused = true;
            EnsureVisible(index);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (SelectedIndices.Count == 0) return;
            base.OnSelectedIndexChanged(e);
        }
    }
}
