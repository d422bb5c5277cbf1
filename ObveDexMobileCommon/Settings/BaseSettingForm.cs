using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObveDex.Mobile.Settings
{
    /// <summary>
    /// A settings dialog: the settings in its upper part (panel_Settings), OK and Cancel below. OK takes
    /// the settings through SaveSettings and closes the dialog with OK when they are taken; Cancel closes
    /// it leaving them as they were.
    /// </summary>
    public class BaseSettingForm : Form
    {
        /// <summary>Where a settings dialog puts its settings.</summary>
        protected Panel panel_Settings;

        /// <summary>A dialog with the title given (given first: under Mono a title set after the size shrinks the dialog).</summary>
        public BaseSettingForm(string title)
        {
            panel_Settings = new Panel();
            Button button_OK = new Button();
            Button button_Cancel = new Button();

            SuspendLayout();
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ControlBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(300, 130);
            panel_Settings.SetBounds(0, 0, 300, 84);
            button_OK.Text = "OK";
            button_OK.SetBounds(132, 92, 76, 30);
            button_OK.Click += button_OK_Click;
            button_Cancel.Text = "Cancel";
            button_Cancel.SetBounds(216, 92, 76, 30);
            button_Cancel.DialogResult = DialogResult.Cancel;
            Controls.Add(panel_Settings);
            Controls.Add(button_OK);
            Controls.Add(button_Cancel);
            AcceptButton = button_OK;
            CancelButton = button_Cancel;
            ResumeLayout(false);
        }

        /// <summary>Takes the settings shown; false, after telling the user why, keeps the dialog open.</summary>
        protected virtual bool SaveSettings()
        {
            return true;
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            if (SaveSettings()) DialogResult = DialogResult.OK;
        }
    }
}
