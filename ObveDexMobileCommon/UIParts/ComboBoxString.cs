using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ObveDex.Mobile.SharedData;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>
    /// An editable combo box holding a text, such as a point name. Its drop-down list holds first the
    /// fixed entries given by SetAddString (such as "new point"), then a history stack kept with the
    /// program's settings: ReadStack fills it, WriteStack puts the current text first. A text typed
    /// and confirmed (Enter, or leaving the box) raises SelectedIndexChanged as a choice does.
    /// </summary>
    public partial class ComboBoxString : ComboBox
    {
        private readonly List<string> m_AddStrings = new List<string>();
        private List<string> m_Stack = new List<string>();
        private string m_StackKey;
        private bool m_Filling;
        private string m_TextTaken = string.Empty;

        public ComboBoxString()
        {
        }

        public ComboBoxString(IContainer container)
        {
            if (container != null) container.Add(this);
        }

        /// <summary>The combo box style (only DropDown lets the text be typed).</summary>
        public ComboBoxStyle DropDownStyleEx
        {
            get { return DropDownStyle; }
            set { DropDownStyle = value; }
        }

        /// <summary>Whether the stack is kept per job (under RegistryMgr.JobName) rather than for all jobs.</summary>
        public bool JobDepend { get; set; }

        /// <summary>Which characters the box takes.</summary>
        public StringType TwoByte { get; set; }

        /// <summary>What the box holds.</summary>
        public ComboBoxStringType Type { get; set; }

        /// <summary>Whether the box may be left empty.</summary>
        public bool Null { get; set; }

        /// <summary>Sets the fixed entries offered before the history (they are never put in the stack).</summary>
        public void SetAddString(List<string> items)
        {
            m_AddStrings.Clear();
            m_AddStrings.AddRange(items);
            FillList(Text);
        }

        /// <summary>
        /// Fills the drop-down list with the fixed entries and the stack kept under the key (the newest
        /// first) and shows the default text. A '/' in the key counts as the '\' of a settings path.
        /// </summary>
        public void ReadStack(string key, string defaultValue)
        {
            m_StackKey = key;
            m_Stack = InputStack.Read(m_StackKey, JobDepend);
            FillList(defaultValue ?? string.Empty);
        }

        /// <summary>
        /// Puts the current text first in the stack read last (no duplicates, at most ten) and keeps it;
        /// an empty text or a fixed entry is not kept.
        /// </summary>
        public void WriteStack()
        {
            string text = Text.Trim();
            if (m_StackKey == null || text.Length == 0 || m_AddStrings.Contains(text)) return;
            m_Stack = InputStack.Push(m_StackKey, JobDepend, text);
            FillList(text);
        }

        /// <summary>Selects the newest entry of the history (nothing when the history is empty).</summary>
        public void SelectFirstStackItem()
        {
            SelectedIndex = (m_Stack.Count > 0) ? m_AddStrings.Count : -1;
        }

        /// <summary>Whether the entry at the index is one of the fixed entries.</summary>
        internal bool IsAddString(int index)
        {
            return index >= 0 && index < m_AddStrings.Count && index < Items.Count;
        }

        /// <summary>
        /// Shows the text as the one chosen: selects its entry, adding it after the fixed entries when the
        /// list lacks it (the stack is not written), and raises SelectedIndexChanged even when it was
        /// chosen already. An empty text clears the box.
        /// </summary>
        internal void ChooseText(string text)
        {
            text = (text ?? string.Empty).Trim();
            int index = -1;
            if (text.Length > 0)
            {
                index = Items.IndexOf(text);
                if (index < 0 || IsAddString(index))
                {
                    m_Filling = true;
                    try
                    {
                        Items.Insert(m_AddStrings.Count, text);
                    }
                    finally
                    {
                        m_Filling = false;
                    }
                    index = m_AddStrings.Count;
                }
            }
            m_Filling = true;
            try
            {
                SelectedIndex = -1;
                SelectedIndex = index;
                Text = text;
            }
            finally
            {
                m_Filling = false;
            }
            OnSelectedIndexChanged(EventArgs.Empty);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (m_Filling) return;
            m_TextTaken = Text.Trim();
            base.OnSelectedIndexChanged(e);
        }

        /// <summary>A typed text is taken when the box is left.</summary>
        protected override void OnValidated(EventArgs e)
        {
            base.OnValidated(e);
            TakeTypedText();
        }

        /// <summary>A typed text is taken on Enter.</summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Enter) TakeTypedText();
        }

        private void TakeTypedText()
        {
            if (Text.Trim() != m_TextTaken)
            {
                OnSelectedIndexChanged(EventArgs.Empty);
            }
        }

        /// <summary>Refills the list (fixed entries, then the stack) without raising events and shows the text.</summary>
        private void FillList(string text)
        {
            m_Filling = true;
            try
            {
                Items.Clear();
                foreach (string item in m_AddStrings)
                {
                    Items.Add(item);
                }
                foreach (string item in m_Stack)
                {
                    if (!m_AddStrings.Contains(item)) Items.Add(item);
                }
                int index = (text.Length > 0) ? Items.IndexOf(text) : -1;
                SelectedIndex = index;
                Text = text;
                m_TextTaken = text.Trim();
            }
            finally
            {
                m_Filling = false;
            }
        }
    }
}
