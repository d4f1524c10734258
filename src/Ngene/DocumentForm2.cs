using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraNavBar;

namespace Ngene
{
	/// <summary>코드 파일을 편집하는 폼</summary>
	public class DocumentForm2 : DocumentForm
	{
		private ContextMenu contextMenu;
		MenuItem runMenuItem;
		private bool modified;
		private IContainer components;
		private RichTextBox codeTextBox;
		private SaveFileDialog saveFileDialog;
		private OpenFileDialog openFileDialog;
		private SaveFileDialog renameFileDialog;
		
		/// <summary>수정되었는지.</summary>
		public bool IsModified
		{
			get
			{
				return modified;
			}
		}

		/// <summary>코드 파일을 생성한다.</summary>
		public DocumentForm2(AppContext context): base(context)
		{
			InitializeComponent();

			//기본 파일 이름
			while(true)
			{
				// Loops until Host.IsMemberLoaded reports the name is not already taken; the counter is
				// static, so it keeps advancing across every form and numbers are never reused,
				// even after a match is skipped.
				FileName = "Code" + codeFileCounter.ToString() + ".cs";

				if(Host.IsMemberLoaded(FileName) == false)
				{
					codeFileCounter++;
					break;
				}

				codeFileCounter++;
			}
          
			//텍스트 설정
			UpdateTitle();

			//마우스 메뉴 제작
			contextMenu = new ContextMenu();
						
			contextMenu.MenuItems.Add("Run", new EventHandler(ContextMenu_Click));
			contextMenu.MenuItems.Add("-", new EventHandler(ContextMenu_Click));
			contextMenu.MenuItems.Add("Cut", new EventHandler(ContextMenu_Click));
			contextMenu.MenuItems.Add("Copy", new EventHandler(ContextMenu_Click));
			contextMenu.MenuItems.Add("Paste", new EventHandler(ContextMenu_Click));

			ContextMenu = contextMenu;
			// The first item is always "Run", because it is added first; reordering the Add calls
			// above would make this point at another item.
			runMenuItem = ContextMenu.MenuItems[0];
			// Run starts disabled. Popup sets its state again every time before the menu shows.
			runMenuItem.Enabled = false;
			ContextMenu.Popup += new EventHandler(ContextMenu_Popup);

			//리치 텍스트 박스
			codeTextBox.ContextMenu = contextMenu;
		}

		/// <summary>기존 코드 파일을 연다.</summary>
		public DocumentForm2(AppContext context, string path) : base(context, path)
		{
			InitializeComponent();
          
			//텍스트 설정
			UpdateTitle();

			//마우스 메뉴 제작
			contextMenu = new ContextMenu();
						
			contextMenu.MenuItems.Add("Run", new EventHandler(ContextMenu_Click));
			contextMenu.MenuItems.Add("-", new EventHandler(ContextMenu_Click));
			contextMenu.MenuItems.Add("Cut", new EventHandler(ContextMenu_Click));
			contextMenu.MenuItems.Add("Copy", new EventHandler(ContextMenu_Click));
			contextMenu.MenuItems.Add("Paste", new EventHandler(ContextMenu_Click));

			ContextMenu = contextMenu;
			runMenuItem = ContextMenu.MenuItems[0];
			runMenuItem.Enabled = false;
			ContextMenu.Popup += new EventHandler(ContextMenu_Popup);

			//리치 텍스트 박스
			codeTextBox.ContextMenu = contextMenu;
		}

		/// <summary>팝업 직전</summary>
		private void ContextMenu_Popup(object sender, EventArgs e)
		{
			// Run is enabled only when Host.PackageFilePath is empty, and disabled in every other case.
			if(Host.PackageFilePath == "")
				runMenuItem.Enabled = true;
			else
				runMenuItem.Enabled = false;
		}

		/// <summary>콘텍스트 메뉴 클릭</summary>
		private void ContextMenu_Click(object sender, EventArgs e)
		{
			// Items are matched by their caption text. Renaming a menu item above means changing
			// the comparison here too. The "-" separator matches nothing and does nothing.
			string text = ((MenuItem) sender).Text;

			//누름
			if(text == "Run")
				CurrentDocument.o();
			else if(text == "Cut")
				codeTextBox.Cut();
			else if(text == "Copy")
				codeTextBox.Copy();
			else if(text == "Paste")
				codeTextBox.Paste();
		}

