/*
 * A dialog listing the current section's turning points, minus the centre-line one, with each
 * point's stake length. OK points the in-memory backsight at the chosen turning point through its
 * ParentID and keeps that point's stake length in HeightStake. Back closes with Abort and the End
 * menu with Cancel, so the caller can tell the three outcomes apart. HeightStake stays DataEmpty
 * unless OK succeeded.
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
    /// The dialog choosing the turning point the instrument's new set-up starts from. OK takes the TP
    /// chosen (the backsight then stands on it; its stake length is HeightStake); Back ends it with Abort;
    /// the End menu ends it with Cancel.
    /// </summary>
    internal sealed class TurningPointSelectForm : BaseFormNextPrev
    {
        private readonly XSecData m_Data;
        private readonly BaseListView listView;
        private readonly List<XMeasurePnt> m_List;

        public TurningPointSelectForm(XSecData data)
        {
            m_Data = data;
            listView = new BaseListView();
            // The list is read once, when the dialog is built. List rows are added in the same
            // order as m_List, so a selected row index is also an index into m_List.
            m_List = data.XMeasureControl.SearchDbByNameAndType(data.XMeasurePnts.XMeasurePntsID, (int)XMeasurePointType.TurningPoint)
                .FindAll(p => p.TPNumber != XMeasureCalc.Center);
            // DataEmpty marks that no turning point has been chosen yet.
            HeightStake = Distance.DataEmpty;

            SuspendLayout();
            Name = "TurningPointSelectForm";
            Text = "Turning point";
            listView.Name = "listView";
            listView.Dock = DockStyle.Fill;
            listView.AddColumns("TP", 120);
            listView.AddColumns("Stake", 100, HorizontalAlignment.Right);
            foreach (XMeasurePnt pnt in m_List)
            {
                // Labels count from one: a TPNumber of 0 shows as the resource text followed by
                // "1".
                listView.AddList(new object[] { Properties.Resources.ListView_TPPoint + (pnt.TPNumber + 1).ToString(CultureInfo.InvariantCulture), pnt.StakeLen });
            }
            // Scrolls to the last row listed.
            listView.ScrollToSelectedItems(m_List.Count - 1);
            panel_Top.Controls.Add(listView);
            PanelBottom = false;
            MenuItemEndVisible = true;
            ButtonOKType = ButtonOKType.OK;
            ButtonCancelType = ButtonCancelType.Back;
            ResumeLayout(false);
            ButtonOKClick += form_ButtonOKClick;
            // Back sets Abort rather than Cancel, which the End menu uses.
            ButtonCancelClick += delegate(object sender, EventArgs e) { DialogResult = DialogResult.Abort; };
        }

        /// <summary>The stake length of the turning point chosen.</summary>
        public Distance HeightStake { get; private set; }

        protected override void OnMenuItemEndClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void form_ButtonOKClick(object sender, EventArgs e)
        {
            int index = listView.GetSelectedIndex();
            // A negative index, which means no selection, is caught here along with an
            // out-of-range one.
            if (index < 0 || index >= m_List.Count)
            {
                MesBox.Show("Choose the turning point.", MessageBoxIcon.Warning);
                return;
            }
            XMeasurePnt tp = m_List[index];
            // Only the in-memory backsight is changed here. Nothing is written to the database by
            // this form.
            m_Data.XMeasurePntBS.ParentID = tp.XMeasurePntID;
            HeightStake = tp.StakeLen;
            CloseOK();
        }
    }
}
