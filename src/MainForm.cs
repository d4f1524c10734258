using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Ngene;

/// <summary>
/// Navigation panel holding the members of the current package.
/// </summary>
public class MainForm : System.Windows.Forms.Form
{
    public DevExpress.XtraNavBar.NavBarControl NavigationPane
    {
        get { return navigationPane; }
    }

    public System.Windows.Forms.SaveFileDialog SaveDialog
    {
        get { return saveFileDialog; }
    }

    public string PackageFilePath
    {
        get { return exportFilepath; }
    }

    public string PackageDirectory
    {
        get { return packageDirectory; }
    }
    #region Private Fields
    private bool displayedNameChangeDecision;
    private bool takeNameChangeDecision;
    private AppContext NFormRef;

    private List<DocumentForm2> basFuncList;
    private List<TableDocumentForm> ssBlkFuncList;
    private List<DesignEditorForm> ssFuncList;
    private List<ResultDocumentForm> miscFuncList;
    #endregion
    
    //Handles for context menu
    private ContextMenu contextMenu;
    private bool isEdited;
    private bool closeApproved;

    //Current cursor position in nav bar
    private System.Drawing.Point curPosn;

    //Save the original and current title
    private string currentTitle = "";
    private string originalTitle = StringTable.a(46276);

    //Save the current package file and package directory
    private string exportFilepath = "";
    private string packageDirectory = "";

    /// <summary>
    /// The pane is also docked to fill the form in InitializeComponent, so these sizes only hold
    /// until layout runs; the 10-pixel margin is repeated in Form1_Resize and both places should
    /// change together.
    /// </summary>
    public MainForm(AppContext context)
    {
        InitializeComponent();

        //set this reference
        NFormRef = context;

        //set initial size of nav bar
        navigationPane.Width = this.Width - 10;
        navigationPane.Height = this.Height - 10;

        //register keydown event handler for form
        navigationPane.KeyDown += new KeyEventHandler(NBKeyDown);

        //initialise context menu
        contextMenu = new ContextMenu();
        contextMenu.MenuItems.Add(StringTable.a(46291), new System.EventHandler(ContextMenu_Popup));
        contextMenu.MenuItems.Add(StringTable.a(25858), new System.EventHandler(ContextMenu_Popup));
        contextMenu.MenuItems.Add(StringTable.a(45868), new System.EventHandler(ContextMenu_Popup));

        //associate context menu with navigation pane when
        //a linked item is right clicked
        navigationPane.ContextMenu = contextMenu;

        //Initialise containers
        basFuncList = new List<DocumentForm2>();
        ssBlkFuncList = new List<TableDocumentForm>();
        ssFuncList = new List<DesignEditorForm>();
        miscFuncList = new List<ResultDocumentForm>();

        //expand basic functions group
        navigationPane.Groups[StringTable.a(45880)].Expanded = true;

        navigationPane.MouseMove += new MouseEventHandler(NavPane_MouseMove);
        navigationPane.MouseClick += new MouseEventHandler(NavPane_MouseClick);
    }

    /// <summary>
    /// The last mouse position is kept because the context-menu click handler receives no
    /// coordinates and hit-tests this stored point instead. Menu items are enabled only while the
    /// pointer is over a link, so Rename and Remove cannot run against empty space.
    /// </summary>
    private void NavPane_MouseMove(object sender, MouseEventArgs e)
    {
        curPosn = new System.Drawing.Point(e.X, e.Y);

        DevExpress.XtraNavBar.NavBarHitInfo hit;
        hit = navigationPane.CalcHitInfo(curPosn);

        //enable context menu if pointing at a navigation link
        if (hit.Link != null)
        {
            for (int i = 0; i < navigationPane.ContextMenu.MenuItems.Count; i++)
            {
                navigationPane.ContextMenu.MenuItems[i].Enabled
                    = true;
            }
        }
        else
        {
            for (int i = 0; i < navigationPane.ContextMenu.MenuItems.Count; i++)
            {
                navigationPane.ContextMenu.MenuItems[i].Enabled
                    = false;
            }
        }
    }

    private void NavPane_MouseClick(object sender, MouseEventArgs e)
    {
        Activate();
    }

    /// <summary>
    /// Context menu click event handler to enable us to right-click
    /// on the tree and remove or reload items
    /// </summary>
    /// <param name="Sender"></param>
    /// <param name="e"></param>
    private void ContextMenu_Popup(object Sender, System.EventArgs e)
    {
        // The menu entry is identified by its caption text, so these captions must stay the same
        // strings used when the items were added in the constructor.
        string contextText = ((MenuItem)Sender).Text;

        if (contextText == StringTable.a(45868))
        {
            //get nav link
            DevExpress.XtraNavBar.NavBarItem navItem;
            // This hit test uses the position from the last MouseMove rather than the current
            // cursor, so it targets the link under the pointer when the menu was opened.
            DevExpress.XtraNavBar.NavBarHitInfo hit = navigationPane.CalcHitInfo(curPosn);
            DevExpress.XtraNavBar.NavBarItemLink navLink = hit.Link;

            if (navLink != null)
            {
                navItem = navLink.Item;

                RemoveNavBarItem(navItem);
            }
        }

        if (contextText == StringTable.a(46291))
        {
            //get nav link
            DevExpress.XtraNavBar.NavBarItem navItem;
            DevExpress.XtraNavBar.NavBarHitInfo hit = navigationPane.CalcHitInfo(curPosn);
            DevExpress.XtraNavBar.NavBarItemLink navLink = hit.Link;

            if (navLink != null)
            {
                navItem = navLink.Item;

                RenameNavBarItem(navItem);
            }
        }
    }

    private void NBKeyDown(object sender, KeyEventArgs e)
    {
        //handle key events by item
        if (e.KeyCode == Keys.Delete &&
            navigationPane != null &&
            navigationPane.SelectedLink != null)
        {
            DevExpress.XtraNavBar.NavBarItem navItem;
            navItem = navigationPane.SelectedLink.Item;

            RemoveNavBarItem(navItem);
        }
    }