		/// <summary>선택된 코드 텍스트</summary>
		public string GetSelectedOrAllText()
		{
			String selected = codeTextBox.SelectedText;
			// With no selection, the whole buffer is returned, so callers never get an empty
			// string unless the editor itself is empty.
			if(selected == "")
				return codeTextBox.Text;
			return selected;
		}

		/// <summary>선택되었는지</summary>
		public bool HasSelection()
		{
			if(codeTextBox.SelectedText == "")
				return false;
			return true;
		}

		/// <summary>텍스트가 바뀌었을 때</summary>
		private void codeTextBox_TextChanged(object sender, EventArgs e)
		{
			// Every change marks the document dirty, including setting Text from ReadFile. That is
			// why ReadFile clears the flag again afterwards.
			modified = true;
			Host.t();
			UpdateTitle();
		}

		/// <summary>텍스트를 적용한다.</summary>
		private void UpdateTitle()
		{
			if(modified == true)
				Text = "코드 파일 : " + FileName + " **";
			else
				Text = "코드 파일 : " + FileName;
		}

		/// <summary>닫을 때</summary>
		private void DocumentForm2_FormClosing(object sender, FormClosingEventArgs e)
		{
            //폼 닫기
            if (ConfirmClose(IsLoaded) == false)
			{
				// Cancel is only possible when ConfirmClose was called with IsLoaded false. When
				// IsLoaded is true, the prompt has no Cancel button.
				e.Cancel = true;
				return;
			}
          
			//만약 프로젝트가 없는 상태라면
			if(Host.PackageFilePath == "")
			{
				// Host.RemoveScriptItem runs before the return, and the close goes ahead.
				Host.RemoveScriptItem(this);
				return;
			}

			if(Host.FindDuplicateScript(this) != null)//존재하면
			{
				// While Host.FindDuplicateScript still finds this form, it is hidden instead of closed, so the form
				// object stays alive for the nav item that points to it.
				Visible = false;
				e.Cancel = true;
			}

			// Reached after a hide or a real close. The dirty flag is cleared because ConfirmClose
			// already let the user save or drop the changes.
			modified = false;
			UpdateTitle();
			Host.ClearEditedIfAllSaved();
		}

		/// <summary>마우스 클릭시 활성화</summary>
		private void codeTextBox_MouseClick(object sender, MouseEventArgs e)
		{
			this.Activate();
		}

		/// <summary>액티브 화일로 지정한다.</summary>
		public void ShowAsChild()
		{
			if(AddToPackage() != "")
			{
				MdiParent = CurrentDocument;
				Show();
			}
		}

		/// <summary>열기</summary>
		public override bool ShowDocument()
		{
			// When the read fails, nothing is shown and false is returned; ReadFile reports the
			// error itself.
			if(ReadFile())
			{
				if(Host.FindDuplicateScript(this) == null)
				{
					// An empty AddToPackage result means no file was found, so no window is shown for
					// an unsaved blank code form.
					if(AddToPackage() != "")//코드 자동 저장시 파일 없는 빈 코드가 나타나지 않도록 함
						this.Show();
					else
						return false;
				}
				else
				{
					if(Visible == true)
						Focus();
					else
						this.Show();
				}
				MdiParent = CurrentDocument;
				CurrentDocument.ScriptStatus.ShowFile(FilePath);
				CurrentDocument.ScriptStatus.ShowMessage("파일이 로드되었습니다.");
				return true;
			}
			return false;
		}

		/// <summary>화일을 연다.</summary>
		private bool ReadFile()
		{
			// Starts empty so the field stays well formed. It is only assigned to the editor after
			// a successful read.
			String content = "";
			StreamReader reader = null;
			try
			{
				reader = File.OpenText(FilePath);
				content = reader.ReadToEnd();
			}
			catch(UnauthorizedAccessException)
			{
				Error.Report("코드 파일을 열 수 없습니다: '" + FilePath + "'");
				return false;
			}
			catch(ArgumentException)
			{
				Error.Report("코드 파일을 열 수 없습니다: '" + FilePath + "'");
				return false;
			}
			catch(DirectoryNotFoundException)
			{
				Error.Report("코드 파일을 열 수 없습니다: '" + FilePath + "'");
				return false;
			}
			catch(PathTooLongException)
			{
				Error.Report("코드 파일을 열 수 없습니다: '" + FilePath + "'");
				return false;
			}
			catch(IOException)
			{
				Error.Report("코드 파일을 열 수 없습니다: '" + FilePath + "'");
				return false;
			}
			catch(System.Security.SecurityException)
			{
				Error.Report("코드 파일을 열 수 없습니다: '" + FilePath + "'");
				return false;
			}
			catch(NotSupportedException)
			{
				Error.Report("코드 파일을 열 수 없습니다: '" + FilePath + "'");
				return false;
			}
			catch(ObjectDisposedException)
			{
				Error.Report("코드 파일을 열 수 없습니다: '" + FilePath + "'");
				return false;
			}
			finally
			{
				// The reader is closed on success and on every caught failure. The caught cases
				// return false before the text box is touched.
				if(reader != null)
					reader.Close();
			}

            // Setting Text raises TextChanged, which sets modified. Clearing it on the next line
            // must stay after this assignment.
            codeTextBox.Text = content;
			modified = false;
			UpdateTitle();
			Host.ClearEditedIfAllSaved();
            return true;
		}

