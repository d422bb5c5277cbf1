/*
 * Lays out the base measuring page in fixed pixel bounds. A message label sits in the top panel
 * and four identical result rows are built by AddRow on a 240-pixel back panel. To the right are a
 * hidden View button and a zooming picture, with the base's bottom and OK panels below them. The
 * controls are protected, so derived pages fill in titles, values, icons and information lines and
 * show the View button when they need it. OnAngleChanged is an empty hook for derived pages.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>
    /// A measuring page: a message line on top, four rows of results below it (each an icon, a title,
    /// a value with an icon after it, and a line of information under the value), a picture and a view
    /// button beside the rows, the OK and Cancel buttons at the lower right and four function buttons
    /// at the right edge.
    /// </summary>
    public partial class BaseMeasureForm : BaseFormNextPrev
    {
        /// <summary>Height of one result row.</summary>
        private const int RowHeight = 48;

        protected Panel panel_Back;
        protected PictureBox pictureBox;
        protected BaseButton button_View;
        protected Label label_Message;
        protected BasePictureBox pictureBox_Title1;
        protected BasePictureBox pictureBox_Title2;
        protected BasePictureBox pictureBox_Title3;
        protected BasePictureBox pictureBox_Title4;
        protected Label label_Title1;
        protected Label label_Title2;
        protected Label label_Title3;
        protected Label label_Title4;
        protected Label label_Data1;
        protected Label label_Data2;
        protected Label label_Data3;
        protected Label label_Data4;
        protected BasePictureBox pictureBox_Data1;
        protected BasePictureBox pictureBox_Data2;
        protected BasePictureBox pictureBox_Data3;
        protected BasePictureBox pictureBox_Data4;
        protected Label label_Info1;
        protected Label label_Info2;
        protected Label label_Info3;
        protected Label label_Info4;

        public BaseMeasureForm()
        {
            panel_Back = new Panel();
            pictureBox = new PictureBox();
            button_View = new BaseButton();
            label_Message = new Label();
            pictureBox_Title1 = new BasePictureBox();
            pictureBox_Title2 = new BasePictureBox();
            pictureBox_Title3 = new BasePictureBox();
            pictureBox_Title4 = new BasePictureBox();
            label_Title1 = new Label();
            label_Title2 = new Label();
            label_Title3 = new Label();
            label_Title4 = new Label();
            label_Data1 = new Label();
            label_Data2 = new Label();
            label_Data3 = new Label();
            label_Data4 = new Label();
            pictureBox_Data1 = new BasePictureBox();
            pictureBox_Data2 = new BasePictureBox();
            pictureBox_Data3 = new BasePictureBox();
            pictureBox_Data4 = new BasePictureBox();
            label_Info1 = new Label();
            label_Info2 = new Label();
            label_Info3 = new Label();
            label_Info4 = new Label();

            SuspendLayout();
            // The message strip spans the full 296-pixel width.
            panel_Top.SetBounds(0, 0, 296, 22);
            label_Message.Name = "label_Message";
            label_Message.SetBounds(2, 2, 292, 18);
            label_Message.Font = new Font("Tahoma", 8F, FontStyle.Regular);
            panel_Top.Controls.Add(label_Message);

            // The back panel starts under the message strip at y 22 and is 193 high, enough for
            // the four rows, which end at 186.
            panel_Back.SetBounds(0, 22, 240, 193);
            AddRow(0, pictureBox_Title1, label_Title1, label_Data1, pictureBox_Data1, label_Info1);
            AddRow(1, pictureBox_Title2, label_Title2, label_Data2, pictureBox_Data2, label_Info2);
            AddRow(2, pictureBox_Title3, label_Title3, label_Data3, pictureBox_Data3, label_Info3);
            AddRow(3, pictureBox_Title4, label_Title4, label_Data4, pictureBox_Data4, label_Info4);
            Controls.Add(panel_Back);

            // The right column runs from x 242 to 294, beside the 240-wide back panel.
            button_View.SetBounds(242, 26, 52, 28);
            button_View.Text = "View";
            // Hidden by default; a derived page shows it.
            button_View.Visible = false;
            pictureBox.SetBounds(242, 58, 52, 68);
            pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            Controls.Add(button_View);
            Controls.Add(pictureBox);

            // The bottom panel sits under the picture, from y 129 to 215, the same lower edge as
            // the back panel.
            panel_Bottom.SetBounds(240, 129, 56, 86);
            panel_ButtonOK.SetBounds(0, 0, 56, 85);
            ResumeLayout(false);
        }

        /// <summary>Called when the page's angle changes.</summary>
        protected virtual void OnAngleChanged()
        {
        }

        private void AddRow(int index, BasePictureBox titleIcon, Label title, Label data, BasePictureBox dataIcon, Label info)
        {
            // Rows are 48 pixels apart. E.g. index 2 gives y 96: the title icon goes at 100, the
            // title and value at 98, and the information line at 120, ending at 138 inside the
            // row.
            int y = index * RowHeight;
            titleIcon.SetBounds(2, y + 4, 16, 16);
            title.SetBounds(20, y + 2, 64, 20);
            title.Font = new Font("Tahoma", 9F, FontStyle.Regular);
            data.SetBounds(84, y + 2, 132, 20);
            data.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            // Value and information both end at x 216 and are right-aligned, so their ends line up
            // next to the value icon at x 220.
            data.TextAlign = ContentAlignment.MiddleRight;
            dataIcon.SetBounds(220, y + 4, 16, 16);
            info.SetBounds(20, y + 24, 196, 18);
            info.Font = new Font("Tahoma", 8F, FontStyle.Regular);
            info.TextAlign = ContentAlignment.MiddleRight;
            panel_Back.Controls.Add(titleIcon);
            panel_Back.Controls.Add(title);
            panel_Back.Controls.Add(data);
            panel_Back.Controls.Add(dataIcon);
            panel_Back.Controls.Add(info);
        }
    }
}
