using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>
    /// A page with a work area on top, a guide picture and guide text below it, the OK and Cancel
    /// buttons at the lower right and four function buttons at the right edge.
    /// </summary>
    public class BaseFormNextPrevPicture : BaseFormPageManage
    {
        protected Panel panel_Top;
        protected Panel panel_Bottom;
        protected Panel panel_Button;
        protected Panel panel_ButtonOK;
        protected PictureBox pictureBox_Mes;
        protected TextBox textBox_Mes;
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

        public BaseFormNextPrevPicture()
        {
            panel_Top = new Panel();
            panel_Bottom = new Panel();
            panel_Button = new Panel();
            panel_ButtonOK = new Panel();
            pictureBox_Mes = new PictureBox();
            textBox_Mes = new TextBox();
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
            panel_Button.SetBounds(296, 0, 22, 215);
            panel_ButtonOK.SetBounds(240, 0, 56, 85);
            pictureBox_Mes.SetBounds(0, 0, 64, 80);
            pictureBox_Mes.SizeMode = PictureBoxSizeMode.Zoom;
            textBox_Mes.SetBounds(66, 0, 172, 80);
            textBox_Mes.Multiline = true;
            textBox_Mes.ReadOnly = true;
            textBox_Mes.BorderStyle = BorderStyle.None;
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
            panel_Bottom.Controls.Add(pictureBox_Mes);
            panel_Bottom.Controls.Add(textBox_Mes);
            panel_Bottom.Controls.Add(panel_ButtonOK);
            Controls.Add(panel_Top);
            Controls.Add(panel_Bottom);
            Controls.Add(panel_Button);
            ClientSize = new Size(318, 215);
            ResumeLayout(false);

            button_OK.Click += delegate(object sender, EventArgs e) { Raise(ButtonOKClick, e); };
            button_Cancel.Click += delegate(object sender, EventArgs e) { Raise(ButtonCancelClick, e); };
            ButtonCancelType = ButtonCancelType.Menu;
            ButtonOKType = ButtonOKType.OK;
        }

        /// <summary>The OK button.</summary>
        public BaseButtonLap ButtonOK { get; private set; }

        /// <summary>What the Cancel button offers: the menu, or stopping a measurement.</summary>
        public ButtonCancelType ButtonCancelType
        {
            get { return m_ButtonCancelType; }
            set
            {
                m_ButtonCancelType = value;
                button_Cancel.Text = (value == ButtonCancelType.Menu) ? "Menu" : "Esc";
            }
        }

        /// <summary>What the OK button does: confirm, or measure.</summary>
        public ButtonOKType ButtonOKType
        {
            get { return m_ButtonOKType; }
            set
            {
                m_ButtonOKType = value;
                button_OK.Text = (value == ButtonOKType.MSR) ? "MSR" : "OK";
            }
        }

        /// <summary>The instrument mark shown on the page.</summary>
        public MapTsType MapTsIcon { get; set; }

        protected override void OnMSR1KeyDown()
        {
            Raise(ButtonMSR1Click, EventArgs.Empty);
        }

        private void Raise(EventHandler handler, EventArgs e)
        {
            if (handler != null) handler(this, e);
        }
    }
}
