/*
 * A tree menu window. The constructor walks each module's AppMenu recursively into tree nodes,
 * stores each AppMenuItem in its node's Tag, and puts every icon into one shared ImageList. A
 * double click or Enter on a node calls Run. Run calls the item's ExecFunc with the
 * AppInstanceData given at construction and shows any exception through ExceptionMessage.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ObveDex.Mobile.App;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.Menu
{
    /// <summary>
    /// The main menu: every module's entries with their icons, child entries beneath them. Choosing
    /// an entry (double click or Enter) runs it with the program's AppInstanceData.
    /// </summary>
    internal class MainMenuForm : Form
    {
        private readonly AppInstanceData m_AppInstanceData;
        private readonly TreeView m_Tree = new TreeView();
        private readonly ImageList m_Icons = new ImageList();

        public MainMenuForm(AppInstanceData appInstanceData, RootModule[] modules)
        {
            m_AppInstanceData = appInstanceData;
            string job = appInstanceData.DataCenter.JobName;
            // A null job name shows as no job in the title.
            Text = "ObveDex Mobile - " + (job ?? "no job");
            ClientSize = new Size(318, 215);
            m_Icons.ImageSize = new Size(16, 16);
            m_Tree.ImageList = m_Icons;
            m_Tree.Dock = DockStyle.Fill;
            m_Tree.NodeMouseDoubleClick += delegate(object sender, TreeNodeMouseClickEventArgs e) { Run(e.Node); };
            m_Tree.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Enter && m_Tree.SelectedNode != null) Run(m_Tree.SelectedNode);
            };
            foreach (RootModule module in modules)
            {
                AddItems(m_Tree.Nodes, module.AppMenu);
            }
            // All levels start expanded, so child entries show without opening their parents.
            m_Tree.ExpandAll();
            Controls.Add(m_Tree);
        }

        private void AddItems(TreeNodeCollection nodes, AppMenuItem[] items)
        {
            // A null child list ends the recursion for that branch.
            if (items == null) return;
            foreach (AppMenuItem item in items)
            {
                TreeNode node = nodes.Add(item.Title);
                node.Tag = item;
                if (item.LargeIcon != null)
                {
                    // Each icon is appended, so its index is the count minus one; the third icon
                    // added, for example, gets index 2. Items without an icon keep the tree's
                    // default index.
                    m_Icons.Images.Add(item.LargeIcon);
                    node.ImageIndex = node.SelectedImageIndex = m_Icons.Images.Count - 1;
                }
                AddItems(node.Nodes, item.ChildMenu);
            }
        }

        internal void Run(TreeNode node)
        {
            // Every node carries the AppMenuItem that AddItems put in its Tag; an item without
            // ExecFunc does nothing.
            AppMenuItem item = (AppMenuItem)node.Tag;
            if (item.ExecFunc == null) return;
            try
            {
                item.ExecFunc(m_AppInstanceData);
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }
    }
}
