using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.UIParts
{
    using ObveDex.Mobile.App;

    /// <summary>
    /// A page (or dialog) to type a point in: its name, N, E, Z, code, note and class, one row each.
    /// The page that derives from it reads the boxes, checks them with CheckInputCoordData and
    /// CheckSameNameNotExist, stores the point and puts it in CoordinateList; OnInitalCodeVisible lets it
    /// hide or lock rows. The name, code and note keep their input histories.
    /// </summary>
    public class BaseInputCoordinateForm : BaseFormNextPrevPicture
    {
        private const string StackName = "InputCoordinate\\PointName";
        private const string StackCode = "InputCoordinate\\PointCode";
        private const string StackNote = "InputCoordinate\\Note";

        protected Label label_Name;
        protected Label label_CoordN;
        protected Label label_CoordE;
        protected Label label_CoordZ;
        protected Label label_Code;
        protected Label label_Note;
        protected Label label_Class;
        protected ComboBoxString comboBox_Name;
        protected ComboBoxDistance comboBox_N;
        protected ComboBoxDistance comboBox_E;
        protected ComboBoxDistance comboBox_Z;
        protected ComboBoxString comboBox_Code;
        protected ComboBoxString comboBox_Note;
        protected ComboBox comboBox_Class;
        protected BaseButton button_CodeList;

        public BaseInputCoordinateForm()
        {
            label_Name = new Label();
            label_CoordN = new Label();
            label_CoordE = new Label();
            label_CoordZ = new Label();
            label_Code = new Label();
            label_Note = new Label();
            label_Class = new Label();
            comboBox_Name = new ComboBoxString(null);
            comboBox_N = new ComboBoxDistance(null);
            comboBox_E = new ComboBoxDistance(null);
            comboBox_Z = new ComboBoxDistance(null);
            comboBox_Code = new ComboBoxString(null);
            comboBox_Note = new ComboBoxString(null);
            comboBox_Class = new ComboBox();
            button_CodeList = new BaseButton();
            CoordinateList = new List<SurveyCoordinate>();
            CoordInput = new SurveyCoordinate();

            SuspendLayout();
            PanelBottom = false;
            AddRow(0, label_Name, "Name:", comboBox_Name, "comboBox_Name");
            AddRow(1, label_CoordN, "N:", comboBox_N, "comboBox_N");
            AddRow(2, label_CoordE, "E:", comboBox_E, "comboBox_E");
            AddRow(3, label_CoordZ, "Z:", comboBox_Z, "comboBox_Z");
            AddRow(4, label_Code, "Code:", comboBox_Code, "comboBox_Code");
            AddRow(5, label_Note, "Note:", comboBox_Note, "comboBox_Note");
            AddRow(6, label_Class, "Class:", comboBox_Class, "comboBox_Class");
            button_CodeList.Name = "button_CodeList";
            button_CodeList.Text = "...";
            button_CodeList.SetBounds(188, 4 * 26 + 2, 24, 24);
            panel_Top.Controls.Add(button_CodeList);
            foreach (ComboBoxDistance box in new[] { comboBox_N, comboBox_E, comboBox_Z })
            {
                box.DropDownStyle = ComboBoxStyle.DropDown;
                box.Null = true;
            }
            comboBox_Name.DropDownStyle = ComboBoxStyle.DropDown;
            comboBox_Name.Type = ComboBoxStringType.PointName;
            comboBox_Class.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox_Class.Items.Add("Point");
            ResumeLayout(false);

            ButtonOKType = ButtonOKType.OK;
            ButtonCancelType = ButtonCancelType.Cancel;
        }

        /// <summary>The job the point is stored in.</summary>
        public DataCenter DataCenter { get; set; }

        /// <summary>The point shown when the boxes are filled (InitializeComboBoxInputData).</summary>
        public SurveyCoordinate CoordInput { get; set; }

        /// <summary>The points stored by the page (its result).</summary>
        public List<SurveyCoordinate> CoordinateList { get; private set; }

        /// <summary>Fills the boxes with CoordInput and the input histories, then lets the page hide or lock rows.</summary>
        public void InitializeComboBoxInputData()
        {
            SurveyCoordinate coordinate = CoordInput ?? new SurveyCoordinate();
            comboBox_Name.ReadStack(StackName, coordinate.PointName);
            comboBox_Code.ReadStack(StackCode, coordinate.PointCode ?? string.Empty);
            comboBox_Note.ReadStack(StackNote, coordinate.Note ?? string.Empty);
            comboBox_N.Data = coordinate.Coordinate.N;
            comboBox_E.Data = coordinate.Coordinate.E;
            comboBox_Z.Data = coordinate.Coordinate.Z;
            if (comboBox_Class.Items.Count > 0) comboBox_Class.SelectedIndex = 0;
            OnInitalCodeVisible();
        }

        /// <summary>
        /// Whether the point typed in can be stored: it needs a name, and a height or a plan position;
        /// when not, the user is told what is missing.
        /// </summary>
        public bool CheckInputCoordData(Coordinate coordinate)
        {
            if (!CheckPointNameGiven(comboBox_Name.Text.Trim(), comboBox_Name))
            {
                return false;
            }
            if (!coordinate.Z.HasValue && !(coordinate.N.HasValue && coordinate.E.HasValue))
            {
                return Warn("Enter the coordinates of the point.", comboBox_Z);
            }
            return true;
        }

        /// <summary>Whether the job has no point of the point's name yet; when it has, the user is told.</summary>
        public bool CheckSameNameNotExist(SurveyCoordinate coordinate)
        {
            return CheckPointNameFree(DataCenter, coordinate.PointName.Trim(), comboBox_Name);
        }

        /// <summary>Whether a point name is given; when not, the user is told and the box gets the focus.</summary>
        internal static bool CheckPointNameGiven(string name, Control box)
        {
            return name.Length > 0 || Warn("Enter the point name.", box);
        }

        /// <summary>Whether the job has no point of that name yet; when it has, the user is told and the box gets the focus.</summary>
        internal static bool CheckPointNameFree(DataCenter dataCenter, string name, Control box)
        {
            if (dataCenter != null && dataCenter.CoordinateControlList != null && dataCenter.CoordinateControlList.GetAll().Exists(p => p.PointName == name))
            {
                return Warn("The job already has a point named " + name + ".", box);
            }
            return true;
        }

        /// <summary>Tells the user what is wrong with the input of a box and gives the box the focus; false, for the check that failed.</summary>
        internal static bool Warn(string text, Control control)
        {
            MesBox.Show(text, MessageBoxIcon.Warning);
            control.Focus();
            return false;
        }

        /// <summary>A number typed in a box: blanks around it ignored, a point for decimals.</summary>
        internal static bool TryParse(string text, out double value)
        {
            return double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>Keeps the name, code and note typed in their histories.</summary>
        public void WriteStack()
        {
            comboBox_Name.WriteStack();
            comboBox_Code.WriteStack();
            comboBox_Note.WriteStack();
        }

        /// <summary>Called when the boxes have been filled: the page hides or locks the rows it does not use.</summary>
        protected virtual void OnInitalCodeVisible()
        {
        }

        private void AddRow(int row, Label label, string text, ComboBox box, string name)
        {
            label.Text = text;
            label.SetBounds(4, row * 26 + 4, 80, 20);
            box.Name = name;
            box.SetBounds(88, row * 26 + 2, 150, 24);
            panel_Top.Controls.Add(label);
            panel_Top.Controls.Add(box);
        }
    }
}
