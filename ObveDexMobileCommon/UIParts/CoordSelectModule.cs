using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.App
{
    using ObveDex.Mobile.UIParts;

    /// <summary>
    /// Picks a point of the job for a page: by name in the page's combo box (its history, or the
    /// "new point" entry, which opens the page to enter a new point), from a list page, or on a map
    /// page. The point taken is SurveyCoordinate. A pick on the list, the map or the new point page
    /// goes back to the page and raises ButtonOKClick; the page then shows the point with
    /// SetComboBoxItems, which raises the combo box's SelectedIndexChanged, on which the page calls
    /// SelectedIndexChanged to get the point of the combo box. The first fixed entry ("new point") asks
    /// the page through SelectedIndexChangedFirst when it handles it, and the second (such as "measure")
    /// through SelectedIndexChangedSecond; either may give the point (see MsrForm).
    /// </summary>
    public class CoordSelectModule
    {
        /// <summary>Which points are offered.</summary>
        public enum Type
        {
            /// <summary>The points that can be staked out: those with a plan position (N and E).</summary>
            StakeoutCoord,
            /// <summary>As StakeoutCoord, offered checked in lists with check boxes.</summary>
            Checked,
            /// <summary>Every point.</summary>
            NONE,
        }

        /// <summary>How the module looks points up.</summary>
        public enum SearchWayDefine
        {
            /// <summary>By the name chosen or typed in the combo box, or picked on the list or the map page.</summary>
            Manual,
        }

        private readonly DataCenter m_DataCenter;
        private readonly List<Control> m_Controls = new List<Control>();
        private ComboBoxString m_ComboBox;
        private SurveyCoordinate m_SurveyCoordinate;
        private InputManualCoordinateForm m_InputPage;
        private CoordSelectListForm m_ListPage;
        private CoordSelectMapForm m_MapPage;

        /// <summary>Asked for the point of the first fixed entry: true when it was given.</summary>
        public delegate bool SelectedIndexChangedFirstDelegete(ref SurveyCoordinate coordinate);

        /// <summary>Asked for the point of the second fixed entry: true when it was given.</summary>
        public delegate bool SelectedIndexChangedSecondDelegete(ref SurveyCoordinate coordinate);

        /// <summary>Raised when a point was picked on the list, the map or the new point page.</summary>
        public event EventHandler ButtonOKClick;

        /// <summary>Raised, in place of the page entering a new point, when the first fixed entry is chosen.</summary>
        public event SelectedIndexChangedFirstDelegete SelectedIndexChangedFirst;

        /// <summary>Raised when the combo box's second fixed entry is chosen.</summary>
        public event SelectedIndexChangedSecondDelegete SelectedIndexChangedSecond;

        /// <summary>A picker of the data center's job points.</summary>
        public CoordSelectModule(DataCenter dataCenter)
        {
            m_DataCenter = dataCenter;
            SeachWay = SearchWayDefine.Manual;
            SearchPointType = Type.StakeoutCoord;
        }

        /// <summary>The page's combo box of point names.</summary>
        public ComboBoxString ComboBox
        {
            set
            {
                if (m_ComboBox != null) m_ComboBox.EnabledChanged -= comboBox_EnabledChanged;
                m_ComboBox = value;
                if (m_ComboBox != null) m_ComboBox.EnabledChanged += comboBox_EnabledChanged;
            }
        }

        /// <summary>The page's other controls of the picker (such as its List and Map buttons): they are enabled with the combo box.</summary>
        public List<Control> Controls
        {
            get { return m_Controls; }
        }

        /// <summary>How points are looked up.</summary>
        public SearchWayDefine SeachWay { get; set; }

        /// <summary>Which points the list page offers: those with N and E (StakeoutCoord, the default) or all (NONE).</summary>
        public Type SearchPointType { get; set; }

        /// <summary>The point taken last (a copy is handed out), empty before any.</summary>
        public SurveyCoordinate SurveyCoordinate
        {
            get { return (m_SurveyCoordinate == null) ? new SurveyCoordinate() : new SurveyCoordinate(m_SurveyCoordinate); }
        }

        /// <summary>
        /// The point of the combo box's text: the point taken last when the name is its name, else the
        /// job's first point of that name. An empty text, a name the job lacks, or the "new point" entry
        /// (which opens the page to enter a new point) give an empty point; the second fixed entry gives
        /// the point SelectedIndexChangedSecond gives, if any.
        /// </summary>
        public SurveyCoordinate SelectedIndexChanged()
        {
            if (m_ComboBox == null) return new SurveyCoordinate();
            if (m_ComboBox.IsAddString(m_ComboBox.SelectedIndex))
            {
                SurveyCoordinate given = new SurveyCoordinate();
                if ((string)m_ComboBox.Items[m_ComboBox.SelectedIndex] == AppResources.ComboBox_NewPoint)
                {
                    if (SelectedIndexChangedFirst == null)
                    {
                        InputNewPoint();
                    }
                    else if (SelectedIndexChangedFirst(ref given))
                    {
                        m_SurveyCoordinate = new SurveyCoordinate(given);
                        return SurveyCoordinate;
                    }
                }
                else if (m_ComboBox.SelectedIndex == 1 && SelectedIndexChangedSecond != null)
                {
                    if (SelectedIndexChangedSecond(ref given))
                    {
                        m_SurveyCoordinate = new SurveyCoordinate(given);
                        return SurveyCoordinate;
                    }
                }
                return new SurveyCoordinate();
            }
            string name = m_ComboBox.Text.Trim();
            if (name.Length == 0) return new SurveyCoordinate();
            if (m_SurveyCoordinate != null && m_SurveyCoordinate.PointName == name)
            {
                return SurveyCoordinate;
            }
            SurveyCoordinate found = JobCoordinates.FindByName(m_DataCenter, name);
            if (found == null) return new SurveyCoordinate();
            m_SurveyCoordinate = found;
            return SurveyCoordinate;
        }

        /// <summary>Opens the list page of the job's points, the given point selected, on top of the page.</summary>
        public void SelectListCoord(BaseFormPageManage page, SurveyCoordinate coordinate)
        {
            if (m_ListPage == null)
            {
                m_ListPage = new CoordSelectListForm(m_DataCenter, PointPicked);
                page.Add(m_ListPage);
            }
            m_ListPage.Text = page.Text;
            m_ListPage.SearchPointType = SearchPointType;
            m_ListPage.Current = coordinate;
            page.MoveToThePage(m_ListPage);
        }

        /// <summary>Opens the map page of the job's points, the given point marked, on top of the page.</summary>
        public void SelectMapCoord(BaseFormPageManage page, SurveyCoordinate coordinate)
        {
            if (m_MapPage == null)
            {
                m_MapPage = new CoordSelectMapForm(m_DataCenter, PointPicked);
                page.Add(m_MapPage);
            }
            m_MapPage.Text = page.Text;
            m_MapPage.Current = coordinate;
            page.MoveToThePage(m_MapPage);
        }

        /// <summary>
        /// Takes the point and shows its name as the combo box's choice (without writing its history),
        /// which raises the combo box's SelectedIndexChanged; an empty point empties the box.
        /// </summary>
        public void SetComboBoxItems(SurveyCoordinate coordinate)
        {
            m_SurveyCoordinate = (coordinate == null) ? null : new SurveyCoordinate(coordinate);
            if (m_ComboBox != null)
            {
                m_ComboBox.ChooseText((coordinate == null) ? string.Empty : coordinate.PointName);
            }
        }

        /// <summary>
        /// Measures a point from the station: a measuring page in a window of its own (MeasureForm); true
        /// and the point hit when a measurement was taken, false when the window was left without one.
        /// </summary>
        public bool MsrForm(Station station, ref SurveyCoordinate coordinate)
        {
            TSRawData raw = new TSRawData();
            using (BaseFormPageManage window = new BaseFormPageManage())
            using (MeasureForm page = new MeasureForm(m_DataCenter, raw))
            {
                Form owner = (m_ComboBox != null) ? m_ComboBox.FindForm() : null;
                page.Text = (owner != null) ? owner.Text : string.Empty;
                window.ClientSize = page.ClientSize;
                window.Add(page);
                window.MoveToTheStartPage(page);
                window.ShowDialog((owner != null) ? owner.TopLevelControl : null);
            }
            if (!raw.SlopeDistance.HasValue) return false;
            StakeoutTools.CalcMsrPoint3D(station, raw, string.Empty, out coordinate);
            return true;
        }

        /// <summary>Opens the page entering a new point on top of the combo box's page.</summary>
        private void InputNewPoint()
        {
            BaseFormPageManage page = m_ComboBox.FindForm() as BaseFormPageManage;
            if (page == null) return;
            if (m_InputPage == null)
            {
                m_InputPage = new InputManualCoordinateForm(m_DataCenter, false);
                m_InputPage.ButtonOKClick += inputPage_ButtonOKClick;
                page.Add(m_InputPage);
            }
            m_InputPage.Text = page.Text;
            page.MoveToThePage(m_InputPage);
        }

        /// <summary>The new point entered is taken.</summary>
        private void inputPage_ButtonOKClick(object sender, EventArgs e)
        {
            if (m_InputPage.CoordinateList.Count > 0)
            {
                PointPicked(m_InputPage.CoordinateList[0]);
            }
        }

        /// <summary>A point picked on a page is taken, and the caller told.</summary>
        private void PointPicked(SurveyCoordinate coordinate)
        {
            m_SurveyCoordinate = new SurveyCoordinate(coordinate);
            if (ButtonOKClick != null) ButtonOKClick(this, EventArgs.Empty);
        }

        private void comboBox_EnabledChanged(object sender, EventArgs e)
        {
            foreach (Control control in m_Controls)
            {
                control.Enabled = m_ComboBox.Enabled;
            }
        }
    }
}
