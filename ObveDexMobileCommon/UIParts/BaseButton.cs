using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>
    /// A page button with an icon beside or above its text. A text that does not fit across the button
    /// runs down it when the button is taller than wide (the function buttons at a page's edge), in a
    /// smaller font when that makes it fit.
    /// </summary>
    public class BaseButton : Button
    {
        private Icon m_Icon;
        private ImagePosition m_ImagePosition;
        private bool m_Pressed;

        public ButtonType ButtonType { get; set; }

        public Icon Icon
        {
            get { return m_Icon; }
            set
            {
                m_Icon = value;
                Image = (value == null) ? null : value.ToBitmap();
            }
        }

        /// <summary>A second, smaller icon.</summary>
        public Icon IconSub { get; set; }

        /// <summary>The icon shown while the button is disabled.</summary>
        public Icon Icon_Disable { get; set; }

        public ImagePosition ImagePosition
        {
            get { return m_ImagePosition; }
            set
            {
                m_ImagePosition = value;
                TextImageRelation = (value == ImagePosition.Top) ? TextImageRelation.ImageAboveText : TextImageRelation.ImageBeforeText;
            }
        }

        /// <summary>
        /// Draws the text itself when it does not fit on one line across the button: down the button
        /// when the button is taller than wide, else across it; in a smaller font where that makes it fit.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (Image != null || string.IsNullOrEmpty(Text) || TextWidth(Font) <= Width - 8)
            {
                base.OnPaint(e);
                return;
            }
            bool vertical = Height > Width;
            int room = vertical ? Height - 4 : Width - 4;
            ButtonState state = !Enabled ? ButtonState.Inactive : m_Pressed ? ButtonState.Pushed : ButtonState.Normal;
            ControlPaint.DrawButton(e.Graphics, ClientRectangle, state);
            Font font = Font;
            for (float size = Font.Size - 0.5f; size >= 6f && TextWidth(font) > room; size -= 0.5f)
            {
                if (font != Font) font.Dispose();
                font = new Font(Font.FontFamily, size, Font.Style);
            }
            Color color = Enabled ? ForeColor : SystemColors.GrayText;
            using (SolidBrush brush = new SolidBrush(color))
            using (StringFormat format = new StringFormat())
            {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.EllipsisCharacter;
                if (vertical)
                {
                    e.Graphics.TranslateTransform(Width / 2f, Height / 2f);
                    e.Graphics.RotateTransform(90);
                    e.Graphics.DrawString(Text, font, brush, new RectangleF(-Height / 2f + 2, -Width / 2f, Height - 4, Width), format);
                    e.Graphics.ResetTransform();
                }
                else
                {
                    e.Graphics.DrawString(Text, font, brush, new RectangleF(2, 0, Width - 4, Height), format);
                }
            }
            if (font != Font) font.Dispose();
            if (Focused && ShowFocusCues)
            {
                ControlPaint.DrawFocusRectangle(e.Graphics, Rectangle.Inflate(ClientRectangle, -3, -3));
            }
        }

        private int TextWidth(Font font)
        {
            return TextRenderer.MeasureText(Text, font, Size.Empty, TextFormatFlags.NoPadding).Width;
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            m_Pressed = mevent.Button == MouseButtons.Left;
            base.OnMouseDown(mevent);
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            m_Pressed = false;
            base.OnMouseUp(mevent);
            Invalidate();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }
    }

    /// <summary>A page's button as the page offers it: its text and state, and the button control itself.</summary>
    public class BaseButtonLap
    {
        public BaseButtonLap(BaseButton control)
        {
            Control = control;
        }

        public BaseButton Control { get; private set; }

        public string Text
        {
            get { return Control.Text; }
            set { Control.Text = value; }
        }

        public bool Enabled
        {
            get { return Control.Enabled; }
            set { Control.Enabled = value; }
        }
    }
}
