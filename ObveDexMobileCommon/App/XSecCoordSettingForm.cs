/*
 * A settings dialog with one text box for the start of the measured points' names. The box is
 * loaded from XSecCoordMeasurePrmIO when the dialog opens and written back, trimmed, when the base
 * form saves.
 */
using System.Windows.Forms;
using ObveDex.Mobile.Settings;

namespace ObveDex.Mobile.App
{
    /// <summary>The settings dialog of the cross-section measuring: the start of the names of the points measured.</summary>
    public class XSecCoordSettingForm : BaseSettingForm
    {
        private readonly TextBox textBox_AddString = new TextBox();

        public XSecCoordSettingForm()
            : base("Settings")
        {
            Label label = new Label { Text = "Point names start with", Bounds = new System.Drawing.Rectangle(8, 12, 140, 20) };
            textBox_AddString.SetBounds(150, 10, 142, 22);
            textBox_AddString.Name = "textBox_AddString";
            panel_Settings.Controls.AddRange(new Control[] { label, textBox_AddString });
            XSecCoordMeasurePrmIO prm = new XSecCoordMeasurePrmIO();
            prm.Read();
            textBox_AddString.Text = prm.AddString;
        }

        protected override bool SaveSettings()
        {
            XSecCoordMeasurePrmIO prm = new XSecCoordMeasurePrmIO();
            // Reading first fills the object with the stored values; then only AddString is
            // changed before all of them are written.
            prm.Read();
            // Spaces at either end are dropped; an empty box stores an empty start.
            prm.AddString = textBox_AddString.Text.Trim();
            prm.Write();
            return true;
        }
    }
}