		/// <summary>프로젝트 화일에 종속된다.</summary>
		public override string AddToPackage()
		{
			String path = "";

			// Only runs while Host.PackageFilePath is non-empty and Host.IsInCurrentFolder(FilePath) is false. When Host.PackageFilePath
			// is empty, the form is registered with Host.AddScriptItem and its FileName is returned.
			if(Host.PackageFilePath != "" && Host.IsInCurrentFolder(FilePath) == false)
			{
				if (FilePath == "")
				{
					// An unsaved form goes through Save, which may open the Save As dialog;
					// the path it returns becomes the result.
					path = Save();                        
				}
				else
				{
					// A non-empty result from Host.CopyFileToFolder replaces the stored path and name, and the
					// nav bar entry is synced to match.
					path = Host.CopyFileToFolder(FilePath);
					if (path != "")
					{
						FilePath = path;
						FileName = Path.GetFileName(path);
						RegisterInNavBar(false);
					}
				}
			}
			else
			{
				if(Host.PackageFilePath == "")
				{
					Host.AddScriptItem(this);
					return FileName;
				}
			}
			return path;
		}

		/// <summary>새 화일로 지정하거나 부모 파일명 바꾸기</summary>
		public void RegisterInNavBar(bool renamed)
		{
            // When no branch sets this, AddToNavBar adds a new nav item at the end, so each branch that
            // handles an existing item must set it.
            bool found = false;//이미 같은 이름의 항목이 있는지 확인하는 변수

            //부모 이름을 같게 해준다.
            foreach (NavBarItem item in Host.NavigationPane.Items)
			{
				// Our own NavItem whose caption already equals our name counts as
				// already registered, so nothing is added.
				if (item == this.NavItem && item.Caption == this.FileName)
				{
                    //자기 자신과 파일이 바뀌지 않았는데 이름이 똑같은 파일이 하나 더 존재한다(부모라서).
                    found = true;
					break;
				}
                else if (renamed && item == NavItem)
                {
                    //자기 자신의 파일 이름이 바뀌었을 때
                    found = true;
                    // A rename updates the existing item in place: caption and hint change, and
                    // the item and its tag stay the same.
                    item.Caption = this.FileName;
                    item.Hint = this.FilePath;
                    break;
                }
                else if (item == NavItem && item.Caption != this.FileName)
                {
                    //자기 자신의 파일 이름이 바뀐 후 저장을 하고 나서의 이벤트
                    DocumentForm2 oldForm = item.Tag as DocumentForm2;

                    //이전 데이터 정보를 지우고
                    DocumentForm2 newForm = new DocumentForm2(CurrentDocument, item.Hint);
                    newForm.NavItem = oldForm.NavItem;
                    Host.RemoveScriptItem(oldForm);

                    item.Tag = newForm;
                    Host.AddScriptItem(newForm);
                }
                else if (item != NavItem && item.Caption == this.FileName)
                {
                    //자기 자신은 아닌데 내가 이름을 바꾸면서 이미 루프안에서 전에 이름으로 저장되어 있는 곳을 발견했을때
                    found = true;

                    //이전 데이터 정보를 지우고                    
                    DocumentForm2 oldForm = item.Tag as DocumentForm2;
                    Host.RemoveScriptItem(oldForm);

                    //새 데이터 정보를 넣는다.
                    item.Tag = this;
                    this.NavItem = item;
                    Host.AddScriptItem(this);
                }
            }

            if (!found)
                this.AddToNavBar();            
		}

