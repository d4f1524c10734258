/*
 * Backs a fixed-size options dialog that edits a SettingsStore. PopulateControls copies every
 * setting onto the designer's controls, and ReadControls copies them back. A caller must first
 * call LoadForEdit or LoadForView, which set the editingExisting flag, originalSettings and the
 * working store. In edit mode OK saves through SaveToSettings, while in view mode OK only writes
 * the values into the working store. Reset and Load replace the working store and refill the
 * controls, the navigation bar chooses which of three stacked groups is visible, and the info
 * buttons rebuild their tooltips from live spin values on mouse entry.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GemBox.Spreadsheet;

internal partial class ExportOptionsForm : Form {

    /// <summary>
    /// The store the controls read from and write to. It stays null until LoadForEdit or
    /// LoadForView runs, so PopulateControls, ReadControls and the OK button all need one of those
    /// calls first.
    /// </summary>
    private SettingsStore settings;
    /// <summary>
    /// Store handed in by the caller. In edit mode the Load button puts it back in place of the
    /// working store. In view mode LoadForView assigns it to settings as well.
    /// </summary>
    protected SettingsStore originalSettings;

    /// <summary>
    /// Plain wrapper over the settings field with no checks, so code using this.settings and
    /// CurrentSettings reaches the same field. Assigning it does not refresh the controls, which is
    /// why every assignment in this class is followed by PopulateControls.
    /// </summary>
    public SettingsStore CurrentSettings {
        get {
            return this.settings;
        }
        set {
            this.settings = value;
        }
    }

    /// <summary>
    /// True selects edit mode: OK then saves through SaveToSettings, and the Load button restores
    /// originalSettings. LoadForEdit and LoadForView each set it, so this initializer only matters
    /// if neither is called.
    /// </summary>
    protected bool editingExisting = true;
    /// <summary>
    /// Maps a stored draws-type value to the radio index that shows it, and sheetValueByIndex maps
    /// back. The two tables are inverses over the values 1 to 5, with 4 and 5 crossed: stored 5
    /// shows as index 3, and stored 4 as index 4.
    /// </summary>
    protected Dictionary<int, int> sheetIndexByValue = new Dictionary<int, int>();
    protected Dictionary<int, int> sheetValueByIndex = new Dictionary<int, int>();

    public ExportOptionsForm() {
        this.InitializeComponent();
        // The tables are filled after InitializeComponent and never change. A type value outside 1
        // to 5, or a radio with no selection (index -1), has no key, so the dictionary indexer
        // throws KeyNotFoundException in PopulateControls or ReadControls.
        this.sheetIndexByValue.Add(1, 0);
        this.sheetIndexByValue.Add(2, 1);
        this.sheetIndexByValue.Add(3, 2);
        this.sheetIndexByValue.Add(5, 3);
        this.sheetIndexByValue.Add(4, 4);
        this.sheetValueByIndex.Add(0, 1);
        this.sheetValueByIndex.Add(1, 2);
        this.sheetValueByIndex.Add(2, 3);
        this.sheetValueByIndex.Add(3, 5);
        this.sheetValueByIndex.Add(4, 4);
    }

    /***************点击确定、取消**********************/
    private void OnCancelClick(object sender, EventArgs e) {
        // Closes without reading the controls, so nothing typed reaches the store. The designer
        // gives this button DialogResult.Cancel and makes it the form's CancelButton, so Esc
        // behaves the same.
        this.Close();
    }
    private void OnOkClick(object sender, EventArgs e) {
        // The controls are copied into the store before DialogResult is set, so a caller that sees
        // OK can read the new values from CurrentSettings. If ReadControls throws, the form stays
        // open and no result is set.
        this.ApplyChanges();
        this.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.Close();
    }

    /***************还原********************/
    private void OnResetClick(object sender, EventArgs e) {
        // Delegates to ResetToDefaults, which asks for confirmation first. Nothing is persisted
        // until OK.
        this.ResetToDefaults();
    }
    /*************加载*********************/
    private void OnLoadClick(object sender, EventArgs e) {
        // In edit mode the working store is swapped for the one passed to LoadForEdit, which
        // discards edits made since. The controls are then refilled from that store.
        if (this.editingExisting) {
            this.CurrentSettings = this.originalSettings;
            this.PopulateControls();
        }
        else {
            // In view mode a new store is filled by LoadFromSettings instead. From then on, OK
            // writes into this new store, reachable through CurrentSettings, and not into
            // originalSettings.
            this.CurrentSettings = new SettingsStore();
            this.CurrentSettings.LoadFromSettings();
            this.PopulateControls();
        }
    }

    private void OnSearchModeChanged(object sender, EventArgs e) {
        // The first radio item means no limit, so its count is ignored and the spin is disabled.
        // Any other selection enables it again. PopulateControls and ReadControls pair index 0
        // with the value -1.
        if (this.searchRadio.SelectedIndex == 0) {
            this.searchSpin.Enabled = false;
        }
        else {
            this.searchSpin.Enabled = true;
        }
    }
    private void ApplyChanges() {
        // Controls are always copied into the store, but only edit mode persists them. In view
        // mode the values stay in the working store for the caller to read.
        this.ReadControls();
        if (this.editingExisting)
            this.CurrentSettings.SaveToSettings();
    }

    /// <summary>
    /// Opens in edit mode. It keeps the caller's store for the Load button, sets the title and Load
    /// text back in case LoadForView changed them, and then shows a separate working store.
    /// </summary>
    public void LoadForEdit(SettingsStore setting) {
        this.loadButton.Text = StringTable.Get(16053);
        this.Text = StringTable.Get(16000);
        this.editingExisting = true;
        this.originalSettings = setting;
        // The working store is new and filled by LoadFromSettings, so edits do not touch the
        // caller's store until the Load button swaps it in. OK then persists the working store via
        // SaveToSettings.
        this.settings = new SettingsStore();
        this.settings.LoadFromSettings();
        this.PopulateControls();
    }
    /// <summary>
    /// Opens in view mode with a different title and Load text. The caller's store is assigned to
    /// both fields, and OK writes the form's values into settings without calling SaveToSettings.
    /// </summary>
    public void LoadForView(SettingsStore s) {
        this.loadButton.Text = StringTable.Get(16110);
        this.Text = StringTable.Get(16119);
        this.editingExisting = false;
        this.originalSettings = s;
        this.settings = s;
        this.PopulateControls();
    }

    public void ResetToDefaults() {
        // Only the OK answer of the confirmation box changes anything. Cancel or closing the box
        // leaves the store and the controls as they were.
        if (MessageBox.Show(StringTable.Get(16071), StringTable.Get(15725), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.OK) {
            // A brand-new store is reset instead of the current one, so originalSettings keeps its
            // values. In edit mode the defaults are saved only when OK runs ApplyChanges.
            this.CurrentSettings = new SettingsStore();
            this.CurrentSettings.ResetToDefaults();
            this.PopulateControls();
        }
    }
    protected void PopulateControls() {
        // Copies the store onto the controls in a fixed order: general options, the two draws
        // panels, then one block per algorithm tab. Int values widen to decimal implicitly, while
        // the double properties need the explicit decimal casts further down.
        this.precisionSpin.Value = this.CurrentSettings.Precision;
        // -1 stands for no limit: it selects the first radio item and leaves searchSpin showing
        // its previous number. A stored 500 instead selects the second item and puts 500 in the
        // spin. A change of index fires SelectedIndexChanged, so OnSearchModeChanged sets the
        // spin's enabled state.
        if (this.CurrentSettings.NumSearchItemsRetainedInMemory == -1) {
            this.searchRadio.SelectedIndex = 0;
        }
        else {
            this.searchRadio.SelectedIndex = 1;
            this.searchSpin.Value = this.CurrentSettings.NumSearchItemsRetainedInMemory;
        }
        // The four recent-file counts are filled even though recentPanel and these spins are
        // disabled in the designer. ReadControls writes them back, so they pass through unchanged.
        this.recentSyntaxSpin.Value = this.CurrentSettings.NumRecentlyUsedSyntax;
        this.recentDataSpin.Value = this.CurrentSettings.NumRecentlyUsedData;
        this.recentDesignsSpin.Value = this.CurrentSettings.NumRecentlyUsedDesigns;
        this.recentProjectsSpin.Value = this.CurrentSettings.NumRecentlyUsedProjects;
        this.columnHeadersCheck.Checked = this.settings.OpenDataFilesWithColumnHeaders;
        // Maps the enum to a radio index: comma 0, semicolon 1, tab 2. Any other CsvType hits the
        // default branch and leaves the radio on its previous selection, which is index 0 from the
        // designer on the first fill.
        switch (this.settings.CsvFormatting) {
            case CsvType.CommaDelimited:
                this.csvFormatRadio.SelectedIndex = 0;
                break;
            case CsvType.SemicolonDelimited:
                this.csvFormatRadio.SelectedIndex = 1;
                break;
            case CsvType.TabDelimited:
                this.csvFormatRadio.SelectedIndex = 2;
                break;
            default:
                break;
        }
        // Looks up the radio index for the stored type, so a stored 5 selects index 3. The spins
        // below take their counts straight from the store.
        this.bdrawsTypeRadio.SelectedIndex = this.sheetIndexByValue[this.CurrentSettings.BdrawsType];
        this.bdrawsRandomSpin.Value = this.CurrentSettings.BdrawsNumRandom;
        this.bdrawsHaltonSpin.Value = this.CurrentSettings.BdrawsNumHalton;
        this.bdrawsSobolSpin.Value = this.CurrentSettings.BdrawsNumSobol;
        this.bdrawsMlhsSpin.Value = this.CurrentSettings.BdrawsNumMLHS;
        this.bdrawsGaussSpin.Value = this.CurrentSettings.BdrawsNumGauss;
        this.bdrawsRemoveHaltonSpin.Value = this.CurrentSettings.BdrawsNumRemoveHalton;
        this.bdrawsRemoveSobolSpin.Value = this.CurrentSettings.BdrawsNumRemoveSobol;
        this.bdrawsRemoveMlhsSpin.Value = this.CurrentSettings.BdrawsNumRemoveMLHS;
        // redrawsPercentSpin and its labels are hidden in the designer, yet the value is still
        // shown and read back so it passes through unchanged.
        this.redrawsPercentSpin.Value = this.CurrentSettings.BdrawsRedrawsPercentage;
        // The rdraws panel uses the same lookup table and spin layout as bdraws, fed from the
        // Rdraws properties.
        this.rdrawsTypeRadio.SelectedIndex = this.sheetIndexByValue[this.CurrentSettings.RdrawsType];
        this.rdrawsRandomSpin.Value = this.CurrentSettings.RdrawsNumRandom;
        this.rdrawsHaltonSpin.Value = this.CurrentSettings.RdrawsNumHalton;
        this.rdrawsSobolSpin.Value = this.CurrentSettings.RdrawsNumSobol;
        this.rdrawsMlhsSpin.Value = this.CurrentSettings.RdrawsNumMLHS;
        this.rdrawsGaussSpin.Value = this.CurrentSettings.RdrawsNumGauss;
        this.rdrawsRemoveHaltonSpin.Value = this.CurrentSettings.RdrawsNumRemoveHalton;
        this.rdrawsRemoveSobolSpin.Value = this.CurrentSettings.RdrawsNumRemoveSobol;
        this.rdrawsRemoveMlhsSpin.Value = this.CurrentSettings.RdrawsNumRemoveMLHS;
        // Each algorithm tab holds a ConfigurationControl with eleven editors, filled from the
        // matching settings group in a fixed pairing. mainSpinFive down to mainSpinOne take the
        // five Swap counts, upperSpin and hiddenSpin the two Federov values, middleSpin and
        // bottomSpin the two doubles, bottomCountSpin the run count and enabledCheck the flag.
        // ReadControls uses the same pairing, so a change to one side must be mirrored in the
        // other.
        this.mnlControl.mainSpinFive.Value = this.CurrentSettings.Mnl.SwapNumIterationsForSeed;
        this.mnlControl.mainSpinFour.Value = this.CurrentSettings.Mnl.SwapNumIterationsPerColumnStart;
        this.mnlControl.mainSpinThree.Value = this.CurrentSettings.Mnl.SwapNumIterationsPerColumnWhenImprovement;
        this.mnlControl.mainSpinTwo.Value = this.CurrentSettings.Mnl.SwapNumIterationsBeforeReset;
        this.mnlControl.mainSpinOne.Value = this.CurrentSettings.Mnl.SwapNumIterationsBeforeResetIncrement;
        this.mnlControl.upperSpin.Value = this.CurrentSettings.Mnl.FederovCandidateSetSize;
        this.mnlControl.hiddenSpin.Value = this.CurrentSettings.Mnl.FederovMaxIterations;
        // These double-to-decimal casts throw OverflowException for NaN, infinity or magnitudes
        // beyond the range of decimal.
        this.mnlControl.middleSpin.Value = (decimal)this.CurrentSettings.Mnl.GreedyStepSize;
        this.mnlControl.bottomSpin.Value = (decimal)this.CurrentSettings.Mnl.NelderMeadConvergence;
        this.mnlControl.bottomCountSpin.Value = this.CurrentSettings.Mnl.NelderMeadMaxRuns;
        // The if/else only copies the bool into Checked.
        if (this.CurrentSettings.Mnl.NelderMeadPostInterimDesigns)
            this.mnlControl.enabledCheck.Checked = true;
        else
            this.mnlControl.enabledCheck.Checked = false;
        // Rp group, shown on the second tab.
        this.rpControl.mainSpinFive.Value = this.CurrentSettings.Rp.SwapNumIterationsForSeed;
        this.rpControl.mainSpinFour.Value = this.CurrentSettings.Rp.SwapNumIterationsPerColumnStart;
        this.rpControl.mainSpinThree.Value = this.CurrentSettings.Rp.SwapNumIterationsPerColumnWhenImprovement;
        this.rpControl.mainSpinTwo.Value = this.CurrentSettings.Rp.SwapNumIterationsBeforeReset;
        this.rpControl.mainSpinOne.Value = this.CurrentSettings.Rp.SwapNumIterationsBeforeResetIncrement;
        this.rpControl.upperSpin.Value = this.CurrentSettings.Rp.FederovCandidateSetSize;
        this.rpControl.hiddenSpin.Value = this.CurrentSettings.Rp.FederovMaxIterations;
        this.rpControl.middleSpin.Value = (decimal)this.CurrentSettings.Rp.GreedyStepSize;
        this.rpControl.bottomSpin.Value = (decimal)this.CurrentSettings.Rp.NelderMeadConvergence;
        this.rpControl.bottomCountSpin.Value = this.CurrentSettings.Rp.NelderMeadMaxRuns;
        if (this.CurrentSettings.Rp.NelderMeadPostInterimDesigns)
            this.rpControl.enabledCheck.Checked = true;
        else
            this.rpControl.enabledCheck.Checked = false;
        // RpPanel group, third tab.
        this.rpPanelControl.mainSpinFive.Value = this.CurrentSettings.RpPanel.SwapNumIterationsForSeed;
        this.rpPanelControl.mainSpinFour.Value = this.CurrentSettings.RpPanel.SwapNumIterationsPerColumnStart;
        this.rpPanelControl.mainSpinThree.Value = this.CurrentSettings.RpPanel.SwapNumIterationsPerColumnWhenImprovement;
        this.rpPanelControl.mainSpinTwo.Value = this.CurrentSettings.RpPanel.SwapNumIterationsBeforeReset;
        this.rpPanelControl.mainSpinOne.Value = this.CurrentSettings.RpPanel.SwapNumIterationsBeforeResetIncrement;
        this.rpPanelControl.upperSpin.Value = this.CurrentSettings.RpPanel.FederovCandidateSetSize;
        this.rpPanelControl.hiddenSpin.Value = this.CurrentSettings.RpPanel.FederovMaxIterations;
        this.rpPanelControl.middleSpin.Value = (decimal)this.CurrentSettings.RpPanel.GreedyStepSize;
        this.rpPanelControl.bottomSpin.Value = (decimal)this.CurrentSettings.RpPanel.NelderMeadConvergence;
        this.rpPanelControl.bottomCountSpin.Value = this.CurrentSettings.RpPanel.NelderMeadMaxRuns;
        if (this.CurrentSettings.RpPanel.NelderMeadPostInterimDesigns)
            this.rpPanelControl.enabledCheck.Checked = true;
        else
            this.rpPanelControl.enabledCheck.Checked = false;
        // Ec group, fourth tab.
        this.ecControl.mainSpinFive.Value = this.CurrentSettings.Ec.SwapNumIterationsForSeed;
        this.ecControl.mainSpinFour.Value = this.CurrentSettings.Ec.SwapNumIterationsPerColumnStart;
        this.ecControl.mainSpinThree.Value = this.CurrentSettings.Ec.SwapNumIterationsPerColumnWhenImprovement;
        this.ecControl.mainSpinTwo.Value = this.CurrentSettings.Ec.SwapNumIterationsBeforeReset;
        this.ecControl.mainSpinOne.Value = this.CurrentSettings.Ec.SwapNumIterationsBeforeResetIncrement;
        this.ecControl.upperSpin.Value = this.CurrentSettings.Ec.FederovCandidateSetSize;
        this.ecControl.hiddenSpin.Value = this.CurrentSettings.Ec.FederovMaxIterations;
        this.ecControl.middleSpin.Value = (decimal)this.CurrentSettings.Ec.GreedyStepSize;
        this.ecControl.bottomSpin.Value = (decimal)this.CurrentSettings.Ec.NelderMeadConvergence;
        this.ecControl.bottomCountSpin.Value = this.CurrentSettings.Ec.NelderMeadMaxRuns;
        if (this.CurrentSettings.Ec.NelderMeadPostInterimDesigns)
            this.ecControl.enabledCheck.Checked = true;
        else
            this.ecControl.enabledCheck.Checked = false;
        // EcPanel group, fifth tab.
        this.ecPanelControl.mainSpinFive.Value = this.CurrentSettings.EcPanel.SwapNumIterationsForSeed;
        this.ecPanelControl.mainSpinFour.Value = this.CurrentSettings.EcPanel.SwapNumIterationsPerColumnStart;
        this.ecPanelControl.mainSpinThree.Value = this.CurrentSettings.EcPanel.SwapNumIterationsPerColumnWhenImprovement;
        this.ecPanelControl.mainSpinTwo.Value = this.CurrentSettings.EcPanel.SwapNumIterationsBeforeReset;
        this.ecPanelControl.mainSpinOne.Value = this.CurrentSettings.EcPanel.SwapNumIterationsBeforeResetIncrement;
        this.ecPanelControl.upperSpin.Value = this.CurrentSettings.EcPanel.FederovCandidateSetSize;
        this.ecPanelControl.hiddenSpin.Value = this.CurrentSettings.EcPanel.FederovMaxIterations;
        this.ecPanelControl.middleSpin.Value = (decimal)this.CurrentSettings.EcPanel.GreedyStepSize;
        this.ecPanelControl.bottomSpin.Value = (decimal)this.CurrentSettings.EcPanel.NelderMeadConvergence;
        this.ecPanelControl.bottomCountSpin.Value = this.CurrentSettings.EcPanel.NelderMeadMaxRuns;
        if (this.CurrentSettings.EcPanel.NelderMeadPostInterimDesigns)
            this.ecPanelControl.enabledCheck.Checked = true;
        else
            this.ecPanelControl.enabledCheck.Checked = false;
        // RpEc group, sixth tab.
        this.rpEcControl.mainSpinFive.Value = this.CurrentSettings.RpEc.SwapNumIterationsForSeed;
        this.rpEcControl.mainSpinFour.Value = this.CurrentSettings.RpEc.SwapNumIterationsPerColumnStart;
        this.rpEcControl.mainSpinThree.Value = this.CurrentSettings.RpEc.SwapNumIterationsPerColumnWhenImprovement;
        this.rpEcControl.mainSpinTwo.Value = this.CurrentSettings.RpEc.SwapNumIterationsBeforeReset;
        this.rpEcControl.mainSpinOne.Value = this.CurrentSettings.RpEc.SwapNumIterationsBeforeResetIncrement;
        this.rpEcControl.upperSpin.Value = this.CurrentSettings.RpEc.FederovCandidateSetSize;
        this.rpEcControl.hiddenSpin.Value = this.CurrentSettings.RpEc.FederovMaxIterations;
        this.rpEcControl.middleSpin.Value = (decimal)this.CurrentSettings.RpEc.GreedyStepSize;
        this.rpEcControl.bottomSpin.Value = (decimal)this.CurrentSettings.RpEc.NelderMeadConvergence;
        this.rpEcControl.bottomCountSpin.Value = this.CurrentSettings.RpEc.NelderMeadMaxRuns;
        if (this.CurrentSettings.RpEc.NelderMeadPostInterimDesigns)
            this.rpEcControl.enabledCheck.Checked = true;
        else
            this.rpEcControl.enabledCheck.Checked = false;
        // RpEcPanel group, seventh tab.
        this.rpEcPanelControl.mainSpinFive.Value = this.CurrentSettings.RpEcPanel.SwapNumIterationsForSeed;
        this.rpEcPanelControl.mainSpinFour.Value = this.CurrentSettings.RpEcPanel.SwapNumIterationsPerColumnStart;
        this.rpEcPanelControl.mainSpinThree.Value = this.CurrentSettings.RpEcPanel.SwapNumIterationsPerColumnWhenImprovement;
        this.rpEcPanelControl.mainSpinTwo.Value = this.CurrentSettings.RpEcPanel.SwapNumIterationsBeforeReset;
        this.rpEcPanelControl.mainSpinOne.Value = this.CurrentSettings.RpEcPanel.SwapNumIterationsBeforeResetIncrement;
        this.rpEcPanelControl.upperSpin.Value = this.CurrentSettings.RpEcPanel.FederovCandidateSetSize;
        this.rpEcPanelControl.hiddenSpin.Value = this.CurrentSettings.RpEcPanel.FederovMaxIterations;
        this.rpEcPanelControl.middleSpin.Value = (decimal)this.CurrentSettings.RpEcPanel.GreedyStepSize;
        this.rpEcPanelControl.bottomSpin.Value = (decimal)this.CurrentSettings.RpEcPanel.NelderMeadConvergence;
        this.rpEcPanelControl.bottomCountSpin.Value = this.CurrentSettings.RpEcPanel.NelderMeadMaxRuns;
        if (this.CurrentSettings.RpEcPanel.NelderMeadPostInterimDesigns)
            this.rpEcPanelControl.enabledCheck.Checked = true;
        else
            this.rpEcPanelControl.enabledCheck.Checked = false;
        // ModelAveraging group, last tab.
        this.modelAveragingControl.mainSpinFive.Value = this.CurrentSettings.ModelAveraging.SwapNumIterationsForSeed;
        this.modelAveragingControl.mainSpinFour.Value = this.CurrentSettings.ModelAveraging.SwapNumIterationsPerColumnStart;
        this.modelAveragingControl.mainSpinThree.Value = this.CurrentSettings.ModelAveraging.SwapNumIterationsPerColumnWhenImprovement;
        this.modelAveragingControl.mainSpinTwo.Value = this.CurrentSettings.ModelAveraging.SwapNumIterationsBeforeReset;
        this.modelAveragingControl.mainSpinOne.Value = this.CurrentSettings.ModelAveraging.SwapNumIterationsBeforeResetIncrement;
        this.modelAveragingControl.upperSpin.Value = this.CurrentSettings.ModelAveraging.FederovCandidateSetSize;
        this.modelAveragingControl.hiddenSpin.Value = this.CurrentSettings.ModelAveraging.FederovMaxIterations;
        this.modelAveragingControl.middleSpin.Value = (decimal)this.CurrentSettings.ModelAveraging.GreedyStepSize;
        this.modelAveragingControl.bottomSpin.Value = (decimal)this.CurrentSettings.ModelAveraging.NelderMeadConvergence;
        this.modelAveragingControl.bottomCountSpin.Value = this.CurrentSettings.ModelAveraging.NelderMeadMaxRuns;
        if (this.CurrentSettings.ModelAveraging.NelderMeadPostInterimDesigns)
            this.modelAveragingControl.enabledCheck.Checked = true;
        else
            this.modelAveragingControl.enabledCheck.Checked = false;
        // searchButton gets its tooltip now, built from the search controls just set. The other
        // info buttons get theirs only on mouse entry.
        this.searchButton.ToolTip = this.RowLimitTooltip;
    }
    protected void ReadControls() {
        // Reverse of PopulateControls: writes every control value into CurrentSettings in the same
        // order. Decimal-to-int casts drop any fraction toward zero, so 12.9 becomes 12, and a
        // value outside the int range throws OverflowException.
        this.CurrentSettings.Precision = (int)this.precisionSpin.Value;
        // The first radio item is stored as -1 whatever searchSpin shows. Otherwise the spin's
        // count is stored, which is 10 with the designer defaults.
        if (this.searchRadio.SelectedIndex == 0)
            this.CurrentSettings.NumSearchItemsRetainedInMemory = -1;
        else
            this.CurrentSettings.NumSearchItemsRetainedInMemory = (int)this.searchSpin.Value;
        this.CurrentSettings.NumRecentlyUsedSyntax = (int)this.recentSyntaxSpin.Value;
        this.CurrentSettings.NumRecentlyUsedData = (int)this.recentDataSpin.Value;
        this.CurrentSettings.NumRecentlyUsedDesigns = (int)this.recentDesignsSpin.Value;
        this.CurrentSettings.NumRecentlyUsedProjects = (int)this.recentProjectsSpin.Value;
        this.settings.OpenDataFilesWithColumnHeaders = this.columnHeadersCheck.Checked;
        // Maps the radio index back to the enum. With no selection (-1), the default branch keeps
        // the store's current CsvType.
        switch (this.csvFormatRadio.SelectedIndex) {
            case 0:
                this.settings.CsvFormatting = CsvType.CommaDelimited;
                break;
            case 1:
                this.settings.CsvFormatting = CsvType.SemicolonDelimited;
                break;
            case 2:
                this.settings.CsvFormatting = CsvType.TabDelimited;
                break;
            default:
                break;
        }
        // Inverse lookup, so index 3 stores 5. A SelectedIndex of -1 has no key and throws
        // KeyNotFoundException.
        this.CurrentSettings.BdrawsType = this.sheetValueByIndex[this.bdrawsTypeRadio.SelectedIndex];
        this.CurrentSettings.BdrawsNumRandom = (int)this.bdrawsRandomSpin.Value;
        this.CurrentSettings.BdrawsNumHalton = (int)this.bdrawsHaltonSpin.Value;
        this.CurrentSettings.BdrawsNumSobol = (int)this.bdrawsSobolSpin.Value;
        this.CurrentSettings.BdrawsNumMLHS = (int)this.bdrawsMlhsSpin.Value;
        this.CurrentSettings.BdrawsNumGauss = (int)this.bdrawsGaussSpin.Value;
        this.CurrentSettings.BdrawsNumRemoveHalton = (int)this.bdrawsRemoveHaltonSpin.Value;
        this.CurrentSettings.BdrawsNumRemoveSobol = (int)this.bdrawsRemoveSobolSpin.Value;
        this.CurrentSettings.BdrawsNumRemoveMLHS = (int)this.bdrawsRemoveMlhsSpin.Value;
        // The hidden spin's value is still written back.
        this.CurrentSettings.BdrawsRedrawsPercentage = (int)this.redrawsPercentSpin.Value;
        // The rdraws panel mirrors the bdraws block above, using the same inverse table.
        this.CurrentSettings.RdrawsType = this.sheetValueByIndex[this.rdrawsTypeRadio.SelectedIndex];
        this.CurrentSettings.RdrawsNumRandom = (int)this.rdrawsRandomSpin.Value;
        this.CurrentSettings.RdrawsNumHalton = (int)this.rdrawsHaltonSpin.Value;
        this.CurrentSettings.RdrawsNumSobol = (int)this.rdrawsSobolSpin.Value;
        this.CurrentSettings.RdrawsNumMLHS = (int)this.rdrawsMlhsSpin.Value;
        this.CurrentSettings.RdrawsNumGauss = (int)this.rdrawsGaussSpin.Value;
        this.CurrentSettings.RdrawsNumRemoveHalton = (int)this.rdrawsRemoveHaltonSpin.Value;
        this.CurrentSettings.RdrawsNumRemoveSobol = (int)this.rdrawsRemoveSobolSpin.Value;
        this.CurrentSettings.RdrawsNumRemoveMLHS = (int)this.rdrawsRemoveMlhsSpin.Value;
        // Uses the same eleven-editor pairing as PopulateControls, tab by tab. middleSpin and
        // bottomSpin convert to double, and the rest truncate to int.
        this.CurrentSettings.Mnl.SwapNumIterationsForSeed = (int)this.mnlControl.mainSpinFive.Value;
        this.CurrentSettings.Mnl.SwapNumIterationsPerColumnStart = (int)this.mnlControl.mainSpinFour.Value;
        this.CurrentSettings.Mnl.SwapNumIterationsPerColumnWhenImprovement = (int)this.mnlControl.mainSpinThree.Value;
        this.CurrentSettings.Mnl.SwapNumIterationsBeforeReset = (int)this.mnlControl.mainSpinTwo.Value;
        this.CurrentSettings.Mnl.SwapNumIterationsBeforeResetIncrement = (int)this.mnlControl.mainSpinOne.Value;
        this.CurrentSettings.Mnl.FederovCandidateSetSize = (int)this.mnlControl.upperSpin.Value;
        this.CurrentSettings.Mnl.FederovMaxIterations = (int)this.mnlControl.hiddenSpin.Value;
        this.CurrentSettings.Mnl.GreedyStepSize = (double)this.mnlControl.middleSpin.Value;
        this.CurrentSettings.Mnl.NelderMeadConvergence = (double)this.mnlControl.bottomSpin.Value;
        this.CurrentSettings.Mnl.NelderMeadMaxRuns = (int)this.mnlControl.bottomCountSpin.Value;
        // Copies Checked into the flag.
        if (this.mnlControl.enabledCheck.Checked)
            this.CurrentSettings.Mnl.NelderMeadPostInterimDesigns = true;
        else
            this.CurrentSettings.Mnl.NelderMeadPostInterimDesigns = false;
        // Rp group, second tab.
        this.CurrentSettings.Rp.SwapNumIterationsForSeed = (int)this.rpControl.mainSpinFive.Value;
        this.CurrentSettings.Rp.SwapNumIterationsPerColumnStart = (int)this.rpControl.mainSpinFour.Value;
        this.CurrentSettings.Rp.SwapNumIterationsPerColumnWhenImprovement = (int)this.rpControl.mainSpinThree.Value;
        this.CurrentSettings.Rp.SwapNumIterationsBeforeReset = (int)this.rpControl.mainSpinTwo.Value;
        this.CurrentSettings.Rp.SwapNumIterationsBeforeResetIncrement = (int)this.rpControl.mainSpinOne.Value;
        this.CurrentSettings.Rp.FederovCandidateSetSize = (int)this.rpControl.upperSpin.Value;
        this.CurrentSettings.Rp.FederovMaxIterations = (int)this.rpControl.hiddenSpin.Value;
        this.CurrentSettings.Rp.GreedyStepSize = (double)this.rpControl.middleSpin.Value;
        this.CurrentSettings.Rp.NelderMeadConvergence = (double)this.rpControl.bottomSpin.Value;
        this.CurrentSettings.Rp.NelderMeadMaxRuns = (int)this.rpControl.bottomCountSpin.Value;
        if (this.rpControl.enabledCheck.Checked)
            this.CurrentSettings.Rp.NelderMeadPostInterimDesigns = true;
        else
            this.CurrentSettings.Rp.NelderMeadPostInterimDesigns = false;
        // RpPanel group, third tab.
        this.CurrentSettings.RpPanel.SwapNumIterationsForSeed = (int)this.rpPanelControl.mainSpinFive.Value;
        this.CurrentSettings.RpPanel.SwapNumIterationsPerColumnStart = (int)this.rpPanelControl.mainSpinFour.Value;
        this.CurrentSettings.RpPanel.SwapNumIterationsPerColumnWhenImprovement = (int)this.rpPanelControl.mainSpinThree.Value;
        this.CurrentSettings.RpPanel.SwapNumIterationsBeforeReset = (int)this.rpPanelControl.mainSpinTwo.Value;
        this.CurrentSettings.RpPanel.SwapNumIterationsBeforeResetIncrement = (int)this.rpPanelControl.mainSpinOne.Value;
        this.CurrentSettings.RpPanel.FederovCandidateSetSize = (int)this.rpPanelControl.upperSpin.Value;
        this.CurrentSettings.RpPanel.FederovMaxIterations = (int)this.rpPanelControl.hiddenSpin.Value;
        this.CurrentSettings.RpPanel.GreedyStepSize = (double)this.rpPanelControl.middleSpin.Value;
        this.CurrentSettings.RpPanel.NelderMeadConvergence = (double)this.rpPanelControl.bottomSpin.Value;
        this.CurrentSettings.RpPanel.NelderMeadMaxRuns = (int)this.rpPanelControl.bottomCountSpin.Value;
        if (this.rpPanelControl.enabledCheck.Checked)
            this.CurrentSettings.RpPanel.NelderMeadPostInterimDesigns = true;
        else
            this.CurrentSettings.RpPanel.NelderMeadPostInterimDesigns = false;
        // Ec group, fourth tab.
        this.CurrentSettings.Ec.SwapNumIterationsForSeed = (int)this.ecControl.mainSpinFive.Value;
        this.CurrentSettings.Ec.SwapNumIterationsPerColumnStart = (int)this.ecControl.mainSpinFour.Value;
        this.CurrentSettings.Ec.SwapNumIterationsPerColumnWhenImprovement = (int)this.ecControl.mainSpinThree.Value;
        this.CurrentSettings.Ec.SwapNumIterationsBeforeReset = (int)this.ecControl.mainSpinTwo.Value;
        this.CurrentSettings.Ec.SwapNumIterationsBeforeResetIncrement = (int)this.ecControl.mainSpinOne.Value;
        this.CurrentSettings.Ec.FederovCandidateSetSize = (int)this.ecControl.upperSpin.Value;
        this.CurrentSettings.Ec.FederovMaxIterations = (int)this.ecControl.hiddenSpin.Value;
        this.CurrentSettings.Ec.GreedyStepSize = (double)this.ecControl.middleSpin.Value;
        this.CurrentSettings.Ec.NelderMeadConvergence = (double)this.ecControl.bottomSpin.Value;
        this.CurrentSettings.Ec.NelderMeadMaxRuns = (int)this.ecControl.bottomCountSpin.Value;
        if (this.ecControl.enabledCheck.Checked)
            this.CurrentSettings.Ec.NelderMeadPostInterimDesigns = true;
        else
            this.CurrentSettings.Ec.NelderMeadPostInterimDesigns = false;
        // EcPanel group, fifth tab.
        this.CurrentSettings.EcPanel.SwapNumIterationsForSeed = (int)this.ecPanelControl.mainSpinFive.Value;
        this.CurrentSettings.EcPanel.SwapNumIterationsPerColumnStart = (int)this.ecPanelControl.mainSpinFour.Value;
        this.CurrentSettings.EcPanel.SwapNumIterationsPerColumnWhenImprovement = (int)this.ecPanelControl.mainSpinThree.Value;
        this.CurrentSettings.EcPanel.SwapNumIterationsBeforeReset = (int)this.ecPanelControl.mainSpinTwo.Value;
        this.CurrentSettings.EcPanel.SwapNumIterationsBeforeResetIncrement = (int)this.ecPanelControl.mainSpinOne.Value;
        this.CurrentSettings.EcPanel.FederovCandidateSetSize = (int)this.ecPanelControl.upperSpin.Value;
        this.CurrentSettings.EcPanel.FederovMaxIterations = (int)this.ecPanelControl.hiddenSpin.Value;
        this.CurrentSettings.EcPanel.GreedyStepSize = (double)this.ecPanelControl.middleSpin.Value;
        this.CurrentSettings.EcPanel.NelderMeadConvergence = (double)this.ecPanelControl.bottomSpin.Value;
        this.CurrentSettings.EcPanel.NelderMeadMaxRuns = (int)this.ecPanelControl.bottomCountSpin.Value;
        if (this.ecPanelControl.enabledCheck.Checked)
            this.CurrentSettings.EcPanel.NelderMeadPostInterimDesigns = true;
        else
            this.CurrentSettings.EcPanel.NelderMeadPostInterimDesigns = false;
        // RpEc group, sixth tab.
        this.CurrentSettings.RpEc.SwapNumIterationsForSeed = (int)this.rpEcControl.mainSpinFive.Value;
        this.CurrentSettings.RpEc.SwapNumIterationsPerColumnStart = (int)this.rpEcControl.mainSpinFour.Value;
        this.CurrentSettings.RpEc.SwapNumIterationsPerColumnWhenImprovement = (int)this.rpEcControl.mainSpinThree.Value;
        this.CurrentSettings.RpEc.SwapNumIterationsBeforeReset = (int)this.rpEcControl.mainSpinTwo.Value;
        this.CurrentSettings.RpEc.SwapNumIterationsBeforeResetIncrement = (int)this.rpEcControl.mainSpinOne.Value;
        this.CurrentSettings.RpEc.FederovCandidateSetSize = (int)this.rpEcControl.upperSpin.Value;
        this.CurrentSettings.RpEc.FederovMaxIterations = (int)this.rpEcControl.hiddenSpin.Value;
        this.CurrentSettings.RpEc.GreedyStepSize = (double)this.rpEcControl.middleSpin.Value;
        this.CurrentSettings.RpEc.NelderMeadConvergence = (double)this.rpEcControl.bottomSpin.Value;
        this.CurrentSettings.RpEc.NelderMeadMaxRuns = (int)this.rpEcControl.bottomCountSpin.Value;
        if (this.rpEcControl.enabledCheck.Checked)
            this.CurrentSettings.RpEc.NelderMeadPostInterimDesigns = true;
        else
            this.CurrentSettings.RpEc.NelderMeadPostInterimDesigns = false;
        // RpEcPanel group, seventh tab.
        this.CurrentSettings.RpEcPanel.SwapNumIterationsForSeed = (int)this.rpEcPanelControl.mainSpinFive.Value;
        this.CurrentSettings.RpEcPanel.SwapNumIterationsPerColumnStart = (int)this.rpEcPanelControl.mainSpinFour.Value;
        this.CurrentSettings.RpEcPanel.SwapNumIterationsPerColumnWhenImprovement = (int)this.rpEcPanelControl.mainSpinThree.Value;
        this.CurrentSettings.RpEcPanel.SwapNumIterationsBeforeReset = (int)this.rpEcPanelControl.mainSpinTwo.Value;
        this.CurrentSettings.RpEcPanel.SwapNumIterationsBeforeResetIncrement = (int)this.rpEcPanelControl.mainSpinOne.Value;
        this.CurrentSettings.RpEcPanel.FederovCandidateSetSize = (int)this.rpEcPanelControl.upperSpin.Value;
        this.CurrentSettings.RpEcPanel.FederovMaxIterations = (int)this.rpEcPanelControl.hiddenSpin.Value;
        this.CurrentSettings.RpEcPanel.GreedyStepSize = (double)this.rpEcPanelControl.middleSpin.Value;
        this.CurrentSettings.RpEcPanel.NelderMeadConvergence = (double)this.rpEcPanelControl.bottomSpin.Value;
        this.CurrentSettings.RpEcPanel.NelderMeadMaxRuns = (int)this.rpEcPanelControl.bottomCountSpin.Value;
        if (this.rpEcPanelControl.enabledCheck.Checked)
            this.CurrentSettings.RpEcPanel.NelderMeadPostInterimDesigns = true;
        else
            this.CurrentSettings.RpEcPanel.NelderMeadPostInterimDesigns = false;
        // ModelAveraging group, last tab.
        this.CurrentSettings.ModelAveraging.SwapNumIterationsForSeed = (int)this.modelAveragingControl.mainSpinFive.Value;
        this.CurrentSettings.ModelAveraging.SwapNumIterationsPerColumnStart = (int)this.modelAveragingControl.mainSpinFour.Value;
        this.CurrentSettings.ModelAveraging.SwapNumIterationsPerColumnWhenImprovement = (int)this.modelAveragingControl.mainSpinThree.Value;
        this.CurrentSettings.ModelAveraging.SwapNumIterationsBeforeReset = (int)this.modelAveragingControl.mainSpinTwo.Value;
        this.CurrentSettings.ModelAveraging.SwapNumIterationsBeforeResetIncrement = (int)this.modelAveragingControl.mainSpinOne.Value;
        this.CurrentSettings.ModelAveraging.FederovCandidateSetSize = (int)this.modelAveragingControl.upperSpin.Value;
        this.CurrentSettings.ModelAveraging.FederovMaxIterations = (int)this.modelAveragingControl.hiddenSpin.Value;
        this.CurrentSettings.ModelAveraging.GreedyStepSize = (double)this.modelAveragingControl.middleSpin.Value;
        this.CurrentSettings.ModelAveraging.NelderMeadConvergence = (double)this.modelAveragingControl.bottomSpin.Value;
        this.CurrentSettings.ModelAveraging.NelderMeadMaxRuns = (int)this.modelAveragingControl.bottomCountSpin.Value;
        if (this.modelAveragingControl.enabledCheck.Checked)
            this.CurrentSettings.ModelAveraging.NelderMeadPostInterimDesigns = true;
        else
            this.CurrentSettings.ModelAveraging.NelderMeadPostInterimDesigns = false;
        // Runs after every field has been written, so it works on the complete set of values read
        // from the form.
        this.CurrentSettings.CacheValues();
    }
    /// <summary>
    /// The text depends on the search radio. The unlimited item gets a fixed message. Otherwise a
    /// prefix is followed by the spin's count, so the designer defaults give the prefix then 10.
    /// </summary>
    protected string RowLimitTooltip {
        get {
            if (this.searchRadio.SelectedIndex == 0)
                return StringTable.Get(15739);
            else
                return StringTable.Get(15694) + this.searchSpin.Value.ToString();
        }
    }
    /// <summary>
    /// Appends precisionSpin's current value to a fixed prefix, which gives the prefix then 6 with
    /// the designer default.
    /// </summary>
    protected string CsvRowTooltip {
        get {
            return StringTable.Get(15684) + this.precisionSpin.Value.ToString();
        }
    }
    /// <summary>
    /// This and the four properties after it share one pattern: a fixed prefix, the current value
    /// of one bdraws count spin, then a shared suffix. With bdrawsRandomSpin at 200, this gives the
    /// prefix, 200, then the suffix.
    /// </summary>
    protected string FieldLimitTooltip {
        get {
            return StringTable.Get(15707) + this.bdrawsRandomSpin.Value.ToString() + StringTable.Get(24609);
        }
    }
    protected string FieldStepTooltip {
        get {
            return StringTable.Get(15785) + this.bdrawsHaltonSpin.Value.ToString() + StringTable.Get(24609);
        }
    }
    protected string FieldEndTooltip {
        get {
            return StringTable.Get(15799) + this.bdrawsSobolSpin.Value.ToString() + StringTable.Get(24609);
        }
    }
    protected string FieldStartTooltip {
        get {
            return StringTable.Get(15750) + this.bdrawsMlhsSpin.Value.ToString() + StringTable.Get(24609);
        }
    }
    protected string FieldOffsetTooltip {
        get {
            return StringTable.Get(15766) + this.bdrawsGaussSpin.Value.ToString() + StringTable.Get(24609);
        }
    }
    /// <summary>
    /// The same pattern for the rdraws count spins, with their own prefixes and the same shared
    /// suffix.
    /// </summary>
    protected string SecondFieldLimitTooltip {
        get {
            return StringTable.Get(15845) + this.rdrawsRandomSpin.Value.ToString() + StringTable.Get(24609);
        }
    }
    protected string SecondFieldStepTooltip {
        get {
            return StringTable.Get(15859) + this.rdrawsHaltonSpin.Value.ToString() + StringTable.Get(24609);
        }
    }
    protected string SecondFieldEndTooltip {
        get {
            return StringTable.Get(15809) + this.rdrawsSobolSpin.Value.ToString() + StringTable.Get(24609);
        }
    }
    protected string SecondFieldStartTooltip {
        get {
            return StringTable.Get(15824) + this.rdrawsMlhsSpin.Value.ToString() + StringTable.Get(24609);
        }
    }
    protected string SecondFieldOffsetTooltip {
        get {
            return StringTable.Get(15392) + this.rdrawsGaussSpin.Value.ToString() + StringTable.Get(24609);
        }
    }
    /// <summary>
    /// Matches by caption against the same string-table entries the designer gives generalNavItem,
    /// drawsNavItem and algorithmsNavItem, so those captions and these lookups must stay in step.
    /// Clicks on any other link leave visibility as it was.
    /// </summary>
    private void OnNavLinkClicked(object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e) {
        if (e.Link.Caption == StringTable.Get(15375)) {
            // The three groups share one location and size, so each branch shows one and hides the
            // other two. Before the first click all three are visible and overlap, with
            // generalGroup in front because it was added to Controls first.
            this.generalGroup.Visible = true;
            this.drawsGroup.Visible = false;
            this.algorithmsGroup.Visible = false;
        }
        else if (e.Link.Caption == StringTable.Get(15367)) {
            this.drawsGroup.Visible = true;
            this.generalGroup.Visible = false;
            this.algorithmsGroup.Visible = false;
        }
        else if (e.Link.Caption == StringTable.Get(15361)) {
            this.algorithmsGroup.Visible = true;
            this.generalGroup.Visible = false;
            this.drawsGroup.Visible = false;
        }
    }

    /// <summary>
    /// Each MouseEnter handler rebuilds its button's tooltip from the current control values just
    /// before it can show, so edits made since the form opened are reflected.
    /// </summary>
    private void OnSearchButtonEnter(object sender, EventArgs e) {
        this.searchButton.ToolTip = this.RowLimitTooltip;
    }
    /// <summary>
    /// Refreshes the tooltip with precisionSpin's current value.
    /// </summary>
    private void OnPrecisionButtonEnter(object sender, EventArgs e) {
        this.precisionButton.ToolTip = this.CsvRowTooltip;
    }
    /// <summary>
    /// The bdraws buttons pair with the Field tooltip properties: Random with Limit, Halton with
    /// Step, Sobol with End, Mlhs with Start and Gauss with Offset.
    /// </summary>
    private void OnBdrawsRandomButtonEnter(object sender, EventArgs e) {
        this.bdrawsRandomButton.ToolTip = this.FieldLimitTooltip;
    }
    private void OnBdrawsHaltonButtonEnter(object sender, EventArgs e) {
        this.bdrawsHaltonButton.ToolTip = this.FieldStepTooltip;
    }
    private void OnBdrawsSobolButtonEnter(object sender, EventArgs e) {
        this.bdrawsSobolButton.ToolTip = this.FieldEndTooltip;
    }
    private void OnBdrawsMlhsButtonEnter(object sender, EventArgs e) {
        this.bdrawsMlhsButton.ToolTip = this.FieldStartTooltip;
    }
    private void OnBdrawsGaussButtonEnter(object sender, EventArgs e) {
        this.bdrawsGaussButton.ToolTip = this.FieldOffsetTooltip;
    }
    /// <summary>
    /// The rdraws buttons use the SecondField properties with the same pairing.
    /// </summary>
    private void OnRdrawsRandomButtonEnter(object sender, EventArgs e) {
        this.rdrawsRandomButton.ToolTip = this.SecondFieldLimitTooltip;
    }
    private void OnRdrawsHaltonButtonEnter(object sender, EventArgs e) {
        this.rdrawsHaltonButton.ToolTip = this.SecondFieldStepTooltip;
    }
    private void OnRdrawsSobolButtonEnter(object sender, EventArgs e) {
        this.rdrawsSobolButton.ToolTip = this.SecondFieldEndTooltip;
    }
    private void OnRdrawsMlhsButtonEnter(object sender, EventArgs e) {
        this.rdrawsMlhsButton.ToolTip = this.SecondFieldStartTooltip;
    }
    private void OnRdrawsGaussButtonEnter(object sender, EventArgs e) {
        this.rdrawsGaussButton.ToolTip = this.SecondFieldOffsetTooltip;
    }

}
