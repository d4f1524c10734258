using System;
using System.Drawing;
using System.Windows.Forms;
using Ngene;

/// <summary>
/// The style page of a design window: an HTML preview of the design's survey layout, with a
/// button that opens the layout editor (TableDesignForm). When the editor saves, the preview is
/// drawn again and DesignChanged tells the design window, which rewrites its syntax. Export writes
/// the survey pages of the layout as HTML files (HtmlPageWriter.Export).
/// </summary>
public class StylePreviewPanel : UserControl
{
    private DesignFormat design;
    private WebBrowser previewBrowser;
    private Button editButton;
    private Button exportButton;
    private Panel buttonPanel;

    public event DesignChangedHandler DesignChanged;

    public StylePreviewPanel()
    {
        previewBrowser = new WebBrowser();
        editButton = new Button();
        exportButton = new Button();
        buttonPanel = new Panel();
        SuspendLayout();
        previewBrowser.Dock = DockStyle.Fill;
        previewBrowser.MinimumSize = new Size(20, 20);
        previewBrowser.Name = "previewBrowser";
        editButton.Text = "Edit layout...";
        editButton.AutoSize = true;
        editButton.Location = new Point(4, 4);
        editButton.Enabled = false;
        editButton.Click += new EventHandler(OnEditClick);
        exportButton.Text = "Export HTML...";
        exportButton.AutoSize = true;
        exportButton.Location = new Point(120, 4);
        exportButton.Enabled = false;
        exportButton.Click += new EventHandler(OnExportClick);
        buttonPanel.Dock = DockStyle.Top;
        buttonPanel.Height = 34;
        buttonPanel.Controls.Add(editButton);
        buttonPanel.Controls.Add(exportButton);
        Controls.Add(previewBrowser);
        Controls.Add(buttonPanel);
        Name = "StylePreviewPanel";
        Size = new Size(600, 400);
        ResumeLayout(false);
    }

    /// <summary>The design format shown, or null for none.</summary>
    public DesignFormat Design
    {
        get { return design; }
        set
        {
            design = value;
            editButton.Enabled = design != null;
            exportButton.Enabled = design != null;
            ShowPreview();
        }
    }

    /// <summary>Shows the given design format.</summary>
    public void LoadDesign(DesignFormat format)
    {
        Design = format;
    }

    /// <summary>Draws the preview of the current design again.</summary>
    public void ShowPreview()
    {
        string html = "";
        if (design != null)
        {
            html = new HtmlPageWriter(design).Render();
        }
        previewBrowser.DocumentText = html;
    }

    private void OnEditClick(object sender, EventArgs e)
    {
        if (design == null)
        {
            return;
        }
        TableDesignForm editor = new TableDesignForm(design);
        editor.DesignSaved += new DesignChangedHandler(OnDesignSaved);
        editor.Show(FindForm());
    }

    // The pages of every choice set go next to the chosen file, which becomes the index page.
    private void OnExportClick(object sender, EventArgs e)
    {
        if (design == null)
        {
            return;
        }
        using (SaveFileDialog dialog = new SaveFileDialog())
        {
            dialog.Filter = "HTML files (*.html)|*.html|All files (*.*)|*.*";
            if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
            {
                new HtmlPageWriter(design).Export(dialog.FileName);
            }
        }
    }

    private void OnDesignSaved(object sender, DesignFormat format)
    {
        // The editor copies its edits into the design shown here before it raises the event.
        ShowPreview();
        if (DesignChanged != null)
        {
            DesignChanged(this, design);
        }
    }
}
