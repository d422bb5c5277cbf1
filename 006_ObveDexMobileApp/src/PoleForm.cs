/*
 * Gives the pole input form's base buttons their roles and forwards each button, form, map and
 * list event to the matching Event_ handler, so the designer wiring points only at these small
 * methods.
 */
using System;
using System.Windows.Forms;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;
using ObveDex.Mobile.Cad;

namespace ObveDex.Mobile.App
{
    internal sealed partial class PoleForm : BaseFormNextPrev
    {
        /// <summary>
        /// Role aliases for the base buttons, filled by SetButtonInstance and read by SetViewData
        /// to switch their enabled state and the Enter label.
        /// </summary>
        BaseButton button_Ent;
        BaseButton button_Edit;
        BaseButton button_Delete;

        /// <summary>
        /// Must run after InitializeComponent creates the base buttons and before SetViewData reads
        /// these aliases; the constructor keeps that order.
        /// </summary>
        void SetButtonInstance()
        {
            button_Ent = button_First;
            button_Delete = button_Second;
            button_Edit = button_Third;
        }
        void button_Edit_Click(object sender, EventArgs e)
        {
            Event_ButtonEdit_Click(sender, e);
        }
        void button_Delete_Click(object sender, EventArgs e)
        {
            Event_ButtonDelete_Click(sender, e);
        }
        void button_Ent_Click(object sender, EventArgs e)
        {
            Event_ButtonEnt_Click(sender, e);
        }
        void form_ButtonCancel_Click(object sender, EventArgs e)
        {
            Event_ButtonCancel_Click(sender, e);
        }
        void form_ButtonOK_Click(object sender, EventArgs e)
        {
            Event_ButtonOK_Click(sender, e);
        }

        /// <summary>
        /// The handler acts only on the first non-null line entity in the selection.
        /// </summary>
        void cadControl_SelectEntity(object sender, CadControl.SelectEntityEventArgs e)
        {
            Event_CadControl_SelectEntity(sender, e);
        }
        void listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            Event_ListView_SelectedIndexChanged(sender, e);
        }
    }
}