		/// <summary>파일 항목을 내비게이션 바에 등록한다.</summary>
		public override void AddToNavBar()
		{
			//파일 집합에 등록한다.
			Host.AddScriptItem(this);

			//카테고리에 만든다.
			NavItem = Host.NavigationPane.Items.Add();
			NavItem.Caption = FileName;
			NavItem.Tag = this;
			NavItem.Hint = FilePath;
			NavItem.LinkPressed += new NavBarLinkEventHandler(this.NavItem_LinkPressed);
						
			NavItem.SmallImageIndex = 1;
			NavItem.LargeImageIndex = 1;
			// The group must already exist under this exact key; this code never creates it.
			NavBarGroup group = Host.NavigationPane.Groups[StringTable.a(45880)];
			group.ItemLinks.Add(NavItem);
			group.Expanded = true;
		}
		
		/// <summary>부모 항목이 클릭되었을 때</summary>
		private void NavItem_LinkPressed(object sender, NavBarLinkEventArgs e)
		{
			NavBarItem item = (NavBarItem) sender;
            // Items with no form attached are ignored. The cast on the next line assumes every tag
            // is a DocumentForm2.
            if (item.Tag == null) return;
            DocumentForm2 form = item.Tag as DocumentForm2;
            if (form.IsMdiChild == true)
            {
                // A minimized child is restored first; a later click reloads the file through
                // ShowDocument.
                if (form.WindowState == FormWindowState.Minimized)
                {
                    form.WindowState = FormWindowState.Normal;
                }
                else
                {
                    form.ShowDocument();
                }
            }
            else
			    form.ShowDocument();
		}

		/// <summary>같은 파일인지</summary>
		public bool IsSameDocument(DocumentForm2 other)
		{
			// Two unsaved forms compare by file name, and saved forms compare by path. Both
			// comparisons ignore case, so "Code1.cs" and "code1.cs" are the same document.
			if(other != null && FilePath == "" && other.FilePath == "")
			{
				if(FileName.ToLower() == other.FileName.ToLower())
					return true;
			}
			else if(other != null && FilePath.ToLower() == other.FilePath.ToLower())
				return true;
			return false;
		}

