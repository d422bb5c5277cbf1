using System.Drawing;
using System.Windows.Forms;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>What a measuring page may hide or lock of its observation.</summary>
    public enum FaceDirectionType
    {
        /// <summary>The instrument's face left.</summary>
        FaceLeft,
        Normal,
        /// <summary>Looking forward along the line measured.</summary>
        Forward,
    }

    /// <summary>Asked when a measuring page's "0 Set" button is pressed: true lets the HA be set to 0.</summary>
    public delegate bool MeasureButtonAngleEventHandler(object sender, System.EventArgs e);

    /// <summary>An observation has come in on a measuring page.</summary>
    public class MeasureEventArgs : System.EventArgs
    {
    }

    /// <summary>
    /// The measuring controls of a BaseMeasureForm, in the column right of its rows: the MSR button, the
    /// "0 Set" button (when the page asks about it), the target height (when shown) and the angles of
    /// the last observation; the point name (with its label) on the message line; and the page's OK
    /// button (ControlOK), which takes the observation.
    /// </summary>
    public class ViewMsrControl : Panel
    {
        /// <summary>What the page's rows show.</summary>
        public enum ViewType
        {
            /// <summary>The page's own results only.</summary>
            Single,
            /// <summary>The instrument's observation: HA, VA, SD, HD.</summary>
            Angle,
            /// <summary>The page's own results, with the angles beside them.</summary>
            Both,
        }

        internal ViewMsrControl(Control controlOK)
        {
            ControlOK = controlOK;
            ControlMeasure = new BaseButton();
            ControlHAReset = new BaseButton();
            ControlAngle = new Label();
            ControlPointNameLabel = new Label();
            ControlPointName = new ComboBoxString();
            ComboBox_HT = new ComboBoxDistance(null);
            LabelHT = new Label();

            SuspendLayout();
            Name = "viewMsrControl";
            SetBounds(242, 24, 52, 104);
            ControlMeasure.Name = "button_Measure";
            ControlMeasure.Text = "MSR";
            ControlMeasure.Font = new Font("Tahoma", 9F, FontStyle.Bold);
            ControlMeasure.SetBounds(0, 0, 52, 26);
            ControlHAReset.Name = "button_HAReset";
            ControlHAReset.Text = "0 Set";
            ControlHAReset.Font = new Font("Tahoma", 8F, FontStyle.Regular);
            ControlHAReset.SetBounds(0, 28, 52, 22);
            ControlHAReset.Visible = false;
            LabelHT.Text = "HT";
            LabelHT.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            LabelHT.SetBounds(0, 82, 14, 20);
            ComboBox_HT.Name = "comboBox_HT";
            ComboBox_HT.Type = ComboBoxDistanceType.Target;
            ComboBox_HT.DropDownStyle = ComboBoxStyle.DropDown;
            ComboBox_HT.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            ComboBox_HT.SetBounds(14, 82, 38, 20);
            ControlAngle.Name = "label_Angle";
            ControlAngle.Font = new Font("Tahoma", 6F, FontStyle.Regular);
            ControlAngle.SetBounds(0, 52, 52, 28);
            ControlPointNameLabel.Name = "label_PointName";
            ControlPointNameLabel.Text = "Pt";
            ControlPointNameLabel.SetBounds(174, 2, 20, 18);
            ControlPointName.Name = "comboBox_PointName";
            ControlPointName.SetBounds(196, 0, 98, 20);
            Controls.Add(ControlMeasure);
            Controls.Add(ControlHAReset);
            Controls.Add(LabelHT);
            Controls.Add(ComboBox_HT);
            Controls.Add(ControlAngle);
            ResumeLayout(false);
        }

        /// <summary>The page's OK button: it takes the observation, and is enabled once one is made.</summary>
        public Control ControlOK { get; private set; }

        /// <summary>The MSR button: it measures.</summary>
        public BaseButton ControlMeasure { get; private set; }

        /// <summary>The "0 Set" button: it makes the instrument's HA read 0.</summary>
        public BaseButton ControlHAReset { get; private set; }

        /// <summary>The angles of the last observation.</summary>
        public Label ControlAngle { get; private set; }

        /// <summary>The name of the point measured.</summary>
        public ComboBoxString ControlPointName { get; private set; }

        /// <summary>The label of the point name.</summary>
        public Label ControlPointNameLabel { get; private set; }

        /// <summary>The target height.</summary>
        internal ComboBoxDistance ComboBox_HT { get; private set; }

        /// <summary>The label of the target height.</summary>
        internal Label LabelHT { get; private set; }
    }
}
