/*
 * A WinForms user control that lays out configuration inputs as DevExpress editors in four
 * bordered panels stacked down the left side, plus one label and spin pair that start hidden. The
 * spin editors and the check box are public, so the host reads and sets values directly on them.
 * The only behaviour beyond layout is the main reset button's tooltip, which is rebuilt from the
 * current main-panel spin values on each mouse enter.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors;
using System.ComponentModel;

class ConfigurationControl : UserControl
{
    private IContainer components;
    private Panel bottomPanel;
    private SimpleButton bottomResetButton;
    private LabelControl bottomLabelOne;
    private LabelControl bottomLabelTwo;
    private LabelControl bottomLabelThree;
    private LabelControl bottomTitleLabel;
    private Panel middlePanel;
    private SimpleButton middleResetButton;
    private LabelControl middleLabel;
    private LabelControl middleTitleLabel;
    private Panel upperPanel;
    private SimpleButton upperResetButton;
    private LabelControl hiddenLabel;
    private LabelControl upperLabel;
    private LabelControl upperTitleLabel;
    private Panel mainPanel;
    private SimpleButton mainResetButton;
    private LabelControl mainLabelOne;
    private LabelControl mainLabelTwo;
    private LabelControl mainLabelThree;
    private LabelControl mainLabelFour;
    private LabelControl mainLabelFive;
    private LabelControl mainTitleLabel;
    /// <summary>
    /// These editors are public so outside code can read and set their values; the designer gives
    /// each one its starting value.
    /// </summary>
    public SpinEdit bottomSpin;
    public SpinEdit bottomCountSpin;
    /// <summary>
    /// Placed at x = 479, to the right of the panels, and set Visible = false together with
    /// hiddenLabel.
    /// </summary>
    public SpinEdit hiddenSpin;
    public SpinEdit upperSpin;
    public SpinEdit mainSpinOne;
    public SpinEdit mainSpinTwo;
    public SpinEdit mainSpinThree;
    public SpinEdit mainSpinFour;
    public SpinEdit mainSpinFive;
    public SpinEdit middleSpin;
    public DevExpress.XtraEditors.CheckEdit enabledCheck;
    private LabelControl mainUnitFive;
    private LabelControl mainUnitOne;
    private LabelControl mainUnitTwo;
    private LabelControl mainUnitThree;
    private LabelControl mainUnitFour;
    private LabelControl middleUnitLabel;
    private LabelControl upperUnitLabel;

    public ConfigurationControl()
    {
        // This must run first, since TooltipText reads the spin fields that InitializeComponent
        // creates.
        InitializeComponent();
    }

    void OnMainResetButtonMouseEnter(object sender, EventArgs e)
    {
        // The designer sets a fixed tooltip, and this handler overwrites it on every hover so the
        // text follows the user's edits.
        mainResetButton.ToolTip = TooltipText;
    }

    /// <summary>
    /// Reads the main section's spins from top to bottom as they sit on screen, starting with
    /// mainSpinFive (y = 28) and ending with mainSpinOne (y = 124), not in field-name order.
    /// </summary>
    protected String TooltipText
    {
        get
        {
            String fifthValue = mainSpinFive.Value.ToString();
            String fourthValue = mainSpinFour.Value.ToString();
            String thirdValue = mainSpinThree.Value.ToString();
            String secondValue = mainSpinTwo.Value.ToString();
            String firstValue = mainSpinOne.Value.ToString();
            // The values are joined in the order fifth, third, first, second, fourth. With the
            // designer defaults (200, 20, 2000, 2000, 2), this gives "Peak = 200m", "…Design =
            // 20m", "Decrement = 2000ft", "Increment = 2000ft" and "Threshold = 2".
            return "Onde outlet control parameters:\n Control Threshold Depth for Peak = " + fifthValue + "m\n Control Threshold Depth for Agjusted Outlet Capacity Design = " + thirdValue + "m\n Control Depth Decrement = " + firstValue + "ft\n Control Depth Increment = " + secondValue + "ft\n Control Submergence Ratio Threshold = " + fourthValue + "\n";
        }
    }

    protected override void Dispose(bool disposing)
    {
        // InitializeComponent never assigns components, so this stays null and only base disposal
        // runs.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Layout is suspended and each editor's Properties is wrapped in BeginInit/EndInit, so all
    /// settings apply as one batch. The panels sit at y = 3, 161, 227 and 294, which stacks them
    /// without overlap.
    /// </summary>
    void InitializeComponent()
    {
        this.bottomPanel = new System.Windows.Forms.Panel();
        this.bottomResetButton = new DevExpress.XtraEditors.SimpleButton();
        this.enabledCheck = new DevExpress.XtraEditors.CheckEdit();
        this.bottomLabelOne = new DevExpress.XtraEditors.LabelControl();
        this.bottomLabelTwo = new DevExpress.XtraEditors.LabelControl();
        this.bottomSpin = new DevExpress.XtraEditors.SpinEdit();
        this.bottomLabelThree = new DevExpress.XtraEditors.LabelControl();
        this.bottomCountSpin = new DevExpress.XtraEditors.SpinEdit();
        this.bottomTitleLabel = new DevExpress.XtraEditors.LabelControl();
        this.middlePanel = new System.Windows.Forms.Panel();
        this.middleUnitLabel = new DevExpress.XtraEditors.LabelControl();
        this.middleResetButton = new DevExpress.XtraEditors.SimpleButton();
        this.middleLabel = new DevExpress.XtraEditors.LabelControl();
        this.middleSpin = new DevExpress.XtraEditors.SpinEdit();
        this.middleTitleLabel = new DevExpress.XtraEditors.LabelControl();
        this.upperPanel = new System.Windows.Forms.Panel();
        this.upperResetButton = new DevExpress.XtraEditors.SimpleButton();
        this.upperUnitLabel = new DevExpress.XtraEditors.LabelControl();
        this.upperLabel = new DevExpress.XtraEditors.LabelControl();
        this.upperSpin = new DevExpress.XtraEditors.SpinEdit();
        this.upperTitleLabel = new DevExpress.XtraEditors.LabelControl();
        this.hiddenLabel = new DevExpress.XtraEditors.LabelControl();
        this.hiddenSpin = new DevExpress.XtraEditors.SpinEdit();
        this.mainPanel = new System.Windows.Forms.Panel();
        this.mainUnitOne = new DevExpress.XtraEditors.LabelControl();
        this.mainUnitTwo = new DevExpress.XtraEditors.LabelControl();
        this.mainUnitThree = new DevExpress.XtraEditors.LabelControl();
        this.mainUnitFour = new DevExpress.XtraEditors.LabelControl();
        this.mainUnitFive = new DevExpress.XtraEditors.LabelControl();
        this.mainResetButton = new DevExpress.XtraEditors.SimpleButton();
        this.mainLabelOne = new DevExpress.XtraEditors.LabelControl();
        this.mainLabelTwo = new DevExpress.XtraEditors.LabelControl();
        this.mainLabelThree = new DevExpress.XtraEditors.LabelControl();
        this.mainLabelFour = new DevExpress.XtraEditors.LabelControl();
        this.mainLabelFive = new DevExpress.XtraEditors.LabelControl();
        this.mainSpinOne = new DevExpress.XtraEditors.SpinEdit();
        this.mainSpinTwo = new DevExpress.XtraEditors.SpinEdit();
        this.mainSpinThree = new DevExpress.XtraEditors.SpinEdit();
        this.mainSpinFour = new DevExpress.XtraEditors.SpinEdit();
        this.mainSpinFive = new DevExpress.XtraEditors.SpinEdit();
        this.mainTitleLabel = new DevExpress.XtraEditors.LabelControl();
        this.bottomPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.enabledCheck.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.bottomSpin.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.bottomCountSpin.Properties)).BeginInit();
        this.middlePanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.middleSpin.Properties)).BeginInit();
        this.upperPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.upperSpin.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.hiddenSpin.Properties)).BeginInit();
        this.mainPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.mainSpinOne.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.mainSpinTwo.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.mainSpinThree.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.mainSpinFour.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.mainSpinFive.Properties)).BeginInit();
        this.SuspendLayout();
        // 
        // bottomPanel
        // 
        this.bottomPanel.BackColor = System.Drawing.Color.Transparent;
        this.bottomPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.bottomPanel.Controls.Add(this.bottomResetButton);
        this.bottomPanel.Controls.Add(this.enabledCheck);
        this.bottomPanel.Controls.Add(this.bottomLabelOne);
        this.bottomPanel.Controls.Add(this.bottomLabelTwo);
        this.bottomPanel.Controls.Add(this.bottomSpin);
        this.bottomPanel.Controls.Add(this.bottomLabelThree);
        this.bottomPanel.Controls.Add(this.bottomCountSpin);
        this.bottomPanel.Controls.Add(this.bottomTitleLabel);
        this.bottomPanel.Location = new System.Drawing.Point(3, 294);
        this.bottomPanel.Name = "pnlOutletFixed";
        this.bottomPanel.Size = new System.Drawing.Size(404, 101);
        this.bottomPanel.TabIndex = 15;
        // 
        // bottomResetButton
        // 
        this.bottomResetButton.Location = new System.Drawing.Point(313, 3);
        this.bottomResetButton.Name = "simpleButton4";
        this.bottomResetButton.Size = new System.Drawing.Size(80, 19);
        this.bottomResetButton.TabIndex = 25;
        this.bottomResetButton.Text = "Reset";
        // 
        // enabledCheck
        // 
        this.enabledCheck.EditValue = true;
        this.enabledCheck.Location = new System.Drawing.Point(311, 75);
        this.enabledCheck.Name = "checkEdit1";
        this.enabledCheck.Properties.Caption = "";
        this.enabledCheck.Size = new System.Drawing.Size(49, 19);
        this.enabledCheck.TabIndex = 24;
        // 
        // bottomLabelOne
        // 
        this.bottomLabelOne.Location = new System.Drawing.Point(23, 32);
        this.bottomLabelOne.Name = "lbl1";
        this.bottomLabelOne.Size = new System.Drawing.Size(64, 13);
        this.bottomLabelOne.TabIndex = 23;
        this.bottomLabelOne.Text = "Square Edge";
        // 
        // bottomLabelTwo
        // 
        this.bottomLabelTwo.Location = new System.Drawing.Point(23, 79);
        this.bottomLabelTwo.Name = "lbl2";
        this.bottomLabelTwo.Size = new System.Drawing.Size(95, 13);
        this.bottomLabelTwo.TabIndex = 19;
        this.bottomLabelTwo.Text = "Head Ref to Invert";
        // 
        // bottomSpin
        // 
        this.bottomSpin.EditValue = new decimal(new int[] {
        1,
        0,
        0,
        196608});
        this.bottomSpin.Location = new System.Drawing.Point(313, 28);
        this.bottomSpin.Name = "spnSE";
        this.bottomSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton()});
        this.bottomSpin.Properties.Increment = new decimal(new int[] {
        1,
        0,
        0,
        196608});
        this.bottomSpin.Properties.MaxValue = new decimal(new int[] {
        100,
        0,
        0,
        0});
        this.bottomSpin.Size = new System.Drawing.Size(80, 20);
        this.bottomSpin.TabIndex = 22;
        // 
        // bottomLabelThree
        // 
        this.bottomLabelThree.Location = new System.Drawing.Point(23, 55);
        this.bottomLabelThree.Name = "lbl3";
        this.bottomLabelThree.Size = new System.Drawing.Size(120, 13);
        this.bottomLabelThree.TabIndex = 18;
        this.bottomLabelThree.Text = "Headwater-to-Crest ratio";
        // 
        // bottomCountSpin
        // 
        this.bottomCountSpin.EditValue = new decimal(new int[] {
        2,
        0,
        0,
        0});
        this.bottomCountSpin.Location = new System.Drawing.Point(313, 52);
        this.bottomCountSpin.Name = "spnHWtoCres";
        this.bottomCountSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton()});
        this.bottomCountSpin.Properties.IsFloatValue = false;
        this.bottomCountSpin.Properties.Mask.EditMask = "((###(###)?)|(###(###(###)?)?))-###-####";
        this.bottomCountSpin.Properties.MaxValue = new decimal(new int[] {
        100000000,
        0,
        0,
        0});
        this.bottomCountSpin.Size = new System.Drawing.Size(80, 20);
        this.bottomCountSpin.TabIndex = 11;
        // 
        // bottomTitleLabel
        // 
        this.bottomTitleLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline);
        this.bottomTitleLabel.Appearance.Options.UseFont = true;
        this.bottomTitleLabel.Location = new System.Drawing.Point(8, 5);
        this.bottomTitleLabel.Name = "lbl1";
        this.bottomTitleLabel.Size = new System.Drawing.Size(174, 13);
        this.bottomTitleLabel.TabIndex = 4;
        this.bottomTitleLabel.Text = "Fixed Dimension Spillway";
        // 
        // middlePanel
        // 
        this.middlePanel.BackColor = System.Drawing.Color.Transparent;
        this.middlePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.middlePanel.Controls.Add(this.middleUnitLabel);
        this.middlePanel.Controls.Add(this.middleResetButton);
        this.middlePanel.Controls.Add(this.middleLabel);
        this.middlePanel.Controls.Add(this.middleSpin);
        this.middlePanel.Controls.Add(this.middleTitleLabel);
        this.middlePanel.Location = new System.Drawing.Point(3, 227);
        this.middlePanel.Name = "pnlDropsFixed";
        this.middlePanel.Size = new System.Drawing.Size(404, 61);
        this.middlePanel.TabIndex = 14;
        // 
        // middleUnitLabel
        // 
        this.middleUnitLabel.Location = new System.Drawing.Point(224, 33);
        this.middleUnitLabel.Name = "lbl2";
        this.middleUnitLabel.Size = new System.Drawing.Size(47, 13);
        this.middleUnitLabel.TabIndex = 26;
        this.middleUnitLabel.Text = "Hydraulic";
        // 
        // middleResetButton
        // 
        this.middleResetButton.Location = new System.Drawing.Point(313, 3);
        this.middleResetButton.Name = "simpleButton2";
        this.middleResetButton.Size = new System.Drawing.Size(80, 19);
        this.middleResetButton.TabIndex = 23;
        this.middleResetButton.Text = "Reset";
        // 
        // middleLabel
        // 
        this.middleLabel.Location = new System.Drawing.Point(23, 33);
        this.middleLabel.Name = "lbl1";
        this.middleLabel.Size = new System.Drawing.Size(43, 13);
        this.middleLabel.TabIndex = 21;
        this.middleLabel.Text = "Critical:";
        // 
        // middleSpin
        // 
        this.middleSpin.EditValue = new decimal(new int[] {
        1,
        0,
        0,
        196608});
        this.middleSpin.Location = new System.Drawing.Point(313, 28);
        this.middleSpin.Name = "spnCREfficiency";
        this.middleSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton()});
        this.middleSpin.Properties.Increment = new decimal(new int[] {
        1,
        0,
        0,
        196608});
        this.middleSpin.Properties.MaxValue = new decimal(new int[] {
        100,
        0,
        0,
        0});
        this.middleSpin.Size = new System.Drawing.Size(80, 20);
        this.middleSpin.TabIndex = 20;
        // 
        // middleTitleLabel
        // 
        this.middleTitleLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline);
        this.middleTitleLabel.Appearance.Options.UseFont = true;
        this.middleTitleLabel.Location = new System.Drawing.Point(8, 5);
        this.middleTitleLabel.Name = "lbl3";
        this.middleTitleLabel.Size = new System.Drawing.Size(148, 13);
        this.middleTitleLabel.TabIndex = 4;
        this.middleTitleLabel.Text = "Drop List (h = Hydraulic):";
        // 
        // upperPanel
        // 
        this.upperPanel.BackColor = System.Drawing.Color.Transparent;
        this.upperPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.upperPanel.Controls.Add(this.upperResetButton);
        this.upperPanel.Controls.Add(this.upperUnitLabel);
        this.upperPanel.Controls.Add(this.upperLabel);
        this.upperPanel.Controls.Add(this.upperSpin);
        this.upperPanel.Controls.Add(this.upperTitleLabel);
        this.upperPanel.Location = new System.Drawing.Point(3, 161);
        this.upperPanel.Name = "pnlDrops";
        this.upperPanel.Size = new System.Drawing.Size(404, 60);
        this.upperPanel.TabIndex = 12;
        // 
        // upperResetButton
        // 
        this.upperResetButton.Location = new System.Drawing.Point(313, 5);
        this.upperResetButton.Name = "simpleButton3";
        this.upperResetButton.Size = new System.Drawing.Size(80, 19);
        this.upperResetButton.TabIndex = 23;
        this.upperResetButton.Text = "Reset";
        // 
        // upperUnitLabel
        // 
        this.upperUnitLabel.Location = new System.Drawing.Point(224, 34);
        this.upperUnitLabel.Name = "lbl3";
        this.upperUnitLabel.Size = new System.Drawing.Size(60, 13);
        this.upperUnitLabel.TabIndex = 25;
        this.upperUnitLabel.Text = "Inches(in)";
        // 
        // upperLabel
        // 
        this.upperLabel.Location = new System.Drawing.Point(23, 34);
        this.upperLabel.Name = "lbl1";
        this.upperLabel.Size = new System.Drawing.Size(133, 13);
        this.upperLabel.TabIndex = 21;
        this.upperLabel.Text = "Duplicate distance to drop:";
        // 
        // upperSpin
        // 
        this.upperSpin.EditValue = new decimal(new int[] {
        20000,
        0,
        0,
        0});
        this.upperSpin.Location = new System.Drawing.Point(313, 31);
        this.upperSpin.Name = "spnDD";
        this.upperSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton()});
        this.upperSpin.Properties.IsFloatValue = false;
        this.upperSpin.Properties.Mask.EditMask = "((###(###)?)|(###(###(###)?)?))-###-####";
        this.upperSpin.Properties.MaxValue = new decimal(new int[] {
        100000000,
        0,
        0,
        0});
        this.upperSpin.Size = new System.Drawing.Size(80, 20);
        this.upperSpin.TabIndex = 20;
        // 
        // upperTitleLabel
        // 
        this.upperTitleLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline);
        this.upperTitleLabel.Appearance.Options.UseFont = true;
        this.upperTitleLabel.Location = new System.Drawing.Point(8, 5);
        this.upperTitleLabel.Name = "lbl3";
        this.upperTitleLabel.Size = new System.Drawing.Size(83, 13);
        this.upperTitleLabel.TabIndex = 4;
        this.upperTitleLabel.Text = "Drop Specification";
        // 
        // hiddenLabel
        // 
        this.hiddenLabel.Location = new System.Drawing.Point(479, 87);
        this.hiddenLabel.Name = "lbl3";
        this.hiddenLabel.Size = new System.Drawing.Size(92, 13);
        this.hiddenLabel.TabIndex = 22;
        this.hiddenLabel.Text = "Distance to Drop 1";
        this.hiddenLabel.Visible = false;
        // 
        // hiddenSpin
        // 
        this.hiddenSpin.EditValue = new decimal(new int[] {
        200,
        0,
        0,
        0});
        this.hiddenSpin.Location = new System.Drawing.Point(479, 37);
        this.hiddenSpin.Name = "spnDTDROP12";
        this.hiddenSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton()});
        this.hiddenSpin.Properties.IsFloatValue = false;
        this.hiddenSpin.Properties.Mask.EditMask = "((###(###)?)|(###(###(###)?)?))-###-####";
        this.hiddenSpin.Properties.MaxValue = new decimal(new int[] {
        100000000,
        0,
        0,
        0});
        this.hiddenSpin.Size = new System.Drawing.Size(80, 20);
        this.hiddenSpin.TabIndex = 19;
        this.hiddenSpin.Visible = false;
        // 
        // mainPanel
        // 
        this.mainPanel.BackColor = System.Drawing.Color.Transparent;
        this.mainPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.mainPanel.Controls.Add(this.mainUnitOne);
        this.mainPanel.Controls.Add(this.mainUnitTwo);
        this.mainPanel.Controls.Add(this.mainUnitThree);
        this.mainPanel.Controls.Add(this.mainUnitFour);
        this.mainPanel.Controls.Add(this.mainUnitFive);
        this.mainPanel.Controls.Add(this.mainResetButton);
        this.mainPanel.Controls.Add(this.mainLabelOne);
        this.mainPanel.Controls.Add(this.mainLabelTwo);
        this.mainPanel.Controls.Add(this.mainLabelThree);
        this.mainPanel.Controls.Add(this.mainLabelFour);
        this.mainPanel.Controls.Add(this.mainLabelFive);
        this.mainPanel.Controls.Add(this.mainSpinOne);
        this.mainPanel.Controls.Add(this.mainSpinTwo);
        this.mainPanel.Controls.Add(this.mainSpinThree);
        this.mainPanel.Controls.Add(this.mainSpinFour);
        this.mainPanel.Controls.Add(this.mainSpinFive);
        this.mainPanel.Controls.Add(this.mainTitleLabel);
        this.mainPanel.Location = new System.Drawing.Point(3, 3);
        this.mainPanel.Name = "pnlDesctMethod2";
        this.mainPanel.Size = new System.Drawing.Size(404, 152);
        this.mainPanel.TabIndex = 11;
        // 
        // mainUnitOne
        // 
        this.mainUnitOne.Location = new System.Drawing.Point(224, 127);
        this.mainUnitOne.Name = "lbl4_";
        this.mainUnitOne.Size = new System.Drawing.Size(46, 13);
        this.mainUnitOne.TabIndex = 27;
        this.mainUnitOne.Text = "Mention";
        // 
        // mainUnitTwo
        // 
        this.mainUnitTwo.Location = new System.Drawing.Point(224, 103);
        this.mainUnitTwo.Name = "label10";
        this.mainUnitTwo.Size = new System.Drawing.Size(33, 13);
        this.mainUnitTwo.TabIndex = 26;
        this.mainUnitTwo.Text = "Inches";
        // 
        // mainUnitThree
        // 
        this.mainUnitThree.Location = new System.Drawing.Point(224, 79);
        this.mainUnitThree.Name = "label9";
        this.mainUnitThree.Size = new System.Drawing.Size(77, 13);
        this.mainUnitThree.TabIndex = 25;
        this.mainUnitThree.Text = "Inches/100 feet";
        // 
        // mainUnitFour
        // 
        this.mainUnitFour.Location = new System.Drawing.Point(224, 55);
        this.mainUnitFour.Name = "label8";
        this.mainUnitFour.Size = new System.Drawing.Size(33, 13);
        this.mainUnitFour.TabIndex = 24;
        this.mainUnitFour.Text = "Inches";
        // 
        // mainUnitFive
        // 
        this.mainUnitFive.Location = new System.Drawing.Point(224, 33);
        this.mainUnitFive.Name = "label10_";
        this.mainUnitFive.Size = new System.Drawing.Size(44, 13);
        this.mainUnitFive.TabIndex = 23;
        this.mainUnitFive.Text = "Hydraulic";
        // 
        // mainResetButton
        // 
        this.mainResetButton.Location = new System.Drawing.Point(313, 3);
        this.mainResetButton.Name = "simpleButton1";
        this.mainResetButton.Size = new System.Drawing.Size(80, 19);
        this.mainResetButton.TabIndex = 22;
        this.mainResetButton.Text = "Reset";
        this.mainResetButton.ToolTip = "Onde outlet control parameters:\n Control Threshold Depth for Peak = 3.048m\n Contro" +
            "l Threshold Depth for Agjusted Outlet Capacity Design = 2m\n Control Depth Decrem" +
            "ent = 0.2ft\n Control Depth Increment = 2ft\n Control Submergence Ratio Threshol" +
            "d = 2";
        this.mainResetButton.MouseEnter += new System.EventHandler(this.OnMainResetButtonMouseEnter);
        // 
        // mainLabelOne
        // 
        this.mainLabelOne.Location = new System.Drawing.Point(23, 127);
        this.mainLabelOne.Name = "lbl4";
        this.mainLabelOne.Size = new System.Drawing.Size(182, 13);
        this.mainLabelOne.TabIndex = 21;
        this.mainLabelOne.Text = "Control depth decrement for adjustment";
        // 
        // mainLabelTwo
        // 
        this.mainLabelTwo.Location = new System.Drawing.Point(23, 103);
        this.mainLabelTwo.Name = "lbl3";
        this.mainLabelTwo.Size = new System.Drawing.Size(132, 13);
        this.mainLabelTwo.TabIndex = 20;
        this.mainLabelTwo.Text = "Control depth increment for adjustment";
        // 
        // mainLabelThree
        // 
        this.mainLabelThree.Location = new System.Drawing.Point(23, 79);
        this.mainLabelThree.Name = "lbl2";
        this.mainLabelThree.Size = new System.Drawing.Size(182, 13);
        this.mainLabelThree.TabIndex = 19;
        this.mainLabelThree.Text = "Control threshold deapth for adjustment";
        // 
        // mainLabelFour
        // 
        this.mainLabelFour.Location = new System.Drawing.Point(23, 55);
        this.mainLabelFour.Name = "lbl3_";
        this.mainLabelFour.Size = new System.Drawing.Size(102, 13);
        this.mainLabelFour.TabIndex = 18;
        this.mainLabelFour.Text = "Submergence threshold";
        // 
        // mainLabelFive
        // 
        this.mainLabelFive.Location = new System.Drawing.Point(23, 33);
        this.mainLabelFive.Name = "lbl_2";
        this.mainLabelFive.Size = new System.Drawing.Size(72, 13);
        this.mainLabelFive.TabIndex = 17;
        this.mainLabelFive.Text = "Control through";
        // 
        // mainSpinOne
        // 
        this.mainSpinOne.EditValue = new decimal(new int[] {
        2000,
        0,
        0,
        0});
        this.mainSpinOne.Location = new System.Drawing.Point(313, 124);
        this.mainSpinOne.Name = "spnCSR";
        this.mainSpinOne.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton()});
        this.mainSpinOne.Properties.IsFloatValue = false;
        this.mainSpinOne.Properties.Mask.EditMask = "((###(###)?)|(###(###(###)?)?))-###-####";
        this.mainSpinOne.Properties.MaxValue = new decimal(new int[] {
        100000000,
        0,
        0,
        0});
        this.mainSpinOne.Size = new System.Drawing.Size(80, 20);
        this.mainSpinOne.TabIndex = 16;
        // 
        // mainSpinTwo
        // 
        this.mainSpinTwo.EditValue = new decimal(new int[] {
        2000,
        0,
        0,
        0});
        this.mainSpinTwo.Location = new System.Drawing.Point(313, 100);
        this.mainSpinTwo.Name = "spnCID";
        this.mainSpinTwo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton()});
        this.mainSpinTwo.Properties.IsFloatValue = false;
        this.mainSpinTwo.Properties.Mask.EditMask = "((###(###)?)|(###(###(###)?)?))-###-####";
        this.mainSpinTwo.Properties.MaxValue = new decimal(new int[] {
        100000000,
        0,
        0,
        0});
        this.mainSpinTwo.Size = new System.Drawing.Size(80, 20);
        this.mainSpinTwo.TabIndex = 11;
        // 
        // mainSpinThree
        // 
        this.mainSpinThree.EditValue = new decimal(new int[] {
        20,
        0,
        0,
        0});
        this.mainSpinThree.Location = new System.Drawing.Point(313, 76);
        this.mainSpinThree.Name = "spnCTDFApp";
        this.mainSpinThree.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton()});
        this.mainSpinThree.Properties.IsFloatValue = false;
        this.mainSpinThree.Properties.Mask.EditMask = "((###(###)?)|(###(###(###)?)?))-###-####";
        this.mainSpinThree.Properties.MaxValue = new decimal(new int[] {
        100000000,
        0,
        0,
        0});
        this.mainSpinThree.Size = new System.Drawing.Size(80, 20);
        this.mainSpinThree.TabIndex = 11;
        // 
        // mainSpinFour
        // 
        this.mainSpinFour.EditValue = new decimal(new int[] {
        2,
        0,
        0,
        0});
        this.mainSpinFour.Location = new System.Drawing.Point(313, 52);
        this.mainSpinFour.Name = "spnTTSR";
        this.mainSpinFour.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton()});
        this.mainSpinFour.Properties.IsFloatValue = false;
        this.mainSpinFour.Properties.Mask.EditMask = "((###(###)?)|(###(###(###)?)?))-###-####";
        this.mainSpinFour.Properties.MaxValue = new decimal(new int[] {
        100000000,
        0,
        0,
        0});
        this.mainSpinFour.Size = new System.Drawing.Size(80, 20);
        this.mainSpinFour.TabIndex = 11;
        // 
        // mainSpinFive
        // 
        this.mainSpinFive.EditValue = new decimal(new int[] {
        200,
        0,
        0,
        0});
        this.mainSpinFive.Location = new System.Drawing.Point(313, 28);
        this.mainSpinFive.Name = "spnCTPF";
        this.mainSpinFive.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton()});
        this.mainSpinFive.Properties.IsFloatValue = false;
        this.mainSpinFive.Properties.Mask.EditMask = "((###(###)?)|(###(###(###)?)?))-###-####";
        this.mainSpinFive.Properties.MaxValue = new decimal(new int[] {
        100000000,
        0,
        0,
        0});
        this.mainSpinFive.Size = new System.Drawing.Size(80, 20);
        this.mainSpinFive.TabIndex = 11;
        // 
        // mainTitleLabel
        // 
        this.mainTitleLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline);
        this.mainTitleLabel.Appearance.Options.UseFont = true;
        this.mainTitleLabel.Location = new System.Drawing.Point(8, 5);
        this.mainTitleLabel.Name = "label1";
        this.mainTitleLabel.Size = new System.Drawing.Size(26, 13);
        this.mainTitleLabel.TabIndex = 4;
        this.mainTitleLabel.Text = "Onde";
        // 
        // ConfigurationControl
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.bottomPanel);
        this.Controls.Add(this.middlePanel);
        this.Controls.Add(this.hiddenLabel);
        this.Controls.Add(this.upperPanel);
        this.Controls.Add(this.mainPanel);
        this.Controls.Add(this.hiddenSpin);
        this.Name = "frmOutletConnecteds";
        this.Size = new System.Drawing.Size(617, 425);
        this.bottomPanel.ResumeLayout(false);
        this.bottomPanel.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.enabledCheck.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.bottomSpin.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.bottomCountSpin.Properties)).EndInit();
        this.middlePanel.ResumeLayout(false);
        this.middlePanel.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.middleSpin.Properties)).EndInit();
        this.upperPanel.ResumeLayout(false);
        this.upperPanel.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.upperSpin.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.hiddenSpin.Properties)).EndInit();
        this.mainPanel.ResumeLayout(false);
        this.mainPanel.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.mainSpinOne.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.mainSpinTwo.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.mainSpinThree.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.mainSpinFour.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.mainSpinFive.Properties)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
