namespace Ngene {
	using System;
	using System.Data;
	using System.Drawing;
	using System.Windows.Forms;
	using System.IO;
	using AppContext = global::AppContext;

	/// <summary>
	/// Display device that uses a DataTable to generate a grid
	/// </summary>
	public class TableDocumentForm : DocumentForm {
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.DataGridView dataGridView;
		private SampleSet table;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.SaveFileDialog saveAsDialog;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;

		/// <summary>
		/// Handle to external interface
		/// </summary>
		public SampleSet Table {
			get {
				return table;
			}
			set {
				table = value;
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="context">Handle to external interface</param>
		public TableDocumentForm(AppContext context) : base(context) {
			InitializeComponent();
			UpdateTitle();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="context">Handle to external interface</param>
		/// <param name="fileName">File name of the object to be displayed</param>
		public TableDocumentForm(AppContext context , String fileName) : base(context , fileName) {
			InitializeComponent();
			UpdateTitle();
		}

		/// <summary>
		/// Overrides display device implementation of the "Save As" modal
		/// </summary>
		/// <param name="directory">Initial directory of the dialog</param>
		public override void Rename(string directory) {
			/* get current display device file name*/
			if(FilePath != null && FilePath != "") {
				/* extract file name extension*/
				String extension = "";
				// If the path has invalid characters the error is reported and extension stays
				// empty, so the dialog falls through to filter index 1.
				try {
					// Lowercased so the extension checks below match regardless of the file's
					// case.
					extension = Path.GetExtension(FilePath).ToLower();
				}
				catch(ArgumentException) {
					Error.Report(StringTable.a(51100));
				}

				/* set default extension on save as dialog*/
				if(directory != null && directory.Length >= 1 ) {
					// Drops the last character of the directory, e.g. "C:\data\" becomes
					// "C:\data".
					saveAsDialog.InitialDirectory = directory.Substring(0 , directory.Length-1);
				}
				saveAsDialog.DefaultExt = extension;

				/* set index for the file type in the save as dialog*/
				if (extension == StringTable.a(53967) || extension == StringTable.a(53962) || extension == StringTable.a(53956)) {
					saveAsDialog.FilterIndex = 1;
				}
				else if(extension == StringTable.a(53982)) {
					saveAsDialog.FilterIndex = 2;
				}
				else if(extension == StringTable.a(53977)) {
					saveAsDialog.FilterIndex = 3;
				}
				else {
					saveAsDialog.FilterIndex = 1;
				}

				saveAsDialog.FileName = FileName;
				try {
				// Every failure of the dialog or the move goes to the same error message; FilePath
				// and FileName are only changed after MoveTo succeeds.
				if(saveAsDialog.ShowDialog() == DialogResult.OK) {
							String newPath = saveAsDialog.FileName;

							/* move file to the Save As location*/
							FileInfo fileInfo = new FileInfo(FilePath);
							// This moves the file rather than copying it, so the old path no
							// longer exists afterwards.
							fileInfo.MoveTo(newPath);

							/* extract the file name from the full path*/
							String newName = Path.GetFileName(newPath);

							/* update file path, name and title*/
							FilePath = newPath;
							FileName = newName;
							Text = StringTable.a(53972) + FileName;

							/* update any other instances of display device in list */
							SyncNavBarItem(true);
				}
				}
				catch(System.UnauthorizedAccessException) {	Error.Report(StringTable.a(55919));}
				catch(System.ArgumentException){Error.Report(StringTable.a(55919));}
				catch(System.IO.DirectoryNotFoundException){Error.Report(StringTable.a(55919));}
				catch(System.IO.PathTooLongException){Error.Report(StringTable.a(55919));}
				catch(System.IO.IOException){Error.Report(StringTable.a(55919));}
				catch(System.Security.SecurityException){Error.Report(StringTable.a(55919));}
				catch(System.NotSupportedException){Error.Report(StringTable.a(55919));}
				catch(System.ObjectDisposedException){Error.Report(StringTable.a(55919));}
			}
		}

		/// <summary>
		/// Base type implementation of display invokation
		/// </summary>
		/// <returns>Success of operation to display</returns>
		public override bool ShowDocument() {
			// Returns false without showing anything when the file cannot be read.
			if(LoadData()) {
				// A form the host does not know yet must first get a path from AddToPackage; an empty
				// result means none was assigned, so the window stays hidden.
				if(Host.FindDuplicateTable(this) == null) {
					if(AddToPackage() != "")
						Show();
					else
						return false;
				}
				else {
						// A hidden window (see OnFormClosing) is shown again rather than focused.
						if(Visible)
							Focus();
						else
							Show();
				}

				     /* mdi child windows are always added to main interface parent window (even if some other child window was active when the open occured)*/
				MdiParent = CurrentDocument;

				/* display specific information in status stripes when window is opened*/
				CurrentDocument.DataStatus.ShowFile(FilePath);
				CurrentDocument.DataStatus.ShowMessage(StringTable.a(53548));

				return true;
			}
			return false;
		}

		/// <summary>
		/// Opens the data file
		/// and displays it as a grid of cells
		/// </summary>
		/// <returns>Indicates success of operation to read the data file</returns>
		public bool LoadData() {
			// Stays false when the source fails to load, and the grid then keeps its earlier
			// contents.
			bool result = false;

			Text = StringTable.a(53972) + FileName;

			/* open data file*/
			ExcelSource source = new ExcelSource(FilePath);
			if(source != null) {

				ProgressDialog progress = null;
				/* conditionally show status form*/
				bool showProgress = source.FileSize() > 5000000 ;
				// The progress window appears only when FileSize reports more than 5000000.
				if(showProgress) {
					progress = new ProgressDialog();
					progress.b(StringTable.a(53539) + FileName);
					progress.c(0);
					progress.a(StringTable.a(53556));
					progress.Show();
					progress.Refresh();
				}

				result = source.Load();
				if(result) {
					Table = source.GetData();

					DataTable dataTable = Table.ToDataTable();
					if(dataTable != null) {
						// Cleared before rebinding so columns from an earlier load are not kept
						// next to the new ones.
						dataGridView.Columns.Clear();
						dataGridView.DataSource = dataTable;

						/* set datagrid specific formatting for columns*/
						foreach(DataGridViewColumn column in dataGridView.Columns) {
							// Width is fixed once from the cells on screen plus 10 pixels of
							// padding, e.g. a preferred 80 gives 90.
							column.Width = column.GetPreferredWidth(DataGridViewAutoSizeColumnMode.DisplayedCells , false) + 10;
							// Sorting is disabled so rows stay in file order.
							column.SortMode = DataGridViewColumnSortMode.NotSortable;
							column.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
						}

						// Automatic sizing is switched off so the fixed widths set above are kept.
						dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
						dataGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
					}
				}

				if(showProgress)
					progress.Close();

			}
			source = null;

			return result;
		}

		/// <summary>
		/// Is the display window shown by target?
		/// </summary>
		/// <param name="other">A display device instance</param>
		/// <returns>Indicates whether the window is show by target</returns>
		public bool IsSameFile(TableDocumentForm other) {
			// Paths are compared case-insensitively; a null argument gives false.
			if(other != null && FilePath.ToLower() == other.FilePath.ToLower()) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Base type Save implementation
		/// </summary>
		/// <returns>Name of the file saved to (empty string if none)</returns>
		public override String Save() {
			String result = "";
			// With no path yet, saving goes through the Save As dialog instead.
			if(FilePath != "") {
				result = SaveTo(FilePath);
			} else {
				result = SaveAs();
			}

			// The status bar is only updated when something was saved.
			if(result != "") {
				CurrentDocument.DataStatus.ShowFile(result);
				CurrentDocument.DataStatus.ShowMessage(StringTable.a(53548));
			}
			return result;
		}

		/// <summary>
		/// Copies the data file to the given path
		/// </summary>
		/// <param name="path">Name of the file to save to</param>
		/// <returns>Name of the file saved to (empty string if none)</returns>
		protected override string SaveTo(string path) {
			// Saving to the form's own path copies nothing and just returns that path.
			if(path.ToLower() != FilePath.ToLower()) {
				bool copied = false;
				try {
					// Overwrite is false, so an existing target file raises IOException and is
					// reported.
					System.IO.File.Copy(FilePath , path , false);
					copied = true;
				}
				catch(System.UnauthorizedAccessException){Error.Report(StringTable.a(53521) + path + StringTable.a(26256));}
				catch(System.ArgumentException){Error.Report(StringTable.a(53521) + path + StringTable.a(26256));}
				catch(System.IO.DirectoryNotFoundException){Error.Report(StringTable.a(53521) + path + StringTable.a(26256));}
				catch(System.IO.PathTooLongException){Error.Report(StringTable.a(53521) + path + StringTable.a(26256));}
				catch(System.IO.IOException){Error.Report(StringTable.a(53521) + path + StringTable.a(26256));}
				catch(System.Security.SecurityException){Error.Report(StringTable.a(53521) + path + StringTable.a(26256));}
				catch(System.NotSupportedException){Error.Report(StringTable.a(53521) + path + StringTable.a(26256));}
				catch(System.ObjectDisposedException){Error.Report(StringTable.a(53521) + path + StringTable.a(26256));}
				if(!copied) {
					return "";
				}

				try {
					// When the target folder differs from the host's folder the result is empty,
					// so callers keep the old path.
					if(this.Host.PackageDirectory != "" && System.IO.Path.GetDirectoryName(path) != System.IO.Path.GetDirectoryName(this.Host.PackageDirectory)) {
						UpdateTitle();
						Host.ClearEditedIfAllSaved();
						return "";
					}
				} catch(ArgumentException) {
					Error.Report(StringTable.a(53579));
					return "";
				} catch(PathTooLongException) {
					Error.Report(StringTable.a(53585));
					return "";
				}

				UpdateTitle();
				Host.ClearEditedIfAllSaved();
			}
			return path;
		}

		/// <summary>
		/// Base type Save As modal display and handling
		/// </summary>
		/// <returns>Name of the file saved to (empty string if none)</returns>
		public override String SaveAs() {
			String result = "";
			saveFileDialog.FileName = FileName;
			// An empty host folder leaves the dialog's own default directory.
			if(Host.PackageDirectory != "") {
				saveFileDialog.InitialDirectory = Host.PackageDirectory;
			}

			if(saveFileDialog.ShowDialog() == DialogResult.OK) {
				result = saveFileDialog.FileName;
			} else {
				// Cancelling returns an empty string, meaning nothing was saved.
				return result;
			}

			/*  check if there is any open file with the same name and path, if so display error and return*/
			if(CurrentDocument.IsPathInUse(result) == true) {
				Error.Report(StringTable.a(26256) + result + StringTable.a(56313));
				return "";
			}

			String savedPath = SaveTo(result);

			// FilePath and FileName only move to the new file when the copy returned a path.
			if(savedPath != "") {
				FilePath = savedPath;
				try {
					FileName = Path.GetFileName(savedPath);
				} catch(ArgumentException) {
					Error.Report(StringTable.a(53579));
					return "";
				}

				/* update nav bar item: caption and hint text*/
				SyncNavBarItem(false);

				/* update window title*/
				UpdateTitle();
			}
			return savedPath;
		}

		/// <summary>
		/// Updates the window title
		/// </summary>
		protected void UpdateTitle() {
			Text = StringTable.a(53972) + FileName;
		}

		/// <summary>
		/// Activate the window when the grid is clicked
		/// </summary>
		private void OnGridMouseClick(Object sender , MouseEventArgs e) {
			Activate();
		}

		/// <summary>
		/// Assign a file path from the host to this object if needed
		/// </summary>
		/// <returns>Name of the file saved to (empty string if none)</returns>
		public override String AddToPackage() {
			String result = "";
			// Asks the host for a path only when it has a folder set and does not already hold
			// this file.
			if(Host.PackageFilePath != "" && Host.IsInCurrentFolder(FilePath) == false) {
				result = Host.CopyFileToFolder(FilePath);
				if(result != "") {
				FilePath = result;
				try {
					FileName = Path.GetFileName(result);
				} catch(ArgumentException) {
					Error.Report(StringTable.a(53579));
					return "";
				}

				/* update nav bar item: caption and hint text and flag this item as selected*/
				SyncNavBarItem(false);
			}
			} else if(Host.PackageFilePath == "") {
				// With no host folder the form is registered as is and keeps its file name.
				Host.AddTableItem(this);
				return FileName;
			}
			return result;
		}

		/// <summary>
		/// Update nav bar item: caption and hint text and flag this item as selected
		/// </summary>
		/// <param name="captionChanged">Indicates potential changes in nav bar, e.g. caption name and/or selection status</param>
		public void SyncNavBarItem(bool captionChanged) {
			bool found = false;
			// At most one of four cases applies per item; found stays false only when no item is
			// this form's or shares its caption.
			foreach(DevExpress.XtraNavBar.NavBarItem item in Host.NavigationPane.Items) {
				if((item == NavItem) && (item.Caption == FileName)) { //caption does not need to change; skip
					found = true;
					break; //item found; exit
				} else if(captionChanged && (item == NavItem)) { //caption needs to be changed
					found = true;
					item.Caption = FileName;
					item.Hint = FilePath;
					break; //item found; exit
				} else if((item == NavItem) && (item.Caption != FileName)) {
					// This case neither sets found nor breaks: the stale form is replaced by a new
					// one opened from the item's hint path, and the loop goes on.
					TableDocumentForm oldForm = item.Tag as TableDocumentForm;
					TableDocumentForm newForm = new TableDocumentForm(CurrentDocument , item.Hint);
					newForm.NavItem = oldForm.NavItem;

					Host.RemoveTableItem(oldForm);

					item.Tag = newForm;
					Host.AddTableItem(newForm);
				} else if((item != NavItem) && (item.Caption == FileName)) { //located in some group
					found = true;
					TableDocumentForm other = item.Tag as TableDocumentForm;

					Host.RemoveTableItem(other);

					item.Tag = this; //if there is a match between file name and nav item, update nav tag with this object ref
					NavItem = item; //update xtranav control with NavBarItem ref.

					Host.AddTableItem(this);
				}
			}

			// With no matching item a new one is created in the default group.
			if(!found) {
				AddToNavBar();
			}
		}

		/// <summary>
		/// Add new open file to nav item list (default group)
		/// </summary>
		public override void AddToNavBar() {
			Host.AddTableItem(this);
			// Tag holds this form so a click on the item can find and show it again.
			NavItem = Host.NavigationPane.Items.Add();
			NavItem.Caption = FileName;
			NavItem.Tag = this;
			NavItem.Hint = FilePath;

			NavItem.LinkPressed += new DevExpress.XtraNavBar.NavBarLinkEventHandler(OnNavItemLinkPressed);
			NavItem.SmallImageIndex = 2;
			NavItem.LargeImageIndex = 2;

			// The group is looked up by name and must already exist in the nav bar.
			DevExpress.XtraNavBar.NavBarGroup group = Host.NavigationPane.Groups[StringTable.a(53686)]; //visualization group
			group.ItemLinks.Add(NavItem);
			group.Expanded = true;
		}

		private void OnNavItemLinkPressed(object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs args) {
			DevExpress.XtraNavBar.NavBarItem item = (DevExpress.XtraNavBar.NavBarItem)sender;
			if(item.Tag != null) {
				TableDocumentForm form = item.Tag as TableDocumentForm;
				if(form.IsMdiChild) {
					/* a minimized mdi child is only restored to normal mode*/
					if(form.WindowState == System.Windows.Forms.FormWindowState.Minimized) {
						form.WindowState = System.Windows.Forms.FormWindowState.Normal;
						return;
					}
					// Both branches reload and show the form through ShowDocument.
					form.ShowDocument();
				} else {
					form.ShowDocument();
				}
			}
		}

		/// <summary>
		/// Handle closing of the window: remove it or hide it instead of closing
		/// </summary>
		private void OnFormClosing(Object sender, FormClosingEventArgs e) {
			/* remove the window from the host if no target path is set*/
			if(Host.PackageFilePath == "") {
				// With no host folder the form is removed from the host and closes normally.
				Host.RemoveTableItem(this);
				return;
			} else {
				/* hide the window instead of closing it*/
				if(Host.FindDuplicateTable(this) != null) {
					Visible = false;
					// Cancelling keeps the form alive, so the nav item's Tag still points to a
					// usable window.
					e.Cancel = true;
				}
			}


			Host.ClearEditedIfAllSaved();
		}


		/// <summary>
		/// Resouce release for design-time components.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose (disposing);
		}

		private void InitializeComponent() {
			        System.Windows.Forms.DataGridViewCellStyle columnHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
			        System.Windows.Forms.DataGridViewCellStyle cellStyle = new System.Windows.Forms.DataGridViewCellStyle();
			        System.Windows.Forms.DataGridViewCellStyle rowHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
			        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TableDocumentForm));
			        this.dataGridView = new System.Windows.Forms.DataGridView();
			        this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			        this.saveAsDialog = new System.Windows.Forms.SaveFileDialog();
			        this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			        ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
			        this.SuspendLayout();
			        //
			        // dataGridView
			        //
			        this.dataGridView.AllowUserToAddRows = false;
			        this.dataGridView.AllowUserToDeleteRows = false;
			        this.dataGridView.BackgroundColor = System.Drawing.SystemColors.Control;
			        this.dataGridView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
			        columnHeaderStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			        columnHeaderStyle.BackColor = System.Drawing.SystemColors.Control;
			        columnHeaderStyle.Font = new System.Drawing.Font(StringTable.a(8789), 8.25F);
			        columnHeaderStyle.ForeColor = System.Drawing.SystemColors.WindowText;
			        columnHeaderStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			        columnHeaderStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			        columnHeaderStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			        this.dataGridView.ColumnHeadersDefaultCellStyle = columnHeaderStyle;
			        this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			        cellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			        cellStyle.BackColor = System.Drawing.SystemColors.Window;
			        cellStyle.Font = new System.Drawing.Font(StringTable.a(8789), 8.25F);
			        cellStyle.ForeColor = System.Drawing.Color.Black;
			        cellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			        cellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			        cellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			        this.dataGridView.DefaultCellStyle = cellStyle;
			        this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
			        this.dataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			        this.dataGridView.Location = new System.Drawing.Point(0, 0);
			        this.dataGridView.Margin = new System.Windows.Forms.Padding(4);
			        this.dataGridView.Name = StringTable.a(56000);
			        this.dataGridView.ReadOnly = true;
			        rowHeaderStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			        rowHeaderStyle.BackColor = System.Drawing.SystemColors.Control;
			        rowHeaderStyle.Font = new System.Drawing.Font(StringTable.a(8789), 8.25F);
			        rowHeaderStyle.ForeColor = System.Drawing.SystemColors.WindowText;
			        rowHeaderStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			        rowHeaderStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			        rowHeaderStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			        this.dataGridView.RowHeadersDefaultCellStyle = rowHeaderStyle;
			        this.dataGridView.RowHeadersVisible = false;
			        this.dataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
			        this.dataGridView.Size = new System.Drawing.Size(1125, 656);
			        this.dataGridView.TabIndex = 6;
			        this.dataGridView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnGridMouseClick);
			        //
			        // openFileDialog
			        //
			        this.openFileDialog.DefaultExt = StringTable.a(53644);
			        this.openFileDialog.FileName = StringTable.a(53640);
			        this.openFileDialog.Filter = StringTable.a(53656);
			        this.openFileDialog.Title = StringTable.a(53258);
			        //
			        // saveAsDialog
			        //
			        this.saveAsDialog.Filter = StringTable.a(53656);
			        this.saveAsDialog.Title = StringTable.a(53248);
			        //
			        // saveFileDialog
			        //
			        this.saveFileDialog.DefaultExt = StringTable.a(53644);
			        this.saveFileDialog.Filter = StringTable.a(53656);
			        this.saveFileDialog.Title = StringTable.a(53268);
			        //
			        // TableDocumentForm
			        //
			        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			        this.ClientSize = new System.Drawing.Size(1125, 656);
			        this.Controls.Add(this.dataGridView);
			        this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.a(13180))));
			        this.Margin = new System.Windows.Forms.Padding(4);
			        this.Name = StringTable.a(53354);
			        this.Text = StringTable.a(53345);
			        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
			        ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
			        this.ResumeLayout(false);

		}

	}
}
