using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using Ngene;
using Xunit;

/// <summary>
/// The survey layout of a design (style page, layout editor, HTML pages), the options dialog, and
/// the about and information windows of the Help menu.
/// </summary>
public class FormatWindowTests
{
    private static IEnumerable<Control> Descendants(Control control)
    {
        return control.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(Descendants(child)));
    }

    private static T Named<T>(Control parent, string name) where T : Control
    {
        return Descendants(parent).OfType<T>().Single(c => c.Name == name);
    }

    // Runs open (which shows a modal window); each window of type T that is open gets act once.
    // A message box shown meanwhile is answered with answer.
    private static void WithDialogs<T>(Action open, Action<T> act, DialogResult answer) where T : Form
    {
        HashSet<Form> seen = new HashSet<Form>();
        using (Timer timer = new Timer())
        {
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (form.Modal && form.GetType().Name.Contains("MessageBox"))
                    {
                        form.DialogResult = answer;
                        form.Close();
                    }
                    else if (form is T && seen.Add(form))
                    {
                        // Later, so a message box that act shows is answered by the next tick.
                        form.BeginInvoke(new MethodInvoker(delegate { act((T)form); }));
                    }
                }
            };
            timer.Start();
            open();
        }
    }

    private static void Menu(GridControl grid, string text)
    {
        grid.ContextMenu.MenuItems.Cast<MenuItem>().Single(item => item.Text == text).PerformClick();
    }

    private static ToolStripItem MenuItem(AppContext main, string menu, string item)
    {
        ToolStripMenuItem top = (ToolStripMenuItem)main.MainMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == menu);
        return top.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == item);
    }

    /// <summary>The format of a small design's run, built as the design window builds it.</summary>
    private static DesignFormat FormatOfARun()
    {
        DesignNode step = new IterativeSearch(EngineTests.SmallDesign(false)) { TimeLimitEnabled = true, TimeLimitSeconds = 1 };
        DesignModel model = new DesignModel();
        model.a(step);
        model.d();
        // The design window builds the format of a design in these three steps.
        DesignFormat format = new DesignFormat();
        format.a(step.dmf);
        format.c(step.dmf.Model.Text);
        format.x(step.dmf);
        return format;
    }

    /// <summary>
    /// The program reads its sheets from style_sheets/ in its own folder (Application.StartupPath),
    /// which under the test host is the host's: the sheets built beside DesignApp.exe go there.
    /// </summary>
    private static string CopySheets()
    {
        string sheets = Path.Combine(Application.StartupPath, "style_sheets");
        Directory.CreateDirectory(sheets);
        foreach (string shipped in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "style_sheets")))
            File.Copy(shipped, Path.Combine(sheets, Path.GetFileName(shipped)), true);
        return sheets;
    }

    [Fact]
    public void LayoutEditedOnTheStylePageIsSavedAndExportedAsPages()
    {
        DesignFormat format = FormatOfARun();
        string first = format.k(0, 0), below = format.k(0, 1), right = format.k(1, 0);
        Assert.NotEqual("", right);

        string sheets = CopySheets();
        string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "formattests-" + Guid.NewGuid().ToString("N"))).FullName;
        try
        {
            using (Form host = new Form())
            {
                StylePreviewPanel panel = new StylePreviewPanel();
                host.Controls.Add(panel);
                DesignFormat saved = null;
                panel.DesignChanged += delegate (object sender, DesignFormat changed) { saved = changed; };
                panel.LoadDesign(format);
                host.Show();
                Descendants(panel).OfType<Button>().Single(b => b.Text == "Edit layout...").PerformClick();
                TableDesignForm editor = Application.OpenForms.OfType<TableDesignForm>().Single();
                // The sheets shipped in style_sheets/ next to the program are listed, the default one selected.
                Assert.Equal("3-column_style_horiz_chart", Named<ListBox>(editor, "listBoxStyleSheet").SelectedItem);
                GridControl grid = Descendants(editor).OfType<GridControl>().Single();

                // An empty row goes below the first, an empty column right of the first; then the
                // (moved) second column is deleted after the user says yes.
                grid.CurrentCell = grid.Rows[0].Cells[0];
                Menu(grid, "Append Row*");
                Menu(grid, "Append Column*");
                grid.CurrentCell = grid.Rows[0].Cells[2];
                WithDialogs<Form>(() => Menu(grid, "Delete Column*"), f => { }, DialogResult.Yes);
                // The layout shown on the style page keeps its table until Save.
                Assert.Equal(2, format.NumTableRows);

                Descendants(editor).OfType<Button>().Single(b => b.Text == "Save").PerformClick();
                Assert.NotNull(saved);
                Assert.Equal(3, format.NumTableRows);
                Assert.Equal(2, format.NumTableCols);
                Assert.Equal(new[] { first, "", below }, new[] { format.k(0, 0), format.k(0, 1), format.k(0, 2) });
                Assert.Equal(new[] { "", "", "" }, new[] { format.k(1, 0), format.k(1, 1), format.k(1, 2) });
                host.Close();
            }

            new HtmlPageWriter(format).Export(Path.Combine(dir, "survey.html"));
            string index = File.ReadAllText(Path.Combine(dir, "survey.html"));
            Assert.Equal(format.numChoiceSets, Directory.GetFiles(dir, "survey_*.html").Length);
            Assert.Contains("survey_" + format.numChoiceSets + ".html", index);
            string page = File.ReadAllText(Path.Combine(dir, "survey_1.html"));
            Assert.Equal(3, page.Split(new[] { "<tr>" }, StringSplitOptions.None).Length - 1);
            Assert.Equal(6, page.Split(new[] { "<td" }, StringSplitOptions.None).Length - 1);
            string sheet = Path.Combine(dir, "3-column_style_horiz_chart.css");
            Assert.True(File.Exists(sheet));
            Assert.Contains("href=\"" + sheet + "\"", page);
        }
        finally
        {
            Directory.Delete(dir, true);
            Directory.Delete(sheets, true);
        }
    }

    [Fact]
    public void FirstPickOfAStyleSheetIsStoredWhenTheDesignsSheetIsNotListed()
    {
        DesignFormat format = FormatOfARun();
        format.StyleSheet = Path.Combine(Path.GetTempPath(), "missing.css");
        string sheets = CopySheets();
        try
        {
            using (TableDesignForm editor = new TableDesignForm(format))
            {
                editor.Show();
                ListBox list = Named<ListBox>(editor, "listBoxStyleSheet");
                Assert.Equal(-1, list.SelectedIndex);
                // The user's click on the (only) listed sheet.
                list.SelectedIndex = list.Items.IndexOf("3-column_style_horiz_chart");
                Descendants(editor).OfType<Button>().Single(b => b.Text == "Save").PerformClick();
                Assert.EndsWith(Path.DirectorySeparatorChar + "3-column_style_horiz_chart.css", format.StyleSheet);
            }
        }
        finally
        {
            Directory.Delete(sheets, true);
        }
    }

    [Fact]
    public void OptionsSavedFromTheToolsMenuAreKeptAndResetToDefaults()
    {
        int before = Ngene.Properties.Settings.Default.Precision;
        try
        {
            using (AppContext main = new AppContext())
            {
                main.Show();
                Application.DoEvents();
                ToolStripItem options = MenuItem(main, "&Tools", "&Options...");
                string precision = StringTable.Get(13621), ok = StringTable.Get(15149), reset = StringTable.Get(15167);

                WithDialogs<ExportOptionsForm>(options.PerformClick, form =>
                {
                    Named<NumericUpDown>(form, precision).Value = 9;
                    Named<Button>(form, ok).PerformClick();
                }, DialogResult.OK);
                // Kept in the user's settings file: read back from it.
                Ngene.Properties.Settings.Default.Reload();
                Assert.Equal(9, Ngene.Properties.Settings.Default.Precision);

                decimal shown = 0;
                WithDialogs<ExportOptionsForm>(options.PerformClick, form =>
                {
                    shown = Named<NumericUpDown>(form, precision).Value;
                    Named<Button>(form, reset).PerformClick();
                    Named<Button>(form, ok).PerformClick();
                }, DialogResult.OK);
                Assert.Equal(9, shown);
                Ngene.Properties.Settings.Default.Reload();
                Assert.Equal(6, Ngene.Properties.Settings.Default.Precision);
                main.Close();
            }
        }
        finally
        {
            Ngene.Properties.Settings.Default.Precision = before;
            Ngene.Properties.Settings.Default.Save();
        }
    }

    [Fact]
    public void HelpMenuOpensTheAboutBoxAndTheInformationText()
    {
        using (AppContext main = new AppContext())
        {
            main.Show();
            Application.DoEvents();
            List<string> texts = new List<string>();
            WithDialogs<AboutForm>(MenuItem(main, "&Help", "&About...").PerformClick, about =>
            {
                texts.AddRange(Descendants(about).Select(c => c.Text));
                about.Close();
            }, DialogResult.OK);
            Version version = typeof(AboutForm).Assembly.GetName().Version;
            Assert.Contains(StringTable.a(54939) + version.Major + StringTable.a(32743) + version.Minor, texts.Single(t => t.StartsWith(StringTable.a(54939))));

            bool closed = false;
            string information = null;
            WithDialogs<TextViewerForm>(MenuItem(main, "&Help", "&Information...").PerformClick, viewer =>
            {
                information = Descendants(viewer).OfType<TextBox>().Single().Text;
                viewer.FormClosed += delegate { closed = true; };
                // The window has no control box: its button is the only way to close it.
                Descendants(viewer).OfType<Button>().Single().PerformClick();
            }, DialogResult.OK);
            Assert.True(closed);
            Assert.Equal(3, information.Split(new[] { Environment.NewLine }, StringSplitOptions.None).Length);
            main.Close();
        }
    }
}
