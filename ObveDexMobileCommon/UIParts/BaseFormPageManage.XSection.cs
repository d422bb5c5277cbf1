using System.Collections.Generic;
using System.Windows.Forms;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>Going back to a page by its number, and on to the page after this one.</summary>
    public partial class BaseFormPageManage
    {
        /// <summary>The column of function buttons of a page (BaseFormNextPrev fills it); a page manager keeps it hidden and empty.</summary>
        protected Panel panel_Button = new Panel();

        /// <summary>Goes back to the page added as the index-th (from 0), as Close(page); nothing when there is none.</summary>
        public void Close(int index)
        {
            List<BaseFormPageManage> pages = Manager.m_Pages;
            if (index >= 0 && index < pages.Count) Close(pages[index]);
        }

        /// <summary>Moves on to the page added after this one, as MoveToThePage(page); false when there is none.</summary>
        protected bool MoveToTheNextPage()
        {
            List<BaseFormPageManage> pages = Manager.m_Pages;
            int index = pages.IndexOf(this);
            if (index < 0 || index + 1 >= pages.Count) return false;
            MoveToThePage(pages[index + 1]);
            return true;
        }
    }
}