		/// <summary>닫기 전 저장 확인</summary>
		public bool ConfirmClose(bool noCancel)
		{
			// With noCancel set, the prompt only offers Yes or No and the method always returns
			// true. Choosing Yes saves through Save; a failed save still lets the close go
			// ahead. With Cancel offered, a save that is cancelled or fails stops the close.
			if(noCancel == true)//취소 없음
			{
				if(modified == true)
				{
					string message = "'" + FileName + "'를(을) 저장 하시겠습니까?";
					string caption = "Ngene";
					if(MessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
						Save();
				}
			}
			else
			{
				if(modified == true)
				{
					string message = "'" + FileName + "'을(를) 저장 하시겠습니까?";
					string caption = "Ngene";
					DialogResult result = MessageBox.Show(message, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

					if(result == DialogResult.Yes)
						return Save() != "";
					else if(result == DialogResult.Cancel)
						return false;
				}
			}
			return true;
		}

		/// <summary>저장</summary>
		public override string Save()
		{
			string savedPath = "";

			// A form with a path is saved there; one without a path goes through the Save As
			// dialog.
			if(FilePath != "")
				savedPath = SaveTo(FilePath);
			else
				savedPath = SaveAs();
			if(savedPath != "")
			{
				CurrentDocument.ScriptStatus.ShowFile(savedPath);
                CurrentDocument.ScriptStatus.ShowMessage("파일이 로드되었습니다.");
			}
			return savedPath;
		}

		/// <summary>저장</summary>
		protected override string SaveTo(string path)
		{
			string content = codeTextBox.Text;
			StreamWriter writer = null;
			try
			{
				// The writer is opened before the project directory check, so a file outside the
				// project is written even though "" is returned.
				writer = new StreamWriter(path);
				writer.Write(content);
			}
			catch(UnauthorizedAccessException)
			{
				Error.Report("코드 파일을 저장할 수 없습니다: '" + path + "'");
				return "";
			}
			catch(ArgumentException)
			{
				Error.Report("코드 파일을 저장할 수 없습니다: '" + path + "'");
				return "";
			}
			catch(DirectoryNotFoundException)
			{
				Error.Report("코드 파일을 저장할 수 없습니다: '" + path + "'");
				return "";
			}
			catch(PathTooLongException)
			{
				Error.Report("코드 파일을 저장할 수 없습니다: '" + path + "'");
				return "";
			}
			catch(IOException)
			{
				Error.Report("코드 파일을 저장할 수 없습니다: '" + path + "'");
				return "";
			}
			catch(System.Security.SecurityException)
			{
				Error.Report("코드 파일을 저장할 수 없습니다: '" + path + "'");
				return "";
			}
			catch(NotSupportedException)
			{
				Error.Report("코드 파일을 저장할 수 없습니다: '" + path + "'");
				return "";
			}
			catch(ObjectDisposedException)
			{
				Error.Report("코드 파일을 저장할 수 없습니다: '" + path + "'");
				return "";
			}
			finally
			{
				if(writer != null)
					writer.Close();
			}

			//프로젝트 코드 경로에 속하지 않으면
			try
			{
				// Saving is compared by directory with Host.PackageDirectory. Outside that directory, the text
				// is written and the form marked clean, but "" is returned, so callers treat it as
				// not registered.
				if(Host.PackageDirectory != "" && Path.GetDirectoryName(path) != Path.GetDirectoryName(Host.PackageDirectory))
				{
					//처리 종료
					modified = false;
					UpdateTitle();
					Host.ClearEditedIfAllSaved();
					return "";
				}
			}
			catch(ArgumentException)
			{
				Error.Report("파일 경로는 빈 문자열, 공백만 포함된 문자열, 잘못된 문자(형식이 잘못된 문자 포함) 또는 null일 수 없습니다.");
				return "";
			}
			catch(PathTooLongException)
			{
				Error.Report("지정된 경로 또는 파일 이름이 시스템에 정의된 최대 길이를 초과합니다.");
				return "";
			}

			//정상처리
			modified = false;
			UpdateTitle();
			Host.ClearEditedIfAllSaved();
			return path;
		}

		/// <summary>다른 화일로 저장</summary>
		public override string SaveAs()
		{
			string path = "";
			saveFileDialog.FileName = FileName;
			if(Host.PackageDirectory != "")
				saveFileDialog.InitialDirectory = Host.PackageDirectory;
			
			//다이얼로그 보이기.
			if(saveFileDialog.ShowDialog() == DialogResult.OK)
				path = saveFileDialog.FileName;
			else
				return path;//아무것도 하지 않음

			//참조하고 있는 곳 예외
			if(CurrentDocument.IsPathInUse(path))
			{
				Error.Report("'" + path + "'은(는) 프로젝트 참조 중이므로 해당 경로로 저장할 수 없습니다.");
				return "";
			}

			//저장한다.
			string savedPath = SaveTo(path);

			//저장에 성공하면
			if(savedPath != "")
			{
				// FilePath is set before the name is parsed. When the name fails to parse, "" is
				// returned but the path is already changed.
				FilePath = savedPath;
				
				try
				{
					FileName = Path.GetFileName(savedPath);
				}
				catch(ArgumentException)
				{
					Error.Report("지정된 경로 문자열이 형식에 맞지 않습니다.");
					return "";
				}

				RegisterInNavBar(false);
				UpdateTitle();
			}
			return savedPath;
		}

		/// <summary>다른 경로에 저장한다.</summary>
		internal void SaveToDirectory(bool noDialog, string directory)
		{
			if(noDialog == true)//다이얼로그 없음
				SaveTo(directory + Path.DirectorySeparatorChar + FileName);
			else//다이얼로그 있음
			{
				saveFileDialog.InitialDirectory = directory;
				SaveAs();
			}
		}

		/// <summary>저장되었는지</summary>
		public bool HasFilePath
		{
			get
			{
				if(FilePath != "")
					return true;
				return false;
			}
		}

		/// <summary>파일 이름을 바꾼다.</summary>
		public override void Rename(string directory)
		{
			// An unsaved file is only renamed in memory: the user types a new name and the nav
			// item caption is updated.
			if(FilePath == "" || FilePath == null)
			{
				string newName = InputDialogHelper.ShowInputDialog("코드 파일 저장", "코드 파일(*.cs)|*.cs", FileName);
				if(newName != "")
				{
					FileName = newName;
					UpdateTitle();
					RegisterInNavBar(true);
				}
			}
			else
			{
				if(directory != null && directory.Length >= 1)
					renameFileDialog.InitialDirectory = directory.Substring(0, directory.Length - 1);

				renameFileDialog.FileName = FileName;
				try
				{
					if(renameFileDialog.ShowDialog() == DialogResult.OK)
					{
						string newPath = renameFileDialog.FileName;
						FileInfo file = new FileInfo(FilePath);
						// The file is moved on disk before the fields change. When the move
						// throws, FilePath and FileName stay as they were.
						file.MoveTo(newPath);
	
						string newName = Path.GetFileName(newPath);

						FilePath = newPath;
						FileName = newName;
						UpdateTitle();
						RegisterInNavBar(true);
					}
				}
				catch(UnauthorizedAccessException)
				{
					Error.Report("파일의 이름을 바꿀 수 없습니다.");
				}
				catch(ArgumentException)
				{
					Error.Report("파일의 이름을 바꿀 수 없습니다.");
				}
				catch(DirectoryNotFoundException)
				{
					Error.Report("파일의 이름을 바꿀 수 없습니다.");
				}
				catch(PathTooLongException)
				{
					Error.Report("파일의 이름을 바꿀 수 없습니다.");
				}
				catch(IOException)
				{
					Error.Report("파일의 이름을 바꿀 수 없습니다.");
				}
				catch(System.Security.SecurityException)
				{
					Error.Report("파일의 이름을 바꿀 수 없습니다.");
				}
				catch(NotSupportedException)
				{
					Error.Report("파일의 이름을 바꿀 수 없습니다.");
				}
				catch(ObjectDisposedException)
				{
					Error.Report("파일의 이름을 바꿀 수 없습니다.");
				}
			}
		}

		/// <summary>실행 취소</summary>
		internal void Undo()
		{
			codeTextBox.Undo();
		}

		/// <summary>다시 실행</summary>
		internal void Redo()
		{
			codeTextBox.Redo();
		}

		/// <summary>잘라내기</summary>
		internal void CutText()
		{
			codeTextBox.Cut();
		}

		/// <summary>복사하기</summary>
		internal void CopyText()
		{
			codeTextBox.Copy();
		}

		/// <summary>붙여넣기</summary>
		internal void PasteText()
		{
			codeTextBox.Paste();
		}
		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DocumentForm2)); 
			this.codeTextBox = new System.Windows.Forms.RichTextBox(); 
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog(); 
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog(); 
			this.renameFileDialog = new System.Windows.Forms.SaveFileDialog(); 
			this.SuspendLayout();

            codeTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            codeTextBox.Font = new System.Drawing.Font("굴림체", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0))); 
			codeTextBox.Location = new System.Drawing.Point(0, 0); 
			codeTextBox.Margin = new System.Windows.Forms.Padding(4); 
			codeTextBox.Name = "z"; 
			codeTextBox.Size = new System.Drawing.Size(1076, 663); 
			codeTextBox.TabIndex = 1; 
			codeTextBox.Text = ""; 
			codeTextBox.WordWrap = false; 
			codeTextBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.codeTextBox_MouseClick); 
			codeTextBox.TextChanged += new System.EventHandler(this.codeTextBox_TextChanged); 
			saveFileDialog.DefaultExt = ".cs"; 
			saveFileDialog.Filter = "코드 파일(*.cs)|*.cs"; 
            saveFileDialog.Title = "코드 파일 저장"; 
			openFileDialog.Filter = "코드 파일(*.cs)|*.cs"; 
			openFileDialog.Title = "코드 열기"; 
			renameFileDialog.DefaultExt = ".cs"; 
			renameFileDialog.Filter = "코드 파일(*.cs)|*.cs"; 
			renameFileDialog.Title = "다른 화일로 저장"; 
			AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F); 
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font; 
			ClientSize = new System.Drawing.Size(1076, 663); 
			this.Controls.Add(this.codeTextBox); 
			this.Icon = ((System.Drawing.Icon) (resources.GetObject("$this.Icon"))); 
			this.Margin = new System.Windows.Forms.Padding(4); 
			this.Name = "eo"; 
			this.Text = "코드 파일"; 
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DocumentForm2_FormClosing); 
			this.ResumeLayout(false);
		} 
		#endregion 
		
		/// <summary>저장 다이얼로그</summary>
		public SaveFileDialog SaveDialog
		{
			get{return saveFileDialog;}
		}
		
		/// <summary>코드 번호</summary>
		private static int codeFileCounter = 1;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) 
		{ 
			if( disposing && components != null ) components.Dispose(); 
			base.Dispose(disposing); 
		}
	}
}
