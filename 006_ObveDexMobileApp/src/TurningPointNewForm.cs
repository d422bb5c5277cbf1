using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// The page that makes the next point measured a new turning point (TP n, numbered on from those of
    /// the section). OK takes it and goes back; Back goes back to an ordinary point (the type box given,
    /// ComboBoxString, back on its first entry).
    /// </summary>
    internal sealed class TurningPointNewForm : BaseFormNextPrev
    {
        private readonly XSecData m_Data;
        private readonly Label label_Name;
        private readonly Label label_Help;
        private int m_Number;

        public TurningPointNewForm(XSecData data)
        {
            m_Data = data;
            label_Name = new Label();
            label_Help = new Label();

            SuspendLayout();
            Name = "TurningPointNewForm";
            Text = "Turning point";
            label_Name.Name = "label_Name";
            label_Name.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            label_Name.SetBounds(8, 8, 220, 28);
            label_Help.Text = "The next point measured becomes this turning point. Set the instrument up again on it (Re-setup) to go on.";
            label_Help.SetBounds(8, 44, 260, 60);
            panel_Top.Controls.Add(label_Name);
            panel_Top.Controls.Add(label_Help);
            ButtonOKType = ButtonOKType.OK;
            ButtonCancelType = ButtonCancelType.Back;
            ResumeLayout(false);
            ButtonOKClick += form_ButtonOKClick;
            ButtonCancelClick += form_ButtonCancelClick;
        }

        /// <summary>The point type box of the page this one was entered from.</summary>
        public ComboBoxString ComboBoxString { get; set; }

        protected override void OnPageLoad()
        {
            base.OnPageLoad();
            m_Number = m_Data.XMeasureControl.SearchDbByNameAndType(m_Data.XMeasurePnts.XMeasurePntsID, (int)XMeasurePointType.TurningPoint)
                .FindAll(p => p.TPNumber != XMeasureCalc.Center).Count;
            label_Name.Text = Properties.Resources.ListView_TPPoint + (m_Number + 1).ToString(CultureInfo.InvariantCulture);
        }

        private void form_ButtonOKClick(object sender, EventArgs e)
        {
            try
            {
                m_Data.TPNumber = m_Number;
                m_Data.XSectionPointType = XSectionPointType.TurningPoint;
                Close();
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        private void form_ButtonCancelClick(object sender, EventArgs e)
        {
            try
            {
                m_Data.TPNumber = -1;
                m_Data.XSectionPointType = XSectionPointType.Regular;
                if (ComboBoxString != null && ComboBoxString.Items.Count > 0) ComboBoxString.SelectedIndex = 0;
                Close();
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }
    }
}
