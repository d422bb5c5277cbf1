using System.Windows.Forms;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
    /// <summary>Checks on the current job.</summary>
    public partial class JobManagerTool
    {
        private readonly DataCenter m_DataCenter;

        public JobManagerTool(DataCenter dataCenter)
        {
            m_DataCenter = dataCenter;
        }

        /// <summary>Whether a job is selected; when none is, the user is told so.</summary>
        public bool CheckSelected_JobInfo()
        {
            if (m_DataCenter.DBConnection != null) return true;
            MesBox.Show("No job is selected. Open a job first.", MessageBoxIcon.Warning);
            return false;
        }
    }
}
