using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ObveDex.Mobile.Cad;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// A small tool bar for a CAD view: a button switching what a click does (Sel: select, Pan: only
    /// look), zoom in (+), zoom out (-) and zoom to the extent (All); ButtonType ViewSetting adds a
    /// button (Lyr) that shows or hides the view's layers, and Simple leaves out the mode button. The
    /// buttons are square, in a row when the bar is wider than high, else in a column.
    /// </summary>
    public partial class CadButtonControl : Control
    {
        /// <summary>Which buttons the bar has.</summary>
        public enum CadButtonType
        {
            /// <summary>Mode, zoom in, zoom out, zoom to the extent.</summary>
            All,

            /// <summary>Those and the view setting (the layers shown).</summary>
            ViewSetting,

            /// <summary>Only zoom in, zoom out and zoom to the extent (for a view that is only looked at).</summary>
            Simple,

            /// <summary>As All.</summary>
            Normal = All,
        }

        private readonly Button m_ButtonMode;
        private readonly Button m_ButtonZoomIn;
        private readonly Button m_ButtonZoomOut;
        private readonly Button m_ButtonExtent;
        private readonly Button m_ButtonViewSetting;
        private readonly ToolTip m_ToolTip = new ToolTip();

        private CadControl m_CadControl;
        private CadControl.OpeMode m_OperationMode = CadControl.OpeMode.View;
        private CadButtonType m_ButtonType = CadButtonType.All;

        public CadButtonControl()
        {
            m_ButtonMode = AddButton(string.Empty, "Select or pan", delegate { ToggleMode(); });
            m_ButtonZoomIn = AddButton("+", "Zoom in", delegate { if (m_CadControl != null) m_CadControl.ZoomIn(); });
            m_ButtonZoomOut = AddButton("-", "Zoom out", delegate { if (m_CadControl != null) m_CadControl.ZoomOut(); });
            m_ButtonExtent = AddButton("All", "Zoom to all", delegate { if (m_CadControl != null) m_CadControl.ZoomExtent(); });
            m_ButtonViewSetting = AddButton("Lyr", "Layers shown", delegate { ShowViewSetting(); });
            m_ButtonViewSetting.Visible = false;
            Controls.AddRange(new Control[] { m_ButtonMode, m_ButtonZoomIn, m_ButtonZoomOut, m_ButtonExtent, m_ButtonViewSetting });
            ShowMode();
        }

        /// <summary>Which buttons the bar has.</summary>
        public CadButtonType ButtonType
        {
            get { return m_ButtonType; }
            set
            {
                m_ButtonType = value;
                m_ButtonViewSetting.Visible = (value == CadButtonType.ViewSetting);
                m_ButtonMode.Visible = (value != CadButtonType.Simple);
                PerformLayout();
            }
        }

        /// <summary>The view the buttons work on; the bar takes its OperationMode.</summary>
        public CadControl CadControl
        {
            get { return m_CadControl; }
            set
            {
                m_CadControl = value;
                if (m_CadControl != null)
                {
                    m_OperationMode = m_CadControl.OperationMode;
                    ShowMode();
                }
            }
        }

        /// <summary>What a click on the view does; the mode button switches it.</summary>
        public CadControl.OpeMode OperationMode
        {
            get { return m_OperationMode; }
            set
            {
                m_OperationMode = value;
                if (m_CadControl != null) m_CadControl.OperationMode = value;
                ShowMode();
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            List<Button> buttons = new List<Button>();
            foreach (Button button in new[] { m_ButtonMode, m_ButtonZoomIn, m_ButtonZoomOut, m_ButtonExtent, m_ButtonViewSetting })
            {
                if (button == null || (button == m_ButtonViewSetting && m_ButtonType != CadButtonType.ViewSetting)) continue;
                if (button != m_ButtonMode || m_ButtonType != CadButtonType.Simple) buttons.Add(button);
            }
            if (buttons.Count == 0) return;
            Size size = ClientSize;
            bool row = size.Width >= size.Height;
            int side = row ? Math.Min(size.Height, size.Width / buttons.Count) : Math.Min(size.Width, size.Height / buttons.Count);
            side = Math.Max(1, side);
            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].Bounds = row ? new Rectangle(i * side, 0, side, side) : new Rectangle(0, i * side, side, side);
            }
        }

        private Button AddButton(string text, string tip, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.Font = new Font(FontFamily.GenericSansSerif, 7f);
            button.FlatStyle = FlatStyle.Flat;
            button.BackColor = SystemColors.Control;
            button.TabStop = false;
            button.Click += click;
            m_ToolTip.SetToolTip(button, tip);
            return button;
        }

        private void ToggleMode()
        {
            OperationMode = (m_OperationMode == CadControl.OpeMode.Select) ? CadControl.OpeMode.View : CadControl.OpeMode.Select;
        }

        /// <summary>The mode button names the present mode.</summary>
        private void ShowMode()
        {
            m_ButtonMode.Text = (m_OperationMode == CadControl.OpeMode.Select) ? "Sel" : "Pan";
        }

        /// <summary>A dialog ticking the view's layers to show; OK shows the ticked ones and hides the others.</summary>
        private void ShowViewSetting()
        {
            if (m_CadControl == null) return;
            using (Form form = new Form())
            using (CheckedListBox list = new CheckedListBox())
            using (Button ok = new Button())
            using (Button cancel = new Button())
            {
                form.Text = "Layers";
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ClientSize = new Size(220, 200);
                list.CheckOnClick = true;
                list.Bounds = new Rectangle(8, 8, 204, 150);
                foreach (CadLayer layer in m_CadControl.Layers)
                {
                    list.Items.Add(layer.Name, layer.Visible);
                }
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                ok.Bounds = new Rectangle(56, 166, 75, 26);
                cancel.Text = "Cancel";
                cancel.DialogResult = DialogResult.Cancel;
                cancel.Bounds = new Rectangle(137, 166, 75, 26);
                form.Controls.AddRange(new Control[] { list, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog(FindForm()) != DialogResult.OK) return;

                List<CadLayer> layers = new List<CadLayer>(m_CadControl.Layers);
                for (int i = 0; i < layers.Count && i < list.Items.Count; i++)
                {
                    CadLayer layer = layers[i];
                    bool visible = list.GetItemChecked(i);
                    if (layer.Visible != visible)
                    {
                        m_CadControl.EditLayer(new CadLayer(layer.Name, layer.ColorCode, layer.LineStyle, visible));
                    }
                }
            }
        }
    }
}
