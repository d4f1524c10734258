/*
 * Shows a fixed-size window of four labels and writes the running assembly's version into one of
 * them during construction. The layout is built in InitializeComponent first, so the version label
 * exists before the constructor sets its text.
 */
using System;
using System.Windows.Forms;

internal class AboutForm : Form
{
	private Label versionLabel;

	private Label infoLabel;

	private Label detailLabel;

	private Label titleLabel;

	private System.ComponentModel.Container components;

	public AboutForm()
	{
		InitializeComponent();
		string text = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Major.ToString();
		string text2 = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString();
		string text3 = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Build.ToString();
		string text4 = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Revision.ToString();
		// The four version parts appear in Major, Minor, Build, Revision order, each joined to the
		// next by another text piece.
		versionLabel.Text = StringTable.a(54939) + text + StringTable.a(32743) + text2 + StringTable.a(32743) + text3 + StringTable.a(54929) + text4;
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
		System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(AboutForm));
		versionLabel = new Label();
		infoLabel = new Label();
		detailLabel = new Label();
		titleLabel = new Label();
		SuspendLayout();
		versionLabel.BackColor = System.Drawing.Color.WhiteSmoke;
		versionLabel.Font = new System.Drawing.Font(StringTable.a(55011), 10f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
		versionLabel.Location = new System.Drawing.Point(24, 100);
		versionLabel.Name = StringTable.a(54990);
		versionLabel.Size = new System.Drawing.Size(1000, 40);
		versionLabel.TabIndex = 9;
		infoLabel.BackColor = System.Drawing.Color.WhiteSmoke;
		infoLabel.Font = new System.Drawing.Font(StringTable.a(55011), 10f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
		infoLabel.Location = new System.Drawing.Point(24, 200);
		infoLabel.Name = StringTable.a(54983);
		infoLabel.Size = new System.Drawing.Size(1000, 40);
		infoLabel.TabIndex = 7;
		infoLabel.Text = StringTable.a(54976);
		detailLabel.Font = new System.Drawing.Font(StringTable.a(55011), 10f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
		detailLabel.Location = new System.Drawing.Point(24, 150);
		detailLabel.Name = StringTable.a(49452);
		detailLabel.Size = new System.Drawing.Size(1000, 40);
		detailLabel.TabIndex = 6;
		detailLabel.Text = StringTable.a(54639);
		titleLabel.Font = new System.Drawing.Font(StringTable.a(55011), 18f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
		titleLabel.Location = new System.Drawing.Point(20, 20);
		titleLabel.Name = StringTable.a(54696);
		titleLabel.Size = new System.Drawing.Size(198, 70);
		titleLabel.TabIndex = 5;
		titleLabel.Text = StringTable.a(15462);
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
		AutoSize = true;
		BackColor = System.Drawing.Color.WhiteSmoke;
		base.ClientSize = new System.Drawing.Size(1199, 342);
		Controls.Add(versionLabel);
		Controls.Add(infoLabel);
		Controls.Add(detailLabel);
		Controls.Add(titleLabel);
		base.Icon = (System.Drawing.Icon)componentResourceManager.GetObject(StringTable.a(13180));
		MaximizeBox = false;
		MinimizeBox = false;
		Name = StringTable.a(54689);
		StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		Text = StringTable.a(54715);
		ResumeLayout(false);
	}
}
