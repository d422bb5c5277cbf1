/*
 * A modal dialog that sets up the instrument station. The constructor lays out the controls and
 * fills both point lists with the names of the job's points that have N and E, showing the current
 * station's name and height when one is set up. OK checks the station point, the height and the
 * backsight, works out the backsight azimuth, and sets it as the instrument's horizontal angle.
 * Only after that does it store the station and copy it into the data center's current station.
 * Any failed check warns and keeps the dialog open, and Execute reports whether OK completed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ObveDex.Mobile.StationSetup
{
    using ObveDex.Mobile.App;
    using ObveDex.Mobile.Common;
    using ObveDex.Mobile.Communications;
    using ObveDex.Mobile.DBManager;
    using ObveDex.Mobile.UIParts;

    /// <summary>
    /// The station setup page, a dialog: the instrument stands on a point of the job (by name), at an
    /// instrument height, aimed at a backsight given as a point of the job (by name) or as an azimuth in
    /// degrees. OK makes the instrument's horizontal angle read the backsight's azimuth, so that from then
    /// on HA reads azimuths; stores the station in the job and makes it the job's current station.
    /// </summary>
    public class StationSetupForm : Form
    {
        private readonly DataCenter m_DataCenter;
        private readonly ComboBox comboBox_Station;
        private readonly TextBox textBox_Height;
        private readonly RadioButton radioButton_BackSightPoint;
        private readonly ComboBox comboBox_BackSightPoint;
        private readonly RadioButton radioButton_Azimuth;
        private readonly TextBox textBox_Azimuth;

        /// <summary>The page for the data center's job; it shows the current station when one is set up.</summary>
        public StationSetupForm(DataCenter dataCenter)
        {
            m_DataCenter = dataCenter;
            Label label_Station = new Label();
            Label label_Height = new Label();
            Label label_Message = new Label();
            comboBox_Station = new ComboBox();
            textBox_Height = new TextBox();
            radioButton_BackSightPoint = new RadioButton();
            comboBox_BackSightPoint = new ComboBox();
            radioButton_Azimuth = new RadioButton();
            textBox_Azimuth = new TextBox();
            Button button_OK = new Button();
            Button button_Cancel = new Button();

            SuspendLayout();
            Text = "Station setup";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ControlBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(300, 190);
            label_Station.Text = "Station point";
            label_Station.SetBounds(8, 13, 124, 20);
            comboBox_Station.Name = "comboBox_Station";
            comboBox_Station.SetBounds(134, 10, 158, 22);
            label_Height.Text = "Inst. height (m)";
            label_Height.SetBounds(8, 41, 124, 20);
            textBox_Height.Name = "textBox_Height";
            textBox_Height.SetBounds(134, 38, 158, 22);
            radioButton_BackSightPoint.Text = "Backsight point";
            radioButton_BackSightPoint.SetBounds(8, 66, 124, 24);
            // Backsight by point is the default, so the azimuth box starts disabled below.
            radioButton_BackSightPoint.Checked = true;
            radioButton_BackSightPoint.CheckedChanged += radioButton_CheckedChanged;
            comboBox_BackSightPoint.Name = "comboBox_BackSightPoint";
            comboBox_BackSightPoint.SetBounds(134, 66, 158, 22);
            radioButton_Azimuth.Text = "Backsight az. (°)";
            radioButton_Azimuth.SetBounds(8, 94, 124, 24);
            radioButton_Azimuth.CheckedChanged += radioButton_CheckedChanged;
            textBox_Azimuth.Name = "textBox_Azimuth";
            textBox_Azimuth.SetBounds(134, 94, 158, 22);
            textBox_Azimuth.Enabled = false;
            label_Message.Text = "Aim the instrument at the backsight, then press OK.";
            label_Message.SetBounds(8, 124, 284, 20);
            button_OK.Text = "OK";
            button_OK.SetBounds(132, 152, 76, 30);
            button_OK.Click += button_OK_Click;
            button_Cancel.Text = "Cancel";
            button_Cancel.SetBounds(216, 152, 76, 30);
            button_Cancel.DialogResult = DialogResult.Cancel;
            Controls.Add(label_Station);
            Controls.Add(comboBox_Station);
            Controls.Add(label_Height);
            Controls.Add(textBox_Height);
            Controls.Add(radioButton_BackSightPoint);
            Controls.Add(comboBox_BackSightPoint);
            Controls.Add(radioButton_Azimuth);
            Controls.Add(textBox_Azimuth);
            Controls.Add(label_Message);
            Controls.Add(button_OK);
            Controls.Add(button_Cancel);
            AcceptButton = button_OK;
            CancelButton = button_Cancel;
            ResumeLayout(false);

            // Each name is listed once, at its first occurrence, and both lists get the same
            // names. Points without N or E cannot be a station or a backsight and are left out.
            foreach (DbCoordBase point in m_DataCenter.CoordinateControlList.GetAll())
            {
                if (!point.CoordValue.N.HasValue || !point.CoordValue.E.HasValue || comboBox_Station.Items.Contains(point.PointName)) continue;
                comboBox_Station.Items.Add(point.PointName);
                comboBox_BackSightPoint.Items.Add(point.PointName);
            }
            Station current = m_DataCenter.CurrentStation;
            // Without a completed setup, the station box starts empty and the height reads 0.000.
            comboBox_Station.Text = (current.SetupDone && current.PointName != null) ? current.PointName : string.Empty;
            textBox_Height.Text = (current.SetupDone && current.InstrumentHeight.HasValue) ? current.InstrumentHeight.ToString("M3") : "0.000";
        }

        /// <summary>Runs the page for the data center's job; true when a station was set up.</summary>
        public static bool Execute(DataCenter dataCenter)
        {
            using (StationSetupForm form = new StationSetupForm(dataCenter))
            {
                // The dialog is owned by the active form. OK is returned only when button_OK_Click
                // set it, since the OK button has no DialogResult of its own.
                return form.ShowDialog(Form.ActiveForm) == DialogResult.OK;
            }
        }

        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons share this handler, so only the input of the chosen backsight
            // kind stays editable.
            comboBox_BackSightPoint.Enabled = radioButton_BackSightPoint.Checked;
            textBox_Azimuth.Enabled = radioButton_Azimuth.Checked;
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            // Every input is checked before the instrument is contacted, so a bad entry never
            // changes the instrument's angle.
            try
            {
                DbCoordBase stationPoint = FindPoint(comboBox_Station, "station");
                if (stationPoint == null) return;
                double height;
                if (!BaseInputCoordinateForm.TryParse(textBox_Height.Text, out height))
                {
                    BaseInputCoordinateForm.Warn("Enter the instrument height in metres.", textBox_Height);
                    return;
                }
                Angle azimuth;
                if (radioButton_BackSightPoint.Checked)
                {
                    DbCoordBase backSightPoint = FindPoint(comboBox_BackSightPoint, "backsight");
                    if (backSightPoint == null) return;
                    // A backsight at the same N and E as the station gives no direction, so it is
                    // refused before the azimuth is worked out.
                    if (stationPoint.CoordValue.CalcHorizontalDistance(backSightPoint.CoordValue) == 0.0)
                    {
                        BaseInputCoordinateForm.Warn("The backsight point lies at the station point.", comboBox_BackSightPoint);
                        return;
                    }
                    azimuth = stationPoint.CoordValue.CalcAzimuth(backSightPoint.CoordValue);
                }
                else
                {
                    double degrees;
                    if (!BaseInputCoordinateForm.TryParse(textBox_Azimuth.Text, out degrees))
                    {
                        BaseInputCoordinateForm.Warn("Enter the backsight azimuth in degrees.", textBox_Azimuth);
                        return;
                    }
                    // Degrees become radians, e.g. 90 gives 1.5708, before Angle.Normalization.
                    azimuth = Angle.Normalization(degrees * Math.PI / 180);
                }
                // The instrument connection lives only for setting the angle and is disposed right
                // after.
                using (TSControl tsControl = new TSControl(null))
                {
                    if (!CommPortTool.AutoConnect(tsControl))
                    {
                        MesBox.Show("The instrument cannot be reached.", MessageBoxIcon.Warning);
                        // Nothing is stored when the instrument cannot be reached.
                        return;
                    }
                    // Aimed at the backsight, the instrument now shows the backsight's azimuth, so
                    // from here on its HA reads azimuths.
                    tsControl.SetHAngle(azimuth);
                }
                Station station = new Station();
                station.SetInstrumentCoordinate(stationPoint.CoordValue);
                station.SetInstrumentHeight(height);
                station.SetBackSightAngle(azimuth);
                station.SetPointName(stationPoint.PointName);
                // The station is stored in the job before it becomes the current station, so a
                // failing store leaves the current station as it was.
                StationControl.AddToDBLocalStation(m_DataCenter, station);
                m_DataCenter.CurrentStation.Copy(station);
                // Setting DialogResult closes the modal dialog with OK.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // Any exception is shown and the dialog stays open.
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>The job's point named in the box (the newest of that name), with N and E; null, after telling the user, when there is none.</summary>
        private DbCoordBase FindPoint(ComboBox box, string role)
        {
            // Spaces around the typed name are ignored.
            string name = box.Text.Trim();
            if (name.Length == 0)
            {
                BaseInputCoordinateForm.Warn("Enter the " + role + " point.", box);
                return null;
            }
            List<DbCoordBase> points = m_DataCenter.CoordinateControlList.GetAll();
            // Names may repeat in the job, and the last one in the list wins, while the dropdowns
            // offer each name only once.
            DbCoordBase point = points.FindLast(p => p.PointName == name);
            if (point == null)
            {
                BaseInputCoordinateForm.Warn("The job has no point named " + name + ".", box);
                return null;
            }
            // Checked again here, since a typed name need not come from the filtered list.
            if (!point.CoordValue.N.HasValue || !point.CoordValue.E.HasValue)
            {
                BaseInputCoordinateForm.Warn("The point " + name + " has no N/E coordinates.", box);
                return null;
            }
            return point;
        }
    }
}
