/*
 * Opens the main window, processes pending window messages once, then checks it is a visible MDI
 * container before closing it.
 */
using System.Windows.Forms;
using Xunit;

public class StartTests
{
    [Fact]
    public void MainWindowOpensAsMdiParent()
    {
        using (var main = new AppContext())
        {
            main.Show();
            Application.DoEvents();
            Assert.True(main.IsMdiContainer);
            Assert.True(main.Visible);
            main.Close();
        }
    }
}
