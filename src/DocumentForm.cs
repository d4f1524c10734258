/*
 * Base form for a document opened inside an AppContext. It keeps the context, takes that context's
 * MainForm as its host, and records the document's file path and bare file name. Its save, rename,
 * show and packaging members are virtual and do nothing by default, so subclasses override them.
 */
using System;
using System.IO;
using DevExpress.XtraNavBar;

public class DocumentForm : System.Windows.Forms.Form
{
	protected NavBarItem NavItem;

	private AppContext p;

	private MainForm pf;

	private bool change;

	private string fName = "";

	private string fPath = "";

	public AppContext CurrentDocument
	{
		get
		{
			return p;
		}
		private set
		{
			p = value;
		}
	}

	public MainForm Host
	{
		get
		{
			return pf;
		}
		set
		{
			pf = value;
		}
	}

	public string FileName
	{
		get
		{
			return fName;
		}
		set
		{
			fName = value;
		}
	}

	public string FilePath
	{
		get
		{
			return fPath;
		}
		set
		{
			fPath = value;
		}
	}

	/// <summary>
	/// IsLoaded reads and writes the change field, and nothing in this class sets it, so it stays
	/// false unless a caller or subclass assigns it.
	/// </summary>
	internal bool IsLoaded
	{
		get
		{
			return change;
		}
		set
		{
			change = value;
		}
	}

	public DocumentForm()
	{
	}

	public DocumentForm(AppContext project)
	{
		CurrentDocument = project;
		// Host comes from project.MainForm, so passing a null project throws here.
		pf = project.MainForm;
	}

	public DocumentForm(AppContext project, string file)
	{
		CurrentDocument = project;
		pf = project.MainForm;
		FilePath = file;
		try
		{
			// Keeps only the last path segment, so "C:\docs\a.txt" gives "a.txt". If GetFileName
			// rejects the path, the error is reported and FileName keeps its initial "".
			FileName = Path.GetFileName(file);
		}
		catch (ArgumentException)
		{
			Ngene.Error.Report("Write file name error" + file + "File");
		}
	}

	/// <summary>
	/// The default returns "", and ShowDocument returns false, until a subclass overrides them.
	/// </summary>
	public virtual string AddToPackage()
	{
		return "";
	}

	public virtual bool ShowDocument()
	{
		return false;
	}

	public virtual void AddToNavBar()
	{
	}

	public virtual void Rename(string dstPath)
	{
	}

	public virtual string Save()
	{
		return "";
	}

	protected virtual string SaveTo(string path)
	{
		return "";
	}

	public virtual string SaveAs()
	{
		return "";
	}
}
