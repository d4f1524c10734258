using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GemBox.Spreadsheet;

partial class ExportOptionsForm
{
    /// <summary> 
    /// 清理所有正在使用的资源。
    /// </summary>
    /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
    protected override void Dispose(bool disposing)
    {
        // components is never assigned in InitializeComponent, so it can be null here, and the
        // check keeps Dispose from failing.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows 窗体设计器生成的代码

    /// <summary>
    /// 设计器支持所需的方法 - 不要
    /// 使用代码编辑器修改此方法的内容。
    /// </summary>
    private void InitializeComponent() {
        DevExpress.XtraNavBar.NavBarControl navBar;
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportOptionsForm));
        this.generalNavGroup = new DevExpress.XtraNavBar.NavBarGroup();
        this.generalNavItem = new DevExpress.XtraNavBar.NavBarItem();
        this.hiddenNavItem = new DevExpress.XtraNavBar.NavBarItem();
        this.advancedNavGroup = new DevExpress.XtraNavBar.NavBarGroup();
        this.drawsNavItem = new DevExpress.XtraNavBar.NavBarItem();
        this.algorithmsNavItem = new DevExpress.XtraNavBar.NavBarItem();
        this.extraNavItem = new DevExpress.XtraNavBar.NavBarItem();
        this.rpControl = new ConfigurationControl();
        this.loadButton = new DevExpress.XtraEditors.SimpleButton();
        this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
        this.okButton = new DevExpress.XtraEditors.SimpleButton();
        this.resetButton = new DevExpress.XtraEditors.SimpleButton();
        this.drawsGroup = new DevExpress.XtraEditors.GroupControl();
        this.bdrawsPanel = new System.Windows.Forms.Panel();
        this.bdrawsGaussButton = new DevExpress.XtraEditors.SimpleButton();
        this.bdrawsMlhsButton = new DevExpress.XtraEditors.SimpleButton();
        this.bdrawsSobolButton = new DevExpress.XtraEditors.SimpleButton();
        this.bdrawsHaltonButton = new DevExpress.XtraEditors.SimpleButton();
        this.bdrawsRandomButton = new DevExpress.XtraEditors.SimpleButton();
        this.bdrawsNumberLabel = new DevExpress.XtraEditors.LabelControl();
        this.bdrawsGaussSpin = new DevExpress.XtraEditors.SpinEdit();
        this.bdrawsRemoveMlhsSpin = new DevExpress.XtraEditors.SpinEdit();
        this.bdrawsRemoveSobolSpin = new DevExpress.XtraEditors.SpinEdit();
        this.bdrawsRemoveHaltonSpin = new DevExpress.XtraEditors.SpinEdit();
        this.bdrawsMlhsSpin = new DevExpress.XtraEditors.SpinEdit();
        this.bdrawsSobolSpin = new DevExpress.XtraEditors.SpinEdit();
        this.bdrawsHaltonSpin = new DevExpress.XtraEditors.SpinEdit();
        this.bdrawsRandomSpin = new DevExpress.XtraEditors.SpinEdit();
        this.bdrawsRemoveLabel = new DevExpress.XtraEditors.LabelControl();
        this.bdrawsCountLabel = new DevExpress.XtraEditors.LabelControl();
        this.bdrawsTitleLabel = new DevExpress.XtraEditors.LabelControl();
        this.bdrawsTypeRadio = new DevExpress.XtraEditors.RadioGroup();
        this.rdrawsPanel = new System.Windows.Forms.Panel();
        this.rdrawsGaussButton = new DevExpress.XtraEditors.SimpleButton();
        this.rdrawsMlhsButton = new DevExpress.XtraEditors.SimpleButton();
        this.rdrawsSobolButton = new DevExpress.XtraEditors.SimpleButton();
        this.rdrawsHaltonButton = new DevExpress.XtraEditors.SimpleButton();
        this.rdrawsRandomButton = new DevExpress.XtraEditors.SimpleButton();
        this.rdrawsNumberLabel = new DevExpress.XtraEditors.LabelControl();
        this.rdrawsGaussSpin = new DevExpress.XtraEditors.SpinEdit();
        this.rdrawsRemoveMlhsSpin = new DevExpress.XtraEditors.SpinEdit();
        this.rdrawsRemoveSobolSpin = new DevExpress.XtraEditors.SpinEdit();
        this.rdrawsRemoveHaltonSpin = new DevExpress.XtraEditors.SpinEdit();
        this.rdrawsMlhsSpin = new DevExpress.XtraEditors.SpinEdit();
        this.rdrawsSobolSpin = new DevExpress.XtraEditors.SpinEdit();
        this.rdrawsHaltonSpin = new DevExpress.XtraEditors.SpinEdit();
        this.rdrawsRandomSpin = new DevExpress.XtraEditors.SpinEdit();
        this.rdrawsRemoveLabel = new DevExpress.XtraEditors.LabelControl();
        this.rdrawsCountLabel = new DevExpress.XtraEditors.LabelControl();
        this.rdrawsTitleLabel = new DevExpress.XtraEditors.LabelControl();
        this.rdrawsTypeRadio = new DevExpress.XtraEditors.RadioGroup();
        this.redrawsLabel = new DevExpress.XtraEditors.LabelControl();
        this.redrawsPercentLabel = new DevExpress.XtraEditors.LabelControl();
        this.redrawsPercentSpin = new DevExpress.XtraEditors.SpinEdit();
        this.generalGroup = new DevExpress.XtraEditors.GroupControl();
        this.dataPanel = new System.Windows.Forms.Panel();
        this.csvFormatRadio = new DevExpress.XtraEditors.RadioGroup();
        this.csvFormatLabel = new DevExpress.XtraEditors.LabelControl();
        this.columnHeadersCheck = new DevExpress.XtraEditors.CheckEdit();
        this.dataTitleLabel = new DevExpress.XtraEditors.LabelControl();
        this.recentPanel = new System.Windows.Forms.Panel();
        this.recentProjectsSpin = new DevExpress.XtraEditors.SpinEdit();
        this.recentDesignsSpin = new DevExpress.XtraEditors.SpinEdit();
        this.recentDataSpin = new DevExpress.XtraEditors.SpinEdit();
        this.recentSyntaxSpin = new DevExpress.XtraEditors.SpinEdit();
        this.recentProjectsLabel = new DevExpress.XtraEditors.LabelControl();
        this.recentDesignsLabel = new DevExpress.XtraEditors.LabelControl();
        this.recentDataLabel = new DevExpress.XtraEditors.LabelControl();
        this.recentSyntaxLabel = new DevExpress.XtraEditors.LabelControl();
        this.recentTitleLabel = new DevExpress.XtraEditors.LabelControl();
        this.precisionPanel = new System.Windows.Forms.Panel();
        this.precisionButton = new DevExpress.XtraEditors.SimpleButton();
        this.precisionSpin = new DevExpress.XtraEditors.SpinEdit();
        this.precisionLabel = new DevExpress.XtraEditors.LabelControl();
        this.searchPanel = new System.Windows.Forms.Panel();
        this.searchButton = new DevExpress.XtraEditors.SimpleButton();
        this.searchSpin = new DevExpress.XtraEditors.SpinEdit();
        this.searchLabel = new DevExpress.XtraEditors.LabelControl();
        this.searchRadio = new DevExpress.XtraEditors.RadioGroup();
        this.algorithmsGroup = new DevExpress.XtraEditors.GroupControl();
        this.algorithmTabs = new DevExpress.XtraTab.XtraTabControl();
        this.mnlPage = new DevExpress.XtraTab.XtraTabPage();
        this.mnlControl = new ConfigurationControl();
        this.rpPage = new DevExpress.XtraTab.XtraTabPage();
        this.rpPanelPage = new DevExpress.XtraTab.XtraTabPage();
        this.rpPanelControl = new ConfigurationControl();
        this.ecPage = new DevExpress.XtraTab.XtraTabPage();
        this.ecControl = new ConfigurationControl();
        this.ecPanelPage = new DevExpress.XtraTab.XtraTabPage();
        this.ecPanelControl = new ConfigurationControl();
        this.rpEcPage = new DevExpress.XtraTab.XtraTabPage();
        this.rpEcControl = new ConfigurationControl();
        this.rpEcPanelPage = new DevExpress.XtraTab.XtraTabPage();
        this.rpEcPanelControl = new ConfigurationControl();
        this.modelAveragingPage = new DevExpress.XtraTab.XtraTabPage();
        this.modelAveragingControl = new ConfigurationControl();
        navBar = new DevExpress.XtraNavBar.NavBarControl();
        ((System.ComponentModel.ISupportInitialize)(navBar)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.drawsGroup)).BeginInit();
        this.drawsGroup.SuspendLayout();
        this.bdrawsPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.bdrawsGaussSpin.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.bdrawsRemoveMlhsSpin.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.bdrawsRemoveSobolSpin.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.bdrawsRemoveHaltonSpin.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.bdrawsMlhsSpin.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.bdrawsSobolSpin.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.bdrawsHaltonSpin.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.bdrawsRandomSpin.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.bdrawsTypeRadio.Properties)).BeginInit();
        this.rdrawsPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.rdrawsGaussSpin.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.rdrawsRemoveMlhsSpin.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.rdrawsRemoveSobolSpin.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.rdrawsRemoveHaltonSpin.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.rdrawsMlhsSpin.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.rdrawsSobolSpin.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.rdrawsHaltonSpin.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.rdrawsRandomSpin.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.rdrawsTypeRadio.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.redrawsPercentSpin.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.generalGroup)).BeginInit();
        this.generalGroup.SuspendLayout();
        this.dataPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.csvFormatRadio.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.columnHeadersCheck.Properties)).BeginInit();
        this.recentPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.recentProjectsSpin.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.recentDesignsSpin.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.recentDataSpin.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.recentSyntaxSpin.Properties)).BeginInit();
        this.precisionPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.precisionSpin.Properties)).BeginInit();
        this.searchPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.searchSpin.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.searchRadio.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.algorithmsGroup)).BeginInit();
        this.algorithmsGroup.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.algorithmTabs)).BeginInit();
        this.algorithmTabs.SuspendLayout();
        this.mnlPage.SuspendLayout();
        this.rpPage.SuspendLayout();
        this.rpPanelPage.SuspendLayout();
        this.ecPage.SuspendLayout();
        this.ecPanelPage.SuspendLayout();
        this.rpEcPage.SuspendLayout();
        this.rpEcPanelPage.SuspendLayout();
        this.modelAveragingPage.SuspendLayout();
        this.SuspendLayout();
        // 
        // navBar
        // 
        navBar.ActiveGroup = this.generalNavGroup;
        navBar.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
        navBar.ContentButtonHint = null;
        navBar.Groups.AddRange(new DevExpress.XtraNavBar.NavBarGroup[] {
        this.generalNavGroup,
        this.advancedNavGroup});
        navBar.Items.AddRange(new DevExpress.XtraNavBar.NavBarItem[] {
        this.extraNavItem,
        this.drawsNavItem,
        this.algorithmsNavItem,
        this.generalNavItem,
        this.hiddenNavItem});
        navBar.Location = new System.Drawing.Point(8, 9);
        navBar.Margin = new System.Windows.Forms.Padding(4);
        navBar.Name = StringTable.Get(15382);
        navBar.NavigationPaneMaxVisibleGroups = 10;
        navBar.NavigationPaneOverflowPanelUseSmallImages = false;
        navBar.OptionsNavPane.ExpandedWidth = 167;
        navBar.PaintStyleKind = DevExpress.XtraNavBar.NavBarViewKind.NavigationPane;
        navBar.Size = new System.Drawing.Size(167, 587);
        navBar.TabIndex = 7;
        navBar.View = new DevExpress.XtraNavBar.ViewInfo.SkinExplorerBarViewInfoRegistrator();
        navBar.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(this.OnNavLinkClicked);
        // 
        // generalNavGroup
        // 
        this.generalNavGroup.Caption = StringTable.Get(15462);
        this.generalNavGroup.Expanded = true;
        this.generalNavGroup.ItemLinks.AddRange(new DevExpress.XtraNavBar.NavBarItemLink[] {
        new DevExpress.XtraNavBar.NavBarItemLink(this.generalNavItem),
        new DevExpress.XtraNavBar.NavBarItemLink(this.hiddenNavItem)});
        this.generalNavGroup.Name = StringTable.Get(15456);
        // 
        // generalNavItem
        // 
        this.generalNavItem.Caption = StringTable.Get(15375);
        this.generalNavItem.Name = StringTable.Get(15475);
        // 
        // hiddenNavItem
        // 
        this.hiddenNavItem.Caption = StringTable.Get(15425);
        this.hiddenNavItem.Name = StringTable.Get(15450);
        this.hiddenNavItem.Visible = false;
        // 
        // advancedNavGroup
        // 
        this.advancedNavGroup.Caption = StringTable.Get(15529);
        this.advancedNavGroup.Expanded = true;
        this.advancedNavGroup.ItemLinks.AddRange(new DevExpress.XtraNavBar.NavBarItemLink[] {
        new DevExpress.XtraNavBar.NavBarItemLink(this.drawsNavItem),
        new DevExpress.XtraNavBar.NavBarItemLink(this.algorithmsNavItem)});
        this.advancedNavGroup.Name = StringTable.Get(15521);
        // 
        // drawsNavItem
        // 
        this.drawsNavItem.Caption = StringTable.Get(15367);
        this.drawsNavItem.Name = StringTable.Get(15540);
        // 
        // algorithmsNavItem
        // 
        this.algorithmsNavItem.Caption = StringTable.Get(15361);
        this.algorithmsNavItem.Name = StringTable.Get(15492);
        // 
        // extraNavItem
        // 
        this.extraNavItem.Caption = StringTable.Get(15599);
        this.extraNavItem.Name = StringTable.Get(15592);
        // 
        // rpControl
        // 
        this.rpControl.Location = new System.Drawing.Point(0, 0);
        this.rpControl.Margin = new System.Windows.Forms.Padding(5);
        this.rpControl.Name = StringTable.Get(15607);
        this.rpControl.Size = new System.Drawing.Size(823, 523);
        this.rpControl.TabIndex = 0;
        // 
        // loadButton
        // 
        this.loadButton.Location = new System.Drawing.Point(240, 604);
        this.loadButton.Margin = new System.Windows.Forms.Padding(4);
        this.loadButton.Name = StringTable.Get(15581);
        this.loadButton.Size = new System.Drawing.Size(173, 32);
        this.loadButton.TabIndex = 4;
        this.loadButton.Text = StringTable.Get(16053);
        this.loadButton.Click += new System.EventHandler(this.OnLoadClick);
        // 
        // cancelButton
        // 
        this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.cancelButton.Location = new System.Drawing.Point(911, 604);
        this.cancelButton.Margin = new System.Windows.Forms.Padding(4);
        this.cancelButton.Name = StringTable.Get(15933);
        this.cancelButton.Size = new System.Drawing.Size(105, 32);
        this.cancelButton.TabIndex = 1;
        this.cancelButton.Text = StringTable.Get(15920);
        this.cancelButton.Click += new System.EventHandler(this.OnCancelClick);
        // 
        // okButton
        // 
        this.okButton.Location = new System.Drawing.Point(744, 604);
        this.okButton.Margin = new System.Windows.Forms.Padding(4);
        this.okButton.Name = StringTable.Get(15149);
        this.okButton.Size = new System.Drawing.Size(105, 32);
        this.okButton.TabIndex = 2;
        this.okButton.Text = StringTable.Get(15138);
        this.okButton.Click += new System.EventHandler(this.OnOkClick);
        // 
        // resetButton
        // 
        this.resetButton.Location = new System.Drawing.Point(8, 604);
        this.resetButton.Margin = new System.Windows.Forms.Padding(4);
        this.resetButton.Name = StringTable.Get(15167);
        this.resetButton.Size = new System.Drawing.Size(173, 32);
        this.resetButton.TabIndex = 3;
        this.resetButton.Text = StringTable.Get(15113);
        this.resetButton.Click += new System.EventHandler(this.OnResetClick);
        // 
        // drawsGroup
        // 
        this.drawsGroup.AppearanceCaption.Font = new System.Drawing.Font(StringTable.Get(8789), 8.25F, System.Drawing.FontStyle.Bold);
        this.drawsGroup.AppearanceCaption.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(116)))), ((int)(((byte)(100)))));
        this.drawsGroup.AppearanceCaption.Options.UseFont = true;
        this.drawsGroup.AppearanceCaption.Options.UseForeColor = true;
        this.drawsGroup.Controls.Add(this.bdrawsPanel);
        this.drawsGroup.Controls.Add(this.rdrawsPanel);
        this.drawsGroup.Controls.Add(this.redrawsLabel);
        this.drawsGroup.Controls.Add(this.redrawsPercentLabel);
        this.drawsGroup.Controls.Add(this.redrawsPercentSpin);
        this.drawsGroup.Location = new System.Drawing.Point(181, 9);
        this.drawsGroup.Margin = new System.Windows.Forms.Padding(4);
        this.drawsGroup.Name = StringTable.Get(15128);
        this.drawsGroup.Size = new System.Drawing.Size(839, 588);
        this.drawsGroup.TabIndex = 31;
        this.drawsGroup.Text = StringTable.Get(15206);
        // 
        // bdrawsPanel
        // 
        this.bdrawsPanel.BackColor = System.Drawing.Color.Transparent;
        this.bdrawsPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.bdrawsPanel.Controls.Add(this.bdrawsGaussButton);
        this.bdrawsPanel.Controls.Add(this.bdrawsMlhsButton);
        this.bdrawsPanel.Controls.Add(this.bdrawsSobolButton);
        this.bdrawsPanel.Controls.Add(this.bdrawsHaltonButton);
        this.bdrawsPanel.Controls.Add(this.bdrawsRandomButton);
        this.bdrawsPanel.Controls.Add(this.bdrawsNumberLabel);
        this.bdrawsPanel.Controls.Add(this.bdrawsGaussSpin);
        this.bdrawsPanel.Controls.Add(this.bdrawsRemoveMlhsSpin);
        this.bdrawsPanel.Controls.Add(this.bdrawsRemoveSobolSpin);
        this.bdrawsPanel.Controls.Add(this.bdrawsRemoveHaltonSpin);
        this.bdrawsPanel.Controls.Add(this.bdrawsMlhsSpin);
        this.bdrawsPanel.Controls.Add(this.bdrawsSobolSpin);
        this.bdrawsPanel.Controls.Add(this.bdrawsHaltonSpin);
        this.bdrawsPanel.Controls.Add(this.bdrawsRandomSpin);
        this.bdrawsPanel.Controls.Add(this.bdrawsRemoveLabel);
        this.bdrawsPanel.Controls.Add(this.bdrawsCountLabel);
        this.bdrawsPanel.Controls.Add(this.bdrawsTitleLabel);
        this.bdrawsPanel.Controls.Add(this.bdrawsTypeRadio);
        this.bdrawsPanel.Location = new System.Drawing.Point(7, 28);
        this.bdrawsPanel.Margin = new System.Windows.Forms.Padding(4);
        this.bdrawsPanel.Name = StringTable.Get(15222);
        this.bdrawsPanel.Size = new System.Drawing.Size(646, 236);
        this.bdrawsPanel.TabIndex = 5;
        // 
        // bdrawsGaussButton
        // 
        this.bdrawsGaussButton.Location = new System.Drawing.Point(527, 201);
        this.bdrawsGaussButton.Margin = new System.Windows.Forms.Padding(4);
        this.bdrawsGaussButton.Name = StringTable.Get(15183);
        this.bdrawsGaussButton.Size = new System.Drawing.Size(107, 23);
        this.bdrawsGaussButton.TabIndex = 22;
        this.bdrawsGaussButton.Text = StringTable.Get(9111);
        this.bdrawsGaussButton.MouseEnter += new System.EventHandler(this.OnBdrawsGaussButtonEnter);
        // 
        // bdrawsMlhsButton
        // 
        this.bdrawsMlhsButton.Location = new System.Drawing.Point(527, 165);
        this.bdrawsMlhsButton.Margin = new System.Windows.Forms.Padding(4);
        this.bdrawsMlhsButton.Name = StringTable.Get(15197);
        this.bdrawsMlhsButton.Size = new System.Drawing.Size(107, 23);
        this.bdrawsMlhsButton.TabIndex = 21;
        this.bdrawsMlhsButton.Text = StringTable.Get(9111);
        this.bdrawsMlhsButton.MouseEnter += new System.EventHandler(this.OnBdrawsMlhsButtonEnter);
        // 
        // bdrawsSobolButton
        // 
        this.bdrawsSobolButton.Location = new System.Drawing.Point(527, 130);
        this.bdrawsSobolButton.Margin = new System.Windows.Forms.Padding(4);
        this.bdrawsSobolButton.Name = StringTable.Get(15276);
        this.bdrawsSobolButton.Size = new System.Drawing.Size(107, 23);
        this.bdrawsSobolButton.TabIndex = 20;
        this.bdrawsSobolButton.Text = StringTable.Get(9111);
        this.bdrawsSobolButton.MouseEnter += new System.EventHandler(this.OnBdrawsSobolButtonEnter);
        // 
        // bdrawsHaltonButton
        // 
        this.bdrawsHaltonButton.Location = new System.Drawing.Point(527, 96);
        this.bdrawsHaltonButton.Margin = new System.Windows.Forms.Padding(4);
        this.bdrawsHaltonButton.Name = StringTable.Get(15290);
        this.bdrawsHaltonButton.Size = new System.Drawing.Size(107, 23);
        this.bdrawsHaltonButton.TabIndex = 19;
        this.bdrawsHaltonButton.Text = StringTable.Get(9111);
        this.bdrawsHaltonButton.MouseEnter += new System.EventHandler(this.OnBdrawsHaltonButtonEnter);
        // 
        // bdrawsRandomButton
        // 
        this.bdrawsRandomButton.Location = new System.Drawing.Point(527, 60);
        this.bdrawsRandomButton.Margin = new System.Windows.Forms.Padding(4);
        this.bdrawsRandomButton.Name = StringTable.Get(15239);
        this.bdrawsRandomButton.Size = new System.Drawing.Size(107, 23);
        this.bdrawsRandomButton.TabIndex = 18;
        this.bdrawsRandomButton.Text = StringTable.Get(9111);
        this.bdrawsRandomButton.MouseEnter += new System.EventHandler(this.OnBdrawsRandomButtonEnter);
        // 
        // bdrawsNumberLabel
        // 
        this.bdrawsNumberLabel.Location = new System.Drawing.Point(31, 34);
        this.bdrawsNumberLabel.Margin = new System.Windows.Forms.Padding(4);
        this.bdrawsNumberLabel.Name = StringTable.Get(15252);
        this.bdrawsNumberLabel.Size = new System.Drawing.Size(60, 16);
        this.bdrawsNumberLabel.TabIndex = 17;
        this.bdrawsNumberLabel.Text = StringTable.Get(15334);
        // 
        // bdrawsGaussSpin
        // 
        this.bdrawsGaussSpin.EditValue = new decimal(new int[] {
        3,
        0,
        0,
        0});
        this.bdrawsGaussSpin.Location = new System.Drawing.Point(235, 199);
        this.bdrawsGaussSpin.Margin = new System.Windows.Forms.Padding(4);
        this.bdrawsGaussSpin.Name = StringTable.Get(15354);
        this.bdrawsGaussSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton()});
        this.bdrawsGaussSpin.Properties.IsFloatValue = false;
        this.bdrawsGaussSpin.Properties.Mask.EditMask = StringTable.Get(8793);
        this.bdrawsGaussSpin.Properties.MaxValue = new decimal(new int[] {
        32,
        0,
        0,
        0});
        this.bdrawsGaussSpin.Size = new System.Drawing.Size(107, 24);
        this.bdrawsGaussSpin.TabIndex = 16;
        // 
        // bdrawsRemoveMlhsSpin
        // 
        this.bdrawsRemoveMlhsSpin.EditValue = new decimal(new int[] {
        10,
        0,
        0,
        0});
        this.bdrawsRemoveMlhsSpin.Location = new System.Drawing.Point(372, 164);
        this.bdrawsRemoveMlhsSpin.Margin = new System.Windows.Forms.Padding(4);
        this.bdrawsRemoveMlhsSpin.Name = StringTable.Get(15299);
        this.bdrawsRemoveMlhsSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton()});
        this.bdrawsRemoveMlhsSpin.Properties.IsFloatValue = false;
        this.bdrawsRemoveMlhsSpin.Properties.Mask.EditMask = StringTable.Get(8793);
        this.bdrawsRemoveMlhsSpin.Properties.MaxValue = new decimal(new int[] {
        10000000,
        0,
        0,
        0});
        this.bdrawsRemoveMlhsSpin.Size = new System.Drawing.Size(107, 24);
        this.bdrawsRemoveMlhsSpin.TabIndex = 12;
        // 
        // bdrawsRemoveSobolSpin
        // 
        this.bdrawsRemoveSobolSpin.EditValue = new decimal(new int[] {
        10,
        0,
        0,
        0});
        this.bdrawsRemoveSobolSpin.Location = new System.Drawing.Point(372, 129);
        this.bdrawsRemoveSobolSpin.Margin = new System.Windows.Forms.Padding(4);
        this.bdrawsRemoveSobolSpin.Name = StringTable.Get(14886);
        this.bdrawsRemoveSobolSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton()});
        this.bdrawsRemoveSobolSpin.Properties.IsFloatValue = false;
        this.bdrawsRemoveSobolSpin.Properties.Mask.EditMask = StringTable.Get(8793);
        this.bdrawsRemoveSobolSpin.Properties.MaxValue = new decimal(new int[] {
        10000000,
        0,
        0,
        0});
        this.bdrawsRemoveSobolSpin.Size = new System.Drawing.Size(107, 24);
        this.bdrawsRemoveSobolSpin.TabIndex = 12;
        // 
        // bdrawsRemoveHaltonSpin
        // 
        this.bdrawsRemoveHaltonSpin.EditValue = new decimal(new int[] {
        10,
        0,
        0,
        0});
        this.bdrawsRemoveHaltonSpin.Location = new System.Drawing.Point(372, 95);
        this.bdrawsRemoveHaltonSpin.Margin = new System.Windows.Forms.Padding(4);
        this.bdrawsRemoveHaltonSpin.Name = StringTable.Get(14856);
        this.bdrawsRemoveHaltonSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton()});
        this.bdrawsRemoveHaltonSpin.Properties.IsFloatValue = false;
        this.bdrawsRemoveHaltonSpin.Properties.Mask.EditMask = StringTable.Get(8793);
        this.bdrawsRemoveHaltonSpin.Properties.MaxValue = new decimal(new int[] {
        10000000,
        0,
        0,
        0});
        this.bdrawsRemoveHaltonSpin.Size = new System.Drawing.Size(107, 24);
        this.bdrawsRemoveHaltonSpin.TabIndex = 12;
        // 
        // bdrawsMlhsSpin
        // 
        this.bdrawsMlhsSpin.EditValue = new decimal(new int[] {
        200,
        0,
        0,
        0});
        this.bdrawsMlhsSpin.Location = new System.Drawing.Point(235, 164);
        this.bdrawsMlhsSpin.Margin = new System.Windows.Forms.Padding(4);
        this.bdrawsMlhsSpin.Name = StringTable.Get(14953);
        this.bdrawsMlhsSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton()});
        this.bdrawsMlhsSpin.Properties.IsFloatValue = false;
        this.bdrawsMlhsSpin.Properties.Mask.EditMask = StringTable.Get(8793);
        this.bdrawsMlhsSpin.Properties.MaxValue = new decimal(new int[] {
        1000000,
        0,
        0,
        0});
        this.bdrawsMlhsSpin.Size = new System.Drawing.Size(107, 24);
        this.bdrawsMlhsSpin.TabIndex = 11;
        // 
        // bdrawsSobolSpin
        // 
        this.bdrawsSobolSpin.EditValue = new decimal(new int[] {
        200,
        0,
        0,
        0});
        this.bdrawsSobolSpin.Location = new System.Drawing.Point(235, 129);
        this.bdrawsSobolSpin.Margin = new System.Windows.Forms.Padding(4);
        this.bdrawsSobolSpin.Name = StringTable.Get(14963);
        this.bdrawsSobolSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton()});
        this.bdrawsSobolSpin.Properties.IsFloatValue = false;
        this.bdrawsSobolSpin.Properties.Mask.EditMask = StringTable.Get(8793);
        this.bdrawsSobolSpin.Properties.MaxValue = new decimal(new int[] {
        1000000,
        0,
        0,
        0});
        this.bdrawsSobolSpin.Size = new System.Drawing.Size(107, 24);
        this.bdrawsSobolSpin.TabIndex = 11;
        // 
        // bdrawsHaltonSpin
        // 
        this.bdrawsHaltonSpin.EditValue = new decimal(new int[] {
        200,
        0,
        0,
        0});
        this.bdrawsHaltonSpin.Location = new System.Drawing.Point(235, 95);
        this.bdrawsHaltonSpin.Margin = new System.Windows.Forms.Padding(4);
        this.bdrawsHaltonSpin.Name = StringTable.Get(14940);
        this.bdrawsHaltonSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton()});
        this.bdrawsHaltonSpin.Properties.IsFloatValue = false;
        this.bdrawsHaltonSpin.Properties.Mask.EditMask = StringTable.Get(8793);
        this.bdrawsHaltonSpin.Properties.MaxValue = new decimal(new int[] {
        1000000,
        0,
        0,
        0});
        this.bdrawsHaltonSpin.Size = new System.Drawing.Size(107, 24);
        this.bdrawsHaltonSpin.TabIndex = 11;
        // 
        // bdrawsRandomSpin
        // 
        this.bdrawsRandomSpin.EditValue = new decimal(new int[] {
        200,
        0,
        0,
        0});
        this.bdrawsRandomSpin.Location = new System.Drawing.Point(235, 59);
        this.bdrawsRandomSpin.Margin = new System.Windows.Forms.Padding(4);
        this.bdrawsRandomSpin.Name = StringTable.Get(15012);
        this.bdrawsRandomSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton()});
        this.bdrawsRandomSpin.Properties.IsFloatValue = false;
        this.bdrawsRandomSpin.Properties.Mask.EditMask = StringTable.Get(8793);
        this.bdrawsRandomSpin.Properties.MaxValue = new decimal(new int[] {
        1000000,
        0,
        0,
        0});
        this.bdrawsRandomSpin.Size = new System.Drawing.Size(107, 24);
        this.bdrawsRandomSpin.TabIndex = 11;
        // 
        // bdrawsRemoveLabel
        // 
        this.bdrawsRemoveLabel.Location = new System.Drawing.Point(372, 34);
        this.bdrawsRemoveLabel.Margin = new System.Windows.Forms.Padding(4);
        this.bdrawsRemoveLabel.Name = StringTable.Get(8569);
        this.bdrawsRemoveLabel.Size = new System.Drawing.Size(104, 16);
        this.bdrawsRemoveLabel.TabIndex = 10;
        this.bdrawsRemoveLabel.Text = StringTable.Get(14988);
        // 
        // bdrawsCountLabel
        // 
        this.bdrawsCountLabel.Location = new System.Drawing.Point(233, 34);
        this.bdrawsCountLabel.Margin = new System.Windows.Forms.Padding(4);
        this.bdrawsCountLabel.Name = StringTable.Get(8235);
        this.bdrawsCountLabel.Size = new System.Drawing.Size(99, 16);
        this.bdrawsCountLabel.TabIndex = 9;
        this.bdrawsCountLabel.Text = StringTable.Get(15002);
        // 
        // bdrawsTitleLabel
        // 
        this.bdrawsTitleLabel.Appearance.Font = new System.Drawing.Font(StringTable.Get(8789), 8.25F, System.Drawing.FontStyle.Underline);
        this.bdrawsTitleLabel.Appearance.Options.UseFont = true;
        this.bdrawsTitleLabel.Location = new System.Drawing.Point(11, 6);
        this.bdrawsTitleLabel.Margin = new System.Windows.Forms.Padding(4);
        this.bdrawsTitleLabel.Name = StringTable.Get(8242);
        this.bdrawsTitleLabel.Size = new System.Drawing.Size(101, 18);
        this.bdrawsTitleLabel.TabIndex = 4;
        this.bdrawsTitleLabel.Text = StringTable.Get(15082);
        // 
        // bdrawsTypeRadio
        // 
        this.bdrawsTypeRadio.Location = new System.Drawing.Point(24, 50);
        this.bdrawsTypeRadio.Margin = new System.Windows.Forms.Padding(4);
        this.bdrawsTypeRadio.Name = StringTable.Get(15099);
        this.bdrawsTypeRadio.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
        this.bdrawsTypeRadio.Properties.Appearance.Options.UseBackColor = true;
        this.bdrawsTypeRadio.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.bdrawsTypeRadio.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
        new DevExpress.XtraEditors.Controls.RadioGroupItem(null, StringTable.Get(32763)),
        new DevExpress.XtraEditors.Controls.RadioGroupItem(null, StringTable.Get(24300)),
        new DevExpress.XtraEditors.Controls.RadioGroupItem(null, StringTable.Get(24293)),
        new DevExpress.XtraEditors.Controls.RadioGroupItem(null, StringTable.Get(24319)),
        new DevExpress.XtraEditors.Controls.RadioGroupItem(null, StringTable.Get(15043))});
        this.bdrawsTypeRadio.Size = new System.Drawing.Size(181, 186);
        this.bdrawsTypeRadio.TabIndex = 1;
        // 
        // rdrawsPanel
        // 
        this.rdrawsPanel.BackColor = System.Drawing.Color.Transparent;
        this.rdrawsPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.rdrawsPanel.Controls.Add(this.rdrawsGaussButton);
        this.rdrawsPanel.Controls.Add(this.rdrawsMlhsButton);
        this.rdrawsPanel.Controls.Add(this.rdrawsSobolButton);
        this.rdrawsPanel.Controls.Add(this.rdrawsHaltonButton);
        this.rdrawsPanel.Controls.Add(this.rdrawsRandomButton);
        this.rdrawsPanel.Controls.Add(this.rdrawsNumberLabel);
        this.rdrawsPanel.Controls.Add(this.rdrawsGaussSpin);
        this.rdrawsPanel.Controls.Add(this.rdrawsRemoveMlhsSpin);
        this.rdrawsPanel.Controls.Add(this.rdrawsRemoveSobolSpin);
        this.rdrawsPanel.Controls.Add(this.rdrawsRemoveHaltonSpin);
        this.rdrawsPanel.Controls.Add(this.rdrawsMlhsSpin);
        this.rdrawsPanel.Controls.Add(this.rdrawsSobolSpin);
        this.rdrawsPanel.Controls.Add(this.rdrawsHaltonSpin);
        this.rdrawsPanel.Controls.Add(this.rdrawsRandomSpin);
        this.rdrawsPanel.Controls.Add(this.rdrawsRemoveLabel);
        this.rdrawsPanel.Controls.Add(this.rdrawsCountLabel);
        this.rdrawsPanel.Controls.Add(this.rdrawsTitleLabel);
        this.rdrawsPanel.Controls.Add(this.rdrawsTypeRadio);
        this.rdrawsPanel.Location = new System.Drawing.Point(7, 273);
        this.rdrawsPanel.Margin = new System.Windows.Forms.Padding(4);
        this.rdrawsPanel.Name = StringTable.Get(14639);
        this.rdrawsPanel.Size = new System.Drawing.Size(646, 237);
        this.rdrawsPanel.TabIndex = 4;
        // 
        // rdrawsGaussButton
        // 
        this.rdrawsGaussButton.Location = new System.Drawing.Point(527, 201);
        this.rdrawsGaussButton.Margin = new System.Windows.Forms.Padding(4);
        this.rdrawsGaussButton.Name = StringTable.Get(14632);
        this.rdrawsGaussButton.Size = new System.Drawing.Size(107, 23);
        this.rdrawsGaussButton.TabIndex = 23;
        this.rdrawsGaussButton.Text = StringTable.Get(9111);
        this.rdrawsGaussButton.MouseEnter += new System.EventHandler(this.OnRdrawsGaussButtonEnter);
        // 
        // rdrawsMlhsButton
        // 
        this.rdrawsMlhsButton.Location = new System.Drawing.Point(527, 165);
        this.rdrawsMlhsButton.Margin = new System.Windows.Forms.Padding(4);
        this.rdrawsMlhsButton.Name = StringTable.Get(14646);
        this.rdrawsMlhsButton.Size = new System.Drawing.Size(107, 23);
        this.rdrawsMlhsButton.TabIndex = 22;
        this.rdrawsMlhsButton.Text = StringTable.Get(9111);
        this.rdrawsMlhsButton.MouseEnter += new System.EventHandler(this.OnRdrawsMlhsButtonEnter);
        // 
        // rdrawsSobolButton
        // 
        this.rdrawsSobolButton.Location = new System.Drawing.Point(527, 130);
        this.rdrawsSobolButton.Margin = new System.Windows.Forms.Padding(4);
        this.rdrawsSobolButton.Name = StringTable.Get(14597);
        this.rdrawsSobolButton.Size = new System.Drawing.Size(107, 23);
        this.rdrawsSobolButton.TabIndex = 21;
        this.rdrawsSobolButton.Text = StringTable.Get(9111);
        this.rdrawsSobolButton.MouseEnter += new System.EventHandler(this.OnRdrawsSobolButtonEnter);
        // 
        // rdrawsHaltonButton
        // 
        this.rdrawsHaltonButton.Location = new System.Drawing.Point(527, 96);
        this.rdrawsHaltonButton.Margin = new System.Windows.Forms.Padding(4);
        this.rdrawsHaltonButton.Name = StringTable.Get(14611);
        this.rdrawsHaltonButton.Size = new System.Drawing.Size(107, 23);
        this.rdrawsHaltonButton.TabIndex = 20;
        this.rdrawsHaltonButton.Text = StringTable.Get(9111);
        this.rdrawsHaltonButton.MouseEnter += new System.EventHandler(this.OnRdrawsHaltonButtonEnter);
        // 
        // rdrawsRandomButton
        // 
        this.rdrawsRandomButton.Location = new System.Drawing.Point(527, 59);
        this.rdrawsRandomButton.Margin = new System.Windows.Forms.Padding(4);
        this.rdrawsRandomButton.Name = StringTable.Get(14688);
        this.rdrawsRandomButton.Size = new System.Drawing.Size(107, 23);
        this.rdrawsRandomButton.TabIndex = 19;
        this.rdrawsRandomButton.Text = StringTable.Get(9111);
        this.rdrawsRandomButton.MouseEnter += new System.EventHandler(this.OnRdrawsRandomButtonEnter);
        // 
        // rdrawsNumberLabel
        // 
        this.rdrawsNumberLabel.Location = new System.Drawing.Point(31, 34);
        this.rdrawsNumberLabel.Margin = new System.Windows.Forms.Padding(4);
        this.rdrawsNumberLabel.Name = StringTable.Get(14669);
        this.rdrawsNumberLabel.Size = new System.Drawing.Size(60, 16);
        this.rdrawsNumberLabel.TabIndex = 18;
        this.rdrawsNumberLabel.Text = StringTable.Get(15334);
        // 
        // rdrawsGaussSpin
        // 
        this.rdrawsGaussSpin.EditValue = new decimal(new int[] {
        3,
        0,
        0,
        0});
        this.rdrawsGaussSpin.Location = new System.Drawing.Point(233, 199);
        this.rdrawsGaussSpin.Margin = new System.Windows.Forms.Padding(4);
        this.rdrawsGaussSpin.Name = StringTable.Get(14686);
        this.rdrawsGaussSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton()});
        this.rdrawsGaussSpin.Properties.IsFloatValue = false;
        this.rdrawsGaussSpin.Properties.Mask.EditMask = StringTable.Get(8793);
        this.rdrawsGaussSpin.Properties.MaxValue = new decimal(new int[] {
        32,
        0,
        0,
        0});
        this.rdrawsGaussSpin.Size = new System.Drawing.Size(107, 24);
        this.rdrawsGaussSpin.TabIndex = 16;
        // 
        // rdrawsRemoveMlhsSpin
        // 
        this.rdrawsRemoveMlhsSpin.EditValue = new decimal(new int[] {
        10,
        0,
        0,
        0});
        this.rdrawsRemoveMlhsSpin.Location = new System.Drawing.Point(372, 164);
        this.rdrawsRemoveMlhsSpin.Margin = new System.Windows.Forms.Padding(4);
        this.rdrawsRemoveMlhsSpin.Name = StringTable.Get(14759);
        this.rdrawsRemoveMlhsSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton()});
        this.rdrawsRemoveMlhsSpin.Properties.IsFloatValue = false;
        this.rdrawsRemoveMlhsSpin.Properties.Mask.EditMask = StringTable.Get(8793);
        this.rdrawsRemoveMlhsSpin.Properties.MaxValue = new decimal(new int[] {
        10000000,
        0,
        0,
        0});
        this.rdrawsRemoveMlhsSpin.Size = new System.Drawing.Size(107, 24);
        this.rdrawsRemoveMlhsSpin.TabIndex = 12;
        // 
        // rdrawsRemoveSobolSpin
        // 
        this.rdrawsRemoveSobolSpin.EditValue = new decimal(new int[] {
        10,
        0,
        0,
        0});
        this.rdrawsRemoveSobolSpin.Location = new System.Drawing.Point(372, 129);
        this.rdrawsRemoveSobolSpin.Margin = new System.Windows.Forms.Padding(4);
        this.rdrawsRemoveSobolSpin.Name = StringTable.Get(14730);
        this.rdrawsRemoveSobolSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton()});
        this.rdrawsRemoveSobolSpin.Properties.IsFloatValue = false;
        this.rdrawsRemoveSobolSpin.Properties.Mask.EditMask = StringTable.Get(8793);
        this.rdrawsRemoveSobolSpin.Properties.MaxValue = new decimal(new int[] {
        100000000,
        0,
        0,
        0});
        this.rdrawsRemoveSobolSpin.Size = new System.Drawing.Size(107, 24);
        this.rdrawsRemoveSobolSpin.TabIndex = 12;
        // 
        // rdrawsRemoveHaltonSpin
        // 
        this.rdrawsRemoveHaltonSpin.EditValue = new decimal(new int[] {
        10,
        0,
        0,
        0});
        this.rdrawsRemoveHaltonSpin.Location = new System.Drawing.Point(372, 95);
        this.rdrawsRemoveHaltonSpin.Margin = new System.Windows.Forms.Padding(4);
        this.rdrawsRemoveHaltonSpin.Name = StringTable.Get(14828);
        this.rdrawsRemoveHaltonSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton()});
        this.rdrawsRemoveHaltonSpin.Properties.IsFloatValue = false;
        this.rdrawsRemoveHaltonSpin.Properties.Mask.EditMask = StringTable.Get(8793);
        this.rdrawsRemoveHaltonSpin.Properties.MaxValue = new decimal(new int[] {
        100000000,
        0,
        0,
        0});
        this.rdrawsRemoveHaltonSpin.Size = new System.Drawing.Size(107, 24);
        this.rdrawsRemoveHaltonSpin.TabIndex = 12;
        // 
        // rdrawsMlhsSpin
        // 
        this.rdrawsMlhsSpin.EditValue = new decimal(new int[] {
        200,
        0,
        0,
        0});
        this.rdrawsMlhsSpin.Location = new System.Drawing.Point(233, 164);
        this.rdrawsMlhsSpin.Margin = new System.Windows.Forms.Padding(4);
        this.rdrawsMlhsSpin.Name = StringTable.Get(14797);
        this.rdrawsMlhsSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton()});
        this.rdrawsMlhsSpin.Properties.IsFloatValue = false;
        this.rdrawsMlhsSpin.Properties.Mask.EditMask = StringTable.Get(8793);
        this.rdrawsMlhsSpin.Properties.MaxValue = new decimal(new int[] {
        10000000,
        0,
        0,
        0});
        this.rdrawsMlhsSpin.Size = new System.Drawing.Size(107, 24);
        this.rdrawsMlhsSpin.TabIndex = 11;
        // 
        // rdrawsSobolSpin
        // 
        this.rdrawsSobolSpin.EditValue = new decimal(new int[] {
        200,
        0,
        0,
        0});
        this.rdrawsSobolSpin.Location = new System.Drawing.Point(233, 129);
        this.rdrawsSobolSpin.Margin = new System.Windows.Forms.Padding(4);
        this.rdrawsSobolSpin.Name = StringTable.Get(14807);
        this.rdrawsSobolSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton()});
        this.rdrawsSobolSpin.Properties.IsFloatValue = false;
        this.rdrawsSobolSpin.Properties.Mask.EditMask = StringTable.Get(8793);
        this.rdrawsSobolSpin.Properties.MaxValue = new decimal(new int[] {
        10000000,
        0,
        0,
        0});
        this.rdrawsSobolSpin.Size = new System.Drawing.Size(107, 24);
        this.rdrawsSobolSpin.TabIndex = 11;
        // 
        // rdrawsHaltonSpin
        // 
        this.rdrawsHaltonSpin.EditValue = new decimal(new int[] {
        200,
        0,
        0,
        0});
        this.rdrawsHaltonSpin.Location = new System.Drawing.Point(233, 95);
        this.rdrawsHaltonSpin.Margin = new System.Windows.Forms.Padding(4);
        this.rdrawsHaltonSpin.Name = StringTable.Get(14368);
        this.rdrawsHaltonSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton()});
        this.rdrawsHaltonSpin.Properties.IsFloatValue = false;
        this.rdrawsHaltonSpin.Properties.Mask.EditMask = StringTable.Get(8793);
        this.rdrawsHaltonSpin.Properties.MaxValue = new decimal(new int[] {
        10000000,
        0,
        0,
        0});
        this.rdrawsHaltonSpin.Size = new System.Drawing.Size(107, 24);
        this.rdrawsHaltonSpin.TabIndex = 11;
        // 
        // rdrawsRandomSpin
        // 
        this.rdrawsRandomSpin.EditValue = new decimal(new int[] {
        200,
        0,
        0,
        0});
        this.rdrawsRandomSpin.Location = new System.Drawing.Point(233, 59);
        this.rdrawsRandomSpin.Margin = new System.Windows.Forms.Padding(4);
        this.rdrawsRandomSpin.Name = StringTable.Get(14344);
        this.rdrawsRandomSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton()});
        this.rdrawsRandomSpin.Properties.IsFloatValue = false;
        this.rdrawsRandomSpin.Properties.Mask.EditMask = StringTable.Get(8793);
        this.rdrawsRandomSpin.Properties.MaxValue = new decimal(new int[] {
        10000000,
        0,
        0,
        0});
        this.rdrawsRandomSpin.Size = new System.Drawing.Size(107, 24);
        this.rdrawsRandomSpin.TabIndex = 11;
        // 
        // rdrawsRemoveLabel
        // 
        this.rdrawsRemoveLabel.Location = new System.Drawing.Point(372, 34);
        this.rdrawsRemoveLabel.Margin = new System.Windows.Forms.Padding(4);
        this.rdrawsRemoveLabel.Name = StringTable.Get(14352);
        this.rdrawsRemoveLabel.Size = new System.Drawing.Size(104, 16);
        this.rdrawsRemoveLabel.TabIndex = 10;
        this.rdrawsRemoveLabel.Text = StringTable.Get(14988);
        // 
        // rdrawsCountLabel
        // 
        this.rdrawsCountLabel.Location = new System.Drawing.Point(233, 34);
        this.rdrawsCountLabel.Margin = new System.Windows.Forms.Padding(4);
        this.rdrawsCountLabel.Name = StringTable.Get(8852);
        this.rdrawsCountLabel.Size = new System.Drawing.Size(99, 16);
        this.rdrawsCountLabel.TabIndex = 9;
        this.rdrawsCountLabel.Text = StringTable.Get(15002);
        // 
        // rdrawsTitleLabel
        // 
        this.rdrawsTitleLabel.Appearance.Font = new System.Drawing.Font(StringTable.Get(8789), 8.25F, System.Drawing.FontStyle.Underline);
        this.rdrawsTitleLabel.Appearance.Options.UseFont = true;
        this.rdrawsTitleLabel.Location = new System.Drawing.Point(11, 7);
        this.rdrawsTitleLabel.Margin = new System.Windows.Forms.Padding(4);
        this.rdrawsTitleLabel.Name = StringTable.Get(14434);
        this.rdrawsTitleLabel.Size = new System.Drawing.Size(97, 18);
        this.rdrawsTitleLabel.TabIndex = 4;
        this.rdrawsTitleLabel.Text = StringTable.Get(14451);
        // 
        // rdrawsTypeRadio
        // 
        this.rdrawsTypeRadio.Location = new System.Drawing.Point(24, 50);
        this.rdrawsTypeRadio.Margin = new System.Windows.Forms.Padding(4);
        this.rdrawsTypeRadio.Name = StringTable.Get(14406);
        this.rdrawsTypeRadio.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
        this.rdrawsTypeRadio.Properties.Appearance.Options.UseBackColor = true;
        this.rdrawsTypeRadio.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.rdrawsTypeRadio.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
        new DevExpress.XtraEditors.Controls.RadioGroupItem(null, StringTable.Get(32763)),
        new DevExpress.XtraEditors.Controls.RadioGroupItem(null, StringTable.Get(24300)),
        new DevExpress.XtraEditors.Controls.RadioGroupItem(null, StringTable.Get(24293)),
        new DevExpress.XtraEditors.Controls.RadioGroupItem(null, StringTable.Get(24319)),
        new DevExpress.XtraEditors.Controls.RadioGroupItem(null, StringTable.Get(15043))});
        this.rdrawsTypeRadio.Size = new System.Drawing.Size(181, 186);
        this.rdrawsTypeRadio.TabIndex = 1;
        // 
        // redrawsLabel
        // 
        this.redrawsLabel.Location = new System.Drawing.Point(47, 549);
        this.redrawsLabel.Margin = new System.Windows.Forms.Padding(4);
        this.redrawsLabel.Name = StringTable.Get(8319);
        this.redrawsLabel.Size = new System.Drawing.Size(298, 16);
        this.redrawsLabel.TabIndex = 13;
        this.redrawsLabel.Text = StringTable.Get(14416);
        this.redrawsLabel.Visible = false;
        // 
        // redrawsPercentLabel
        // 
        this.redrawsPercentLabel.Location = new System.Drawing.Point(451, 549);
        this.redrawsPercentLabel.Margin = new System.Windows.Forms.Padding(4);
        this.redrawsPercentLabel.Name = StringTable.Get(8220);
        this.redrawsPercentLabel.Size = new System.Drawing.Size(12, 16);
        this.redrawsPercentLabel.TabIndex = 14;
        this.redrawsPercentLabel.Text = StringTable.Get(17376);
        this.redrawsPercentLabel.Visible = false;
        // 
        // redrawsPercentSpin
        // 
        this.redrawsPercentSpin.EditValue = new decimal(new int[] {
        10,
        0,
        0,
        0});
        this.redrawsPercentSpin.Location = new System.Drawing.Point(388, 545);
        this.redrawsPercentSpin.Margin = new System.Windows.Forms.Padding(4);
        this.redrawsPercentSpin.Name = StringTable.Get(14493);
        this.redrawsPercentSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton()});
        this.redrawsPercentSpin.Properties.IsFloatValue = false;
        this.redrawsPercentSpin.Properties.Mask.EditMask = StringTable.Get(8793);
        this.redrawsPercentSpin.Properties.MaxValue = new decimal(new int[] {
        10000,
        0,
        0,
        0});
        this.redrawsPercentSpin.Size = new System.Drawing.Size(60, 24);
        this.redrawsPercentSpin.TabIndex = 15;
        this.redrawsPercentSpin.Visible = false;
        // 
        // generalGroup
        // 
        this.generalGroup.AppearanceCaption.Font = new System.Drawing.Font(StringTable.Get(8789), 8.25F, System.Drawing.FontStyle.Bold);
        this.generalGroup.AppearanceCaption.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(116)))), ((int)(((byte)(100)))));
        this.generalGroup.AppearanceCaption.Options.UseFont = true;
        this.generalGroup.AppearanceCaption.Options.UseForeColor = true;
        this.generalGroup.Controls.Add(this.dataPanel);
        this.generalGroup.Controls.Add(this.recentPanel);
        this.generalGroup.Controls.Add(this.precisionPanel);
        this.generalGroup.Controls.Add(this.searchPanel);
        this.generalGroup.Location = new System.Drawing.Point(181, 9);
        this.generalGroup.Margin = new System.Windows.Forms.Padding(4);
        this.generalGroup.Name = StringTable.Get(14589);
        this.generalGroup.Size = new System.Drawing.Size(839, 588);
        this.generalGroup.TabIndex = 30;
        this.generalGroup.Text = StringTable.Get(14537);
        // 
        // dataPanel
        // 
        this.dataPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.dataPanel.Controls.Add(this.csvFormatRadio);
        this.dataPanel.Controls.Add(this.csvFormatLabel);
        this.dataPanel.Controls.Add(this.columnHeadersCheck);
        this.dataPanel.Controls.Add(this.dataTitleLabel);
        this.dataPanel.Location = new System.Drawing.Point(15, 337);
        this.dataPanel.Margin = new System.Windows.Forms.Padding(4);
        this.dataPanel.Name = StringTable.Get(14553);
        this.dataPanel.Size = new System.Drawing.Size(455, 194);
        this.dataPanel.TabIndex = 21;
        // 
        // csvFormatRadio
        // 
        this.csvFormatRadio.EditValue = 0;
        this.csvFormatRadio.Location = new System.Drawing.Point(23, 85);
        this.csvFormatRadio.Margin = new System.Windows.Forms.Padding(4);
        this.csvFormatRadio.Name = StringTable.Get(14545);
        this.csvFormatRadio.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
        this.csvFormatRadio.Properties.Appearance.Options.UseBackColor = true;
        this.csvFormatRadio.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.csvFormatRadio.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
        new DevExpress.XtraEditors.Controls.RadioGroupItem(0, StringTable.Get(14136)),
        new DevExpress.XtraEditors.Controls.RadioGroupItem(1, StringTable.Get(14088)),
        new DevExpress.XtraEditors.Controls.RadioGroupItem(2, StringTable.Get(14100))});
        this.csvFormatRadio.Size = new System.Drawing.Size(187, 108);
        this.csvFormatRadio.TabIndex = 20;
        // 
        // csvFormatLabel
        // 
        this.csvFormatLabel.Location = new System.Drawing.Point(11, 71);
        this.csvFormatLabel.Margin = new System.Windows.Forms.Padding(4);
        this.csvFormatLabel.Name = StringTable.Get(14182);
        this.csvFormatLabel.Size = new System.Drawing.Size(165, 16);
        this.csvFormatLabel.TabIndex = 19;
        this.csvFormatLabel.Text = StringTable.Get(14155);
        // 
        // columnHeadersCheck
        // 
        this.columnHeadersCheck.Cursor = System.Windows.Forms.Cursors.Arrow;
        this.columnHeadersCheck.EditValue = true;
        this.columnHeadersCheck.Location = new System.Drawing.Point(25, 37);
        this.columnHeadersCheck.Margin = new System.Windows.Forms.Padding(4);
        this.columnHeadersCheck.Name = StringTable.Get(14253);
        this.columnHeadersCheck.Properties.Caption = StringTable.Get(14261);
        this.columnHeadersCheck.Size = new System.Drawing.Size(211, 20);
        this.columnHeadersCheck.TabIndex = 18;
        // 
        // dataTitleLabel
        // 
        this.dataTitleLabel.Location = new System.Drawing.Point(11, 15);
        this.dataTitleLabel.Margin = new System.Windows.Forms.Padding(4);
        this.dataTitleLabel.Name = StringTable.Get(14209);
        this.dataTitleLabel.Size = new System.Drawing.Size(86, 16);
        this.dataTitleLabel.TabIndex = 0;
        this.dataTitleLabel.Text = StringTable.Get(14311);
        // 
        // recentPanel
        // 
        this.recentPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.recentPanel.Controls.Add(this.recentProjectsSpin);
        this.recentPanel.Controls.Add(this.recentDesignsSpin);
        this.recentPanel.Controls.Add(this.recentDataSpin);
        this.recentPanel.Controls.Add(this.recentSyntaxSpin);
        this.recentPanel.Controls.Add(this.recentProjectsLabel);
        this.recentPanel.Controls.Add(this.recentDesignsLabel);
        this.recentPanel.Controls.Add(this.recentDataLabel);
        this.recentPanel.Controls.Add(this.recentSyntaxLabel);
        this.recentPanel.Controls.Add(this.recentTitleLabel);
        this.recentPanel.Enabled = false;
        this.recentPanel.Location = new System.Drawing.Point(15, 177);
        this.recentPanel.Margin = new System.Windows.Forms.Padding(4);
        this.recentPanel.Name = StringTable.Get(14327);
        this.recentPanel.Size = new System.Drawing.Size(455, 152);
        this.recentPanel.TabIndex = 20;
        // 
        // recentProjectsSpin
        // 
        this.recentProjectsSpin.EditValue = new decimal(new int[] {
        6,
        0,
        0,
        0});
        this.recentProjectsSpin.Enabled = false;
        this.recentProjectsSpin.Location = new System.Drawing.Point(208, 118);
        this.recentProjectsSpin.Margin = new System.Windows.Forms.Padding(4);
        this.recentProjectsSpin.Name = StringTable.Get(14287);
        this.recentProjectsSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton()});
        this.recentProjectsSpin.Properties.IsFloatValue = false;
        this.recentProjectsSpin.Properties.Mask.EditMask = StringTable.Get(8793);
        this.recentProjectsSpin.Properties.MaxValue = new decimal(new int[] {
        12,
        0,
        0,
        0});
        this.recentProjectsSpin.Size = new System.Drawing.Size(76, 24);
        this.recentProjectsSpin.TabIndex = 17;
        // 
        // recentDesignsSpin
        // 
        this.recentDesignsSpin.EditValue = new decimal(new int[] {
        6,
        0,
        0,
        0});
        this.recentDesignsSpin.Enabled = false;
        this.recentDesignsSpin.Location = new System.Drawing.Point(208, 89);
        this.recentDesignsSpin.Margin = new System.Windows.Forms.Padding(4);
        this.recentDesignsSpin.Name = StringTable.Get(13871);
        this.recentDesignsSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton()});
        this.recentDesignsSpin.Properties.IsFloatValue = false;
        this.recentDesignsSpin.Properties.Mask.EditMask = StringTable.Get(8793);
        this.recentDesignsSpin.Properties.MaxValue = new decimal(new int[] {
        12,
        0,
        0,
        0});
        this.recentDesignsSpin.Size = new System.Drawing.Size(76, 24);
        this.recentDesignsSpin.TabIndex = 16;
        // 
        // recentDataSpin
        // 
        this.recentDataSpin.EditValue = new decimal(new int[] {
        6,
        0,
        0,
        0});
        this.recentDataSpin.Enabled = false;
        this.recentDataSpin.Location = new System.Drawing.Point(208, 59);
        this.recentDataSpin.Margin = new System.Windows.Forms.Padding(4);
        this.recentDataSpin.Name = StringTable.Get(13872);
        this.recentDataSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton()});
        this.recentDataSpin.Properties.IsFloatValue = false;
        this.recentDataSpin.Properties.Mask.EditMask = StringTable.Get(8793);
        this.recentDataSpin.Properties.MaxValue = new decimal(new int[] {
        12,
        0,
        0,
        0});
        this.recentDataSpin.Size = new System.Drawing.Size(76, 24);
        this.recentDataSpin.TabIndex = 15;
        // 
        // recentSyntaxSpin
        // 
        this.recentSyntaxSpin.EditValue = new decimal(new int[] {
        6,
        0,
        0,
        0});
        this.recentSyntaxSpin.Enabled = false;
        this.recentSyntaxSpin.Location = new System.Drawing.Point(208, 30);
        this.recentSyntaxSpin.Margin = new System.Windows.Forms.Padding(4);
        this.recentSyntaxSpin.Name = StringTable.Get(13844);
        this.recentSyntaxSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton()});
        this.recentSyntaxSpin.Properties.IsFloatValue = false;
        this.recentSyntaxSpin.Properties.Mask.EditMask = StringTable.Get(8793);
        this.recentSyntaxSpin.Properties.MaxValue = new decimal(new int[] {
        12,
        0,
        0,
        0});
        this.recentSyntaxSpin.Size = new System.Drawing.Size(76, 24);
        this.recentSyntaxSpin.TabIndex = 14;
        // 
        // recentProjectsLabel
        // 
        this.recentProjectsLabel.Enabled = false;
        this.recentProjectsLabel.Location = new System.Drawing.Point(31, 122);
        this.recentProjectsLabel.Margin = new System.Windows.Forms.Padding(4);
        this.recentProjectsLabel.Name = StringTable.Get(13942);
        this.recentProjectsLabel.Size = new System.Drawing.Size(130, 16);
        this.recentProjectsLabel.TabIndex = 13;
        this.recentProjectsLabel.Text = StringTable.Get(13895);
        // 
        // recentDesignsLabel
        // 
        this.recentDesignsLabel.Enabled = false;
        this.recentDesignsLabel.Location = new System.Drawing.Point(31, 92);
        this.recentDesignsLabel.Margin = new System.Windows.Forms.Padding(4);
        this.recentDesignsLabel.Name = StringTable.Get(13904);
        this.recentDesignsLabel.Size = new System.Drawing.Size(128, 16);
        this.recentDesignsLabel.TabIndex = 12;
        this.recentDesignsLabel.Text = StringTable.Get(13985);
        // 
        // recentDataLabel
        // 
        this.recentDataLabel.Enabled = false;
        this.recentDataLabel.Location = new System.Drawing.Point(31, 63);
        this.recentDataLabel.Margin = new System.Windows.Forms.Padding(4);
        this.recentDataLabel.Name = StringTable.Get(13963);
        this.recentDataLabel.Size = new System.Drawing.Size(110, 16);
        this.recentDataLabel.TabIndex = 11;
        this.recentDataLabel.Text = StringTable.Get(13980);
        // 
        // recentSyntaxLabel
        // 
        this.recentSyntaxLabel.Enabled = false;
        this.recentSyntaxLabel.Location = new System.Drawing.Point(31, 33);
        this.recentSyntaxLabel.Margin = new System.Windows.Forms.Padding(4);
        this.recentSyntaxLabel.Name = StringTable.Get(14057);
        this.recentSyntaxLabel.Size = new System.Drawing.Size(123, 16);
        this.recentSyntaxLabel.TabIndex = 10;
        this.recentSyntaxLabel.Text = StringTable.Get(14074);
        // 
        // recentTitleLabel
        // 
        this.recentTitleLabel.Enabled = false;
        this.recentTitleLabel.Location = new System.Drawing.Point(11, 9);
        this.recentTitleLabel.Margin = new System.Windows.Forms.Padding(4);
        this.recentTitleLabel.Name = StringTable.Get(14021);
        this.recentTitleLabel.Size = new System.Drawing.Size(61, 16);
        this.recentTitleLabel.TabIndex = 9;
        this.recentTitleLabel.Text = StringTable.Get(14038);
        // 
        // precisionPanel
        // 
        this.precisionPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.precisionPanel.Controls.Add(this.precisionButton);
        this.precisionPanel.Controls.Add(this.precisionSpin);
        this.precisionPanel.Controls.Add(this.precisionLabel);
        this.precisionPanel.Location = new System.Drawing.Point(15, 129);
        this.precisionPanel.Margin = new System.Windows.Forms.Padding(4);
        this.precisionPanel.Name = StringTable.Get(13612);
        this.precisionPanel.Size = new System.Drawing.Size(455, 40);
        this.precisionPanel.TabIndex = 19;
        // 
        // precisionButton
        // 
        this.precisionButton.Location = new System.Drawing.Point(335, 6);
        this.precisionButton.Margin = new System.Windows.Forms.Padding(4);
        this.precisionButton.Name = StringTable.Get(13605);
        this.precisionButton.Size = new System.Drawing.Size(107, 23);
        this.precisionButton.TabIndex = 20;
        this.precisionButton.Text = StringTable.Get(9111);
        this.precisionButton.MouseEnter += new System.EventHandler(this.OnPrecisionButtonEnter);
        // 
        // precisionSpin
        // 
        this.precisionSpin.EditValue = new decimal(new int[] {
        6,
        0,
        0,
        0});
        this.precisionSpin.Location = new System.Drawing.Point(208, 6);
        this.precisionSpin.Margin = new System.Windows.Forms.Padding(4);
        this.precisionSpin.Name = StringTable.Get(13621);
        this.precisionSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton()});
        this.precisionSpin.Properties.IsFloatValue = false;
        this.precisionSpin.Properties.Mask.EditMask = StringTable.Get(8793);
        this.precisionSpin.Properties.MaxValue = new decimal(new int[] {
        12,
        0,
        0,
        0});
        this.precisionSpin.Size = new System.Drawing.Size(76, 24);
        this.precisionSpin.TabIndex = 8;
        // 
        // precisionLabel
        // 
        this.precisionLabel.Location = new System.Drawing.Point(11, 10);
        this.precisionLabel.Margin = new System.Windows.Forms.Padding(4);
        this.precisionLabel.Name = StringTable.Get(13571);
        this.precisionLabel.Size = new System.Drawing.Size(105, 16);
        this.precisionLabel.TabIndex = 7;
        this.precisionLabel.Text = StringTable.Get(13588);
        // 
        // searchPanel
        // 
        this.searchPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.searchPanel.Controls.Add(this.searchButton);
        this.searchPanel.Controls.Add(this.searchSpin);
        this.searchPanel.Controls.Add(this.searchLabel);
        this.searchPanel.Controls.Add(this.searchRadio);
        this.searchPanel.Location = new System.Drawing.Point(15, 38);
        this.searchPanel.Margin = new System.Windows.Forms.Padding(4);
        this.searchPanel.Name = StringTable.Get(13666);
        this.searchPanel.Size = new System.Drawing.Size(455, 83);
        this.searchPanel.TabIndex = 18;
        // 
        // searchButton
        // 
        this.searchButton.Location = new System.Drawing.Point(335, 5);
        this.searchButton.Margin = new System.Windows.Forms.Padding(4);
        this.searchButton.Name = StringTable.Get(13691);
        this.searchButton.Size = new System.Drawing.Size(107, 23);
        this.searchButton.TabIndex = 19;
        this.searchButton.Text = StringTable.Get(9111);
        this.searchButton.MouseEnter += new System.EventHandler(this.OnSearchButtonEnter);
        // 
        // searchSpin
        // 
        this.searchSpin.EditValue = new decimal(new int[] {
        10,
        0,
        0,
        0});
        this.searchSpin.Location = new System.Drawing.Point(208, 49);
        this.searchSpin.Margin = new System.Windows.Forms.Padding(4);
        this.searchSpin.Name = StringTable.Get(13647);
        this.searchSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton()});
        this.searchSpin.Properties.IsFloatValue = false;
        this.searchSpin.Properties.Mask.EditMask = StringTable.Get(8793);
        this.searchSpin.Properties.MaxValue = new decimal(new int[] {
        1000000,
        0,
        0,
        0});
        this.searchSpin.Size = new System.Drawing.Size(76, 24);
        this.searchSpin.TabIndex = 6;
        // 
        // searchLabel
        // 
        this.searchLabel.Location = new System.Drawing.Point(8, 9);
        this.searchLabel.Margin = new System.Windows.Forms.Padding(4);
        this.searchLabel.Name = StringTable.Get(8266);
        this.searchLabel.Size = new System.Drawing.Size(160, 16);
        this.searchLabel.TabIndex = 5;
        this.searchLabel.Text = StringTable.Get(13633);
        // 
        // searchRadio
        // 
        this.searchRadio.Location = new System.Drawing.Point(21, 26);
        this.searchRadio.Margin = new System.Windows.Forms.Padding(4);
        this.searchRadio.Name = StringTable.Get(13733);
        this.searchRadio.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
        this.searchRadio.Properties.Appearance.Options.UseBackColor = true;
        this.searchRadio.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.searchRadio.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
        new DevExpress.XtraEditors.Controls.RadioGroupItem(-1, StringTable.Get(13749)),
        new DevExpress.XtraEditors.Controls.RadioGroupItem(0, StringTable.Get(13745))});
        this.searchRadio.Size = new System.Drawing.Size(217, 55);
        this.searchRadio.TabIndex = 3;
        this.searchRadio.Tag = "";
        this.searchRadio.SelectedIndexChanged += new System.EventHandler(this.OnSearchModeChanged);
        // 
        // algorithmsGroup
        // 
        this.algorithmsGroup.AppearanceCaption.Font = new System.Drawing.Font(StringTable.Get(8789), 8.25F, System.Drawing.FontStyle.Bold);
        this.algorithmsGroup.AppearanceCaption.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(116)))), ((int)(((byte)(100)))));
        this.algorithmsGroup.AppearanceCaption.Options.UseFont = true;
        this.algorithmsGroup.AppearanceCaption.Options.UseForeColor = true;
        this.algorithmsGroup.Controls.Add(this.algorithmTabs);
        this.algorithmsGroup.Location = new System.Drawing.Point(181, 9);
        this.algorithmsGroup.Margin = new System.Windows.Forms.Padding(4);
        this.algorithmsGroup.Name = StringTable.Get(13700);
        this.algorithmsGroup.Size = new System.Drawing.Size(839, 588);
        this.algorithmsGroup.TabIndex = 33;
        this.algorithmsGroup.Text = StringTable.Get(13805);
        // 
        // algorithmTabs
        // 
        this.algorithmTabs.Dock = System.Windows.Forms.DockStyle.Fill;
        this.algorithmTabs.Location = new System.Drawing.Point(2, 28);
        this.algorithmTabs.Margin = new System.Windows.Forms.Padding(4);
        this.algorithmTabs.Name = StringTable.Get(13816);
        this.algorithmTabs.SelectedTabPage = this.mnlPage;
        this.algorithmTabs.Size = new System.Drawing.Size(835, 558);
        this.algorithmTabs.TabIndex = 0;
        this.algorithmTabs.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
        this.mnlPage,
        this.rpPage,
        this.rpPanelPage,
        this.ecPage,
        this.ecPanelPage,
        this.rpEcPage,
        this.rpEcPanelPage,
        this.modelAveragingPage});
        // 
        // mnlPage
        // 
        this.mnlPage.Controls.Add(this.mnlControl);
        this.mnlPage.Margin = new System.Windows.Forms.Padding(4);
        this.mnlPage.Name = StringTable.Get(13768);
        this.mnlPage.Size = new System.Drawing.Size(827, 522);
        this.mnlPage.Text = StringTable.Get(26763);
        // 
        // mnlControl
        // 
        this.mnlControl.Location = new System.Drawing.Point(0, 0);
        this.mnlControl.Margin = new System.Windows.Forms.Padding(5);
        this.mnlControl.Name = StringTable.Get(13786);
        this.mnlControl.Size = new System.Drawing.Size(823, 523);
        this.mnlControl.TabIndex = 0;
        // 
        // rpPage
        // 
        this.rpPage.Controls.Add(this.rpControl);
        this.rpPage.Margin = new System.Windows.Forms.Padding(4);
        this.rpPage.Name = StringTable.Get(13375);
        this.rpPage.Size = new System.Drawing.Size(827, 522);
        this.rpPage.Text = StringTable.Get(19197);
        // 
        // rpPanelPage
        // 
        this.rpPanelPage.Controls.Add(this.rpPanelControl);
        this.rpPanelPage.Margin = new System.Windows.Forms.Padding(4);
        this.rpPanelPage.Name = StringTable.Get(13362);
        this.rpPanelPage.Size = new System.Drawing.Size(827, 522);
        this.rpPanelPage.Text = StringTable.Get(16459);
        // 
        // rpPanelControl
        // 
        this.rpPanelControl.Location = new System.Drawing.Point(0, 0);
        this.rpPanelControl.Margin = new System.Windows.Forms.Padding(5);
        this.rpPanelControl.Name = StringTable.Get(13312);
        this.rpPanelControl.Size = new System.Drawing.Size(823, 523);
        this.rpPanelControl.TabIndex = 0;
        // 
        // ecPage
        // 
        this.ecPage.Controls.Add(this.ecControl);
        this.ecPage.Margin = new System.Windows.Forms.Padding(4);
        this.ecPage.Name = StringTable.Get(13409);
        this.ecPage.Size = new System.Drawing.Size(827, 522);
        this.ecPage.Text = StringTable.Get(19194);
        // 
        // ecControl
        // 
        this.ecControl.Location = new System.Drawing.Point(0, 0);
        this.ecControl.Margin = new System.Windows.Forms.Padding(5);
        this.ecControl.Name = StringTable.Get(13428);
        this.ecControl.Size = new System.Drawing.Size(823, 519);
        this.ecControl.TabIndex = 0;
        // 
        // ecPanelPage
        // 
        this.ecPanelPage.Controls.Add(this.ecPanelControl);
        this.ecPanelPage.Margin = new System.Windows.Forms.Padding(4);
        this.ecPanelPage.Name = StringTable.Get(13402);
        this.ecPanelPage.Size = new System.Drawing.Size(827, 522);
        this.ecPanelPage.Text = StringTable.Get(16525);
        // 
        // ecPanelControl
        // 
        this.ecPanelControl.Location = new System.Drawing.Point(0, 0);
        this.ecPanelControl.Margin = new System.Windows.Forms.Padding(5);
        this.ecPanelControl.Name = StringTable.Get(13480);
        this.ecPanelControl.Size = new System.Drawing.Size(823, 519);
        this.ecPanelControl.TabIndex = 0;
        // 
        // rpEcPage
        // 
        this.rpEcPage.Controls.Add(this.rpEcControl);
        this.rpEcPage.Margin = new System.Windows.Forms.Padding(4);
        this.rpEcPage.Name = StringTable.Get(13449);
        this.rpEcPage.Size = new System.Drawing.Size(827, 522);
        this.rpEcPage.Text = StringTable.Get(16488);
        // 
        // rpEcControl
        // 
        this.rpEcControl.Location = new System.Drawing.Point(0, 0);
        this.rpEcControl.Margin = new System.Windows.Forms.Padding(5);
        this.rpEcControl.Name = StringTable.Get(13466);
        this.rpEcControl.Size = new System.Drawing.Size(823, 519);
        this.rpEcControl.TabIndex = 0;
        // 
        // rpEcPanelPage
        // 
        this.rpEcPanelPage.Controls.Add(this.rpEcPanelControl);
        this.rpEcPanelPage.Margin = new System.Windows.Forms.Padding(4);
        this.rpEcPanelPage.Name = StringTable.Get(13566);
        this.rpEcPanelPage.Size = new System.Drawing.Size(827, 522);
        this.rpEcPanelPage.Text = StringTable.Get(16616);
        // 
        // rpEcPanelControl
        // 
        this.rpEcPanelControl.Location = new System.Drawing.Point(0, 0);
        this.rpEcPanelControl.Margin = new System.Windows.Forms.Padding(5);
        this.rpEcPanelControl.Name = StringTable.Get(13514);
        this.rpEcPanelControl.Size = new System.Drawing.Size(823, 519);
        this.rpEcPanelControl.TabIndex = 0;
        // 
        // modelAveragingPage
        // 
        this.modelAveragingPage.Controls.Add(this.modelAveragingControl);
        this.modelAveragingPage.Margin = new System.Windows.Forms.Padding(4);
        this.modelAveragingPage.Name = StringTable.Get(13097);
        this.modelAveragingPage.Size = new System.Drawing.Size(827, 522);
        this.modelAveragingPage.Text = StringTable.Get(13106);
        // 
        // modelAveragingControl
        // 
        this.modelAveragingControl.Location = new System.Drawing.Point(0, 0);
        this.modelAveragingControl.Margin = new System.Windows.Forms.Padding(5);
        this.modelAveragingControl.Name = StringTable.Get(13058);
        this.modelAveragingControl.Size = new System.Drawing.Size(823, 527);
        this.modelAveragingControl.TabIndex = 0;
        // 
        // ExportOptionsForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.cancelButton;
        this.ClientSize = new System.Drawing.Size(1027, 642);
        this.Controls.Add(navBar);
        this.Controls.Add(this.loadButton);
        this.Controls.Add(this.resetButton);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.generalGroup);
        this.Controls.Add(this.drawsGroup);
        this.Controls.Add(this.algorithmsGroup);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.Get(13180))));
        this.Margin = new System.Windows.Forms.Padding(4);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = StringTable.Get(13169);
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = StringTable.Get(16000);
        ((System.ComponentModel.ISupportInitialize)(navBar)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.drawsGroup)).EndInit();
        this.drawsGroup.ResumeLayout(false);
        this.drawsGroup.PerformLayout();
        this.bdrawsPanel.ResumeLayout(false);
        this.bdrawsPanel.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.bdrawsGaussSpin.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.bdrawsRemoveMlhsSpin.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.bdrawsRemoveSobolSpin.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.bdrawsRemoveHaltonSpin.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.bdrawsMlhsSpin.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.bdrawsSobolSpin.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.bdrawsHaltonSpin.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.bdrawsRandomSpin.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.bdrawsTypeRadio.Properties)).EndInit();
        this.rdrawsPanel.ResumeLayout(false);
        this.rdrawsPanel.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.rdrawsGaussSpin.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.rdrawsRemoveMlhsSpin.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.rdrawsRemoveSobolSpin.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.rdrawsRemoveHaltonSpin.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.rdrawsMlhsSpin.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.rdrawsSobolSpin.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.rdrawsHaltonSpin.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.rdrawsRandomSpin.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.rdrawsTypeRadio.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.redrawsPercentSpin.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.generalGroup)).EndInit();
        this.generalGroup.ResumeLayout(false);
        this.dataPanel.ResumeLayout(false);
        this.dataPanel.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.csvFormatRadio.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.columnHeadersCheck.Properties)).EndInit();
        this.recentPanel.ResumeLayout(false);
        this.recentPanel.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.recentProjectsSpin.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.recentDesignsSpin.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.recentDataSpin.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.recentSyntaxSpin.Properties)).EndInit();
        this.precisionPanel.ResumeLayout(false);
        this.precisionPanel.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.precisionSpin.Properties)).EndInit();
        this.searchPanel.ResumeLayout(false);
        this.searchPanel.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.searchSpin.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.searchRadio.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.algorithmsGroup)).EndInit();
        this.algorithmsGroup.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.algorithmTabs)).EndInit();
        this.algorithmTabs.ResumeLayout(false);
        this.mnlPage.ResumeLayout(false);
        this.rpPage.ResumeLayout(false);
        this.rpPanelPage.ResumeLayout(false);
        this.ecPage.ResumeLayout(false);
        this.ecPanelPage.ResumeLayout(false);
        this.rpEcPage.ResumeLayout(false);
        this.rpEcPanelPage.ResumeLayout(false);
        this.modelAveragingPage.ResumeLayout(false);
        this.ResumeLayout(false);

    }

    #endregion

    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Also the form's CancelButton with DialogResult.Cancel, so Escape goes through the same
    /// handler and the controls are never read.
    /// </summary>
    private DevExpress.XtraEditors.SimpleButton cancelButton;
    private DevExpress.XtraEditors.SimpleButton okButton;
    private DevExpress.XtraEditors.SimpleButton resetButton;
    private DevExpress.XtraEditors.SimpleButton loadButton;
    private DevExpress.XtraEditors.GroupControl drawsGroup;
    private DevExpress.XtraEditors.LabelControl searchLabel;
    /// <summary>
    /// Its items carry the values -1 and 0, but the code reads SelectedIndex, so index 0 stands for
    /// the stored -1.
    /// </summary>
    private DevExpress.XtraEditors.RadioGroup searchRadio;
    private System.Windows.Forms.Panel bdrawsPanel;
    private DevExpress.XtraEditors.SpinEdit bdrawsGaussSpin;
    private DevExpress.XtraEditors.SpinEdit bdrawsRemoveMlhsSpin;
    private DevExpress.XtraEditors.SpinEdit bdrawsRemoveSobolSpin;
    private DevExpress.XtraEditors.SpinEdit bdrawsRemoveHaltonSpin;
    private DevExpress.XtraEditors.SpinEdit bdrawsMlhsSpin;
    private DevExpress.XtraEditors.SpinEdit bdrawsSobolSpin;
    private DevExpress.XtraEditors.SpinEdit bdrawsHaltonSpin;
    private DevExpress.XtraEditors.SpinEdit bdrawsRandomSpin;
    /// <summary>
    /// Hidden with its labels but still loaded and saved; its maximum is 10000.
    /// </summary>
    private DevExpress.XtraEditors.SpinEdit redrawsPercentSpin;
    private DevExpress.XtraEditors.LabelControl bdrawsRemoveLabel;
    private DevExpress.XtraEditors.LabelControl bdrawsCountLabel;
    private DevExpress.XtraEditors.LabelControl redrawsPercentLabel;
    private DevExpress.XtraEditors.LabelControl redrawsLabel;
    private DevExpress.XtraEditors.LabelControl bdrawsTitleLabel;
    /// <summary>
    /// Five items whose order must match sheetIndexByValue; rdrawsTypeRadio follows the same rule.
    /// </summary>
    private DevExpress.XtraEditors.RadioGroup bdrawsTypeRadio;
    private System.Windows.Forms.Panel rdrawsPanel;
    private DevExpress.XtraEditors.SpinEdit rdrawsGaussSpin;
    private DevExpress.XtraEditors.SpinEdit rdrawsRemoveMlhsSpin;
    private DevExpress.XtraEditors.SpinEdit rdrawsRemoveSobolSpin;
    private DevExpress.XtraEditors.SpinEdit rdrawsRemoveHaltonSpin;
    private DevExpress.XtraEditors.SpinEdit rdrawsMlhsSpin;
    private DevExpress.XtraEditors.SpinEdit rdrawsSobolSpin;
    private DevExpress.XtraEditors.SpinEdit rdrawsHaltonSpin;
    private DevExpress.XtraEditors.SpinEdit rdrawsRandomSpin;
    private DevExpress.XtraEditors.LabelControl rdrawsRemoveLabel;
    private DevExpress.XtraEditors.LabelControl rdrawsCountLabel;
    private DevExpress.XtraEditors.LabelControl rdrawsTitleLabel;
    private DevExpress.XtraNavBar.NavBarGroup generalNavGroup;
    private DevExpress.XtraNavBar.NavBarItem extraNavItem;
    private DevExpress.XtraNavBar.NavBarGroup advancedNavGroup;
    private DevExpress.XtraNavBar.NavBarItem drawsNavItem;
    private DevExpress.XtraNavBar.NavBarItem algorithmsNavItem;
    private DevExpress.XtraEditors.GroupControl algorithmsGroup;
    private DevExpress.XtraEditors.SpinEdit searchSpin;
    private DevExpress.XtraEditors.LabelControl bdrawsNumberLabel;
    private DevExpress.XtraEditors.LabelControl rdrawsNumberLabel;
    private DevExpress.XtraNavBar.NavBarItem generalNavItem;
    private DevExpress.XtraNavBar.NavBarItem hiddenNavItem;
    private DevExpress.XtraTab.XtraTabControl algorithmTabs;
    private DevExpress.XtraTab.XtraTabPage mnlPage;
    private DevExpress.XtraTab.XtraTabPage rpPage;
    private DevExpress.XtraTab.XtraTabPage rpPanelPage;
    private DevExpress.XtraTab.XtraTabPage ecPage;
    private DevExpress.XtraTab.XtraTabPage ecPanelPage;
    private DevExpress.XtraTab.XtraTabPage rpEcPage;
    private DevExpress.XtraTab.XtraTabPage rpEcPanelPage;
    private DevExpress.XtraTab.XtraTabPage modelAveragingPage;
    private DevExpress.XtraEditors.SimpleButton bdrawsRandomButton;
    private DevExpress.XtraEditors.SimpleButton bdrawsGaussButton;
    private DevExpress.XtraEditors.SimpleButton bdrawsMlhsButton;
    private DevExpress.XtraEditors.SimpleButton bdrawsSobolButton;
    private DevExpress.XtraEditors.SimpleButton bdrawsHaltonButton;
    private DevExpress.XtraEditors.SimpleButton rdrawsGaussButton;
    private DevExpress.XtraEditors.SimpleButton rdrawsMlhsButton;
    private DevExpress.XtraEditors.SimpleButton rdrawsSobolButton;
    private DevExpress.XtraEditors.SimpleButton rdrawsHaltonButton;
    private DevExpress.XtraEditors.SimpleButton rdrawsRandomButton;
    private DevExpress.XtraEditors.SpinEdit precisionSpin;
    private DevExpress.XtraEditors.LabelControl precisionLabel;
    /// <summary>
    /// generalGroup, drawsGroup and algorithmsGroup share one location and size. generalGroup is
    /// added to the form first and so sits in front, which keeps it showing until a nav link hides
    /// the others.
    /// </summary>
    private DevExpress.XtraEditors.GroupControl generalGroup;
    private DevExpress.XtraEditors.LabelControl recentSyntaxLabel;
    private DevExpress.XtraEditors.LabelControl recentTitleLabel;
    private DevExpress.XtraEditors.LabelControl recentDataLabel;
    private DevExpress.XtraEditors.SpinEdit recentProjectsSpin;
    private DevExpress.XtraEditors.SpinEdit recentDesignsSpin;
    private DevExpress.XtraEditors.SpinEdit recentDataSpin;
    private DevExpress.XtraEditors.SpinEdit recentSyntaxSpin;
    private DevExpress.XtraEditors.LabelControl recentProjectsLabel;
    private DevExpress.XtraEditors.LabelControl recentDesignsLabel;
    private System.Windows.Forms.Panel searchPanel;
    /// <summary>
    /// Disabled along with its spins, yet their values still round-trip through PopulateControls
    /// and ReadControls.
    /// </summary>
    private System.Windows.Forms.Panel recentPanel;
    private System.Windows.Forms.Panel precisionPanel;
    private ConfigurationControl mnlControl;
    private ConfigurationControl rpPanelControl;
    private ConfigurationControl ecControl;
    private ConfigurationControl ecPanelControl;
    private ConfigurationControl rpEcControl;
    private ConfigurationControl rpEcPanelControl;
    private ConfigurationControl modelAveragingControl;
    private DevExpress.XtraEditors.RadioGroup rdrawsTypeRadio;
    private DevExpress.XtraEditors.SimpleButton precisionButton;
    private DevExpress.XtraEditors.SimpleButton searchButton;
    private ConfigurationControl rpControl;
    private System.Windows.Forms.Panel dataPanel;
    private DevExpress.XtraEditors.LabelControl dataTitleLabel;
    private DevExpress.XtraEditors.CheckEdit columnHeadersCheck;
    /// <summary>
    /// Item order matches the switches: 0 comma, 1 semicolon, 2 tab.
    /// </summary>
    private DevExpress.XtraEditors.RadioGroup csvFormatRadio;
    private DevExpress.XtraEditors.LabelControl csvFormatLabel;
}
