/*
 * Reports an unexpected exception to the user in an error message box with a single OK button.
 */
using System;
using System.Windows.Forms;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>Shows an unexpected error to the user.</summary>
    public static class ExceptionMessage
    {
        public static void Show(Exception exception)
        {
            // The exception type's short name, without its namespace, becomes the box's title.
            MesBox.Show(exception.Message, exception.GetType().Name, MessageBoxButtons.OK, MessageBoxIcon.Error, null, null);
        }
    }
}
