using System;
using System.Drawing;
using System.Windows.Forms;
using ObveDex.Mobile.App;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;

namespace CoordinateControlEx
{
    /// <summary>
    /// The record form of a stakeout: asks the name the measured point is recorded under (the target's
    /// name at first). OK records the point and its observation in the job, then calls back with this
    /// form as sender, and closes; Cancel closes without recording. SO_ID is then the point ID
    /// (CoordID) of the point recorded.
    /// </summary>
    public class RecordSuperClass : Form
    {
        private readonly BaseStakeoutInfo m_Info;
        private readonly EventHandler m_OnRecordOK;
        private readonly TextBox textBox_PointName;

        /// <summary>The point measured for the info is recorded in the data center's job; onRecordOK follows each record.</summary>
        public RecordSuperClass(DataCenter dataCenter, BaseStakeoutInfo info, EventHandler onRecordOK)
        {
            CoordinateControlEx = new CoordinateControlEx(dataCenter);
            m_Info = info;
            m_OnRecordOK = onRecordOK;

            Label label_PointName = new Label();
            Label label_Coordinate = new Label();
            textBox_PointName = new TextBox();
            Button button_OK = new Button();
            Button button_Cancel = new Button();

            SuspendLayout();
            Text = "Record";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ControlBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(260, 110);
            label_PointName.Text = "Point name";
            label_PointName.SetBounds(8, 11, 76, 20);
            textBox_PointName.SetBounds(88, 8, 164, 22);
            textBox_PointName.Text = info.StakeoutCoordinate.PointName;
            Coordinate c = info.MeasureCoordinate.Coordinate;
            label_Coordinate.Text = "N " + c.N.ToString("M3") + "  E " + c.E.ToString("M3") + "  Z " + c.Z.ToString("M3");
            label_Coordinate.SetBounds(8, 38, 244, 20);
            button_OK.Text = "OK";
            button_OK.SetBounds(92, 70, 76, 30);
            button_OK.Click += button_OK_Click;
            button_Cancel.Text = "Cancel";
            button_Cancel.SetBounds(176, 70, 76, 30);
            button_Cancel.DialogResult = DialogResult.Cancel;
            Controls.Add(label_PointName);
            Controls.Add(textBox_PointName);
            Controls.Add(label_Coordinate);
            Controls.Add(button_OK);
            Controls.Add(button_Cancel);
            AcceptButton = button_OK;
            CancelButton = button_Cancel;
            ResumeLayout(false);
        }

        /// <summary>What records the point; its RecordedPointName is the name used.</summary>
        public CoordinateControlEx CoordinateControlEx { get; private set; }

        /// <summary>The point ID (CoordID) of the point recorded last; 0 before a record.</summary>
        public int SO_ID { get; private set; }

        private void button_OK_Click(object sender, EventArgs e)
        {
            string name = textBox_PointName.Text.Trim();
            if (name.Length == 0)
            {
                MesBox.Show("Enter a point name.", MessageBoxIcon.Warning);
                return;
            }
            try
            {
                CoordinateControlEx.Record(name, m_Info.MeasureCoordinate.Coordinate, m_Info.TsRawData);
                SO_ID = CoordinateControlEx.RecordedCoordID;
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
                return;
            }
            DialogResult = DialogResult.OK;
            if (m_OnRecordOK != null) m_OnRecordOK(this, EventArgs.Empty);
        }
    }
}
