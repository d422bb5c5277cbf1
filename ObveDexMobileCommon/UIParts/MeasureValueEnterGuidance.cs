using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>
    /// Helps entering measured values. A box whose value can only be picked (a drop-down list) asks for a
    /// value typed in when it is clicked or Enter is pressed on it; the value then stands first in its list
    /// and is chosen (as a number with three decimals, as the distance boxes show it). Any other box entered has its text selected, so a value typed replaces it.
    /// </summary>
    public static class MeasureValueEnterGuidance
    {
        /// <summary>Lets the value of the target (often the box itself) be entered from the box.</summary>
        public static void SetTextBox(Control box, Control target)
        {
            box.Click += delegate(object sender, EventArgs e) { Ask(target); };
            box.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Enter) Ask(target);
            };
            box.Enter += delegate(object sender, EventArgs e)
            {
                TextBox textBox = target as TextBox;
                ComboBox comboBox = target as ComboBox;
                if (textBox != null) textBox.SelectAll();
                else if (comboBox != null && comboBox.DropDownStyle != ComboBoxStyle.DropDownList) comboBox.SelectAll();
            };
        }

        /// <summary>Asks the value of a drop-down list box and puts it first in its list, chosen.</summary>
        private static void Ask(Control target)
        {
            ComboBox comboBox = target as ComboBox;
            if (comboBox == null || comboBox.DropDownStyle != ComboBoxStyle.DropDownList || !comboBox.Enabled) return;
            string text;
            using (ValueForm form = new ValueForm(comboBox.Text))
            {
                if (form.ShowDialog(comboBox.FindForm()) != DialogResult.OK) return;
                text = form.Value;
            }
            double number;
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) return;
            text = number.ToString("F3", CultureInfo.InvariantCulture);
            comboBox.Items.Remove(text);
            comboBox.Items.Insert(0, text);
            comboBox.SelectedIndex = 0;
        }

        /// <summary>The dialog a value is typed in.</summary>
        private sealed class ValueForm : Form
        {
            private readonly TextBox textBox_Value;

            public ValueForm(string value)
            {
                Text = "Enter value";
                FormBorderStyle = FormBorderStyle.FixedDialog;
                StartPosition = FormStartPosition.CenterParent;
                ControlBox = false;
                ClientSize = new Size(220, 80);
                textBox_Value = new TextBox();
                textBox_Value.Name = "textBox_Value";
                textBox_Value.Text = value;
                textBox_Value.SetBounds(8, 10, 204, 22);
                Button ok = new Button();
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                ok.SetBounds(56, 44, 74, 28);
                Button cancel = new Button();
                cancel.Text = "Cancel";
                cancel.DialogResult = DialogResult.Cancel;
                cancel.SetBounds(138, 44, 74, 28);
                Controls.Add(textBox_Value);
                Controls.Add(ok);
                Controls.Add(cancel);
                AcceptButton = ok;
                CancelButton = cancel;
            }

            public string Value
            {
                get { return textBox_Value.Text.Trim(); }
            }
        }
    }
}
