using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>Short notices that close themselves; the caller does not wait for them.</summary>
    public static class MesBoxTimerFormEx
    {
        /// <summary>How long a notice stays, in milliseconds.</summary>
        private const int ShowTime = 1000;

        /// <summary>Says "Recorded." for about a second.</summary>
        public static void ShowRecordedMessage()
        {
            ShowMessage("Recorded.");
        }

        private static void ShowMessage(string text)
        {
            Form form = new Form();
            form.FormBorderStyle = FormBorderStyle.FixedSingle;
            form.ControlBox = false;
            form.ShowInTaskbar = false;
            form.TopMost = true;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.ClientSize = new Size(160, 50);
            Label label = new Label();
            label.Text = text;
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.Dock = DockStyle.Fill;
            form.Controls.Add(label);

            Timer timer = new Timer();
            timer.Interval = ShowTime;
            // Disposed rather than closed: a window shown beside a modal one (such as a page manager
            // run by ShowDialog) ignores Close while that one is open.
            timer.Tick += delegate(object sender, EventArgs e)
            {
                timer.Dispose();
                form.Dispose();
            };
            form.Show();
            timer.Start();
        }
    }
}
