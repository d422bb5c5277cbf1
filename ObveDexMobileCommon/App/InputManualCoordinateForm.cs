using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// The page where a new point is typed in: its name, N, E and Z. OK stores it in the job as a
    /// user-defined point, puts it in CoordinateList, raises ButtonOKClick and goes back to the page this
    /// one was entered from; Cancel goes back without storing.
    /// </summary>
    public class InputManualCoordinateForm : BaseFormNextPrev
    {
        private readonly DataCenter m_DataCenter;
        private readonly TextBox textBox_PointName;
        private readonly TextBox textBox_N;
        private readonly TextBox textBox_E;
        private readonly TextBox textBox_Z;

        /// <summary>The page for the data center's job; Z may be left empty. heightRequired is not used: every caller passes false.</summary>
        public InputManualCoordinateForm(DataCenter dataCenter, bool heightRequired)
        {
            m_DataCenter = dataCenter;
            CoordinateList = new List<SurveyCoordinate>();
            textBox_PointName = new TextBox();
            textBox_N = new TextBox();
            textBox_E = new TextBox();
            textBox_Z = new TextBox();

            SuspendLayout();
            Text = "New point";
            AddRow("Point name", textBox_PointName, "textBox_PointName", 0);
            AddRow("N (m)", textBox_N, "textBox_N", 1);
            AddRow("E (m)", textBox_E, "textBox_E", 2);
            AddRow("Z (m, optional)", textBox_Z, "textBox_Z", 3);
            ResumeLayout(false);

            ButtonCancelType = ButtonCancelType.Back;
            base.ButtonOKClick += form_ButtonOKClick;
            ButtonCancelClick += form_ButtonCancelClick;
        }

        /// <summary>Raised when a point has been stored; CoordinateList holds it.</summary>
        public new event EventHandler ButtonOKClick;

        /// <summary>The point stored by the last OK (empty until then), with its CoordID.</summary>
        public List<SurveyCoordinate> CoordinateList { get; private set; }

        /// <summary>Each time the page is entered it starts empty.</summary>
        protected override void OnPageLoad()
        {
            base.OnPageLoad();
            CoordinateList.Clear();
            foreach (TextBox box in new[] { textBox_PointName, textBox_N, textBox_E, textBox_Z })
            {
                box.Text = string.Empty;
            }
            textBox_PointName.Focus();
        }

        private void AddRow(string label, TextBox box, string name, int row)
        {
            Label title = new Label();
            title.Text = label;
            title.SetBounds(8, 11 + row * 28, 100, 20);
            box.Name = name;
            box.SetBounds(112, 8 + row * 28, 176, 22);
            panel_Top.Controls.Add(title);
            panel_Top.Controls.Add(box);
        }

        private void form_ButtonOKClick(object sender, EventArgs e)
        {
            try
            {
                SurveyCoordinate coordinate;
                if (!ReadInput(out coordinate)) return;
                CoordinateControl.AddToDB_Coordinate(m_DataCenter, coordinate);
                CoordinateList.Clear();
                CoordinateList.Add(coordinate);
                if (ButtonOKClick != null) ButtonOKClick(this, EventArgs.Empty);
                Close();
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        private void form_ButtonCancelClick(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>The point typed in; false, after telling the user what is missing, when it is not complete.</summary>
        private bool ReadInput(out SurveyCoordinate coordinate)
        {
            coordinate = null;
            string name = textBox_PointName.Text.Trim();
            if (!BaseInputCoordinateForm.CheckPointNameGiven(name, textBox_PointName) || !BaseInputCoordinateForm.CheckPointNameFree(m_DataCenter, name, textBox_PointName))
            {
                return false;
            }
            double n, e, z = double.NaN;
            if (!BaseInputCoordinateForm.TryParse(textBox_N.Text, out n))
            {
                return BaseInputCoordinateForm.Warn("Enter N in metres.", textBox_N);
            }
            if (!BaseInputCoordinateForm.TryParse(textBox_E.Text, out e))
            {
                return BaseInputCoordinateForm.Warn("Enter E in metres.", textBox_E);
            }
            if (textBox_Z.Text.Trim().Length > 0 && !BaseInputCoordinateForm.TryParse(textBox_Z.Text, out z))
            {
                return BaseInputCoordinateForm.Warn("Enter Z in metres.", textBox_Z);
            }
            coordinate = new SurveyCoordinate(new Coordinate(n, e, z));
            coordinate.PointName = name;
            return true;
        }
    }
}