    /// <summary>
    /// The item's Tag holds the form that owns the member; items with no Tag, or a Tag of another
    /// type, are ignored.
    /// </summary>
    private void RenameNavBarItem(DevExpress.XtraNavBar.NavBarItem navItem)
    {
        if (navItem.Tag != null)
        {
            DocumentForm loadedFunc = null;
            // The type checks run in order and each match overwrites the last, so if a Tag matched
            // more than one type, the last check would decide.
            if (navItem.Tag is DocumentForm2)
            {
                loadedFunc = navItem.Tag as DocumentForm2;
            }
            if (navItem.Tag is TableDocumentForm)
            {
                loadedFunc = navItem.Tag as TableDocumentForm;
            }
            if (navItem.Tag is DesignEditorForm)
            {
                loadedFunc = navItem.Tag as DesignEditorForm;
            }
            if (navItem.Tag is ResultDocumentForm)
            {
                loadedFunc = navItem.Tag as ResultDocumentForm;
            }

            if (loadedFunc != null)
            {
                loadedFunc.Rename(packageDirectory);
            }
        }
    }

    /// <summary>
    /// Removes the member from its list, moves its file into the removed folder, disposes its form
    /// and drops the link. The Tag is cast to each of the four types, and every branch that matches
    /// runs.
    /// </summary>
    private void RemoveNavBarItem(DevExpress.XtraNavBar.NavBarItem navItem)
    {
        if (navItem.Tag != null)
        {
            DocumentForm2 basFunc = navItem.Tag as DocumentForm2;
            TableDocumentForm ssBlkFunc = navItem.Tag as TableDocumentForm;
            DesignEditorForm ssFunc = navItem.Tag as DesignEditorForm;
            ResultDocumentForm miscFunc = navItem.Tag as ResultDocumentForm;

            //delete the item from containers/nav and move memory file to removed folder
            if (basFunc != null)
            {
                //remove package from list and move to removed directory
                basFuncList.Remove(basFunc);
                // The file is moved before Dispose because FilePath is read from the form, which
                // must still be alive here.
                MoveToRemoved(basFunc.FilePath);

                //release the element
                basFunc.Visible = false;
                basFunc.Dispose();

                //remove nav item from nav bar
                navigationPane.Items.Remove(navItem);
            }
            if (ssBlkFunc != null)
            {
                //remove package from list and move to removed directory
                ssBlkFuncList.Remove(ssBlkFunc);
                MoveToRemoved(ssBlkFunc.FilePath);

                //release the element
                ssBlkFunc.Visible = false;
                ssBlkFunc.Dispose();

                //remove nav item from nav bar
                navigationPane.Items.Remove(navItem);
            }
            if (ssFunc != null)
            {
                //remove package from list and move to removed directory
                ssFuncList.Remove(ssFunc);
                MoveToRemoved(ssFunc.FilePath);

                //release the element
                ssFunc.Visible = false;
                ssFunc.Dispose();

                //remove nav item from nav bar
                navigationPane.Items.Remove(navItem);
            }
            if (miscFunc != null)
            {
                //remove package from list and move to removed directory
                miscFuncList.Remove(miscFunc);
                MoveToRemoved(miscFunc.FilePath);

                //release the element
                miscFunc.Visible = false;
                miscFunc.Dispose();

                //remove nav item from nav bar
                navigationPane.Items.Remove(navItem);
            }
        }
    }

