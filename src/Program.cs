/*
 * Starts the desktop application: sets Windows Forms rendering, sets Ngene.Error.Interactive, then
 * runs AppContext's message loop.
 */
using System;
using System.Windows.Forms;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

static class Program
{
    [STAThread]
    static void Main()
    {
        Application.EnableVisualStyles();
        // This must run before any window is created, or Windows Forms throws an
        // InvalidOperationException.
        Application.SetCompatibleTextRenderingDefault(false);
        Ngene.Error.Interactive = true;
        Application.Run(new AppContext());
    }
}
