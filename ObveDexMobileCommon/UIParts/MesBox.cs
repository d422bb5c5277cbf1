/*
 * Shows a modal dialog made from a Form, a Label and one or two Buttons whose texts the caller can
 * set. The short overload derives the buttons and the caption from the icon and calls the full
 * overload. The full overload maps the button set to one or two DialogResults, lays out the
 * controls at fixed positions and returns the result of the button pressed.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>
    /// The program's message box: a text, a caption and one or two buttons whose texts the caller gives
    /// (an empty text falls back to the plain button name).
    /// </summary>
    public static class MesBox
    {
        /// <summary>A message with a caption after its icon; a question asks Yes or No.</summary>
        public static DialogResult Show(string text, MessageBoxIcon icon)
        {
            // Only Question gets two buttons; every other icon gets one OK, and any icon besides
            // Question, Warning and Error gets the caption Information.
            MessageBoxButtons buttons = (icon == MessageBoxIcon.Question) ? MessageBoxButtons.YesNo : MessageBoxButtons.OK;
            string caption = (icon == MessageBoxIcon.Question) ? "Question" : (icon == MessageBoxIcon.Warning) ? "Warning" : (icon == MessageBoxIcon.Error) ? "Error" : "Information";
            return Show(text, caption, buttons, icon, null, null);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, string button1Text, string button2Text)
        {
            // The defaults mean a single OK, and None in second means there is no second button. A
            // button set not handled below, such as YesNoCancel, also ends up as a single OK.
            DialogResult first = DialogResult.OK;
            DialogResult second = DialogResult.None;
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel:
                    second = DialogResult.Cancel;
                    break;
                case MessageBoxButtons.YesNo:
                    first = DialogResult.Yes;
                    second = DialogResult.No;
                    break;
            }

            using (Form form = new Form())
            {
                form.Text = caption;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                // Hides the title-bar buttons and leaves the dialog's own buttons.
                form.ControlBox = false;
                form.ClientSize = new Size(300, 130);
                Label label = new Label();
                label.Text = text;
                label.Location = new Point(8, 8);
                label.Size = new Size(284, 76);
                form.Controls.Add(label);
                // One button sits at x 110, centred in the 300-pixel client because 110 + 80/2 =
                // 150; two buttons sit at 50 and 170, with 40 pixels between them.
                AddButton(form, button1Text, first, (second == DialogResult.None) ? 110 : 50);
                if (second != DialogResult.None)
                {
                    AddButton(form, button2Text, second, 170);
                }
                // Returns the DialogResult of the pressed button; the using block disposes the
                // form and its controls afterwards.
                return form.ShowDialog(Form.ActiveForm);
            }
        }

        private static void AddButton(Form form, string text, DialogResult result, int x)
        {
            Button button = new Button();
            // A null or empty text shows the result's name instead, such as Yes or Cancel.
            button.Text = string.IsNullOrEmpty(text) ? result.ToString() : text;
            button.DialogResult = result;
            button.Location = new Point(x, 92);
            button.Size = new Size(80, 30);
            form.Controls.Add(button);
        }
    }
}
