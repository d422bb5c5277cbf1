using System.Drawing;
using System.Windows.Forms;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>The one status bar window shared by the program's forms.</summary>
    public class BaseHardStatusBarForm : Form
    {
        private static HardStatusBarForm s_Instance;

        public static HardStatusBarForm GetInstance()
        {
            if (s_Instance == null || s_Instance.IsDisposed)
            {
                s_Instance = new HardStatusBarForm();
            }
            return s_Instance;
        }
    }

    /// <summary>A thin window kept just below the form it belongs to.</summary>
    public class HardStatusBarForm : BaseHardStatusBarForm
    {
        public HardStatusBarForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Height = 24;
        }

        public void SetLocation(Form form)
        {
            Location = new Point(form.Left, form.Bottom);
            Width = form.Width;
        }
    }
}
