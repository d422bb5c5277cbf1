using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>
    /// A window that runs a set of pages. The page manager is the window the program shows; each page
    /// (itself a BaseFormPageManage) is added to it and shown inside it, one at a time. Page moves called
    /// on a page go to its manager. The menu's End item calls the current page's OnMenuItemEndClick;
    /// the items a page adds to its BaseFormMenu are offered beside End while the page is shown.
    /// A page moved to remembers the page it came from; its Close() goes back there. A page left for
    /// another one is told so by OnDeactivate.
    /// </summary>
    public partial class BaseFormPageManage : Form
    {
        /// <summary>The upper part of a page's window. A page manager, whose window its pages fill, keeps it hidden.</summary>
        protected Panel panel_Top;
        /// <summary>The lower part of a page's window. A page manager, whose window its pages fill, keeps it hidden.</summary>
        protected Panel panel_Bottom;

        private readonly List<BaseFormPageManage> m_Pages = new List<BaseFormPageManage>();
        private BaseFormPageManage m_Manager;
        private BaseFormPageManage m_CurrentPage;
        private BaseFormPageManage m_StartPage;
        private BaseFormPageManage m_PreviousPage;
        private MainMenu m_Menu;
        private MenuItem m_MenuTop;
        private MenuItem m_MenuItemEnd;
        private MainMenu m_BaseFormMenu;
        private string m_MenuItemEndString = "End";
        private bool m_MenuItemEndVisible;

        public BaseFormPageManage()
        {
            KeyPreview = true;
            panel_Top = new Panel();
            panel_Bottom = new Panel();
            panel_Top.Visible = false;
            panel_Bottom.Visible = false;
            Controls.Add(panel_Top);
            Controls.Add(panel_Bottom);
        }

        /// <summary>The help topic of this window.</summary>
        public string HelpContents { get; set; }

        /// <summary>The text of the menu's End item.</summary>
        public string MenuItemEndString
        {
            get { return m_MenuItemEndString; }
            set
            {
                m_MenuItemEndString = value;
                if (m_MenuItemEnd != null) m_MenuItemEnd.Text = value;
            }
        }

        /// <summary>Whether the menu offers End while this window or page is shown.</summary>
        public bool MenuItemEndVisible
        {
            get { return m_MenuItemEndVisible; }
            set
            {
                m_MenuItemEndVisible = value;
                if (m_Manager != null) m_Manager.UpdateMenu();
                else if (Visible) UpdateMenu();
            }
        }

        /// <summary>
        /// The page's own menu items. They are not shown on the page itself: while the page is shown,
        /// the manager's menu offers them (in the order added) above its End item.
        /// </summary>
        protected MainMenu BaseFormMenu
        {
            get
            {
                if (m_BaseFormMenu == null) m_BaseFormMenu = new MainMenu();
                return m_BaseFormMenu;
            }
        }

        /// <summary>Whether this page is the one its manager shows now.</summary>
        internal bool IsCurrentPage
        {
            get { return m_Manager != null && m_Manager.m_CurrentPage == this; }
        }

        /// <summary>The window that runs this page: the manager it was added to, or itself.</summary>
        private BaseFormPageManage Manager
        {
            get { return m_Manager ?? this; }
        }

        /// <summary>Adds a page to the manager, hidden until it is moved to.</summary>
        public void Add(BaseFormPageManage page)
        {
            BaseFormPageManage manager = Manager;
            page.m_Manager = manager;
            page.TopLevel = false;
            page.FormBorderStyle = FormBorderStyle.None;
            page.Dock = DockStyle.Fill;
            page.Visible = false;
            manager.m_Pages.Add(page);
            manager.Controls.Add(page);
        }

        /// <summary>Makes the page the first one shown; shows it at once when the manager is already up.</summary>
        public void MoveToTheStartPage(BaseFormPageManage page)
        {
            BaseFormPageManage manager = Manager;
            page.m_PreviousPage = null;
            if (manager.Visible)
            {
                manager.ShowPage(page);
            }
            else
            {
                manager.m_StartPage = page;
            }
        }

        /// <summary>Which page a manager starts on.</summary>
        public enum DoShowOrHide
        {
            /// <summary>The first page added.</summary>
            Default,
        }

        /// <summary>Makes the page the value names the first one shown, as MoveToTheStartPage(int).</summary>
        public bool MoveToTheStartPage(DoShowOrHide page)
        {
            return MoveToTheStartPage((int)page);
        }

        /// <summary>
        /// Makes the page added as the index-th (from 0) the first one shown, as MoveToTheStartPage(page);
        /// false when no page was added as that one.
        /// </summary>
        public bool MoveToTheStartPage(int index)
        {
            List<BaseFormPageManage> pages = Manager.m_Pages;
            if (index < 0 || index >= pages.Count) return false;
            MoveToTheStartPage(pages[index]);
            return true;
        }

        /// <summary>
        /// Hides the current page and shows the given one, which then loads and is activated. The page
        /// remembers the page it came from, for its Close().
        /// </summary>
        public void MoveToThePage(BaseFormPageManage page)
        {
            BaseFormPageManage manager = Manager;
            if (manager.m_CurrentPage != null && manager.m_CurrentPage != page)
            {
                page.m_PreviousPage = manager.m_CurrentPage;
            }
            manager.ShowPage(page);
        }

        /// <summary>Moves to the page added as the index-th (from 0), as MoveToThePage(page); nothing when there is none.</summary>
        public void MoveToThePage(int index)
        {
            List<BaseFormPageManage> pages = Manager.m_Pages;
            if (index >= 0 && index < pages.Count) MoveToThePage(pages[index]);
        }

        /// <summary>
        /// On a page: goes back to the page it was entered from (see Close(page)); a page entered from
        /// none closes the manager with Cancel. On the manager itself: closes the window.
        /// </summary>
        public new void Close()
        {
            if (m_Manager == null)
            {
                base.Close();
            }
            else if (m_PreviousPage == null)
            {
                CloseAll(false);
            }
            else
            {
                Close(m_PreviousPage);
            }
        }

        /// <summary>Hides the current page and shows the given one again, which is activated but not loaded.</summary>
        public void Close(BaseFormPageManage page)
        {
            Manager.ShowPageBack(page);
        }

        /// <summary>Closes the manager and all its pages; true ends with OK, false with Cancel.</summary>
        public void CloseAll(bool ok)
        {
            BaseFormPageManage manager = Manager;
            manager.DialogResult = ok ? DialogResult.OK : DialogResult.Cancel;
            manager.Close();
        }

        /// <summary>Called each time the page is moved to, before OnActivated.</summary>
        protected virtual void OnPageLoad()
        {
        }

        /// <summary>Called each time the page becomes the one shown: when moved to, and when gone back to.</summary>
        protected virtual void OnActivated()
        {
        }

        /// <summary>Called each time the page stops being the one shown because another page is shown.</summary>
        protected virtual void OnDeactivate()
        {
        }

        /// <summary>Called just before the page is shown, before OnPageLoad and OnActivated.</summary>
        internal virtual void OnDisplaying()
        {
        }

        /// <summary>The menu's End item; by default it closes everything.</summary>
        protected virtual void OnMenuItemEndClick(object sender, EventArgs e)
        {
            CloseAll(false);
        }

        /// <summary>The instrument's MSR1 key (F1 here) was pressed on this page.</summary>
        protected virtual void OnMSR1KeyDown()
        {
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (m_StartPage != null)
            {
                ShowPage(m_StartPage);
                m_StartPage = null;
            }
            UpdateMenu();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.F1 && m_CurrentPage != null)
            {
                m_CurrentPage.OnMSR1KeyDown();
            }
        }

        private void ShowPage(BaseFormPageManage page)
        {
            Display(page);
            page.OnPageLoad();
            page.OnActivated();
        }

        private void ShowPageBack(BaseFormPageManage page)
        {
            Display(page);
            page.OnActivated();
        }

        private void Display(BaseFormPageManage page)
        {
            BaseFormPageManage previous = m_CurrentPage;
            m_CurrentPage = page;
            if (previous != null && previous != page)
            {
                previous.OnDeactivate();
                previous.Visible = false;
            }
            Text = page.Text;
            page.OnDisplaying();
            page.Visible = true;
            page.BringToFront();
            UpdateMenu();
        }

        /// <summary>
        /// Sets the menu for the page shown: its own items (see BaseFormMenu), then End when the page
        /// offers it. The menu bar appears the first time a page has something to offer.
        /// </summary>
        private void UpdateMenu()
        {
            if (m_Manager != null) return;
            BaseFormPageManage source = m_CurrentPage ?? this;
            bool visible = (m_CurrentPage != null) ? m_CurrentPage.MenuItemEndVisible : m_MenuItemEndVisible;
            List<MenuItem> pageItems = new List<MenuItem>();
            if (source.m_BaseFormMenu != null)
            {
                foreach (MenuItem item in source.m_BaseFormMenu.MenuItems)
                {
                    pageItems.Add(item);
                }
            }
            if (m_Menu == null)
            {
                if (!visible && pageItems.Count == 0) return;
                m_MenuItemEnd = new MenuItem(m_MenuItemEndString, MenuItemEnd_Click);
                m_MenuTop = new MenuItem("Menu");
                m_Menu = new MainMenu();
                m_Menu.MenuItems.Add(m_MenuTop);
                Menu = m_Menu;
            }
            m_MenuTop.MenuItems.Clear();
            foreach (MenuItem item in pageItems)
            {
                m_MenuTop.MenuItems.Add(CreateProxy(item));
            }
            m_MenuTop.MenuItems.Add(m_MenuItemEnd);
            m_MenuItemEnd.Visible = visible;
            m_MenuTop.Visible = visible || pageItems.Count > 0;
        }

        /// <summary>A menu entry of the manager that stands for a page's item: same text and state, its click clicks the item.</summary>
        private static MenuItem CreateProxy(MenuItem item)
        {
            MenuItem proxy = new MenuItem(item.Text, delegate(object sender, EventArgs e) { item.PerformClick(); });
            proxy.Enabled = item.Enabled;
            proxy.Checked = item.Checked;
            proxy.Visible = item.Visible;
            return proxy;
        }

        private void MenuItemEnd_Click(object sender, EventArgs e)
        {
            (m_CurrentPage ?? this).OnMenuItemEndClick(sender, e);
        }
    }
}
