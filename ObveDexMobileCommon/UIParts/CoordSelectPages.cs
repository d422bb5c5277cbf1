/*
 * Two pages for picking one survey point and handing it back through a delegate: a list page and a
 * map page. Each page gets the data center and the picked delegate when it is constructed. The
 * caller sets Current before the page is shown, and OnPageLoad uses it to preselect or mark a
 * point. Taking a point always closes the page first and only then calls the delegate. Exceptions
 * from list, map or conversion code are shown through ExceptionMessage and do not leave the event
 * handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ObveDex.Mobile.Cad;
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.UIParts
{
    using ObveDex.Mobile.App;

    /// <summary>
    /// The list page of CoordSelectModule: the job's points with a plan position, the current point
    /// selected. Search narrows and sorts the list; OK (or a double tap) takes the selected point and
    /// goes back; Back goes back.
    /// </summary>
    internal sealed class CoordSelectListForm : BaseListForm
    {
        /// <summary>
        /// Called once per take with the converted point, after this page has already closed.
        /// </summary>
        private readonly Action<SurveyCoordinate> m_Picked;
        /// <summary>
        /// Built on the first Search and reused after that, so its OK and Cancel handlers are
        /// attached only once.
        /// </summary>
        private SortPrmSettingsForm m_SearchPage;

        /// <summary>A list of the data center's points; picked is told the point taken.</summary>
        public CoordSelectListForm(DataCenter dataCenter, Action<SurveyCoordinate> picked)
            : base(dataCenter)
        {
            m_Picked = picked;
            Name = "CoordSelectListForm";
            InitListView();
            // Also handed to the search page when that page is first built.
            SearchPointType = CoordSelectModule.Type.StakeoutCoord;
            ButtonOKType = ButtonOKType.OK;
            ButtonCancelType = ButtonCancelType.Back;
            MapTsIcon = MapTsType.Hide;
            // Only the first of the four buttons is used, relabelled as Search.
            button_First.Text = "Search";
            button_Second.Visible = false;
            button_Third.Visible = false;
            button_Fourth.Visible = false;
            button_First.Click += button_Search_Click;
            // A double tap and OK share one path, so both check the selection in the same way.
            virtualListView.DoubleClick += delegate(object sender, EventArgs e) { TakeSelected(); };
            ButtonOKClick += delegate(object sender, EventArgs e) { TakeSelected(); };
            ButtonCancelClick += delegate(object sender, EventArgs e) { Close(); };
        }

        /// <summary>The point selected when the page is shown.</summary>
        public SurveyCoordinate Current { get; set; }

        protected override void OnPageLoad()
        {
            base.OnPageLoad();
            // Fills the list without a sort item; a search OK fills it again with the chosen one.
            ListViewSetItem(null);
            // Runs after the fill, because it searches ListAll as it has just been rebuilt.
            SelectCurrent();
        }

        private void SelectCurrent()
        {
            int index = -1;
            // A null current point, or one with an empty name, finds no match and falls through to
            // the first row.
            if (Current != null && Current.PointName != string.Empty)
            {
                // Matches on CoordID rather than on name, and skips empty rows and rows without a
                // CoordBase.
                index = ListAll.FindIndex(entry => entry != null && entry.CoordBase != null && entry.CoordBase.CoordID == Current.CoordID);
            }
            // With no match it passes row 0, or -1 when the list is empty; for example, a current
            // point at row 4 passes 4, and a missing point in a 10-row list passes 0.
            virtualListView.ScrollToSelectedItems(index >= 0 ? index : (ListAll.Count > 0 ? 0 : -1));
        }

        private void TakeSelected()
        {
            try
            {
                int index = virtualListView.GetSelectedIndex();
                // Rejects no selection (-1), an index past the end of ListAll and an empty row,
                // with a warning.
                if (index < 0 || index >= ListAll.Count || ListAll[index] == null)
                {
                    MesBox.Show("Select a point.", MessageBoxIcon.Warning);
                    return;
                }
                // Converted before Close, so a conversion error leaves the page open and is
                // reported below.
                SurveyCoordinate point = CoordinateControl.ConvertToSurveyCoordinate(ListAll[index].CoordBase);
                // Close comes before the delegate call, so the delegate runs with this page
                // already closed.
                Close();
                m_Picked(point);
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        private void button_Search_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_SearchPage == null)
                {
                    // The search page starts with this page's point type and is added as a child
                    // page once.
                    m_SearchPage = new SortPrmSettingsForm();
                    m_SearchPage.SearchPointType = SearchPointType;
                    m_SearchPage.ButtonOKClick += searchPage_ButtonOKClick;
                    m_SearchPage.ButtonCancelClick += delegate(object s, EventArgs args) { m_SearchPage.Close(); };
                    Add(m_SearchPage);
                }
                // Refreshed on every opening, so the search page shows this page's title and its
                // current SortItem.
                m_SearchPage.Text = Text;
                m_SearchPage.SortItem = SortItem;
                MoveToThePage(m_SearchPage);
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        private void searchPage_ButtonOKClick(object sender, EventArgs e)
        {
            try
            {
                // Rebuilds the list from the search page's sort item and then reselects the
                // current point, which may now sit on another row.
                ListViewSetItem(m_SearchPage.SortItem);
                SelectCurrent();
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }
    }

    /// <summary>
    /// The map page of CoordSelectModule: the job's points on a map, the current point marked. A tap
    /// on a point marks it; OK takes the marked point and goes back; Back goes back.
    /// </summary>
    internal sealed class CoordSelectMapForm : BaseFormNextPrev
    {
        /// <summary>
        /// Name of the drawing layer this page uses; each load deletes it and creates it again.
        /// </summary>
        private const string LayerName = "CoordSelectMapForm";

        private readonly DataCenter m_DataCenter;
        private readonly Action<SurveyCoordinate> m_Picked;
        private readonly RoadCadControl roadCadControl;
        private readonly CadButtonControl cadButtonControl;
        private readonly Label label_Point;
        private readonly CadDraw m_CadDraw;
        /// <summary>
        /// The point that OK will take; null until a point is marked.
        /// </summary>
        private SurveyCoordinate m_Marked;
        /// <summary>
        /// The marker icon for m_Marked, kept so that the next Mark can remove it.
        /// </summary>
        private CadIconEntity m_SelectIcon;

        /// <summary>A map of the data center's points; picked is told the point taken.</summary>
        public CoordSelectMapForm(DataCenter dataCenter, Action<SurveyCoordinate> picked)
        {
            m_DataCenter = dataCenter;
            m_Picked = picked;
            roadCadControl = new RoadCadControl();
            cadButtonControl = new CadButtonControl();
            label_Point = new Label();
            Panel panel_Map = new Panel();

            SuspendLayout();
            Name = "CoordSelectMapForm";
            // Hides the base form's bottom and button panels, leaving panel_Top for the label and
            // the map.
            PanelBottom = false;
            PanelButton = false;
            // A 20-pixel label strip runs across the top, and the map panel fills the rest; a 240
            // by 200 top panel, for example, gives a 236 by 20 label and a 240 by 180 map.
            label_Point.SetBounds(2, 0, panel_Top.Width - 4, 20);
            label_Point.TextAlign = ContentAlignment.MiddleLeft;
            panel_Map.SetBounds(0, 20, panel_Top.Width, panel_Top.Height - 20);
            roadCadControl.Name = "roadCadControl";
            roadCadControl.BorderStyle = BorderStyle.Fixed3D;
            roadCadControl.DataCenter = dataCenter;
            roadCadControl.OperationMode = CadControl.OpeMode.Select;
            roadCadControl.Dock = DockStyle.Fill;
            cadButtonControl.Name = "cadButtonControl";
            cadButtonControl.ButtonType = CadButtonControl.CadButtonType.All;
            cadButtonControl.CadControl = roadCadControl;
            // The button bar and the map are set to the same Select mode.
            cadButtonControl.OperationMode = CadControl.OpeMode.Select;
            cadButtonControl.Width = 26;
            // The button bar is 26 pixels wide and docked right; the map fills what remains.
            cadButtonControl.Dock = DockStyle.Right;
            panel_Map.Controls.Add(roadCadControl);
            panel_Map.Controls.Add(cadButtonControl);
            panel_Top.Controls.Add(label_Point);
            panel_Top.Controls.Add(panel_Map);
            ButtonOKType = ButtonOKType.OK;
            ButtonCancelType = ButtonCancelType.Back;
            MapTsIcon = MapTsType.Hide;
            ResumeLayout(false);

            // Created after layout on the configured map control; it draws the layer and the
            // marker icon.
            m_CadDraw = new CadDraw(roadCadControl);
            roadCadControl.SelectEntity += roadCadControl_SelectEntity;
            ButtonOKClick += delegate(object sender, EventArgs e) { TakeMarked(); };
            ButtonCancelClick += delegate(object sender, EventArgs e) { Close(); };
        }

        /// <summary>The point marked when the page is shown.</summary>
        public SurveyCoordinate Current { get; set; }

        protected override void OnPageLoad()
        {
            base.OnPageLoad();
            // The points are drawn first, and then this page's layer is reset.
            roadCadControl.DrawCoordinate(m_DataCenter);
            m_CadDraw.DeleteLayer(LayerName);
            m_CadDraw.CreateLayer(LayerName);
            // Cleared so that Mark below does not try to delete an icon from an earlier showing.
            m_SelectIcon = null;
            // Marks the current point only if it has a name and passes Has2D; otherwise nothing is
            // marked and the label asks for a tap.
            bool marked = Current != null && Current.PointName != string.Empty && JobCoordinates.Has2D(Current.Coordinate);
            Mark(marked ? Current : null);
            // The zoom comes after the marking.
            roadCadControl.ZoomExtent();
        }

        /// <summary>Marks the point (none: nothing marked) and names it above the map.</summary>
        private void Mark(SurveyCoordinate point)
        {
            m_Marked = point;
            // The old marker is removed first, so at most one marker is on the map.
            if (m_SelectIcon != null)
            {
                m_CadDraw.DeleteIcon(m_SelectIcon);
                m_SelectIcon = null;
            }
            if (point != null)
            {
                m_SelectIcon = m_CadDraw.DrawIcon(IconType.Select, point.Coordinate);
                label_Point.Text = "Point: " + point.PointName;
            }
            else
            {
                label_Point.Text = "Tap a point on the map.";
            }
            // Repaints the map so the new marker, or its removal, shows.
            roadCadControl.Invalidate();
        }

        private void roadCadControl_SelectEntity(object sender, CadControl.SelectEntityEventArgs e)
        {
            try
            {
                // Maps each selected CAD point back to its survey point and marks the first one
                // that resolves. Non-point entities and points with no survey point are skipped,
                // and a tap that resolves none leaves the mark as it was.
                FindSurveyCoordinate find = new FindSurveyCoordinate(m_DataCenter);
                foreach (CadEntity entity in e.EntityList)
                {
                    if (entity == null || entity.Type != CadEntity.EntityType.Point) continue;
                    SurveyCoordinate point = find.Find((CadPointEntity)entity);
                    if (point != null)
                    {
                        Mark(point);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        private void TakeMarked()
        {
            try
            {
                // OK with nothing marked warns and keeps the page open.
                if (m_Marked == null)
                {
                    MesBox.Show("Tap a point on the map.", MessageBoxIcon.Warning);
                    return;
                }
                // Read before Close, and the delegate is called only after the page has closed.
                SurveyCoordinate point = m_Marked;
                Close();
                m_Picked(point);
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }
    }
}
