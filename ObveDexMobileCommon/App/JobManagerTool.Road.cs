using System.Windows.Forms;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
    /// <summary>The check for a road job.</summary>
    public partial class JobManagerTool
    {
        /// <summary>
        /// Whether a road job is selected: a job holding road information (JobInfo); when not, the user is
        /// told so.
        /// </summary>
        public bool CheckSelected_JobRoad()
        {
            if (!CheckSelected_JobInfo()) return false;
            if (m_DataCenter.JobInfo != null) return true;
            MesBox.Show("The job is not a road job. Select a job holding road data.", MessageBoxIcon.Warning);
            return false;
        }
    }
}
