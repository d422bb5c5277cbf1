using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.SharedData;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>
    /// An editable combo box holding one value, typed as text. Its drop-down list is a history stack
    /// kept with the program's settings: ReadStack fills it, WriteStack puts the current value first.
    /// </summary>
    public abstract class BaseComboBoxValue<T> : ComboBox where T : struct
    {
        private readonly T m_Empty;
        private T m_Data;
        private string m_StackKey;

        protected BaseComboBoxValue(IContainer container, T empty)
        {
            if (container != null) container.Add(this);
            m_Empty = empty;
            m_Data = empty;
        }

        /// <summary>The combo box style (only DropDown lets the value be typed).</summary>
        public ComboBoxStyle DropDownStyleEx
        {
            get { return DropDownStyle; }
            set { DropDownStyle = value; }
        }

        /// <summary>Whether the stack is kept per job (under RegistryMgr.JobName) rather than for all jobs.</summary>
        public bool JobDepend { get; set; }

        /// <summary>Whether the box may be left empty; an empty text then gives no value.</summary>
        public bool Null { get; set; }

        /// <summary>
        /// The value of the text. An empty text gives no value when Null is allowed; text that is no
        /// value, or empty when Null is not allowed, gives the value taken last.
        /// </summary>
        public T Data
        {
            get
            {
                string text = Text.Trim();
                T value;
                if (text == Format(m_Data))
                {
                    return m_Data;
                }
                if (text.Length == 0)
                {
                    if (Null) m_Data = m_Empty;
                }
                else if (TryParse(text, out value))
                {
                    m_Data = value;
                }
                return m_Data;
            }
            set
            {
                m_Data = value;
                Text = Format(value);
            }
        }

        /// <summary>
        /// Fills the drop-down list from the stack kept under the key, the newest first (with the default
        /// when nothing is kept), and shows the newest.
        /// </summary>
        public void ReadStack(string key, T defaultValue)
        {
            m_StackKey = key;
            List<string> stack = InputStack.Read(key, JobDepend);
            if (stack.Count == 0 && Format(defaultValue).Length > 0)
            {
                stack.Add(Format(defaultValue));
            }
            FillList(stack);
            if (stack.Count > 0 && stack[0] != Format(defaultValue))
            {
                Text = stack[0];
            }
            else
            {
                Data = defaultValue;
            }
        }

        /// <summary>Puts the current value first in the stack read last (no duplicates, at most ten) and keeps it.</summary>
        public void WriteStack()
        {
            T value = Data;
            string text = Format(value);
            if (m_StackKey == null || text.Length == 0) return;
            FillList(InputStack.Push(m_StackKey, JobDepend, text));
            Data = value;
        }

        /// <summary>The value as the box shows it; no value gives an empty text.</summary>
        protected abstract string Format(T value);

        /// <summary>Reads a value typed in the box.</summary>
        protected abstract bool TryParse(string text, out T value);

        /// <summary>When the box is left, the text is shown again as the value taken.</summary>
        protected override void OnValidated(EventArgs e)
        {
            base.OnValidated(e);
            Text = Format(Data);
        }

        private void FillList(List<string> stack)
        {
            Items.Clear();
            foreach (string text in stack)
            {
                Items.Add(text);
            }
        }
    }
}
