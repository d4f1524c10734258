internal class InputDialog : DevExpress.XtraEditors.XtraForm
{
	private System.ComponentModel.IContainer components;

	private DevExpress.XtraEditors.SimpleButton simpleButton11;

	private DevExpress.XtraEditors.SimpleButton simpleButton12;

	public DevExpress.XtraEditors.TextEdit LowerEdit;

	private DevExpress.XtraEditors.LabelControl labelControl5;

	private DevExpress.XtraEditors.LabelControl labelControl6;

	public DevExpress.XtraEditors.TextEdit UpperEdit;

	public InputDialog()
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
		simpleButton11 = new DevExpress.XtraEditors.SimpleButton();
		simpleButton12 = new DevExpress.XtraEditors.SimpleButton();
		LowerEdit = new DevExpress.XtraEditors.TextEdit();
		labelControl5 = new DevExpress.XtraEditors.LabelControl();
		labelControl6 = new DevExpress.XtraEditors.LabelControl();
		UpperEdit = new DevExpress.XtraEditors.TextEdit();
		((System.ComponentModel.ISupportInitialize)LowerEdit.Properties).BeginInit();
		((System.ComponentModel.ISupportInitialize)UpperEdit.Properties).BeginInit();
		SuspendLayout();
		simpleButton11.DialogResult = System.Windows.Forms.DialogResult.OK;
		simpleButton11.Location = new System.Drawing.Point(366, 198);
		simpleButton11.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
		simpleButton11.Name = "simpleButton11";
		simpleButton11.Size = new System.Drawing.Size(108, 30);
		simpleButton11.TabIndex = 5;
		simpleButton11.Text = "확 인";
		simpleButton12.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		simpleButton12.Location = new System.Drawing.Point(115, 198);
		simpleButton12.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
		simpleButton12.Name = "simpleButton12";
		simpleButton12.Size = new System.Drawing.Size(108, 30);
		simpleButton12.TabIndex = 6;
		simpleButton12.Text = "취 소";
		LowerEdit.EditValue = "";
		LowerEdit.Location = new System.Drawing.Point(212, 136);
		LowerEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
		LowerEdit.Name = "textEdit9";
		LowerEdit.Size = new System.Drawing.Size(261, 26);
		LowerEdit.TabIndex = 10;
		labelControl5.Location = new System.Drawing.Point(115, 141);
		labelControl5.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
		labelControl5.Name = "labelControl5";
		labelControl5.Size = new System.Drawing.Size(73, 19);
		labelControl5.TabIndex = 9;
		labelControl5.Text = "버전 정보";
		labelControl6.Location = new System.Drawing.Point(115, 96);
		labelControl6.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
		labelControl6.Name = "labelControl6";
		labelControl6.Size = new System.Drawing.Size(79, 19);
		labelControl6.TabIndex = 8;
		labelControl6.Text = "프로젝트명";
		UpperEdit.EditValue = "";
		UpperEdit.Location = new System.Drawing.Point(212, 92);
		UpperEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
		UpperEdit.Name = "textEdit10";
		UpperEdit.Size = new System.Drawing.Size(261, 26);
		UpperEdit.TabIndex = 7;
		AutoScaleDimensions = new System.Drawing.SizeF(9f, 19f);
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		ClientSize = new System.Drawing.Size(617, 378);
		ControlBox = false;
		Controls.Add(LowerEdit);
		Controls.Add(labelControl5);
		Controls.Add(labelControl6);
		Controls.Add(UpperEdit);
		Controls.Add(simpleButton12);
		Controls.Add(simpleButton11);
		FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
		MaximizeBox = false;
		MinimizeBox = false;
		Name = "EditProject";
		ShowIcon = false;
		ShowInTaskbar = false;
		StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		Text = "Edit Project";
		TopMost = true;
		((System.ComponentModel.ISupportInitialize)LowerEdit.Properties).EndInit();
		((System.ComponentModel.ISupportInitialize)UpperEdit.Properties).EndInit();
		ResumeLayout(false);
		PerformLayout();
	}
}
