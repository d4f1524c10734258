using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Ngene
{
    /// <summary>
    /// Tells the user about an error that the code reporting it has already handled (a file that
    /// cannot be read or written, a failed export). It shows a message box when a user can see it;
    /// without an interactive session the text goes to the trace output instead, so batch callers
    /// never block on a dialog.
    /// </summary>
    public static class Error
    {
        /// <summary>Reports an error text.</summary>
        public static void a(string text)
        {
            Show(text, MessageBoxIcon.Error);
        }

        /// <summary>Reports a problem of the HTML preview/export; the page is left as far as it got.</summary>
        public static void callError(string text)
        {
            Show(text, MessageBoxIcon.Warning);
        }

        private static void Show(string text, MessageBoxIcon icon)
        {
            Trace.WriteLine(text);
            if (Environment.UserInteractive && Application.OpenForms.Count > 0)
            {
                MessageBox.Show(text, StringTable.a(19759), MessageBoxButtons.OK, icon);
            }
        }
    }
}
