using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ObveDex.Mobile.Cad;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// A page for the poles (tape offsets) of the points measured on the road cross-section: the
    /// cross-section drawing, the width (with left or right) and height (with up or down) of a pole, and
    /// the list of the section's points, each with its chain of poles. The row chosen (Index) is shown by
    /// InitDisp; a pole is added after the row chosen, edited or deleted in the job (WriteDB_*). A row is
    /// chosen in the list or by tapping it on the drawing, when OnXSectionCadContol_IsNexModule allows.
    /// </summary>
    internal class BaseXSecRoadPoleForm : BaseFormNextPrev
    {
        private const string StackPoleWidth = "SurveyXSecRoad\\PoleWidth";
        private const string StackPoleHeight = "SurveyXSecRoad\\PoleHeight";

        protected BaseButton button_LR;
        protected BaseButton button_UpDown;
        protected ComboBoxDistance comboBox_Width;
        protected ComboBoxDistance comboBox_Height;
        protected RoadCadControl roadCadControl;
        protected XSectionCadControl xSecCadControl;
        protected BaseVirtualListView listView;

        private readonly Panel panel_XSec;
        private readonly Panel panel_Road;
        private bool m_IsLeft;
        private bool m_IsDown;
        private bool m_Showing;

        public BaseXSecRoadPoleForm()
            : this(null)
        {
        }

        public BaseXSecRoadPoleForm(XSecRoadData data)
        {
            Data = data;
            Index = -1;
            button_LR = new BaseButton();
            button_UpDown = new BaseButton();
            comboBox_Width = new ComboBoxDistance(null);
            comboBox_Height = new ComboBoxDistance(null);
            roadCadControl = new RoadCadControl();
            xSecCadControl = new XSectionCadControl();
            listView = new BaseVirtualListView();
            panel_XSec = new Panel();
            panel_Road = new Panel();

            SuspendLayout();
            int width = panel_Top.Width;
            button_LR.Name = "button_LR";
            button_LR.SetBounds(0, 1, 44, 24);
            comboBox_Width.Name = "comboBox_Width";
            comboBox_Width.Type = ComboBoxDistanceType.Width;
            comboBox_Width.DropDownStyle = ComboBoxStyle.DropDown;
            comboBox_Width.SetBounds(46, 2, 96, 22);
            button_UpDown.Name = "button_UpDown";
            button_UpDown.SetBounds(150, 1, 44, 24);
            comboBox_Height.Name = "comboBox_Height";
            comboBox_Height.Type = ComboBoxDistanceType.Height;
            comboBox_Height.DropDownStyle = ComboBoxStyle.DropDown;
            comboBox_Height.SetBounds(196, 2, 96, 22);
            panel_XSec.SetBounds(0, 27, width, panel_Top.Height - 27);
            panel_Road.SetBounds(0, 27, width, panel_Top.Height - 27);
            xSecCadControl.Name = "xSecCadControl";
            xSecCadControl.SetBounds(0, 0, width, panel_Top.Height - 27);
            xSecCadControl.BorderStyle = BorderStyle.Fixed3D;
            xSecCadControl.OperationMode = CadControl.OpeMode.Select;
            roadCadControl.Name = "roadCadControl";
            roadCadControl.SetBounds(0, 0, width, panel_Top.Height - 27);
            roadCadControl.BorderStyle = BorderStyle.Fixed3D;
            roadCadControl.OperationMode = CadControl.OpeMode.Select;
            panel_XSec.Controls.Add(xSecCadControl);
            panel_Road.Controls.Add(roadCadControl);
            panel_Top.Controls.Add(button_LR);
            panel_Top.Controls.Add(comboBox_Width);
            panel_Top.Controls.Add(button_UpDown);
            panel_Top.Controls.Add(comboBox_Height);
            panel_Top.Controls.Add(panel_XSec);
            panel_Top.Controls.Add(panel_Road);
            listView.Name = "listView";
            listView.SetBounds(0, 0, panel_Bottom.Width - 58, panel_Bottom.Height - 1);
            panel_Bottom.Controls.Add(listView);
            ResumeLayout(false);
            MenuItemEndVisible = true;

            button_LR.Click += delegate(object sender, EventArgs e) { IsLeft = !IsLeft; };
            button_UpDown.Click += delegate(object sender, EventArgs e) { IsDown = !IsDown; };
            IsLeft = false;
            IsDown = false;
            if (data == null) return;
            XSecRoadDrawTool = new XSecRoadDrawTool(data, roadCadControl, panel_Road, xSecCadControl, panel_XSec);
            listView.AddColumns("Point", FormLocation.GetWidth(80), HorizontalAlignment.Left);
            listView.AddColumns(Properties.Resources.ListView_Pole_Width, FormLocation.GetWidth(70), HorizontalAlignment.Right);
            listView.AddColumns(Properties.Resources.ListView_Pole_Height, FormLocation.GetWidth(70), HorizontalAlignment.Right);
            listView.DrawListViewItem += listView_DrawListViewItem;
            listView.SelectedIndexChanged += listView_SelectedIndexChanged;
            xSecCadControl.SelectEntity += xSecCadControl_SelectEntity;
        }

        /// <summary>What the survey works on.</summary>
        protected XSecRoadData Data { get; private set; }

        /// <summary>The drawings of the page, which also read the section's rows.</summary>
        protected XSecRoadDrawTool XSecRoadDrawTool { get; private set; }

        /// <summary>The rows: the section's points from left to right, each with its chain of poles.</summary>
        protected List<XSecRoadDispData> ListData
        {
            get { return XSecRoadDrawTool.ListData; }
        }

        /// <summary>The row chosen (-1: none); InitDisp shows it.</summary>
        internal int Index { get; set; }

        /// <summary>Whether the pole goes left (its width negative).</summary>
        private bool IsLeft
        {
            get { return m_IsLeft; }
            set
            {
                m_IsLeft = value;
                button_LR.Text = value ? AppResources.ButtonLabel_Left : AppResources.ButtonLabel_Right;
            }
        }

        /// <summary>Whether the pole goes down (its height negative).</summary>
        private bool IsDown
        {
            get { return m_IsDown; }
            set
            {
                m_IsDown = value;
                button_UpDown.Text = value ? "Down" : "Up";
            }
        }

        /// <summary>Shows the rows again with the one at index chosen: its pole's width and height, or for a point the values used last.</summary>
        protected void InitDisp(int index)
        {
            m_Showing = true;
            try
            {
                listView.ItemsCount = ListData.Count;
                listView.ScrollToSelectedItems(index);
                ShowRow(index);
                XSecRoadDrawTool.DrawSelectRow(index);
            }
            finally
            {
                m_Showing = false;
            }
        }

        /// <summary>Shows the chain of poles of the row's point on the cross-section drawing.</summary>
        protected void ZoomWindowPole(int index)
        {
            if (index < 0 || index >= ListData.Count) return;
            XRadialMeasurePnt pnt = ListData[index].XRadialMeasurePnt ?? SearchXRadialMeasurePnt(ListData[index].XRadialMeasurePole);
            List<SurveyCoordinate> points = new List<SurveyCoordinate>();
            foreach (XSecRoadDispData row in ListData)
            {
                bool ofPoint = (row.XRadialMeasurePnt != null && row.XRadialMeasurePnt == pnt)
                    || (row.XRadialMeasurePole != null && pnt != null && row.XRadialMeasurePole.XRadialMeasurePntID == pnt.XRadialMeasurePntID);
                if (ofPoint) points.Add(new SurveyCoordinate(new Coordinate(row.Height, row.CLLength)));
            }
            if (points.Count > 1) XSecRoadDrawTool.CadDrawXSec.ZoomWindow(points);
        }

        /// <summary>Adds a pole of the width and height given at the end of the chain of the row's point.</summary>
        protected void WriteDB_AddData(int index)
        {
            if (index < 0 || index >= ListData.Count) return;
            XSecRoadDispData row = ListData[index];
            XRadialMeasurePole pole = new XRadialMeasurePole();
            pole.XRadialMeasurePntID = (row.XRadialMeasurePnt != null) ? row.XRadialMeasurePnt.XRadialMeasurePntID : row.XRadialMeasurePole.XRadialMeasurePntID;
            SetInput(pole);
            XRadialMeasureControl.AddToDBXRadialMeasurePole(Data.DataCenter, pole);
        }

        /// <summary>Gives the row's pole the width and height given.</summary>
        protected void WriteDB_EditData(int index)
        {
            if (index < 0 || index >= ListData.Count || ListData[index].XRadialMeasurePole == null) return;
            XRadialMeasurePole pole = ListData[index].XRadialMeasurePole;
            SetInput(pole);
            XRadialMeasureControl.UpdateToDBXRadialMeasurePole(Data.DataCenter, pole);
        }

        /// <summary>Deletes the row's pole from the job after asking; true when it was deleted.</summary>
        protected bool WriteDB_DeletePole(DataCenter dataCenter, List<XSecRoadDispData> listData, int index)
        {
            if (index < 0 || index >= listData.Count || listData[index].XRadialMeasurePole == null) return false;
            if (MesBox.Show(Properties.Resources.QueMes_DeletePoleData, MessageBoxIcon.Question) != DialogResult.Yes) return false;
            XRadialMeasureControl.DeleteXRadialMeasurePole(dataCenter, listData[index].XRadialMeasurePole);
            return true;
        }

        /// <summary>Whether a width and a height are given; when not, the user is told so.</summary>
        protected bool CheckInputData()
        {
            if (comboBox_Width.Data.HasValue && comboBox_Height.Data.HasValue) return true;
            MesBox.Show(Properties.Resources.WarMes_InputData, MessageBoxIcon.Warning);
            if (!comboBox_Width.Data.HasValue) comboBox_Width.Focus();
            else comboBox_Height.Focus();
            return false;
        }

        /// <summary>The point a pole's chain starts at; null when it is not in the rows.</summary>
        protected XRadialMeasurePnt SearchXRadialMeasurePnt(XRadialMeasurePole pole)
        {
            if (pole == null) return null;
            XSecRoadDispData row = ListData.Find(r => r.XRadialMeasurePnt != null && r.XRadialMeasurePnt.XRadialMeasurePntID == pole.XRadialMeasurePntID);
            return (row == null) ? null : row.XRadialMeasurePnt;
        }

        /// <summary>The poles of a point in the order of the rows (a chain going left: outermost first).</summary>
        protected List<XRadialMeasurePole> SearchXRadialMeasurePoleList(XRadialMeasurePnt pnt)
        {
            List<XRadialMeasurePole> poles = new List<XRadialMeasurePole>();
            foreach (XSecRoadDispData row in ListData)
            {
                if (row.XRadialMeasurePole != null && row.XRadialMeasurePole.XRadialMeasurePntID == pnt.XRadialMeasurePntID) poles.Add(row.XRadialMeasurePole);
            }
            return poles;
        }

        /// <summary>The row of a pole; -1 when it is not in the rows.</summary>
        protected int SearchListDataIndex(XRadialMeasurePole pole)
        {
            return ListData.FindIndex(r => r.XRadialMeasurePole != null && r.XRadialMeasurePole.XRadialMeasurePoleID == pole.XRadialMeasurePoleID);
        }

        /// <summary>Whether the row at the index may be chosen now (from the list or the drawing); here always.</summary>
        protected virtual bool OnXSectionCadContol_IsNexModule(int ptIndex)
        {
            return true;
        }

        /// <summary>A tap on the cross-section drawing: the row of the point or pole tapped is chosen when it may be.</summary>
        protected virtual void OnXSectionCadControlSelectEntry(object sender, CadControl.SelectEntityEventArgs e)
        {
            foreach (CadEntity entity in e.EntityList)
            {
                int row = XSecRoadDrawTool.FindRow(entity);
                if (row < 0 || !OnXSectionCadContol_IsNexModule(row)) continue;
                Index = row;
                InitDisp(row);
                return;
            }
        }

        /// <summary>A row has been chosen in the list (after Index and the values shown follow it).</summary>
        protected virtual void OnListViewSelectedIndexChanged(int index)
        {
        }

        /// <summary>The rows and the drawing are read again each time the page is shown, the section shown whole.</summary>
        protected override void OnPageLoad()
        {
            base.OnPageLoad();
            if (Data == null) return;
            XSecRoadDrawTool.IsMapXSec = true;
            XSecRoadDrawTool.GetXSecData();
            XSecRoadDrawTool.DrawMap();
            XSecRoadDrawTool.ZoomSection();
        }

        /// <summary>Shows the values of the row: a pole's own, or for a point the values used last with the point's side.</summary>
        private void ShowRow(int index)
        {
            if (index < 0 || index >= ListData.Count) return;
            XSecRoadDispData row = ListData[index];
            XRadialMeasurePole pole = row.XRadialMeasurePole;
            if (pole != null)
            {
                comboBox_Width.Data = Math.Abs(pole.Width);
                comboBox_Height.Data = Math.Abs(pole.Height);
                IsLeft = pole.Width < 0;
                IsDown = pole.Height < 0;
                return;
            }
            comboBox_Width.ReadStack(StackPoleWidth, Distance.DataEmpty);
            comboBox_Height.ReadStack(StackPoleHeight, Distance.DataEmpty);
            IsLeft = row.XRadialMeasurePnt.PoleExist ? row.IsReverse : row.XRadialMeasurePnt.CLLength < 0;
            IsDown = false;
        }

        /// <summary>Gives a pole the width and height given (signed by left/right and up/down), and keeps them in the stacks.</summary>
        private void SetInput(XRadialMeasurePole pole)
        {
            comboBox_Width.WriteStack();
            comboBox_Height.WriteStack();
            pole.Width = (IsLeft ? -1 : 1) * Math.Abs((double)comboBox_Width.Data);
            pole.Height = (IsDown ? -1 : 1) * Math.Abs((double)comboBox_Height.Data);
        }

        private void listView_DrawListViewItem(ListViewItem item, int index)
        {
            XSecRoadDispData row = ListData[index];
            XRadialMeasurePole pole = row.XRadialMeasurePole;
            item.SubItems[0].Text = (pole != null) ? "  " + row.Name : row.Name;
            item.SubItems[1].Text = (pole != null) ? AppResources.ToString(pole.Width) : AppResources.ToString(row.CLLength);
            item.SubItems[2].Text = (pole != null) ? AppResources.ToString(pole.Height) : AppResources.ToString(row.Height);
        }

        private void listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_Showing) return;
            try
            {
                int index = listView.GetSelectedIndex();
                if (index < 0 || index == Index) return;
                if (!OnXSectionCadContol_IsNexModule(index))
                {
                    InitDisp(Index);
                    return;
                }
                Index = index;
                InitDisp(index);
                OnListViewSelectedIndexChanged(index);
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        private void xSecCadControl_SelectEntity(object sender, CadControl.SelectEntityEventArgs e)
        {
            try
            {
                OnXSectionCadControlSelectEntry(sender, e);
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }
    }
}
