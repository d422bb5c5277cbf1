using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>
    /// A page with a work area on top, a lower area with the OK and Cancel buttons at its right, and
    /// four function buttons at the right edge.
    /// </summary>
    public class BaseFormNextPrev : BaseFormPageManage
    {
        protected Panel panel_Button;
        protected Panel panel_ButtonOK;
        protected BaseButton button_First;
        protected BaseButton button_Second;
        protected BaseButton button_Third;
        protected BaseButton button_Fourth;
        private BaseButton button_OK;
        private BaseButton button_Cancel;
        private ButtonCancelType m_ButtonCancelType;
        private ButtonOKType m_ButtonOKType;

        public event EventHandler ButtonOKClick;
        public event EventHandler ButtonCancelClick;
        /// <summary>The instrument's MSR1 key.</summary>
        public event EventHandler ButtonMSR1Click;

        public BaseFormNextPrev()
        {
            panel_Button = new Panel();
            panel_ButtonOK = new Panel();
            button_First = new BaseButton();
            button_Second = new BaseButton();
            button_Third = new BaseButton();
            button_Fourth = new BaseButton();
            button_OK = new BaseButton();
            button_Cancel = new BaseButton();
            ButtonOK = new BaseButtonLap(button_OK);

            SuspendLayout();
            panel_Top.SetBounds(0, 0, 296, 129);
            panel_Bottom.SetBounds(0, 129, 296, 85);
            panel_Top.Visible = true;
            panel_Bottom.Visible = true;
            panel_Button.SetBounds(296, 0, 22, 215);
            panel_ButtonOK.SetBounds(240, 0, 56, 85);
            button_OK.SetBounds(1, 1, 54, 40);
            button_Cancel.SetBounds(1, 43, 54, 40);
            BaseButton[] buttons = { button_First, button_Second, button_Third, button_Fourth };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].SetBounds(0, i * 53, 22, 50);
                panel_Button.Controls.Add(buttons[i]);
            }
            panel_ButtonOK.Controls.Add(button_OK);
            panel_ButtonOK.Controls.Add(button_Cancel);
            panel_Bottom.Controls.Add(panel_ButtonOK);
            Controls.Add(panel_Button);
            ClientSize = new Size(318, 215);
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

        /// <summary>The instrument mark shown on the page.</summary>
        public MapTsType MapTsIcon { get; set; }

        /// <summary>Closes the manager and all its pages with OK.</summary>
        public void CloseOK()
        {
            CloseAll(true);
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

        protected override void OnMSR1KeyDown()
        {
            Raise(ButtonMSR1Click, EventArgs.Empty);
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
                    return "Next";
                case ButtonOKType.Measure:
                    return "Meas";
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
                    return "Back";
                default:
                    return "Esc";
            }
        }
    }
}
