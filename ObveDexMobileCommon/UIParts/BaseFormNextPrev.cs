using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>
    /// A page with a work area on top, a lower area with the OK and Cancel buttons at its right, and
    /// four function buttons at the right edge. Without the lower area (PanelBottom false) the work
    /// area reaches down to a thin bar holding OK and Cancel side by side; without the function
    /// buttons (PanelButton false, or none of them has a text) the page uses their width too. A map (CadControl) on the page gets
    /// a "TS" button, placed as MapTsIcon says, that calls OnButtonTSClicked.
    /// </summary>
    public partial class BaseFormNextPrev : BaseFormPageManage
    {
        /// <summary>Width and height of the page area.</summary>
        private const int PageWidth = 318;
        private const int PageHeight = 215;
        /// <summary>Width of the function button column.</summary>
        private const int ButtonColumnWidth = 22;
        /// <summary>Height of the lower area.</summary>
        private const int BottomHeight = 86;
        /// <summary>Height of the OK/Cancel bar used without the lower area.</summary>
        private const int OKBarHeight = 26;

        protected Panel panel_ButtonOK;
        protected BaseButton button_First;
        protected BaseButton button_Second;
        protected BaseButton button_Third;
        protected BaseButton button_Fourth;
        private BaseButton button_OK;
        private BaseButton button_Cancel;
        private ButtonCancelType m_ButtonCancelType;
        private ButtonOKType m_ButtonOKType;
        private bool m_PanelBottom = true;
        private bool m_PanelButton = true;
        private bool m_ButtonColumn;
        private MapTsType m_MapTsIcon;
        private readonly List<Button> m_TSButtons = new List<Button>();

        public event EventHandler ButtonOKClick;
        public event EventHandler ButtonCancelClick;
        /// <summary>The instrument's MSR1 key.</summary>
        public event EventHandler ButtonMSR1Click;

        public BaseFormNextPrev()
        {
            panel_ButtonOK = new Panel();
            button_First = new BaseButton();
            button_Second = new BaseButton();
            button_Third = new BaseButton();
            button_Fourth = new BaseButton();
            button_OK = new BaseButton();
            button_Cancel = new BaseButton();
            ButtonOK = new BaseButtonLap(button_OK);

            SuspendLayout();
            panel_Top.Visible = true;
            panel_Bottom.Visible = true;
            BaseButton[] buttons = { button_First, button_Second, button_Third, button_Fourth };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].SetBounds(0, i * 53, ButtonColumnWidth, 50);
                buttons[i].TextChanged += delegate(object sender, EventArgs e) { FitButtonColumn(); };
                panel_Button.Controls.Add(buttons[i]);
            }
            panel_ButtonOK.Controls.Add(button_OK);
            panel_ButtonOK.Controls.Add(button_Cancel);
            panel_Bottom.Controls.Add(panel_ButtonOK);
            Controls.Add(panel_Button);
            ClientSize = new Size(PageWidth, PageHeight);
            LayoutPanels();
            ResumeLayout(false);

            button_OK.Click += delegate(object sender, EventArgs e) { OnButtonOKClick(e); };
            button_Cancel.Click += delegate(object sender, EventArgs e) { OnButtonCancelClick(e); };
            ButtonCancelType = ButtonCancelType.Menu;
            ButtonOKType = ButtonOKType.OK;
        }

        /// <summary>The OK button.</summary>
        public BaseButtonLap ButtonOK { get; private set; }

        /// <summary>What the Cancel button offers; its text follows.</summary>
        public ButtonCancelType ButtonCancelType
        {
            get { return m_ButtonCancelType; }
            set
            {
                m_ButtonCancelType = value;
                button_Cancel.Text = CancelText(value);
            }
        }

        /// <summary>What the OK button does; its text follows.</summary>
        public ButtonOKType ButtonOKType
        {
            get { return m_ButtonOKType; }
            set
            {
                m_ButtonOKType = value;
                button_OK.Text = OKText(value);
            }
        }

        /// <summary>The instrument mark shown on the page: where its map shows the TS button, if at all.</summary>
        public MapTsType MapTsIcon
        {
            get { return m_MapTsIcon; }
            set
            {
                m_MapTsIcon = value;
                PlaceTSButtons();
            }
        }

        /// <summary>
        /// Whether the page has its lower area (true, the default). Without it the work area (panel_Top)
        /// reaches down to a thin bar at the bottom with OK and Cancel side by side at its right.
        /// </summary>
        public bool PanelBottom
        {
            get { return m_PanelBottom; }
            set
            {
                m_PanelBottom = value;
                LayoutPanels();
            }
        }

        /// <summary>
        /// Whether the page has its four function buttons at the right edge (true, the default).
        /// Without them the work and lower areas take the full width.
        /// </summary>
        public bool PanelButton
        {
            get { return m_PanelButton; }
            set
            {
                m_PanelButton = value;
                LayoutPanels();
            }
        }

        /// <summary>Closes the manager and all its pages with OK.</summary>
        public void CloseOK()
        {
            CloseAll(true);
        }

        /// <summary>Sets a tab control of the page up: tabs on top, filling the area it is in.</summary>
        public void SetTabAlignment(TabControl tabControl)
        {
            tabControl.Alignment = TabAlignment.Top;
            tabControl.Dock = DockStyle.Fill;
        }

        /// <summary>The OK button was pressed; raises ButtonOKClick.</summary>
        protected virtual void OnButtonOKClick(EventArgs e)
        {
            Raise(ButtonOKClick, e);
        }

        /// <summary>The Cancel button was pressed; raises ButtonCancelClick.</summary>
        protected virtual void OnButtonCancelClick(EventArgs e)
        {
            Raise(ButtonCancelClick, e);
        }

        /// <summary>The TS button of the page's map was pressed (a station setup is wanted); by default nothing happens.</summary>
        protected virtual void OnButtonTSClicked()
        {
        }

        protected override void OnMSR1KeyDown()
        {
            Raise(ButtonMSR1Click, EventArgs.Empty);
        }

        /// <summary>Hides the function button column of a page without function button texts; gives each map of the page its TS button the first time the page is shown.</summary>
        internal override void OnDisplaying()
        {
            base.OnDisplaying();
            FitButtonColumn();
            if (m_TSButtons.Count == 0)
            {
                foreach (ObveDex.Mobile.Cad.CadControl map in FindMaps(this))
                {
                    Button button = new Button();
                    button.Text = "TS";
                    button.Size = new Size(30, 20);
                    button.Font = new Font("Tahoma", 7F, FontStyle.Bold);
                    button.BackColor = SystemColors.Control;
                    button.Click += delegate(object sender, EventArgs e) { OnButtonTSClicked(); };
                    map.Controls.Add(button);
                    m_TSButtons.Add(button);
                }
            }
            PlaceTSButtons();
        }

        private void PlaceTSButtons()
        {
            foreach (Button button in m_TSButtons)
            {
                Control map = button.Parent;
                button.Visible = m_MapTsIcon != MapTsType.Hide;
                if (m_MapTsIcon == MapTsType.Left)
                {
                    button.Location = new Point(2, 2);
                    button.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                }
                else
                {
                    button.Location = new Point(Math.Max(2, map.ClientSize.Width - button.Width - 2), 2);
                    button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                }
                button.BringToFront();
            }
        }

        private static IEnumerable<ObveDex.Mobile.Cad.CadControl> FindMaps(Control root)
        {
            foreach (Control child in root.Controls)
            {
                ObveDex.Mobile.Cad.CadControl map = child as ObveDex.Mobile.Cad.CadControl;
                if (map != null)
                {
                    yield return map;
                }
                else if (!(child is BaseFormPageManage))
                {
                    foreach (ObveDex.Mobile.Cad.CadControl inner in FindMaps(child))
                    {
                        yield return inner;
                    }
                }
            }
        }

        /// <summary>Places the work area, the lower area (or the OK/Cancel bar) and the function buttons.</summary>
        private void LayoutPanels()
        {
            m_ButtonColumn = m_PanelButton;
            int width = m_PanelButton ? PageWidth - ButtonColumnWidth : PageWidth;
            panel_Button.SetBounds(PageWidth - ButtonColumnWidth, 0, ButtonColumnWidth, PageHeight);
            panel_Button.Visible = m_PanelButton;
            if (m_PanelBottom)
            {
                panel_Top.SetBounds(0, 0, width, PageHeight - BottomHeight);
                panel_Bottom.SetBounds(0, PageHeight - BottomHeight, width, BottomHeight);
                panel_Bottom.Visible = true;
                if (panel_ButtonOK.Parent != panel_Bottom) panel_Bottom.Controls.Add(panel_ButtonOK);
                panel_ButtonOK.SetBounds(width - 56, 0, 56, BottomHeight - 1);
                button_OK.SetBounds(1, 1, 54, 40);
                button_Cancel.SetBounds(1, 43, 54, 40);
            }
            else
            {
                panel_Top.SetBounds(0, 0, width, PageHeight - OKBarHeight);
                panel_Bottom.Visible = false;
                if (panel_ButtonOK.Parent != this) Controls.Add(panel_ButtonOK);
                panel_ButtonOK.SetBounds(width - 116, PageHeight - OKBarHeight, 116, OKBarHeight);
                button_OK.SetBounds(1, 1, 56, OKBarHeight - 2);
                button_Cancel.SetBounds(59, 1, 56, OKBarHeight - 2);
                panel_ButtonOK.BringToFront();
            }
        }

        /// <summary>
        /// Hides the function button column while none of its buttons has a text, and shows it again when one
        /// gets one: the work area, the lower area and the OK/Cancel place widen (or narrow) by its width; the
        /// rest of the page's own layout stays.
        /// </summary>
        private void FitButtonColumn()
        {
            bool column = m_PanelButton && HasFunctionButtonText();
            if (column == m_ButtonColumn) return;
            m_ButtonColumn = column;
            int change = column ? -ButtonColumnWidth : ButtonColumnWidth;
            panel_Button.Visible = column;
            panel_Top.Width += change;
            panel_Bottom.Width += change;
            panel_ButtonOK.Left += change;
        }

        private bool HasFunctionButtonText()
        {
            foreach (Control button in panel_Button.Controls)
            {
                if (button.Text.Length > 0) return true;
            }
            return false;
        }

        private void Raise(EventHandler handler, EventArgs e)
        {
            if (handler != null) handler(this, e);
        }

        private static string OKText(ButtonOKType type)
        {
            switch (type)
            {
                case ButtonOKType.MSR:
                    return "MSR";
                case ButtonOKType.Next:
                case ButtonOKType.RightEnd:
                case ButtonOKType.NextPage:
                case ButtonOKType.NextMeasurePage:
                case ButtonOKType.NextArrow:
                    return "Next";
                case ButtonOKType.Save:
                    return "Save";
                case ButtonOKType.None:
                    return string.Empty;
                case ButtonOKType.Measure:
                case ButtonOKType.MEASURE_O:
                    return "Meas";
                case ButtonOKType.Stakeout:
                    return "Stakeout";
                default:
                    return "OK";
            }
        }

        private static string CancelText(ButtonCancelType type)
        {
            switch (type)
            {
                case ButtonCancelType.Menu:
                    return "Menu";
                case ButtonCancelType.Terminate:
                    return "Quit";
                case ButtonCancelType.Prev:
                case ButtonCancelType.Back:
                case ButtonCancelType.Right:
                case ButtonCancelType.PrevPage:
                    return "Back";
                case ButtonCancelType.Cancel:
                    return "Cancel";
                case ButtonCancelType.Undo:
                    return "Undo";
                case ButtonCancelType.None:
                    return string.Empty;
                case ButtonCancelType.Close:
                    return "Close";
                default:
                    return "Esc";
            }
        }
    }
}
