using System.Globalization;
using System.Windows.Forms;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.Settings;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>
    /// The stakeout settings dialog: the stakeout tolerance (StakeoutPrmIO). It is kept with the settings
    /// dialogs, in the namespace the stakeout pages that open it import.
    /// </summary>
    public class StakeoutSettingForm : BaseSettingForm
    {
        private readonly StakeoutPrmIO m_Prm = new StakeoutPrmIO();
        private readonly TextBox textBox_Tolerance;
        private readonly bool m_ReadOnly;

        /// <summary>The dialog; a read-only one shows the settings without changing them.</summary>
        public StakeoutSettingForm(bool readOnly)
            : base("Stakeout settings")
        {
            m_ReadOnly = readOnly;
            Label label_Tolerance = new Label();
            textBox_Tolerance = new TextBox();

            SuspendLayout();
            label_Tolerance.Text = "Tolerance (m)";
            label_Tolerance.SetBounds(8, 13, 110, 20);
            textBox_Tolerance.Name = "textBox_Tolerance";
            textBox_Tolerance.SetBounds(120, 10, 172, 22);
            textBox_Tolerance.ReadOnly = readOnly;
            panel_Settings.Controls.Add(label_Tolerance);
            panel_Settings.Controls.Add(textBox_Tolerance);
            ResumeLayout(false);

            m_Prm.Read();
            textBox_Tolerance.Text = m_Prm.Tolerance.ToString("M3");
        }

        /// <summary>Takes a tolerance of more than 0 m.</summary>
        protected override bool SaveSettings()
        {
            if (m_ReadOnly) return true;
            double metres;
            if (!double.TryParse(textBox_Tolerance.Text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out metres) || metres <= 0)
            {
                MesBox.Show("Enter a tolerance of more than 0 m.", MessageBoxIcon.Warning);
                textBox_Tolerance.Focus();
                return false;
            }
            m_Prm.Tolerance = metres;
            m_Prm.Write();
            return true;
        }
    }
}
