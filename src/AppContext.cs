using System.Windows.Forms;

// The program's main window: the MDI parent of every document.
public class AppContext : Form
{
    // The licence (demo) check: it stays in force.
    public static bool IsDemo
    {
        get { return true; }
    }

    public AppContext()
    {
        IsMdiContainer = true;
        WindowState = FormWindowState.Maximized;
    }
}
