using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// A small modeless window that shows the progress of a long job: a caption, a bar from 0 to 100
/// and the last message. The job may run on the window's own thread, so every change repaints
/// the window at once.
/// </summary>
public class ProgressDialog : Form
{
    private Label captionLabel;
    private ProgressBar progressBar;
    private Label messageLabel;

    public ProgressDialog()
    {
        captionLabel = new Label();
        progressBar = new ProgressBar();
        messageLabel = new Label();
        SuspendLayout();
        captionLabel.AutoEllipsis = true;
        captionLabel.Location = new Point(12, 12);
        captionLabel.Size = new Size(376, 20);
        progressBar.Location = new Point(12, 38);
        progressBar.Size = new Size(376, 20);
        progressBar.Minimum = 0;
        progressBar.Maximum = 100;
        messageLabel.AutoEllipsis = true;
        messageLabel.Location = new Point(12, 64);
        messageLabel.Size = new Size(376, 20);
        ClientSize = new Size(400, 96);
        Controls.Add(captionLabel);
        Controls.Add(progressBar);
        Controls.Add(messageLabel);
        ControlBox = false;
        FormBorderStyle = FormBorderStyle.FixedDialog;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterScreen;
        TopMost = true;
        ResumeLayout(false);
    }

    /// <summary>Sets the caption (the job and the file it works on).</summary>
    public void b(string caption)
    {
        captionLabel.Text = caption;
        Text = caption;
        Repaint();
    }

    /// <summary>Sets the progress in percent; values outside 0 to 100 are clamped.</summary>
    public void c(int percent)
    {
        progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, percent));
        Repaint();
    }

    /// <summary>Shows a message under the bar.</summary>
    public void a(string message)
    {
        messageLabel.Text = message;
        Repaint();
    }

    private void Repaint()
    {
        if (Visible)
        {
            Refresh();
        }
    }
}
