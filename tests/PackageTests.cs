/*
 * Tests that drive the package window and its syntax documents through AppContext the way a user
 * would, while an Answers instance answers every modal dialog from a shared queue. Each test makes
 * a temporary folder, opens the main window, and calls Application.DoEvents so that pending window
 * messages run. Whenever a call will open a dialog, the test queues the answer first. Answers
 * takes items strictly in the order the dialogs appear, so the queue order must match the order in
 * which the code under test opens them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraNavBar;
using Ngene;
using Xunit;

// The package window (MainForm) and its syntax documents, driven as a user does: file dialogs
// get a typed name and their Save button, message boxes an answer.
public class PackageTests
{
    [Fact]
    public void PackageSavesAsFolderAndClosingItClosesItsWindows()
    {
        string dir = NewFolder();
        string script = Path.Combine(dir, "first.cs");
        File.WriteAllText(script, "design;");
        using (AppContext main = new AppContext())
        using (Answers answers = new Answers())
        {
            main.Show();
            Application.DoEvents();
            MainForm package = main.Package;
            // A package that has never been saved has an empty file path.
            Assert.Equal("", package.PackageFilePath);
            DocumentForm2 document = main.OpenSyntaxFile(script);
            Assert.Same(package, document.Host);
            // IsPathInUse reports files held open by any window, so closing the package below must
            // make it false again.
            Assert.True(main.IsPathInUse(script));

            package.Close();
            Application.DoEvents();
            // Closing the package window disposes its documents, and AppContext puts a new package
            // in its place.
            Assert.True(document.IsDisposed);
            Assert.NotSame(package, main.Package);
            Assert.False(main.IsPathInUse(script));

            package = main.Package;
            // Queued before SaveAs, because SaveAs opens its file dialog modally and only the
            // timer in Answers can type this path into it.
            answers.Next.Enqueue(Path.Combine(dir, "trip.pkg"));
            string saved = package.SaveAs();
            // SaveAs does not write to the typed path; it puts the package file inside a new
            // folder. For example, typing dir/trip.pkg gives dir/trip plus a suffix from the
            // string table, with trip.pkg inside that folder.
            string folder = Path.Combine(dir, "trip" + StringTable.a(45950));
            Assert.Equal(Path.Combine(folder, "trip.pkg"), saved);
            // The package file holds only the name of its members folder, and that folder is
            // created beside it.
            Assert.Equal("trip" + StringTable.a(45941), File.ReadAllText(saved));
            Assert.True(Directory.Exists(Path.Combine(folder, "trip" + StringTable.a(45941))));
            Assert.Equal(saved, package.PackageFilePath);
            Assert.Equal("trip.pkg", package.Text);
            Assert.True(main.IsPathInUse(saved));

            // Kept so the test can check that reopening the saved file resolves the same members
            // folder.
            string members = package.PackageDirectory;
            main.OpenPackage(saved);
            Assert.NotSame(package, main.Package);
            Assert.Equal(saved, main.Package.PackageFilePath);
            Assert.Equal(members, main.Package.PackageDirectory);
            main.Close();
        }
    }

    [Fact]
    public void SyntaxDocumentEditsAndSavesIntoScriptsGroup()
    {
        string dir = NewFolder();
        using (AppContext main = new AppContext())
        using (Answers answers = new Answers())
        {
            main.Show();
            Application.DoEvents();
            DocumentForm2 document = main.NewSyntax();
            Assert.True(document.IsMdiChild);
            // The group is looked up by its key text from the string table, not by a caption
            // written in this test.
            NavBarGroup scripts = main.Package.NavigationPane.Groups[StringTable.a(45880)];
            // Links are matched by their Tag reference to the document and by a caption equal to
            // the document's file name.
            Assert.Contains(scripts.ItemLinks, link => link.Item.Tag == document && link.Caption == document.FileName);

            RichTextBox text = document.Controls.OfType<RichTextBox>().Single();
            text.Text = "alpha";
            text.SelectAll();
            document.CutText();
            Assert.Equal("", text.Text);
            document.Undo();
            Assert.Equal("alpha", text.Text.TrimEnd());   // Mono's RichTextBox ends its text with a line end
            document.Redo();
            Assert.Equal("", text.Text.TrimEnd());
            // Pastes what CutText put on the clipboard above.
            document.PasteText();
            Assert.Equal("alpha", text.Text.TrimEnd());
            Assert.True(document.IsModified);

            string path = Path.Combine(dir, "mine.cs");
            // The document has no file yet, so SaveAs opens a file dialog; Answers types this path
            // into it.
            answers.Next.Enqueue(path);
            Assert.Equal(path, document.SaveAs());
            // The whole editor text is compared, so any line end that RichTextBox adds must also
            // be in the file.
            Assert.Equal(text.Text, File.ReadAllText(path));
            Assert.False(document.IsModified);
            Assert.Contains(scripts.ItemLinks, link => link.Item.Tag == document && link.Caption == "mine.cs");

            text.Text = "beta";
            // Once a path exists, Save writes without opening a dialog. If a dialog did open,
            // Answers would cancel it, because no answer is queued.
            Assert.Equal(path, document.Save());
            Assert.Equal("beta", File.ReadAllText(path));
            main.Close();
        }
    }

    [Fact]
    public void SyntaxWindowStaysOpenWhenTheSaveAfterYesIsCancelled()
    {
        using (AppContext main = new AppContext())
        using (Answers answers = new Answers())
        {
            main.Show();
            Application.DoEvents();
            DocumentForm2 document = main.NewSyntax();
            RichTextBox text = document.Controls.OfType<RichTextBox>().Single();
            text.Text = "alpha";
            // Yes in the save prompt; the Save As dialog that follows (no file yet) is cancelled.
            answers.Next.Enqueue(DialogResult.Yes);
            document.Close();
            Application.DoEvents();
            // Two dialogs are closed without a typed path: the save prompt, answered Yes, and the
            // Save As dialog that follows, which is cancelled because no path is queued.
            Assert.Equal(2, answers.Shown.Count);
            Assert.False(document.IsDisposed);
            Assert.True(document.Visible);
            Assert.Equal("alpha", text.Text.TrimEnd());
            Assert.True(document.IsModified);
            main.Close();
        }
    }

    [Fact]
    public void NavigationBarOpensRenamesAndRemovesMembers()
    {
        string dir = NewFolder();
        string script = Path.Combine(dir, "first.cs");
        File.WriteAllText(script, "design;");
        using (AppContext main = new AppContext())
        using (Answers answers = new Answers())
        {
            main.Show();
            Application.DoEvents();
            MainForm package = main.Package;
            package.Activate();
            DocumentForm2 document = main.OpenSyntaxFile(script);
            NavBarItemLink link = package.NavigationPane.Groups[StringTable.a(45880)].ItemLinks.Single();

            // Pressing the link brings a minimised document back.
            document.WindowState = FormWindowState.Minimized;
            // Raising the link's press event directly stands in for a click on the link.
            link.Item.RaiseLinkPressed(link);
            Assert.Equal(FormWindowState.Normal, document.WindowState);

            // Rename: the context menu's first item, with the pointer over the link.
            TreeNode node = package.NavigationPane.Nodes.Cast<TreeNode>().SelectMany(group => group.Nodes.Cast<TreeNode>()).Single(n => n.Tag == link);
            // Places the pointer 5 pixels into the node and halfway down its row, so that the
            // context menu acts on this node's link.
            Cursor.Position = package.NavigationPane.PointToScreen(new System.Drawing.Point(node.Bounds.X + 5, node.Bounds.Y + node.Bounds.Height / 2));
            // Gives about 100 ms of message pumping so the pointer move is handled and the menu
            // items are enabled before the test reads them.
            for (int i = 0; i < 5; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
            Assert.True(package.NavigationPane.ContextMenu.MenuItems[0].Enabled);
            string renamed = Path.Combine(dir, "second.cs");
            answers.Next.Enqueue(renamed);
            package.NavigationPane.ContextMenu.MenuItems[0].PerformClick();
            // Rename moves the file: the old path is gone and its content is kept.
            Assert.False(File.Exists(script));
            Assert.Equal("design;", File.ReadAllText(renamed));
            Assert.Equal("second.cs", link.Caption);
            Assert.Equal(renamed, document.FilePath);

            // Remove: the context menu's last item; the file stays where it is (no package folder yet).
            package.NavigationPane.ContextMenu.MenuItems[2].PerformClick();
            // Remove disposes the document and empties the navigation pane, but it leaves the file
            // on disk.
            Assert.True(document.IsDisposed);
            Assert.Empty(package.NavigationPane.Items);
            Assert.True(File.Exists(renamed));
            main.Close();
        }
    }

    internal static string NewFolder()
    {
        // A GUID in "N" format gives 32 hex digits, so every call gets a fresh folder; the folder
        // is not deleted afterwards.
        string dir = Path.Combine(Path.GetTempPath(), "packagetests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }
}

// Answers the modal windows the program opens: a file dialog gets the next path typed into its
// name box and its accept button pressed, a message box the next DialogResult. Without a queued
// answer a file dialog is cancelled and a message box answered No.
internal sealed class Answers : IDisposable
{
    /// <summary>
    /// The queue mixes two kinds of item: strings are paths for file dialogs, and DialogResult
    /// values are answers for message boxes.
    /// </summary>
    public readonly Queue<object> Next = new Queue<object>();
    /// <summary>
    /// Titles of the dialogs that were closed without a typed path, so tests can count them.
    /// </summary>
    public readonly List<string> Shown = new List<string>();
    /// <summary>
    /// A Windows Forms timer ticks on the UI thread, including inside a modal dialog's message
    /// loop, so it can answer the dialog that is blocking the test.
    /// </summary>
    private readonly Timer timer = new Timer();

    public Answers()
    {
        timer.Interval = 50;
        timer.Tick += delegate { AnswerOpenDialog(); };
        timer.Start();
    }

    private void AnswerOpenDialog()
    {
        // Only a form that is both modal and visible counts as a dialog waiting for an answer.
        Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Modal && form.Visible);
        if (dialog == null)
        {
            return;
        }
        // The next item is dequeued even if it does not fit the dialog. For example, a
        // DialogResult that reaches a file dialog is used up, and the dialog is cancelled.
        object answer = Next.Count > 0 ? Next.Dequeue() : null;
        // The name box is a ComboBox of exactly that type, not a subclass, and it must be
        // editable; a drop-down list cannot take typed text.
        ComboBox name = All(dialog).OfType<ComboBox>().FirstOrDefault(box => box.GetType() == typeof(ComboBox) && box.DropDownStyle != ComboBoxStyle.DropDownList);
        if (name != null && answer is string)
        {
            name.Text = (string)answer;
            ((IButtonControl)dialog.AcceptButton).PerformClick();
            return;
        }
        Shown.Add(dialog.Text);
        // The result depends on two things. With no name box, a queued DialogResult is used and
        // anything else gives No. With a name box but no string queued, the result is Cancel.
        dialog.DialogResult = name == null && answer is DialogResult ? (DialogResult)answer : name == null ? DialogResult.No : DialogResult.Cancel;
        dialog.Close();
    }

    /// <summary>
    /// Walks the control tree depth first, returning each parent before its children.
    /// </summary>
    private static IEnumerable<Control> All(Control parent)
    {
        foreach (Control child in parent.Controls)
        {
            yield return child;
            foreach (Control inner in All(child))
            {
                yield return inner;
            }
        }
    }

    public void Dispose()
    {
        // Stops the timer so it cannot answer dialogs opened by later tests.
        timer.Dispose();
    }
}
