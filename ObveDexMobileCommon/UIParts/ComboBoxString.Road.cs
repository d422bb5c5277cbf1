namespace ObveDex.Mobile.UIParts
{
    /// <summary>The history of a text box kept as texts, and its keypad.</summary>
    public partial class ComboBoxString
    {
        /// <summary>Whether the device's on-screen numeric keypad is offered for the box (no keypad here; kept only).</summary>
        public bool UseSIP_NTKeyPad { get; set; }

        /// <summary>Puts the current text first in the stack read last, as text (see WriteStack).</summary>
        public void WriteStack_AsString()
        {
            WriteStack();
        }
    }
}
