/*
 * Shows a read-only, vertically scrolling text box whose content is written when the form loads,
 * with a button that closes the form.
 */
using System;
using System.Windows.Forms;

internal class TextViewerForm : Form
{
	private TextBox contentTextBox;

	private Button closeButton;

	private Label titleLabel;

	private System.ComponentModel.Container components;

	public TextViewerForm()
	{
		InitializeComponent();
	}
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}
	private void InitializeComponent()
	{
		contentTextBox = new TextBox();
		closeButton = new Button();
		titleLabel = new Label();
		SuspendLayout();
		contentTextBox.BackColor = System.Drawing.Color.White;
		contentTextBox.Location = new System.Drawing.Point(20, 64);
		contentTextBox.Multiline = true;
		contentTextBox.Name = StringTable.a(54671);
		contentTextBox.ReadOnly = true;
		contentTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
		contentTextBox.Size = new System.Drawing.Size(648, 400);
		contentTextBox.TabIndex = 7;
		contentTextBox.Text = "";
		closeButton.BackColor = System.Drawing.SystemColors.Control;
		closeButton.Location = new System.Drawing.Point(580, 484);
		closeButton.Name = StringTable.a(54659);
		closeButton.Size = new System.Drawing.Size(80, 24);
		closeButton.TabIndex = 6;
		closeButton.Text = StringTable.a(54683);
		closeButton.Click += CloseButton_Click;
		titleLabel.Font = new System.Drawing.Font(StringTable.a(55011), 18f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
		titleLabel.Location = new System.Drawing.Point(16, 16);
		titleLabel.Name = StringTable.a(49445);
		titleLabel.Size = new System.Drawing.Size(364, 32);
		titleLabel.TabIndex = 5;
		titleLabel.Text = StringTable.a(54677);
		AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		BackColor = System.Drawing.Color.WhiteSmoke;
		base.ClientSize = new System.Drawing.Size(684, 522);
		ControlBox = false;
		Controls.Add(contentTextBox);
		Controls.Add(closeButton);
		Controls.Add(titleLabel);
		MaximizeBox = false;
		MinimizeBox = false;
		Name = StringTable.a(54783);
		StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		Text = StringTable.a(54774);
		Load += TextViewerForm_Load;
		ResumeLayout(false);
	}
	private void CloseButton_Click(object sender, EventArgs e)
	{
		Close();
	}
	/// <summary>
	/// Three text pieces are written in, the first two each followed by a line break.
	/// </summary>
	private void TextViewerForm_Load(object sender, EventArgs e)
	{
		string text = "";
		text = StringTable.a(54721) + Environment.NewLine;
		text = text + StringTable.a(54296) + Environment.NewLine;
		text += StringTable.a(54336);
		contentTextBox.Text = text;
	}
}
