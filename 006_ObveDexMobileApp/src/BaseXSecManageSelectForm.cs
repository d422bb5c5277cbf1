using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// The page listing the job's cross-sections: a section is chosen in the list (its heights and
    /// widths shown below it) or made new (CreateNewXSection, which asks its name). CloseOK goes on to the
    /// page added after this one.
    /// </summary>
    public class BaseXSecManageSelectForm : BaseFormNextPrev
    {
        protected BaseListView listView;
        protected BaseListView listView_Detail;
        private readonly DataCenter m_DataCenter;
        private List<XMeasurePnts> m_ListPnts = new List<XMeasurePnts>();

        public BaseXSecManageSelectForm()
        {
            listView = new BaseListView();
            listView_Detail = new BaseListView();

            SuspendLayout();
            Text = "Cross-section";
            listView.Name = "listView";
            listView.Dock = DockStyle.Fill;
            listView.AddColumns("Section", 150);
            listView.AddColumns("Points", 80, HorizontalAlignment.Right);
            listView.SelectedIndexChanged += delegate(object sender, EventArgs e) { ShowDetail(); };
            panel_Top.Controls.Add(listView);
            listView_Detail.Name = "listView_Detail";
            listView_Detail.SetBounds(0, 0, panel_Bottom.Width - 58, panel_Bottom.Height - 1);
            listView_Detail.AddColumns("Item", 100);
            listView_Detail.AddColumns("Value", 100, HorizontalAlignment.Right);
            panel_Bottom.Controls.Add(listView_Detail);
            ButtonOKType = ButtonOKType.Next;
            ButtonCancelType = ButtonCancelType.Cancel;
            ResumeLayout(false);
        }

        /// <summary>The page for the data center's job.</summary>
        public BaseXSecManageSelectForm(DataCenter dataCenter)
            : this()
        {
            m_DataCenter = dataCenter;
        }

        /// <summary>The section chosen (null while none is).</summary>
        public XMeasurePnts XMeasurePnts { get; private set; }

        /// <summary>The job's sections, as listed.</summary>
        public List<XMeasurePnts> ListPnts
        {
            get { return m_ListPnts; }
        }

        /// <summary>Whether a section is chosen; when none is, the user is told so.</summary>
        public bool CheckInputData()
        {
            int index = listView.GetSelectedIndex();
            if (index < 0 || index >= m_ListPnts.Count)
            {
                MesBox.Show("Choose a cross-section, or make a new one.", MessageBoxIcon.Warning);
                return false;
            }
            XMeasurePnts = m_ListPnts[index];
            return true;
        }

        /// <summary>Asks the name of a new section and stores it; it is then chosen. False when the user cancels.</summary>
        public bool CreateNewXSection()
        {
            string name = "No." + (m_ListPnts.Count + 1).ToString(CultureInfo.InvariantCulture);
            using (NameForm form = new NameForm(name))
            {
                if (form.ShowDialog(this) != DialogResult.OK) return false;
                name = form.SectionName;
            }
            XMeasurePnts pnts = new XMeasurePnts();
            pnts.Name = name;
            new XMeasureControl(m_DataCenter).AddToDB(pnts);
            ReadList(pnts.XMeasurePntsID);
            XMeasurePnts = pnts;
            return true;
        }

        /// <summary>The section is chosen: goes on to the page added after this one.</summary>
        public new void CloseOK()
        {
            MoveToTheNextPage();
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            ReadList((XMeasurePnts != null) ? XMeasurePnts.XMeasurePntsID : 0);
        }

        /// <summary>Lists the job's sections, the one of that ID (else the last) selected.</summary>
        private void ReadList(int selectID)
        {
            if (m_DataCenter == null) return;
            XMeasureControl control = new XMeasureControl(m_DataCenter);
            m_ListPnts = control.GetXMeasurePntsListFromDB();
            listView.Items.Clear();
            int select = m_ListPnts.Count - 1;
            for (int i = 0; i < m_ListPnts.Count; i++)
            {
                XMeasurePnts pnts = m_ListPnts[i];
                int count = new XSecEditParts(m_DataCenter).ReadXMeasurePnt(pnts).Count;
                listView.AddList(new object[] { pnts.Name, count.ToString(CultureInfo.InvariantCulture) });
                if (pnts.XMeasurePntsID == selectID) select = i;
            }
            listView.ScrollToSelectedItems(select);
            ShowDetail();
        }

        /// <summary>Shows the heights and widths of the section selected.</summary>
        private void ShowDetail()
        {
            listView_Detail.Items.Clear();
            int index = listView.GetSelectedIndex();
            if (index < 0 || index >= m_ListPnts.Count) return;
            XMeasurePnts pnts = m_ListPnts[index];
            XMeasureCalc calc = new XMeasureCalc(m_DataCenter);
            listView_Detail.AddList(new object[] { "Centre height", calc.GetHeightCenter(pnts) });
            listView_Detail.AddList(new object[] { "Ref. height", pnts.HeightInput });
            listView_Detail.AddList(new object[] { "Width", pnts.Width.HasValue ? pnts.Width : pnts.WidthInput });
        }

        /// <summary>The dialog asking the name of a new section.</summary>
        private sealed class NameForm : Form
        {
            private readonly TextBox textBox_Name;

            public NameForm(string name)
            {
                Text = "New cross-section";
                FormBorderStyle = FormBorderStyle.FixedDialog;
                StartPosition = FormStartPosition.CenterParent;
                ControlBox = false;
                ClientSize = new Size(260, 90);
                Label label = new Label();
                label.Text = "Section name:";
                label.SetBounds(8, 12, 96, 20);
                textBox_Name = new TextBox();
                textBox_Name.Name = "textBox_Name";
                textBox_Name.Text = name;
                textBox_Name.SetBounds(108, 10, 144, 22);
                Button ok = new Button();
                ok.Text = "OK";
                ok.SetBounds(96, 52, 74, 28);
                ok.Click += delegate(object sender, EventArgs e)
                {
                    if (SectionName.Length == 0)
                    {
                        MesBox.Show("Enter the section name.", MessageBoxIcon.Warning);
                        return;
                    }
                    DialogResult = DialogResult.OK;
                };
                Button cancel = new Button();
                cancel.Text = "Cancel";
                cancel.DialogResult = DialogResult.Cancel;
                cancel.SetBounds(178, 52, 74, 28);
                Controls.Add(label);
                Controls.Add(textBox_Name);
                Controls.Add(ok);
                Controls.Add(cancel);
                AcceptButton = ok;
                CancelButton = cancel;
            }

            public string SectionName
            {
                get { return textBox_Name.Text.Trim(); }
            }
        }
    }
}
