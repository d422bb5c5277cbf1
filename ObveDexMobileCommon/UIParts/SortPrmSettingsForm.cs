using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.UIParts
{
    using ObveDex.Mobile.App;

    /// <summary>
    /// A page setting the conditions a list of the job's points is searched and sorted by: a point
    /// name pattern, the sort key and the order. Each time it is loaded it shows SortItem; OK takes
    /// the page's values into SortItem, raises ButtonOKClick, then ButtonOK_Click, and then goes back
    /// to the page it was entered from unless BlockClose_AfterOKButton is set (the page then closes
    /// itself, typically from its ButtonOK_Click handler). Cancel raises ButtonCancelClick only.
    /// </summary>
    public class SortPrmSettingsForm : BaseFormNextPrev
    {
        /// <summary>The conditions a list of points is searched and sorted by.</summary>
        public class SortItemData
        {
            /// <summary>The keys a list can be sorted by.</summary>
            public enum SortTypeDefine
            {
                /// <summary>The point ID (the order points were stored in).</summary>
                CoordID,
                /// <summary>The point name.</summary>
                PointName,
                /// <summary>The horizontal distance from the station (the point ID without a station setup).</summary>
                Distance,
            }

            public SortItemData()
            {
                PointName = string.Empty;
                SortType = SortTypeDefine.CoordID;
                SearchPointType = CoordSelectModule.Type.NONE;
            }

            /// <summary>
            /// The names searched: empty for every name, else a pattern where '*' stands for any text and
            /// '?' for one character, case ignored (a pattern without them matches names containing it).
            /// </summary>
            public string PointName { get; set; }

            /// <summary>The key the list is sorted by.</summary>
            public SortTypeDefine SortType { get; set; }

            /// <summary>Whether the list runs from the largest key down (newest, Z to A, farthest first).</summary>
            public bool SortDescending { get; set; }

            /// <summary>Which points are searched (see CoordSelectModule.Type).</summary>
            public CoordSelectModule.Type SearchPointType { get; set; }

            /// <summary>Whether a point meets the conditions: its name and, for stakeout points, a plan position.</summary>
            public bool Match(SurveyCoordinate coordinate)
            {
                if (SearchPointType != CoordSelectModule.Type.NONE && !JobCoordinates.Has2D(coordinate.Coordinate)) return false;
                string pattern = (PointName ?? string.Empty).Trim();
                if (pattern.Length == 0) return true;
                string name = coordinate.PointName ?? string.Empty;
                if (pattern.IndexOf('*') < 0 && pattern.IndexOf('?') < 0)
                {
                    return name.IndexOf(pattern, StringComparison.OrdinalIgnoreCase) >= 0;
                }
                string regex = "^" + Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".") + "$";
                return Regex.IsMatch(name, regex, RegexOptions.IgnoreCase);
            }
        }

        private SortItemData m_SortItem = new SortItemData();
        private readonly TextBox textBox_PointName;
        private readonly RadioButton radioButton_CoordID;
        private readonly RadioButton radioButton_PointName;
        private readonly RadioButton radioButton_Distance;
        private readonly RadioButton radioButton_Ascending;
        private readonly RadioButton radioButton_Descending;
        private readonly Label label_PointType;

        /// <summary>Raised after ButtonOKClick, once the conditions are taken.</summary>
        public event EventHandler ButtonOK_Click;

        public SortPrmSettingsForm()
        {
            Label label_PointName = new Label();
            Label label_Wildcard = new Label();
            BaseGroupBox groupBox_SortType = new BaseGroupBox();
            BaseGroupBox groupBox_SortOrder = new BaseGroupBox();
            textBox_PointName = new TextBox();
            radioButton_CoordID = new RadioButton();
            radioButton_PointName = new RadioButton();
            radioButton_Distance = new RadioButton();
            radioButton_Ascending = new RadioButton();
            radioButton_Descending = new RadioButton();
            label_PointType = new Label();

            SuspendLayout();
            PanelBottom = false;
            label_PointName.Text = "Point name";
            label_PointName.SetBounds(4, 9, 72, 18);
            textBox_PointName.SetBounds(78, 6, 120, 20);
            label_Wildcard.Text = "* any, ? one";
            label_Wildcard.SetBounds(202, 9, 90, 18);

            groupBox_SortType.Text = "Sort by";
            groupBox_SortType.SetBounds(4, 32, 288, 46);
            radioButton_CoordID.Text = "Point ID";
            radioButton_CoordID.SetBounds(8, 18, 84, 22);
            radioButton_PointName.Text = "Name";
            radioButton_PointName.SetBounds(98, 18, 76, 22);
            radioButton_Distance.Text = "Distance";
            radioButton_Distance.SetBounds(180, 18, 100, 22);
            groupBox_SortType.Controls.Add(radioButton_CoordID);
            groupBox_SortType.Controls.Add(radioButton_PointName);
            groupBox_SortType.Controls.Add(radioButton_Distance);

            groupBox_SortOrder.Text = "Order";
            groupBox_SortOrder.SetBounds(4, 82, 288, 46);
            radioButton_Ascending.SetBounds(8, 18, 130, 22);
            radioButton_Descending.SetBounds(144, 18, 136, 22);
            groupBox_SortOrder.Controls.Add(radioButton_Ascending);
            groupBox_SortOrder.Controls.Add(radioButton_Descending);

            label_PointType.SetBounds(4, 134, 288, 18);

            panel_Top.Controls.Add(label_PointName);
            panel_Top.Controls.Add(textBox_PointName);
            panel_Top.Controls.Add(label_Wildcard);
            panel_Top.Controls.Add(groupBox_SortType);
            panel_Top.Controls.Add(groupBox_SortOrder);
            panel_Top.Controls.Add(label_PointType);
            Text = "Search";
            ResumeLayout(false);

            EventHandler sortTypeChanged = delegate(object sender, EventArgs e) { ShowOrderTitles(); };
            radioButton_CoordID.CheckedChanged += sortTypeChanged;
            radioButton_PointName.CheckedChanged += sortTypeChanged;
            radioButton_Distance.CheckedChanged += sortTypeChanged;
            ButtonOKType = ButtonOKType.OK;
            ButtonCancelType = ButtonCancelType.Back;
            SearchPointType = CoordSelectModule.Type.NONE;
        }

        /// <summary>The conditions shown and taken by the page.</summary>
        public SortItemData SortItem
        {
            get
            {
                if (m_SortItem == null) m_SortItem = new SortItemData();
                return m_SortItem;
            }
            set { m_SortItem = value; }
        }

        /// <summary>Whether the page stays after OK instead of going back by itself.</summary>
        public bool BlockClose_AfterOKButton { get; set; }

        /// <summary>Which points the search is for; OK stores it in SortItem.</summary>
        public CoordSelectModule.Type SearchPointType { get; set; }

        /// <summary>Shows SortItem.</summary>
        protected override void OnPageLoad()
        {
            base.OnPageLoad();
            SortItemData item = SortItem;
            textBox_PointName.Text = item.PointName;
            radioButton_CoordID.Checked = item.SortType == SortItemData.SortTypeDefine.CoordID;
            radioButton_PointName.Checked = item.SortType == SortItemData.SortTypeDefine.PointName;
            radioButton_Distance.Checked = item.SortType == SortItemData.SortTypeDefine.Distance;
            radioButton_Ascending.Checked = !item.SortDescending;
            radioButton_Descending.Checked = item.SortDescending;
            label_PointType.Text = (SearchPointType == CoordSelectModule.Type.NONE) ? "Searches every point." : "Searches the points with N and E.";
            ShowOrderTitles();
        }

        /// <summary>Takes the conditions, raises ButtonOKClick and ButtonOK_Click, then goes back unless blocked.</summary>
        protected override void OnButtonOKClick(EventArgs e)
        {
            SortItemData item = SortItem;
            item.PointName = textBox_PointName.Text.Trim();
            item.SortType = radioButton_PointName.Checked ? SortItemData.SortTypeDefine.PointName
                : radioButton_Distance.Checked ? SortItemData.SortTypeDefine.Distance
                : SortItemData.SortTypeDefine.CoordID;
            item.SortDescending = radioButton_Descending.Checked;
            item.SearchPointType = SearchPointType;
            base.OnButtonOKClick(e);
            if (ButtonOK_Click != null) ButtonOK_Click(this, e);
            if (!BlockClose_AfterOKButton) Close();
        }

        /// <summary>Names the two orders after the sort key.</summary>
        private void ShowOrderTitles()
        {
            if (radioButton_PointName.Checked)
            {
                radioButton_Ascending.Text = AppResources.SortOrderTitle_FromA;
                radioButton_Descending.Text = AppResources.SortOrderTitle_FromZ;
            }
            else if (radioButton_Distance.Checked)
            {
                radioButton_Ascending.Text = AppResources.SortOrderTitle_FromNearTS;
                radioButton_Descending.Text = AppResources.SortOrderTitle_FromFarTS;
            }
            else
            {
                radioButton_Ascending.Text = AppResources.SortOrderTitle_Old;
                radioButton_Descending.Text = AppResources.SortOrderTitle_New;
            }
        }
    }
}
