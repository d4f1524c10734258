using System.Diagnostics;
using System.Windows.Forms;

namespace Ngene
{
    /// <summary>
    /// Tells the user about an error that the code reporting it has already handled (a file that
    /// cannot be read or written, a failed export). The text always goes to the trace output; the
    /// running program (Program.Main sets Interactive) also shows it in a message box, so callers
    /// outside the program never block on a dialog.
    /// </summary>
    public static class Error
    {
        public static bool Interactive;

        /// <summary>Reports an error text.</summary>
        public static void Report(string text)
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
            if (Interactive && Application.OpenForms.Count > 0)
            {
                MessageBox.Show(text, StringTable.a(19759), MessageBoxButtons.OK, icon);
            }
        }
    }
}
