using System;
using System.Windows.Forms;

namespace ObveDex.Mobile.Menu
{
    using ObveDex.Mobile.App;
    using ObveDex.Mobile.Common;
    using ObveDex.Mobile.Common.CommandLine;

    /// <summary>
    /// The menu program: opens the job database file named on the command line (created when new),
    /// creates the modules and shows their menu entries. Usage: ObveDexMobile [JOB.sdf]
    /// </summary>
    internal static class Program
    {
        [STAThread]
        internal static void Main(string[] args)
        {
            RegistryMgr.RegistryRoot = @"Software\ObveDex\TS-Mode";
            RegistryMgr.ApplicationName = "ObveDexMobile";
            using (DataCenter dataCenter = new DataCenter())
            {
                string job = CommandLineArgs.GetJobFile(args);
                if (job != null)
                {
                    dataCenter.OpenJob(job);
                }
                AppInstanceData appInstanceData = new AppInstanceData(dataCenter, new StationSetup());
                RootModule[] modules = { new StakeoutAngleDist(), new StakeoutCoord(), new StakeoutOffset(), new SurveyXSection() };
                Application.Run(new MainMenuForm(appInstanceData, modules));
            }
        }
    }
}
