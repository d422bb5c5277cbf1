using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data.SqlServerCe;
using System.Reflection;
using System.Windows.Forms;
using ObveDex.Mobile.App;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.DBManager;
using ObveDex.Mobile.Menu;
using ObveDex.Mobile.UIParts;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObveDex.Tests
{
    /// <summary>
    /// Plays a user's steps on a program's windows: the program runs its own modal loop on the test's
    /// thread, and a timer on that loop runs the steps in turn, each until it returns true.
    /// </summary>
    internal static class UiDriver
    {
        public static T Run<T>(Func<T> program, params Func<bool>[] steps)
        {
            Queue<Func<bool>> queue = new Queue<Func<bool>>(steps);
            Exception failure = null;
            DateTime deadline = DateTime.Now.AddSeconds(30);
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                try
                {
                    if (DateTime.Now > deadline) throw new TimeoutException("step " + (steps.Length - queue.Count) + " never completed");
                    while (queue.Count > 0 && queue.Peek()()) queue.Dequeue();
                }
                catch (Exception e)
                {
                    failure = failure ?? e;
                    Console.Error.WriteLine(e);
                    queue.Clear();
                    foreach (Form form in Application.OpenForms.Cast<Form>().Reverse().ToList()) form.Close();
                    Application.ExitThread();
                }
            };
            timer.Start();
            try
            {
                T result = program();
                if (failure != null) throw new Exception("UI step failed", failure);
                Assert.Empty(queue);
                return result;
            }
            finally
            {
                timer.Dispose();
            }
        }

        /// <summary>Starts the menu program with these arguments and runs the menu entry with this title (a child entry is found too).</summary>
        public static void RunMenu(string[] args, string title, params Func<bool>[] steps)
        {
            Func<bool>[] choose =
            {
                () => Menu() != null,
                () => { MainMenuForm menu = Menu(); menu.BeginInvoke((MethodInvoker)(() => menu.Run(Node(menu, title)))); return true; },
            };
            Func<bool>[] close = { () => Page() == null && Dialog() == null, () => { Menu().Close(); return true; } };
            Run(() => { ObveDex.Mobile.Menu.Program.Main(args); return 0; }, choose.Concat(steps).Concat(close).ToArray());
        }

        private static MainMenuForm Menu()
        {
            return Application.OpenForms.OfType<MainMenuForm>().FirstOrDefault();
        }

        private static TreeNode Node(MainMenuForm menu, string title)
        {
            TreeView tree = All(menu).OfType<TreeView>().Single();
            return Nodes(tree.Nodes).First(n => n.Text == title);
        }

        private static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                yield return node;
                foreach (TreeNode child in Nodes(node.Nodes)) yield return child;
            }
        }

        /// <summary>One value read from the job database file.</summary>
        public static object Scalar(string job, string sql)
        {
            using (DBConnection connection = new DBConnection(job))
            using (SqlCeCommand command = connection.SqlConnection.CreateCommand())
            {
                command.CommandText = sql;
                return command.ExecuteScalar();
            }
        }

        /// <summary>The user presses Enter in the control.</summary>
        public static void PressEnter(Control control)
        {
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { new KeyEventArgs(Keys.Enter) });
        }

        /// <summary>The user taps the control.</summary>
        public static void Tap(Control control)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>Whether the control lies wholly inside its parent, nothing of it cut off or out of reach.</summary>
        public static bool Unclipped(Control control)
        {
            return control.Parent.ClientRectangle.Contains(control.Bounds);
        }

        /// <summary>Writes an observations file for the instrument stand-in and points it there.</summary>
        public static void Observations(params string[] lines)
        {
            string file = Path.Combine(Path.GetTempPath(), "obvedex-obs-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllLines(file, lines);
            Environment.SetEnvironmentVariable("OBVEDEX_TS_OBSERVATIONS", file);
        }

        /// <summary>The dialog on top, if one is open.</summary>
        /// <summary>Sets up the job's station at the point with the instrument height, as the station setup page does.</summary>
        public static void SetUpStation(DataCenter dataCenter, Coordinate point, double instrumentHeight)
        {
            Station station = new Station();
            station.SetInstrumentCoordinate(point);
            station.SetInstrumentHeight(instrumentHeight);
            StationControl.AddToDBLocalStation(dataCenter, station);
            dataCenter.CurrentStation.Copy(station);
        }

        /// <summary>Presses the OK button of the page shown, when it is enabled and no dialog is open.</summary>
        public static bool ClickOK()
        {
            BaseFormNextPrev page = Page() as BaseFormNextPrev;
            if (page == null || Dialog() != null || !page.ButtonOK.Enabled) return false;
            page.BeginInvoke((MethodInvoker)page.ButtonOK.Control.PerformClick);
            return true;
        }

        /// <summary>Chooses the last entry (End) of the page manager's menu.</summary>
        public static bool End()
        {
            Form manager = (Form)Page().Parent;
            manager.BeginInvoke((MethodInvoker)manager.Menu.MenuItems[0].MenuItems.Cast<MenuItem>().Last().PerformClick);
            return true;
        }

        public static Form Dialog()
        {
            return Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal && !(f is BaseFormPageManage));
        }

        /// <summary>The page shown by the open page manager.</summary>
        public static BaseFormPageManage Page()
        {
            Form manager = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is BaseFormPageManage);
            return manager == null ? null : manager.Controls.OfType<BaseFormPageManage>().FirstOrDefault(p => p.Visible);
        }

        public static IEnumerable<Control> All(Control root)
        {
            foreach (Control child in root.Controls)
            {
                yield return child;
                foreach (Control inner in All(child)) yield return inner;
            }
        }

        public static Control Find(Control root, string text)
        {
            return All(root).FirstOrDefault(c => c.Visible && c.Text == text);
        }

        /// <summary>
        /// Clicks the enabled button with this text, on the top dialog or else the current page. The click
        /// is posted, so that a dialog it opens runs its loop outside the driver's timer.
        /// </summary>
        public static bool Click(string text)
        {
            Control root = (Control)Dialog() ?? Page();
            Button button = root == null ? null : All(root).OfType<Button>().FirstOrDefault(b => b.Visible && b.Enabled && b.Text == text);
            if (button == null) return false;
            button.BeginInvoke((MethodInvoker)button.PerformClick);
            return true;
        }
    }
}
