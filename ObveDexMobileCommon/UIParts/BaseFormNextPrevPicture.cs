using System.Windows.Forms;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>
    /// A page with a work area on top, a guide picture and guide text below it, the OK and Cancel
    /// buttons at the lower right and four function buttons at the right edge. A page draws a sketch in
    /// the guide picture through OnPaintDraw.
    /// </summary>
    public class BaseFormNextPrevPicture : BaseFormNextPrev
    {
        protected PictureBox pictureBox_Mes;
        protected TextBox textBox_Mes;

        public BaseFormNextPrevPicture()
        {
            pictureBox_Mes = new PictureBox();
            textBox_Mes = new TextBox();

            SuspendLayout();
            pictureBox_Mes.SetBounds(0, 0, 64, 80);
            pictureBox_Mes.SizeMode = PictureBoxSizeMode.Zoom;
            textBox_Mes.SetBounds(66, 0, 172, 80);
            textBox_Mes.Multiline = true;
            textBox_Mes.ReadOnly = true;
            textBox_Mes.BorderStyle = BorderStyle.None;
            panel_Bottom.Controls.Add(pictureBox_Mes);
            panel_Bottom.Controls.Add(textBox_Mes);
            ResumeLayout(false);
            pictureBox_Mes.Paint += delegate(object sender, PaintEventArgs e) { OnPaintDraw(new DrawDraw(e.Graphics)); };
        }

        /// <summary>Draws the page's sketch in the guide picture; nothing here.</summary>
        protected virtual void OnPaintDraw(DrawDraw draw)
        {
        }
    }
}
