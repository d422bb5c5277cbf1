using System;
using System.Windows.Forms;
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>
    /// The instrument's initial settings, shown as a dialog on the page ActivePages names. The way and
    /// direction page sets which way the vertical angle counts (AnglePrmIO.V0Direction): OK keeps the
    /// choice, Cancel leaves the setting as it was.
    /// </summary>
    public class InitialPrmForm : BaseFormNextPrev
    {
        /// <summary>The pages of the settings.</summary>
        public enum Pages
        {
            /// <summary>Which way the angles count.</summary>
            WayDirection,
        }

        private readonly GroupBox groupBox_V0;
        private readonly RadioButton radioButton_ClockWise;
        private readonly RadioButton radioButton_CounterClockWise;

        /// <summary>The settings of the instrument on the station (the station itself is not kept).</summary>
        public InitialPrmForm(Station station)
        {
            groupBox_V0 = new GroupBox();
            radioButton_ClockWise = new RadioButton();
            radioButton_CounterClockWise = new RadioButton();

            SuspendLayout();
            Text = "Initial settings";
            Name = "InitialPrmForm";
            groupBox_V0.Text = "Vertical angle (V0)";
            groupBox_V0.SetBounds(4, 4, 280, 76);
            radioButton_ClockWise.Name = "radioButton_ClockWise";
            radioButton_ClockWise.Text = "Clockwise (zenith 0)";
            radioButton_ClockWise.SetBounds(10, 20, 260, 22);
            radioButton_CounterClockWise.Name = "radioButton_CounterClockWise";
            radioButton_CounterClockWise.Text = "Counterclockwise";
            radioButton_CounterClockWise.SetBounds(10, 46, 260, 22);
            groupBox_V0.Controls.Add(radioButton_ClockWise);
            groupBox_V0.Controls.Add(radioButton_CounterClockWise);
            panel_Top.Controls.Add(groupBox_V0);
            PanelButton = false;
            ResumeLayout(false);

            ButtonOKType = ButtonOKType.OK;
            ButtonCancelType = ButtonCancelType.Cancel;
            ButtonOKClick += form_ButtonOKClick;
            ButtonCancelClick += delegate(object sender, EventArgs e) { Close(); };
            ActivePages = Pages.WayDirection;
        }

        /// <summary>The page shown.</summary>
        public Pages ActivePages { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            bool clockWise = new AnglePrmIO().V0Direction == AngleV0Direction.ClockWise;
            radioButton_ClockWise.Checked = clockWise;
            radioButton_CounterClockWise.Checked = !clockWise;
        }

        private void form_ButtonOKClick(object sender, EventArgs e)
        {
            try
            {
                AnglePrmIO.WriteV0Direction(radioButton_ClockWise.Checked ? AngleV0Direction.ClockWise : AngleV0Direction.CounterClockWise);
                CloseOK();
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }
    }
}