    /// <summary>
    /// Moves a member's file into a removed-items subfolder of the package directory instead of
    /// deleting it. Any failure is reported and the file stays in place.
    /// </summary>
    private void MoveToRemoved(string packageFilepath)
    {
        //move file
        string newFilename = "";
        // Nothing is moved for a member without a file, or before the package has been saved once,
        // because exportFilepath is empty until then.
        if (packageFilepath != "" && exportFilepath != "")
        {
            try
            {
                string filepathwithoutex;
                filepathwithoutex = packageDirectory + System.IO.Path.DirectorySeparatorChar + StringTable.a(45836);
                if (!Directory.Exists(filepathwithoutex))
                {
                    Directory.CreateDirectory(filepathwithoutex);
                }
                string plainFilename = System.IO.Path.GetFileName(packageFilepath);
                newFilename = filepathwithoutex + System.IO.Path.DirectorySeparatorChar + plainFilename;
                // A free name is used directly; on a clash, a numbered prefix is tried instead, so
                // earlier removed copies are never overwritten.
                if (!File.Exists(newFilename))
                {
                    System.IO.FileInfo openf;
                    openf = new System.IO.FileInfo(packageFilepath);
                    openf.MoveTo(newFilename);
                }
                else
                {
                    //find a free numbered name in the removed directory
                    bool fileMoved = false;
                    // Numbers 2 to 499 are tried in turn. If every one is taken, the loop ends
                    // with the file left where it is and no message shown.
                    for (int i = 2; (!fileMoved && (i < 500)); i++)
                    {
                        newFilename = filepathwithoutex + System.IO.Path.DirectorySeparatorChar + StringTable.a(45854) + i.ToString() + StringTable.a(50344) + plainFilename;
                        if (!File.Exists(newFilename))
                        {
                            System.IO.FileInfo openf;
                            openf = new System.IO.FileInfo(packageFilepath);
                            openf.MoveTo(newFilename);
                            fileMoved = true;
                        }
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                //FILE NOT MOVED
                Ngene.Error.Report(StringTable.a(45845));
            }
            catch (ArgumentException)
            {
                //FILE NOT MOVED
                Ngene.Error.Report(StringTable.a(45845));
            }
            catch (DirectoryNotFoundException)
            {
                //FILE NOT MOVED
                Ngene.Error.Report(StringTable.a(45845));
            }
            catch (PathTooLongException)
            {
                //FILE NOT MOVED
                Ngene.Error.Report(StringTable.a(45845));
            }
            catch (IOException)
            {
                //FILE NOT MOVED
                Ngene.Error.Report(StringTable.a(45845));
            }
            catch (System.Security.SecurityException)
            {
                //FILE NOT MOVED
                Ngene.Error.Report(StringTable.a(45845));
            }
            catch (NotSupportedException)
            {
                //FILE NOT MOVED
                Ngene.Error.Report(StringTable.a(45845));
            }
            catch (ObjectDisposedException)
            {
                //FILE NOT MOVED
                Ngene.Error.Report(StringTable.a(45845));
            }
        }
    }

    private void Form1_Resize(object sender, System.EventArgs e)
    {
        //resize control if the form is resized
        navigationPane.Width = this.Width - 10;
        navigationPane.Height = this.Height - 10;
    }

    /// <summary>
    /// closeApproved is set by CanClose, so a close that was already confirmed through CanClose
    /// does not ask the user a second time.
    /// </summary>
    private void Form1_FormClosing(object sender,
        FormClosingEventArgs closingEvent)
    {
        if (!closeApproved && !CanClose())
        {
            //cancel closing event
            //we don't want to quit the program if the user cancels the
            //save process after choosing to save their edited files
            closingEvent.Cancel = true;
        }
        else
        {
            //inform other forms that the package is being closed
            NFormRef.ClosePackage();
        }
    }
    
    #region Public Methods
    /// <summary>
    /// Save the package to a file
    /// </summary>
    /// <returns>The package name the code is being saved
    /// under if the input was cancelled it returns an
    /// empty string</returns>
    public string SaveProject()
    {
        string newName = "";

        if (exportFilepath != "")
        {
            //save to location specified on load
            newName = FinishSave(exportFilepath);
        }
        else
        {
            //prompt user for location
            newName = SaveAs();
        }

        if (newName != "")
        {
            NFormRef.PackageStatus.ShowFile(newName);
            NFormRef.PackageStatus.ShowMessage(StringTable.a(43771));
        }

        return newName;
    }

    /// <summary>
    /// Save the package to a known path
    /// </summary>
    /// <param name="filepath">The path to save the package to</param>
    /// <returns>The package name the code is being saved
    /// under</returns>
    protected string FinishSave(string filepath)
    {
        //Save all modified members where applicable
        foreach (DocumentForm2 savedFunc in basFuncList)
        {
            // Scripts and designs in the folder are rewritten only when modified. Tables are never
            // rewritten here and are only copied in, while results are always rewritten.
            if (IsInCurrentFolder(savedFunc.FilePath))
            {
                //target directory is the package directory
                if (savedFunc.IsModified)
                {
                    savedFunc.Save();
                }
            }
            else
            {
                //move file to package directory
                string newname = CopyFileToFolder(
                    savedFunc.FilePath);

                //update Source property of package
                if (newname != "")
                {
                    savedFunc.FilePath =
                        newname;
                }
            }
        }

        //Save all modified members where applicable
        foreach (TableDocumentForm savedFunc in ssBlkFuncList)
        {
            if (!IsInCurrentFolder(savedFunc.FilePath))
            {
                //move file to package directory
                string newname = CopyFileToFolder(
                    savedFunc.FilePath);

                //update Source property of package
                if (newname != "")
                {
                    savedFunc.FilePath =
                        newname;
                }
            }
        }

        //Save all modified members where applicable
        foreach (DesignEditorForm savedFunc in ssFuncList)
        {
            if (IsInCurrentFolder(savedFunc.FilePath))
            {
                //target directory is the package directory
                if (savedFunc.IsModified)
                {
                    savedFunc.Save();
                }
            }
            else
            {
                //move file to package directory
                string newname = CopyFileToFolder(
                    savedFunc.FilePath);

                //update Source property of package
                if (newname != "")
                {
                    savedFunc.FilePath =
                        newname;
                }
            }
        }

        //Save all modified members where applicable
        foreach (ResultDocumentForm savedFunc in miscFuncList)
        {
            if (IsInCurrentFolder(savedFunc.FilePath))
            {
                //target directory is the package directory
                savedFunc.Save();
            }
            else
            {
                //move file to package directory
                string newname = CopyFileToFolder(
                    savedFunc.FilePath);

                //update Source property of package
                if (newname != "")
                {
                    savedFunc.FilePath =
                        newname;
                }
            }
        }

        //finished saving
        takeNameChangeDecision = false;
        displayedNameChangeDecision = false;
        isEdited = false;

        //update title bar
        UpdateTitleBar();

        return filepath;
    }

    /// <summary>
    /// Display save dialog to get a destination
    /// and create a new directory to save the
    /// package to
    /// </summary>
    /// <returns>The path of the new package if
    /// the save succeeded, returns an empty
    /// string if the input was cancelled</returns>
    public string SaveAs()
    {
        string filepath = "";
        string filename = "";
        string plainFilename = "";
        string plainFilenameNoExt = "";
        string directory = "";
        string packageName = "";
        string saveDirectory = "";

        // The loop repeats only when the target folder already exists, so the user can pick
        // another name. Every other outcome leaves the loop through return or break.
        while (true)
        {
            #region input
            //set filename based on title
            if (currentTitle != null &&
                currentTitle.Length > 4)
            {
                saveFileDialog.FileName =
                    currentTitle.Substring(
                    0,
                    currentTitle.Length - 4);
            }

            if (saveFileDialog.ShowDialog() !=
                System.Windows.Forms.DialogResult.OK)
            {
                //cancel on input dialog cancel
                return "";
            }
            else
            {
                filepath = saveFileDialog.FileName;
            }
            #endregion
            #region filename extraction
            //extract filename
            filename = "";
            try
            {
                filename = System.IO.Path.GetFileName(filepath);
            }
            catch (System.ArgumentException)
            {
                Ngene.Error.Report(StringTable.a(51100));
                return ("");
            }
            // The same four-character cut gives the base name. A trimmed name of four characters
            // or fewer is treated as a cancel and returns an empty string without a message.
            plainFilename = filename.Trim();
            if (plainFilename.Length > 4)
            {
                plainFilenameNoExt =
                    plainFilename.Substring(0,
                    plainFilename.Length - 4);
            }
            else
            {
                //cancel save process - not enough characters 
                //to contain the extension
                return "";
            }
            #endregion
            #region folder creation on selected path
            directory = "";
            packageName = "";
            //extract the base directory of the package, to create the directory
            int lastChar = filepath.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            string basePath = filepath.Substring(0,
                lastChar + 1);

            //The directory we want is the plainFilenameNoExt in the
            //basePath, attempt to create it
            saveDirectory = "";
            try
            {
                // An existing folder is never reused, so a package can never be saved over another
                // package's folder.
                saveDirectory = basePath + plainFilenameNoExt + StringTable.a(45950);
                if (!Directory.Exists(saveDirectory))
                {
                    directory = saveDirectory;
                    packageName = plainFilenameNoExt + StringTable.a(45941);
                }
                else
                {
                    Ngene.Error.Report(StringTable.a(45894) +
                        saveDirectory.ToString() +
                        StringTable.a(26256));
                    continue;
                }

                //create directory
                Directory.CreateDirectory(directory);
            }
            catch (UnauthorizedAccessException)
            {
                //PATH ERROR
                Ngene.Error.Report(StringTable.a(45969));
                // These path errors return an empty string, so SaveProject and CanClose treat
                // the attempt as a save that did not complete.
                return "";
            }
            catch (ArgumentException)
            {
                //PATH ERROR
                Ngene.Error.Report(StringTable.a(45969));
                return "";
            }
            catch (DirectoryNotFoundException)
            {
                //PATH ERROR
                Ngene.Error.Report(StringTable.a(45969));
                return "";
            }
            catch (PathTooLongException)
            {
                //PATH ERROR
                Ngene.Error.Report(StringTable.a(45969));
                return "";
            }
            catch (IOException)
            {
                //PATH ERROR
                Ngene.Error.Report(StringTable.a(45969));
                return "";
            }
            catch (System.Security.SecurityException)
            {
                //PATH ERROR
                Ngene.Error.Report(StringTable.a(45969));
                return "";
            }
            catch (NotSupportedException)
            {
                //PATH ERROR
                Ngene.Error.Report(StringTable.a(45969));
                return "";
            }
            catch (ObjectDisposedException)
            {
                //PATH ERROR
                Ngene.Error.Report(StringTable.a(45969));
                return "";
            }
            #endregion

            break;
        }

        #region export folder creation
        //create export directory inside the package directory
        string exportDirectory = "";
        try
        {
            // The export folder sits inside the new package folder and repeats the base name with
            // the package suffix; any failure here aborts with an empty string after the package
            // folder already exists.
            exportDirectory = saveDirectory + System.IO.Path.DirectorySeparatorChar + plainFilenameNoExt + StringTable.a(45941);
            Directory.CreateDirectory(exportDirectory);
        }
        catch (UnauthorizedAccessException)
        {
            //EXPORT PATH ERROR
            Ngene.Error.Report(StringTable.a(46024));
            return "";
        }
        catch (ArgumentException)
        {
            //EXPORT PATH ERROR
            Ngene.Error.Report(StringTable.a(46024));
            return "";
        }
        catch (DirectoryNotFoundException)
        {
            //EXPORT PATH ERROR
            Ngene.Error.Report(StringTable.a(46024));
            return "";
        }
        catch (PathTooLongException)
        {
            //EXPORT PATH ERROR
            Ngene.Error.Report(StringTable.a(46024));
            return "";
        }
        catch (IOException)
        {
            //EXPORT PATH ERROR
            Ngene.Error.Report(StringTable.a(46024));
            return "";
        }
        catch (System.Security.SecurityException)
        {
            //EXPORT PATH ERROR
            Ngene.Error.Report(StringTable.a(46024));
            return "";
        }
        catch (NotSupportedException)
        {
            //EXPORT PATH ERROR
            Ngene.Error.Report(StringTable.a(46024));
            return "";
        }
        catch (ObjectDisposedException)
        {
            //EXPORT PATH ERROR
            Ngene.Error.Report(StringTable.a(46024));
            return "";
        }
        #endregion
        #region output saving
        //write the package file into the new directory
        filepath = directory + System.IO.Path.DirectorySeparatorChar + plainFilename;
        StreamWriter fileOut = null;
        // An existing file is opened with StreamWriter, which truncates it, so the package file
        // always holds only the package name written below.
        try
        {
            // file isn't open, open it for writing
            if (File.Exists(filepath))
            {
                fileOut = new StreamWriter(filepath);
            }
            else
            {
                //if file doesn't exist create it and write to it
                fileOut = File.CreateText(filepath);
            }

            //write file data
            fileOut.Write(packageName);
        }
        catch (UnauthorizedAccessException)
        {
            //ERROR - FILE NOT SAVED
            Ngene.Error.Report(StringTable.a(45626) +
                filepath +
                StringTable.a(26256));
            return "";
        }
        catch (ArgumentException)
        {
            //ERROR - FILE NOT SAVED
            Ngene.Error.Report(StringTable.a(45626) +
                filepath +
                StringTable.a(26256));
            return "";
        }
        catch (DirectoryNotFoundException)
        {
            //ERROR - FILE NOT SAVED
            Ngene.Error.Report(StringTable.a(45626) +
                filepath +
                StringTable.a(26256));
            return "";
        }
        catch (PathTooLongException)
        {
            //ERROR - FILE NOT SAVED
            Ngene.Error.Report(StringTable.a(45626) +
                filepath +
                StringTable.a(26256));
            return "";
        }
        catch (IOException)
        {
            //ERROR - FILE NOT SAVED
            Ngene.Error.Report(StringTable.a(45626) +
                filepath +
                StringTable.a(26256));
            return "";
        }
        catch (System.Security.SecurityException)
        {
            //ERROR - FILE NOT SAVED
            Ngene.Error.Report(StringTable.a(45626) +
                filepath +
                StringTable.a(26256));
            return "";
        }
        catch (NotSupportedException)
        {
            //ERROR - FILE NOT SAVED
            Ngene.Error.Report(StringTable.a(45626) +
                filepath +
                StringTable.a(26256));
            return "";
        }
        catch (ObjectDisposedException)
        {
            //ERROR - FILE NOT SAVED
            Ngene.Error.Report(StringTable.a(45626) +
                filepath +
                StringTable.a(26256));
            return "";
        }
        finally
        {
            if (fileOut != null)
            {
                fileOut.Close();
            }
        }
        #endregion

        // packageDirectory becomes the export folder plus a fixed suffix. SetCurrentFile must run
        // before FinishSave so that the members are placed in this new location and not the
        // previous one.
        directory = exportDirectory + StringTable.a(43727);
        isEdited = false;
        SetCurrentFile(filename, filepath, directory);

        //save files out
        return FinishSave(filepath);
    }

    /// <summary>
    /// Check to see if any name changes have been accepted
    /// if not, prompt for the decision once
    /// </summary>
    private bool NameChangeCheck()
    {
        //ask only once until the next save
        if (displayedNameChangeDecision == false)
        {
            //ask if user would like to change the name
            String messageBoxText =
                StringTable.a(45585);
            String caption = StringTable.a(45708);

            DialogResult response =
                System.Windows.Forms.MessageBox.Show(
                    messageBoxText,
                    caption,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question);

            if (response == DialogResult.Yes)
            {
                takeNameChangeDecision = true;
            }
            else
            {
                takeNameChangeDecision = false;
            }

            displayedNameChangeDecision = true;
        }

        return takeNameChangeDecision;
    }
    
    /// <summary>
    /// Update the title bar to show whether there are unsaved
    /// changes
    /// </summary>
    private void UpdateTitleBar()
    {
        if (isEdited)
        {
            //package has unsaved changes
            this.Text = originalTitle + StringTable.a(19086);
        }
        else
        {
            //package has no unsaved changes
            this.Text = originalTitle;
        }
    }

    /// <summary>
    /// Check whether the package holds any members
    /// </summary>
    /// <returns>True if package has members</returns>
    private bool IsPackageChanged()
    {
        if (basFuncList.Count > 0 ||
            ssBlkFuncList.Count > 0 ||
            ssFuncList.Count > 0 ||
            miscFuncList.Count > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Loads the files of the package directory
    /// into the package manager
    /// </summary>
    /// <returns>True if the package manager
    /// was loaded successfully
    /// </returns>
    internal bool LoadFolderItems()
    {
        try
        {
            string[] files = Directory.GetFiles(
                packageDirectory);

            foreach (string file in files)
            {
                string filepath = file.Trim();
                string extension =
                    System.IO.Path.GetExtension(
                    filepath.ToLower());

                DocumentForm package = new DocumentForm();
                if (extension == StringTable.a(43475))
                {
                    package = new DocumentForm2(NFormRef, filepath);
                }
                else if (extension == StringTable.a(53967) ||
                    extension == StringTable.a(53962) ||
                    extension == StringTable.a(53956) ||
                    extension == StringTable.a(53982) ||
                    extension == StringTable.a(53977))
                {
                    package = new TableDocumentForm(NFormRef, filepath);
                }
                else if (extension == StringTable.a(54462))
                {
                    package = new DesignEditorForm(NFormRef, filepath);
                }
                else if (extension == StringTable.a(56184))
                {
                    package = new ResultDocumentForm(NFormRef, filepath);
                }

                //load the package UI
                package.AddToNavBar();
            }

            return true;
        }
        catch (UnauthorizedAccessException)
        {
            //LOAD ERROR
            Ngene.Error.Report(StringTable.a(45805));
            return false;
        }
        catch (ArgumentException)
        {
            //LOAD ERROR
            Ngene.Error.Report(StringTable.a(45805));
            return false;
        }
        catch (DirectoryNotFoundException)
        {
            //LOAD ERROR
            Ngene.Error.Report(StringTable.a(45805));
            return false;
        }
        catch (PathTooLongException)
        {
            //LOAD ERROR
            Ngene.Error.Report(StringTable.a(45805));
            return false;
        }
        catch (IOException)
        {
            //LOAD ERROR
            Ngene.Error.Report(StringTable.a(45805));
            return false;
        }
        catch (System.Security.SecurityException)
        {
            //LOAD ERROR
            Ngene.Error.Report(StringTable.a(45805));
            return false;
        }
        catch (NotSupportedException)
        {
            //LOAD ERROR
            Ngene.Error.Report(StringTable.a(45805));
            return false;
        }
        catch (ObjectDisposedException)
        {
            //LOAD ERROR
            Ngene.Error.Report(StringTable.a(45805));
            return false;
        }
    }

    /// <summary>
    /// Expand the member function nav bar
    /// </summary>
    internal void ExpandFirstGroup()
    {
        navigationPane.Groups[0].Expanded = true;
    }

    /// <summary>
    /// Begin the process of closing the package editor
    /// prompts for save on modified package, etc
    /// </summary>
    internal bool CanClose()
    {
        // The running-design prompt is handled first. Choosing OK calls NFormRef.StopRun and then goes on
        // to the package checks, while Cancel stops the close at once.
        if (NFormRef.IsRunning)
        {
            //stop closing if there are unsaved changes and
            //wish to continue to close.
            String messageBoxText = StringTable.a(45814);
            String caption = StringTable.a(45326);
            DialogResult result =
                System.Windows.Forms.MessageBox.Show(
                messageBoxText,
                caption,
                MessageBoxButtons.OKCancel,
                MessageBoxIcon.Warning);
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                NFormRef.StopRun();
            }
            else if (result == System.Windows.Forms.DialogResult.Cancel)
            {
                return false;
            }
        }

        //nothing to save if the package has no members
        if (!IsPackageChanged())
        {
            closeApproved = true;
            return true;
        }

        if (isEdited)
        {
            //ask the user if they would like to save their changes
            DialogResult dRes =
                System.Windows.Forms.MessageBox.Show(
                StringTable.a(45340),
                StringTable.a(45389),
                MessageBoxButtons.YesNoCancel,
                MessageBoxIcon.Question);

            bool savechange = false;
            bool cancelclose = false;

            if (dRes == DialogResult.Yes)
            {
                savechange = true;
            }
            else if (dRes == DialogResult.Cancel)
            {
                cancelclose = true;
            }

            if (savechange == true)
            {
                //save the package, stop closing if the save was cancelled
                if (SaveProject().Equals(""))
                {
                    return false;
                }
            }
            else if (cancelclose == true)
            {
                return false;
            }
        }

        closeApproved = true;
        return true;
    }
    
    /// <summary>
    /// Set the package path of the editor
    /// </summary>
    internal void SetCurrentFile(string newTitle,
        string newPackageFilepath,
        string newPackageDirectory)
    {
        //store original title
        originalTitle = newTitle;

        //update the title bar
        UpdateTitleBar();

        //save input package name
        currentTitle = originalTitle;
        exportFilepath = newPackageFilepath;
        packageDirectory = newPackageDirectory;
    }

    /// <summary>
    /// Update title bar to represent
    /// that information has been changed
    /// in the editor i.e. by cutting or
    /// editing
    /// </summary>
    public void t()
    {
        isEdited = true;
        UpdateTitleBar();
    }

    /// <summary>
    /// Clear the changed state if every member is
    /// saved in the package directory
    /// </summary>
    public void ClearEditedIfAllSaved()
    {
        foreach (DocumentForm2 savedFunc in basFuncList)
        {
            if (savedFunc.IsModified || !IsInCurrentFolder(savedFunc.FilePath))
            {
                return;
            }
        }

        foreach (TableDocumentForm savedFunc in ssBlkFuncList)
        {
            if (!IsInCurrentFolder(savedFunc.FilePath))
            {
                return;
            }
        }

        foreach (DesignEditorForm savedFunc in ssFuncList)
        {
            if (savedFunc.IsModified || !IsInCurrentFolder(savedFunc.FilePath))
            {
                return;
            }
        }

        foreach (ResultDocumentForm savedFunc in miscFuncList)
        {
            if (!IsInCurrentFolder(savedFunc.FilePath))
            {
                return;
            }
        }

        isEdited = false;
        UpdateTitleBar();
    }

    /// <summary>
    /// Find the data of an open member by its file name or path
    /// </summary>
    /// <param name="inputFilepath">The file name or path to look for</param>
    /// <returns>The data of the member, or null if none
    /// or more than one member matches</returns>
    public SampleSet FindOpenWindow(string inputFilepath)
    {
        string searchPath = inputFilepath.Trim().ToLower();
        string extension = "";
        try
        {
            extension = System.IO.Path.GetExtension(searchPath);
        }
        catch (ArgumentException)
        {
            return null;
        }

        if (extension == StringTable.a(53967) ||
            extension == StringTable.a(53962) ||
            extension == StringTable.a(53956) ||
            extension == StringTable.a(53982) ||
            extension == StringTable.a(53977))
        {
            TableDocumentForm foundFunc = null;
            int matches = 0;
            for (int i = 0; i < ssBlkFuncList.Count; i++)
            {
                TableDocumentForm ssBlkFunc = ssBlkFuncList[i];
                if (searchPath == ssBlkFunc.FileName.ToLower() ||
                    searchPath == ssBlkFunc.FilePath.ToLower())
                {
                    matches++;
                    // A name that matches two members is ambiguous. An error is shown and null is
                    // returned instead of picking one.
                    if (matches > 1)
                    {
                        Ngene.Error.Report(StringTable.a(45393) + inputFilepath + StringTable.a(26256));
                        return null;
                    }
                    foundFunc = ssBlkFunc;
                }
            }

            if (foundFunc == null)
            {
                return null;
            }
            // A table already open as an MDI child returns its current data without reloading from
            // disk; otherwise the data is loaded first, and a failed load gives null.
            if (foundFunc.IsMdiChild)
            {
                return foundFunc.Table;
            }
            if (!foundFunc.LoadData())
            {
                return null;
            }
            return foundFunc.Table;
        }

        if (extension == StringTable.a(54462))
        {
            DesignEditorForm foundFunc = null;
            int matches = 0;
            for (int i = 0; i < ssFuncList.Count; i++)
            {
                DesignEditorForm ssFunc = ssFuncList[i];
                if (searchPath == ssFunc.FileName.ToLower() ||
                    searchPath == ssFunc.FilePath.ToLower())
                {
                    matches++;
                    if (matches > 1)
                    {
                        Ngene.Error.Report(StringTable.a(45393) + inputFilepath + StringTable.a(26256));
                        return null;
                    }
                    foundFunc = ssFunc;
                }
            }

            // Designs return their data only when TryLoadFromPath succeeds, so an unloadable
            // design gives null like a missing one.
            if (foundFunc != null && foundFunc.TryLoadFromPath())
            {
                return foundFunc.DocumentStore;
            }
        }

        return null;
    }
        
    /// <summary>
    /// Copy a file into the package directory
    /// </summary>
    /// <param name="inputFilepath">the path of the file to copy
    /// </param>
    /// <returns>The path of the file in the package directory,
    /// or an empty string if the copy was cancelled or failed</returns>
    public string CopyFileToFolder(string inputFilepath)
    {
        string outputFilepath = "";
        //copy the file from the selected directory to
        //the package directory
        try
        {
            System.IO.FileInfo openf;
            openf = new System.IO.FileInfo(inputFilepath);
            string fileName = System.IO.Path.GetFileName(inputFilepath);
            outputFilepath = packageDirectory + System.IO.Path.DirectorySeparatorChar + fileName;
            // CopyTo is given overwrite true even when no file exists; this covers a file created
            // between the check and the copy.
            if (!File.Exists(outputFilepath))
            {
                openf.CopyTo(outputFilepath, true);
            }
            else
            {
                //if the file already exists, show a warning
                String messageBoxText = StringTable.a(43188) +
                    fileName +
                    StringTable.a(45451);

                String caption = StringTable.a(45529);

                DialogResult response = System.Windows.Forms.MessageBox.Show(
                    messageBoxText,
                    caption,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question);

                if (response == DialogResult.Yes)
                {
                    //overwrite the current file
                    openf.CopyTo(outputFilepath, true);
                }
                else if (response == DialogResult.No)
                {
                    //cancel the copy
                    return "";
                }
            }
        }
        catch (UnauthorizedAccessException)
        {
            //OPEN ERROR
            Ngene.Error.Report(StringTable.a(45118) + inputFilepath + StringTable.a(45104));
            return "";
        }
        catch (ArgumentException)
        {
            //OPEN ERROR
            Ngene.Error.Report(StringTable.a(45118) + inputFilepath + StringTable.a(45104));
            return "";
        }
        catch (DirectoryNotFoundException)
        {
            //OPEN ERROR
            Ngene.Error.Report(StringTable.a(45118) + inputFilepath + StringTable.a(45104));
            return "";
        }
        catch (PathTooLongException)
        {
            //OPEN ERROR
            Ngene.Error.Report(StringTable.a(45118) + inputFilepath + StringTable.a(45104));
            return "";
        }
        catch (IOException)
        {
            //OPEN ERROR
            Ngene.Error.Report(StringTable.a(45118) + inputFilepath + StringTable.a(45104));
            return "";
        }
        catch (System.Security.SecurityException)
        {
            //OPEN ERROR
            Ngene.Error.Report(StringTable.a(45118) + inputFilepath + StringTable.a(45104));
            return "";
        }
        catch (NotSupportedException)
        {
            //OPEN ERROR
            Ngene.Error.Report(StringTable.a(45118) + inputFilepath + StringTable.a(45104));
            return "";
        }
        catch (ObjectDisposedException)
        {
            //OPEN ERROR
            Ngene.Error.Report(StringTable.a(45118) + inputFilepath + StringTable.a(45104));
            return "";
        }

        return outputFilepath;
    }

    /// <summary>
    /// Checks whether the file is in the current
    /// package directory
    /// </summary>
    /// <param name="inputFilepath"></param>
    public bool IsInCurrentFolder(
        string inputFilepath)
    {
        if (!string.IsNullOrEmpty(inputFilepath) &&
            !string.IsNullOrEmpty(
            exportFilepath))
        {
            try
            {
                if (System.IO.Path.GetDirectoryName(
                    inputFilepath) ==
                    System.IO.Path.GetDirectoryName(
                    PackageDirectory))
                {
                    return true;
                }
            }
            catch (ArgumentException ex)
            {
                Ngene.Error.Report(StringTable.a(45152) + ex.Message);
            }
            catch (PathTooLongException ex)
            {
                Ngene.Error.Report(StringTable.a(45152) + ex.Message);
            }
        }

        return false;
    }

    /// <summary>
    /// Adds are skipped when an equal member is already listed, so each list holds at most one
    /// entry per document. Removes do nothing if the item is absent.
    /// </summary>
    public void AddScriptItem(DocumentForm2 item)
    {
        if (FindDuplicateScript(item) == null)
        {
            basFuncList.Add(item);
        }
    }

    public void RemoveScriptItem(DocumentForm2 item)
    {
        basFuncList.Remove(item);
    }

    public void AddTableItem(TableDocumentForm item)
    {
        if (FindDuplicateTable(item) == null)
        {
            ssBlkFuncList.Add(item);
        }
    }

    public void RemoveTableItem(TableDocumentForm item)
    {
        ssBlkFuncList.Remove(item);
    }

    public void AddDesignItem(DesignEditorForm item)
    {
        if (FindDuplicateDesign(item) == null)
        {
            ssFuncList.Add(item);
        }
    }

    public void RemoveDesignItem(DesignEditorForm item)
    {
        ssFuncList.Remove(item);
    }

    public void AddReportItem(ResultDocumentForm item)
    {
        if (FindDuplicateReport(item) == null)
        {
            miscFuncList.Add(item);
        }
    }

    public void RemoveReportItem(ResultDocumentForm item)
    {
        miscFuncList.Remove(item);
    }

    /// <summary>
    /// Checks whether a member with the given file name is loaded
    /// </summary>
    public bool IsMemberLoaded(string name)
    {
        string lowerName = name.ToLower();
        if (System.IO.Path.GetExtension(name).ToLower() == StringTable.a(43475))
        {
            foreach (DocumentForm2 basFunc in basFuncList)
            {
                if (basFunc.FileName.ToLower() == lowerName)
                {
                    return true;
                }
            }
        }
        else
        {
            foreach (DesignEditorForm ssFunc in ssFuncList)
            {
                if (ssFunc.FileName.ToLower() == lowerName)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public DocumentForm2 FindDuplicateScript(DocumentForm2 item)
    {
        // Returns the first listed member that matches, or null when the list is empty or nothing
        // matches. Scripts and designs compare with IsSameDocument, while tables and results
        // compare with IsSameFile.
        foreach (DocumentForm2 basFunc in basFuncList)
        {
            if (item.IsSameDocument(basFunc))
            {
                return basFunc;
            }
        }
        return null;
    }

    public TableDocumentForm FindDuplicateTable(TableDocumentForm item)
    {
        foreach (TableDocumentForm ssBlkFunc in ssBlkFuncList)
        {
            if (item.IsSameFile(ssBlkFunc))
            {
                return ssBlkFunc;
            }
        }
        return null;
    }

    public DesignEditorForm FindDuplicateDesign(DesignEditorForm item)
    {
        foreach (DesignEditorForm ssFunc in ssFuncList)
        {
            if (item.IsSameDocument(ssFunc))
            {
                return ssFunc;
            }
        }
        return null;
    }

    public ResultDocumentForm FindDuplicateReport(ResultDocumentForm item)
    {
        foreach (ResultDocumentForm miscFunc in miscFuncList)
        {
            if (item.IsSameFile(miscFunc))
            {
                return miscFunc;
            }
        }
        return null;
    }

    #endregion

    #region Windows form designer generated code
    private IContainer components;
    private DevExpress.XtraNavBar.NavBarControl navigationPane;
    private DevExpress.XtraNavBar.NavBarGroup basFuncGroup;
    private DevExpress.XtraNavBar.NavBarGroup ssFuncGroup;
    private DevExpress.XtraNavBar.NavBarGroup ssBlkFuncGroup;
    private System.Windows.Forms.ImageList imageList;
    private System.Windows.Forms.SaveFileDialog saveFileDialog;
    private DevExpress.XtraNavBar.NavBarGroup miscFuncGroup;
    private System.Windows.Forms.ImageList navBarLargeImages;
    #endregion

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            {
                components.Dispose();
            }
        base.Dispose(disposing);
    }

    #region InitializeComponent
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources =
            new System.ComponentModel.ComponentResourceManager(
                typeof(MainForm));
        this.navigationPane = new DevExpress.XtraNavBar.NavBarControl();
        this.basFuncGroup =
            new DevExpress.XtraNavBar.NavBarGroup();
        this.ssBlkFuncGroup =
            new DevExpress.XtraNavBar.NavBarGroup();
        this.ssFuncGroup =
            new DevExpress.XtraNavBar.NavBarGroup();
        this.miscFuncGroup =
            new DevExpress.XtraNavBar.NavBarGroup();
        this.imageList =
            new System.Windows.Forms.ImageList(
                this.components);
        this.saveFileDialog =
            new System.Windows.Forms.SaveFileDialog();
        this.navBarLargeImages =
            new System.Windows.Forms.ImageList(
                this.components);
        ((System.ComponentModel.ISupportInitialize)
            (this.navigationPane)).BeginInit();
        this.SuspendLayout();
        // 
        // navigationPane
        // 
        this.navigationPane.ActiveGroup = this.basFuncGroup;
        this.navigationPane.ContentButtonHint = null;
        this.navigationPane.Dock = System.Windows.Forms.DockStyle.Fill;
        this.navigationPane.Groups.AddRange(
            new DevExpress.XtraNavBar.NavBarGroup[] {
                    this.basFuncGroup,
                    this.ssBlkFuncGroup,
                    this.ssFuncGroup,
                    this.miscFuncGroup});
        this.navigationPane.Location = new System.Drawing.Point(0, 0);
        this.navigationPane.Margin =
            new System.Windows.Forms.Padding(4);
        this.navigationPane.Name = StringTable.a(45150);
        this.navigationPane.NavigationPaneMaxVisibleGroups = 0;
        this.navigationPane.NavigationPaneOverflowPanelUseSmallImages = false;
        this.navigationPane.OptionsNavPane.ExpandedWidth = 311;
        this.navigationPane.OptionsNavPane.ShowExpandButton = false;
        this.navigationPane.Size = new System.Drawing.Size(311, 570);
        this.navigationPane.SmallImages = this.imageList;
        this.navigationPane.TabIndex = 0;
        this.navigationPane.Text = StringTable.a(45143);
        this.navigationPane.View = new DevExpress.XtraNavBar.ViewInfo.SkinNavigationPaneViewInfoRegistrator();
        // 
        // basFuncGroup
        // 
        this.basFuncGroup.Caption = StringTable.a(45224);
        this.basFuncGroup.Expanded = true;
        this.basFuncGroup.LargeImage = ((System.Drawing.Image)(resources.GetObject(StringTable.a(45243))));
        this.basFuncGroup.Name = StringTable.a(45880);
        // 
        // ssBlkFuncGroup
        // 
        this.ssBlkFuncGroup.Caption = StringTable.a(45188);
        this.ssBlkFuncGroup.LargeImage = ((System.Drawing.Image)(resources.GetObject(StringTable.a(45209))));
        this.ssBlkFuncGroup.Name = StringTable.a(53686);
        // 
        // ssFuncGroup
        // 
        this.ssFuncGroup.Caption = StringTable.a(45284);
        this.ssFuncGroup.LargeImage = ((System.Drawing.Image)(resources.GetObject(StringTable.a(45303))));
        this.ssFuncGroup.Name = StringTable.a(15529);
        // 
        // miscFuncGroup
        // 
        this.miscFuncGroup.Caption = StringTable.a(45836);
        this.miscFuncGroup.LargeImage = ((System.Drawing.Image)(resources.GetObject(StringTable.a(45252))));
        this.miscFuncGroup.Name = StringTable.a(36652);
        this.miscFuncGroup.Visible = false;
        // 
        // imageList
        // 
        this.imageList.ImageStream =
            ((System.Windows.Forms.ImageListStreamer)(resources.GetObject(
            StringTable.a(47484))));
        this.imageList.TransparentColor =
            System.Drawing.Color.Fuchsia;
        this.imageList.Images.SetKeyName(0,
            "");
        this.imageList.Images.SetKeyName(1,
            StringTable.a(36671));
        this.imageList.Images.SetKeyName(2,
            StringTable.a(36658));
        this.imageList.Images.SetKeyName(3,
            StringTable.a(36615));
        this.imageList.Images.SetKeyName(4,
            StringTable.a(36634));
        // 
        // saveFileDialog
        // 
        this.saveFileDialog.DefaultExt =
            StringTable.a(36717);
        this.saveFileDialog.Filter =
            StringTable.a(36713);
        this.saveFileDialog.Title =
            StringTable.a(36679);
        // 
        // navBarLargeImages
        // 
        this.navBarLargeImages.ImageStream =
            ((System.Windows.Forms.ImageListStreamer)(resources.GetObject(StringTable.a(36698))));
        this.navBarLargeImages.TransparentColor = System.Drawing.Color.Transparent;
        this.navBarLargeImages.Images.SetKeyName(0, StringTable.a(36771));
        this.navBarLargeImages.Images.SetKeyName(1, StringTable.a(36789));
        this.navBarLargeImages.Images.SetKeyName(2, StringTable.a(36745));
        this.navBarLargeImages.Images.SetKeyName(3, StringTable.a(36763));
        // 
        // MainForm
        // 
        this.AllowDrop = true;
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(311, 570);
        this.Controls.Add(this.navigationPane);
        this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.a(13180))));
        this.Margin = new System.Windows.Forms.Padding(4);
        this.MaximizeBox = false;
        this.MinimumSize = new System.Drawing.Size(100, 234);
        this.Name = StringTable.a(36846);
        this.ShowIcon = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = StringTable.a(46276);
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
        this.Resize += new System.EventHandler(this.Form1_Resize);
        ((System.ComponentModel.ISupportInitialize)
            (this.navigationPane)).EndInit();
        this.ResumeLayout(false);
    }
    #endregion
}
