using System;
using System.Windows.Forms;

namespace ObveDex.Mobile.App
{
    /// <summary>The settings dialog of the cross-section measuring: the start of the names of the points measured.</summary>
    public class XSecCoordSettingForm : Form
    {
        private readonly TextBox textBox_AddString = new TextBox();

        public XSecCoordSettingForm()
        {
            Text = "Settings";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new System.Drawing.Size(260, 90);
            Label label = new Label { Text = "Point names start with", Bounds = new System.Drawing.Rectangle(8, 12, 140, 20) };
            textBox_AddString.SetBounds(150, 10, 100, 22);
            textBox_AddString.Name = "textBox_AddString";
            Button ok = new Button { Text = "OK", Bounds = new System.Drawing.Rectangle(96, 52, 74, 28), DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = "Cancel", Bounds = new System.Drawing.Rectangle(176, 52, 74, 28), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { label, textBox_AddString, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            XSecCoordMeasurePrmIO prm = new XSecCoordMeasurePrmIO();
            prm.Read();
            textBox_AddString.Text = prm.AddString;
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            if (DialogResult != DialogResult.OK) return;
            XSecCoordMeasurePrmIO prm = new XSecCoordMeasurePrmIO();
            prm.Read();
            prm.AddString = textBox_AddString.Text.Trim();
            prm.Write();
        }
    }
}
