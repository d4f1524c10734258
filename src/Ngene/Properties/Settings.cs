/*
 * Gives typed access to per-user preferences, each property reading its value from the
 * ApplicationSettingsBase store by casting the stored object and writing it by assignment under a
 * key string equal to the property name. Callers share one instance through Default. When a
 * setting has no saved user value, the base class converts the DefaultSettingValue text into the
 * property type on first read. The settings form display and file options, two parallel sets of
 * draw counts (Bdraws and Rdraws), and eight search parameter groups with the same eleven names,
 * prefixed MNL, RP, RPPanel, EC, ECPanel, RPEC, RPECPanel and ModelAveraging.
 */
using System.Configuration;
using GemBox.Spreadsheet;

namespace Ngene.Properties
{
    /// <summary>
    /// The user preferences kept between sessions (per user, in user.config). The default of
    /// each setting is the value SettingsStore.ResetToDefaults gives it.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized returns a wrapper in which the base class locks around access to the
        /// property values. The static initializer builds it once, when the class is first used, so
        /// every caller that goes through Default shares one store and one set of unsaved changes.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        /// <summary>
        /// The single entry point for the preferences: a value assigned through it changes only
        /// memory until Save is called on this instance, while Reload on it reads the saved values
        /// back and Reset returns every setting to its DefaultSettingValue.
        /// </summary>
        public static Settings Default
        {
            // Returns the same object on every call, never a new one, so a value changed in one
            // place is seen at once by any code that reads it through Default.
            get { return defaultInstance; }
        }

        /// <summary>
        /// Every setting below has this shape: UserScopedSetting keeps the value per user, and
        /// DefaultSettingValue holds the text the base class converts when no saved value exists,
        /// here giving the int 10.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("10")]
        public int NumSearchItemsRetainedInMemory
        {
            // The key string must match the property name exactly, because the base class finds
            // the setting by that name; a key with no matching setting makes the indexer throw
            // SettingsPropertyNotFoundException instead of returning a value.
            get { return (int)this["NumSearchItemsRetainedInMemory"]; }
            // The value is boxed when stored, and the getter's (int) cast can only unbox an int,
            // so anything else written under this key through the indexer, a long for example,
            // makes the next read throw InvalidCastException.
            set { this["NumSearchItemsRetainedInMemory"] = value; }
        }

        /// <summary>
        /// Neither accessor checks a range: zero or a negative number is stored and returned
        /// exactly as given, so any limit on the value must be applied by the code that assigns it.
        /// With no saved value the first read gives 6.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("6")]
        public int Precision
        {
            get { return (int)this["Precision"]; }
            set { this["Precision"] = value; }
        }

        /// <summary>
        /// The four recently-used counts are separate keys that all start at 6; changing one leaves
        /// the other three at their own values.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("6")]
        public int NumRecentlyUsedSyntax
        {
            get { return (int)this["NumRecentlyUsedSyntax"]; }
            set { this["NumRecentlyUsedSyntax"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("6")]
        public int NumRecentlyUsedData
        {
            get { return (int)this["NumRecentlyUsedData"]; }
            set { this["NumRecentlyUsedData"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("6")]
        public int NumRecentlyUsedDesigns
        {
            get { return (int)this["NumRecentlyUsedDesigns"]; }
            set { this["NumRecentlyUsedDesigns"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("6")]
        public int NumRecentlyUsedProjects
        {
            get { return (int)this["NumRecentlyUsedProjects"]; }
            set { this["NumRecentlyUsedProjects"] = value; }
        }

        /// <summary>
        /// The text True is converted to the bool true. The (bool) cast has no null check, and
        /// needs none while the base class supplies the default for a setting that has no saved
        /// value.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool openDataFilesWithColumnHeaders
        {
            get { return (bool)this["openDataFilesWithColumnHeaders"]; }
            set { this["openDataFilesWithColumnHeaders"] = value; }
        }

        /// <summary>
        /// The value is a CsvType enum from GemBox.Spreadsheet and is kept under its member name;
        /// the default text names the member CommaDelimited.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("CommaDelimited")]
        public CsvType CSVFormatting
        {
            // The cast unboxes the enum value that the base class deserialized; an object of a
            // different type stored under this key would make the read throw.
            get { return (CsvType)this["CSVFormatting"]; }
            set { this["CSVFormatting"] = value; }
        }

        /// <summary>
        /// The type is kept as a plain int, not an enum, so nothing here says what 2 stands for or
        /// limits the value to a known set; every reader of the setting has to interpret it.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("2")]
        public int BdrawsType
        {
            get { return (int)this["BdrawsType"]; }
            set { this["BdrawsType"] = value; }
        }

        /// <summary>
        /// Random, Halton, Sobol and MLHS each have their own count, and all four start at 200;
        /// editing one count leaves the other three unchanged.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public int BdrawsNumRandom
        {
            get { return (int)this["BdrawsNumRandom"]; }
            set { this["BdrawsNumRandom"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public int BdrawsNumHalton
        {
            get { return (int)this["BdrawsNumHalton"]; }
            set { this["BdrawsNumHalton"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public int BdrawsNumSobol
        {
            get { return (int)this["BdrawsNumSobol"]; }
            set { this["BdrawsNumSobol"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public int BdrawsNumMLHS
        {
            get { return (int)this["BdrawsNumMLHS"]; }
            set { this["BdrawsNumMLHS"] = value; }
        }

        /// <summary>
        /// The Gauss count starts at 3, well below the 200 of the four counts before it, and it is
        /// its own key rather than being derived from them.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("3")]
        public int BdrawsNumGauss
        {
            get { return (int)this["BdrawsNumGauss"]; }
            set { this["BdrawsNumGauss"] = value; }
        }

        /// <summary>
        /// Of the three Remove counts, only the Halton one starts above zero, at 10; the Sobol and
        /// MLHS ones start at 0.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("10")]
        public int BdrawsNumRemoveHalton
        {
            get { return (int)this["BdrawsNumRemoveHalton"]; }
            set { this["BdrawsNumRemoveHalton"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int BdrawsNumRemoveSobol
        {
            get { return (int)this["BdrawsNumRemoveSobol"]; }
            set { this["BdrawsNumRemoveSobol"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int BdrawsNumRemoveMLHS
        {
            get { return (int)this["BdrawsNumRemoveMLHS"]; }
            set { this["BdrawsNumRemoveMLHS"] = value; }
        }

        /// <summary>
        /// An int percentage with a default of 0 and no range check here. Among these settings it
        /// has no Rdraws counterpart, so it is the only Bdraws key without a twin.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int BdrawsRedrawsPercentage
        {
            get { return (int)this["BdrawsRedrawsPercentage"]; }
            set { this["BdrawsRedrawsPercentage"] = value; }
        }

        /// <summary>
        /// The Rdraws settings repeat the Bdraws keys one for one, apart from the redraws
        /// percentage, and use the same defaults: type 2, 200 for each of the four counts, 3 for
        /// Gauss, 10 for RemoveHalton and 0 for the other two removes. They are stored separately,
        /// so editing one set never changes the other.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("2")]
        public int RdrawsType
        {
            get { return (int)this["RdrawsType"]; }
            set { this["RdrawsType"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public int RdrawsNumRandom
        {
            get { return (int)this["RdrawsNumRandom"]; }
            set { this["RdrawsNumRandom"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public int RdrawsNumHalton
        {
            get { return (int)this["RdrawsNumHalton"]; }
            set { this["RdrawsNumHalton"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public int RdrawsNumSobol
        {
            get { return (int)this["RdrawsNumSobol"]; }
            set { this["RdrawsNumSobol"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public int RdrawsNumMLHS
        {
            get { return (int)this["RdrawsNumMLHS"]; }
            set { this["RdrawsNumMLHS"] = value; }
        }

        /// <summary>
        /// Independent of BdrawsNumGauss even though both start at 3.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("3")]
        public int RdrawsNumGauss
        {
            get { return (int)this["RdrawsNumGauss"]; }
            set { this["RdrawsNumGauss"] = value; }
        }

        /// <summary>
        /// Mirrors BdrawsNumRemoveHalton, with the same default of 10, and as that key does, it is
        /// the only Remove count of its set that is not 0 by default.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("10")]
        public int RdrawsNumRemoveHalton
        {
            get { return (int)this["RdrawsNumRemoveHalton"]; }
            set { this["RdrawsNumRemoveHalton"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int RdrawsNumRemoveSobol
        {
            get { return (int)this["RdrawsNumRemoveSobol"]; }
            set { this["RdrawsNumRemoveSobol"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int RdrawsNumRemoveMLHS
        {
            get { return (int)this["RdrawsNumRemoveMLHS"]; }
            set { this["RdrawsNumRemoveMLHS"] = value; }
        }

        /// <summary>
        /// The MNL group has the largest swap defaults of the eight: 500 seed iterations, against
        /// 20 for the RP, EC and RPEC groups and 10 for RPPanel, ECPanel, RPECPanel and
        /// ModelAveraging.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("500")]
        public int algorithmsMNLSwapNumIterationsForSeed
        {
            // Each group's key embeds its prefix, so a group's setting can be reached only through
            // its own key string; the base class never falls back to another group's value.
            get { return (int)this["algorithmsMNLSwapNumIterationsForSeed"]; }
            set { this["algorithmsMNLSwapNumIterationsForSeed"] = value; }
        }

        /// <summary>
        /// Starts at 1 in all eight groups, the only swap iteration count whose default is the same
        /// everywhere.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public int algorithmsMNLSwapNumIterationsPerColumnStart
        {
            get { return (int)this["algorithmsMNLSwapNumIterationsPerColumnStart"]; }
            set { this["algorithmsMNLSwapNumIterationsPerColumnStart"] = value; }
        }

        /// <summary>
        /// Defaults by group: 40 for MNL, 5 for RP, EC and RPEC, and 3 for the panel groups and
        /// ModelAveraging.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("40")]
        public int algorithmsMNLSwapNumIterationsPerColumnWhenImprovement
        {
            get { return (int)this["algorithmsMNLSwapNumIterationsPerColumnWhenImprovement"]; }
            set { this["algorithmsMNLSwapNumIterationsPerColumnWhenImprovement"] = value; }
        }

        /// <summary>
        /// The MNL group starts at 10000, with an increment of 5000 in the next setting, so its
        /// default reset count is twice its increment; the RP, EC and RPEC groups start at 1000 for
        /// both, and the panel groups and ModelAveraging at 200 for both.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("10000")]
        public int algorithmsMNLSwapNumIterationsBeforeReset
        {
            get { return (int)this["algorithmsMNLSwapNumIterationsBeforeReset"]; }
            set { this["algorithmsMNLSwapNumIterationsBeforeReset"] = value; }
        }

        /// <summary>
        /// A separate int from the reset count; neither setter relates the two values or checks
        /// them against each other.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("5000")]
        public int algorithmsMNLSwapNumIterationsBeforeResetIncrement
        {
            get { return (int)this["algorithmsMNLSwapNumIterationsBeforeResetIncrement"]; }
            set { this["algorithmsMNLSwapNumIterationsBeforeResetIncrement"] = value; }
        }

        /// <summary>
        /// Starts at 20000 in all eight groups; no setter here keeps the groups equal once a user
        /// changes one of them.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("20000")]
        public int algorithmsMNLFederovCandidateSetSize
        {
            get { return (int)this["algorithmsMNLFederovCandidateSetSize"]; }
            set { this["algorithmsMNLFederovCandidateSetSize"] = value; }
        }

        /// <summary>
        /// Starts at 200 in all eight groups.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public int algorithmsMNLFederovMaxIterations
        {
            get { return (int)this["algorithmsMNLFederovMaxIterations"]; }
            set { this["algorithmsMNLFederovMaxIterations"] = value; }
        }

        /// <summary>
        /// A double starting at 0.001 in all eight groups; the text "0.001" is converted to a
        /// double when no saved value exists.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0.001")]
        public double algorithmsMNLGreedyStepSize
        {
            // The (double) cast unboxes only a double, so an int written under this key through
            // the indexer, such as 1, makes the read throw; the typed setter avoids this because
            // an int argument is converted to double before it is boxed.
            get { return (double)this["algorithmsMNLGreedyStepSize"]; }
            set { this["algorithmsMNLGreedyStepSize"] = value; }
        }

        /// <summary>
        /// Starts at 0.001 in all eight groups, equal to the greedy step size, though the two are
        /// separate keys that can be changed independently.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0.001")]
        public double algorithmsMNLNelderMeadConvergence
        {
            get { return (double)this["algorithmsMNLNelderMeadConvergence"]; }
            set { this["algorithmsMNLNelderMeadConvergence"] = value; }
        }

        /// <summary>
        /// An int that starts at 2 in all eight groups.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("2")]
        public int algorithmsMNLNelderMeadMaxRuns
        {
            get { return (int)this["algorithmsMNLNelderMeadMaxRuns"]; }
            set { this["algorithmsMNLNelderMeadMaxRuns"] = value; }
        }

        /// <summary>
        /// A bool that starts as true in all eight groups; it is stored per group, so turning it
        /// off for MNL leaves the other seven groups unchanged.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool algorithmsMNLNelderMeadPostInterimDesigns
        {
            get { return (bool)this["algorithmsMNLNelderMeadPostInterimDesigns"]; }
            set { this["algorithmsMNLNelderMeadPostInterimDesigns"] = value; }
        }

        /// <summary>
        /// The RP group reuses the MNL names with an RP prefix but has its own defaults: 20 seed
        /// iterations, 1 per column at the start, 5 per column after an improvement, and 1000 both
        /// before reset and as the increment.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("20")]
        public int algorithmsRPSwapNumIterationsForSeed
        {
            get { return (int)this["algorithmsRPSwapNumIterationsForSeed"]; }
            set { this["algorithmsRPSwapNumIterationsForSeed"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public int algorithmsRPSwapNumIterationsPerColumnStart
        {
            get { return (int)this["algorithmsRPSwapNumIterationsPerColumnStart"]; }
            set { this["algorithmsRPSwapNumIterationsPerColumnStart"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("5")]
        public int algorithmsRPSwapNumIterationsPerColumnWhenImprovement
        {
            get { return (int)this["algorithmsRPSwapNumIterationsPerColumnWhenImprovement"]; }
            set { this["algorithmsRPSwapNumIterationsPerColumnWhenImprovement"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("1000")]
        public int algorithmsRPSwapNumIterationsBeforeReset
        {
            get { return (int)this["algorithmsRPSwapNumIterationsBeforeReset"]; }
            set { this["algorithmsRPSwapNumIterationsBeforeReset"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("1000")]
        public int algorithmsRPSwapNumIterationsBeforeResetIncrement
        {
            get { return (int)this["algorithmsRPSwapNumIterationsBeforeResetIncrement"]; }
            set { this["algorithmsRPSwapNumIterationsBeforeResetIncrement"] = value; }
        }

        /// <summary>
        /// Same default as the MNL candidate set size, 20000, but a separate key.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("20000")]
        public int algorithmsRPFederovCandidateSetSize
        {
            get { return (int)this["algorithmsRPFederovCandidateSetSize"]; }
            set { this["algorithmsRPFederovCandidateSetSize"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public int algorithmsRPFederovMaxIterations
        {
            get { return (int)this["algorithmsRPFederovMaxIterations"]; }
            set { this["algorithmsRPFederovMaxIterations"] = value; }
        }

        /// <summary>
        /// Starts at 0.001, like the greedy step size of every other group.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0.001")]
        public double algorithmsRPGreedyStepSize
        {
            get { return (double)this["algorithmsRPGreedyStepSize"]; }
            set { this["algorithmsRPGreedyStepSize"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0.001")]
        public double algorithmsRPNelderMeadConvergence
        {
            get { return (double)this["algorithmsRPNelderMeadConvergence"]; }
            set { this["algorithmsRPNelderMeadConvergence"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("2")]
        public int algorithmsRPNelderMeadMaxRuns
        {
            get { return (int)this["algorithmsRPNelderMeadMaxRuns"]; }
            set { this["algorithmsRPNelderMeadMaxRuns"] = value; }
        }

        /// <summary>
        /// Last of the eleven RP settings; it starts as true.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool algorithmsRPNelderMeadPostInterimDesigns
        {
            get { return (bool)this["algorithmsRPNelderMeadPostInterimDesigns"]; }
            set { this["algorithmsRPNelderMeadPostInterimDesigns"] = value; }
        }

        /// <summary>
        /// The RPPanel group has smaller swap defaults than RP: 10 seed iterations, 1 per column at
        /// the start, 3 after an improvement, and 200 both before reset and as the increment.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("10")]
        public int algorithmsRPPanelSwapNumIterationsForSeed
        {
            get { return (int)this["algorithmsRPPanelSwapNumIterationsForSeed"]; }
            set { this["algorithmsRPPanelSwapNumIterationsForSeed"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public int algorithmsRPPanelSwapNumIterationsPerColumnStart
        {
            get { return (int)this["algorithmsRPPanelSwapNumIterationsPerColumnStart"]; }
            set { this["algorithmsRPPanelSwapNumIterationsPerColumnStart"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("3")]
        public int algorithmsRPPanelSwapNumIterationsPerColumnWhenImprovement
        {
            get { return (int)this["algorithmsRPPanelSwapNumIterationsPerColumnWhenImprovement"]; }
            set { this["algorithmsRPPanelSwapNumIterationsPerColumnWhenImprovement"] = value; }
        }

        /// <summary>
        /// For RPPanel the reset count and the increment start equal, at 200, as they do in RP at
        /// 1000.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public int algorithmsRPPanelSwapNumIterationsBeforeReset
        {
            get { return (int)this["algorithmsRPPanelSwapNumIterationsBeforeReset"]; }
            set { this["algorithmsRPPanelSwapNumIterationsBeforeReset"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public int algorithmsRPPanelSwapNumIterationsBeforeResetIncrement
        {
            get { return (int)this["algorithmsRPPanelSwapNumIterationsBeforeResetIncrement"]; }
            set { this["algorithmsRPPanelSwapNumIterationsBeforeResetIncrement"] = value; }
        }

        /// <summary>
        /// The candidate set size and the maximum iterations keep the same 20000 and 200 defaults
        /// here as in the groups without a panel prefix.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("20000")]
        public int algorithmsRPPanelFederovCandidateSetSize
        {
            get { return (int)this["algorithmsRPPanelFederovCandidateSetSize"]; }
            set { this["algorithmsRPPanelFederovCandidateSetSize"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public int algorithmsRPPanelFederovMaxIterations
        {
            get { return (int)this["algorithmsRPPanelFederovMaxIterations"]; }
            set { this["algorithmsRPPanelFederovMaxIterations"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0.001")]
        public double algorithmsRPPanelGreedyStepSize
        {
            get { return (double)this["algorithmsRPPanelGreedyStepSize"]; }
            set { this["algorithmsRPPanelGreedyStepSize"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0.001")]
        public double algorithmsRPPanelNelderMeadConvergence
        {
            get { return (double)this["algorithmsRPPanelNelderMeadConvergence"]; }
            set { this["algorithmsRPPanelNelderMeadConvergence"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("2")]
        public int algorithmsRPPanelNelderMeadMaxRuns
        {
            get { return (int)this["algorithmsRPPanelNelderMeadMaxRuns"]; }
            set { this["algorithmsRPPanelNelderMeadMaxRuns"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool algorithmsRPPanelNelderMeadPostInterimDesigns
        {
            get { return (bool)this["algorithmsRPPanelNelderMeadPostInterimDesigns"]; }
            set { this["algorithmsRPPanelNelderMeadPostInterimDesigns"] = value; }
        }

        /// <summary>
        /// The EC swap defaults equal the RP group's exactly (20, 1, 5, 1000, 1000), but they are
        /// stored under their own keys, so editing an RP value leaves the matching EC value as it
        /// was.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("20")]
        public int algorithmsECSwapNumIterationsForSeed
        {
            get { return (int)this["algorithmsECSwapNumIterationsForSeed"]; }
            set { this["algorithmsECSwapNumIterationsForSeed"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public int algorithmsECSwapNumIterationsPerColumnStart
        {
            get { return (int)this["algorithmsECSwapNumIterationsPerColumnStart"]; }
            set { this["algorithmsECSwapNumIterationsPerColumnStart"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("5")]
        public int algorithmsECSwapNumIterationsPerColumnWhenImprovement
        {
            get { return (int)this["algorithmsECSwapNumIterationsPerColumnWhenImprovement"]; }
            set { this["algorithmsECSwapNumIterationsPerColumnWhenImprovement"] = value; }
        }

        /// <summary>
        /// Starts at 1000, like the RP reset count.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("1000")]
        public int algorithmsECSwapNumIterationsBeforeReset
        {
            get { return (int)this["algorithmsECSwapNumIterationsBeforeReset"]; }
            set { this["algorithmsECSwapNumIterationsBeforeReset"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("1000")]
        public int algorithmsECSwapNumIterationsBeforeResetIncrement
        {
            get { return (int)this["algorithmsECSwapNumIterationsBeforeResetIncrement"]; }
            set { this["algorithmsECSwapNumIterationsBeforeResetIncrement"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("20000")]
        public int algorithmsECFederovCandidateSetSize
        {
            get { return (int)this["algorithmsECFederovCandidateSetSize"]; }
            set { this["algorithmsECFederovCandidateSetSize"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public int algorithmsECFederovMaxIterations
        {
            get { return (int)this["algorithmsECFederovMaxIterations"]; }
            set { this["algorithmsECFederovMaxIterations"] = value; }
        }

        /// <summary>
        /// 0.001, like every greedy step size default in this class.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0.001")]
        public double algorithmsECGreedyStepSize
        {
            get { return (double)this["algorithmsECGreedyStepSize"]; }
            set { this["algorithmsECGreedyStepSize"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0.001")]
        public double algorithmsECNelderMeadConvergence
        {
            get { return (double)this["algorithmsECNelderMeadConvergence"]; }
            set { this["algorithmsECNelderMeadConvergence"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("2")]
        public int algorithmsECNelderMeadMaxRuns
        {
            get { return (int)this["algorithmsECNelderMeadMaxRuns"]; }
            set { this["algorithmsECNelderMeadMaxRuns"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool algorithmsECNelderMeadPostInterimDesigns
        {
            get { return (bool)this["algorithmsECNelderMeadPostInterimDesigns"]; }
            set { this["algorithmsECNelderMeadPostInterimDesigns"] = value; }
        }

        /// <summary>
        /// ECPanel repeats the RPPanel swap defaults (10, 1, 3, 200, 200) under its own ECPanel
        /// keys.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("10")]
        public int algorithmsECPanelSwapNumIterationsForSeed
        {
            get { return (int)this["algorithmsECPanelSwapNumIterationsForSeed"]; }
            set { this["algorithmsECPanelSwapNumIterationsForSeed"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public int algorithmsECPanelSwapNumIterationsPerColumnStart
        {
            get { return (int)this["algorithmsECPanelSwapNumIterationsPerColumnStart"]; }
            set { this["algorithmsECPanelSwapNumIterationsPerColumnStart"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("3")]
        public int algorithmsECPanelSwapNumIterationsPerColumnWhenImprovement
        {
            get { return (int)this["algorithmsECPanelSwapNumIterationsPerColumnWhenImprovement"]; }
            set { this["algorithmsECPanelSwapNumIterationsPerColumnWhenImprovement"] = value; }
        }

        /// <summary>
        /// Starts at 200, and its increment in the next setting also starts at 200.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public int algorithmsECPanelSwapNumIterationsBeforeReset
        {
            get { return (int)this["algorithmsECPanelSwapNumIterationsBeforeReset"]; }
            set { this["algorithmsECPanelSwapNumIterationsBeforeReset"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public int algorithmsECPanelSwapNumIterationsBeforeResetIncrement
        {
            get { return (int)this["algorithmsECPanelSwapNumIterationsBeforeResetIncrement"]; }
            set { this["algorithmsECPanelSwapNumIterationsBeforeResetIncrement"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("20000")]
        public int algorithmsECPanelFederovCandidateSetSize
        {
            get { return (int)this["algorithmsECPanelFederovCandidateSetSize"]; }
            set { this["algorithmsECPanelFederovCandidateSetSize"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public int algorithmsECPanelFederovMaxIterations
        {
            get { return (int)this["algorithmsECPanelFederovMaxIterations"]; }
            set { this["algorithmsECPanelFederovMaxIterations"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0.001")]
        public double algorithmsECPanelGreedyStepSize
        {
            get { return (double)this["algorithmsECPanelGreedyStepSize"]; }
            set { this["algorithmsECPanelGreedyStepSize"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0.001")]
        public double algorithmsECPanelNelderMeadConvergence
        {
            get { return (double)this["algorithmsECPanelNelderMeadConvergence"]; }
            set { this["algorithmsECPanelNelderMeadConvergence"] = value; }
        }

        /// <summary>
        /// Starts at 2 Nelder-Mead runs, as in every group.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("2")]
        public int algorithmsECPanelNelderMeadMaxRuns
        {
            get { return (int)this["algorithmsECPanelNelderMeadMaxRuns"]; }
            set { this["algorithmsECPanelNelderMeadMaxRuns"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool algorithmsECPanelNelderMeadPostInterimDesigns
        {
            get { return (bool)this["algorithmsECPanelNelderMeadPostInterimDesigns"]; }
            set { this["algorithmsECPanelNelderMeadPostInterimDesigns"] = value; }
        }

        /// <summary>
        /// RPEC takes the same swap defaults as RP and EC (20, 1, 5, 1000, 1000); all three groups
        /// are stored separately.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("20")]
        public int algorithmsRPECSwapNumIterationsForSeed
        {
            get { return (int)this["algorithmsRPECSwapNumIterationsForSeed"]; }
            set { this["algorithmsRPECSwapNumIterationsForSeed"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public int algorithmsRPECSwapNumIterationsPerColumnStart
        {
            get { return (int)this["algorithmsRPECSwapNumIterationsPerColumnStart"]; }
            set { this["algorithmsRPECSwapNumIterationsPerColumnStart"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("5")]
        public int algorithmsRPECSwapNumIterationsPerColumnWhenImprovement
        {
            get { return (int)this["algorithmsRPECSwapNumIterationsPerColumnWhenImprovement"]; }
            set { this["algorithmsRPECSwapNumIterationsPerColumnWhenImprovement"] = value; }
        }

        /// <summary>
        /// Starts at 1000 with an increment of 1000, as in the RP and EC groups.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("1000")]
        public int algorithmsRPECSwapNumIterationsBeforeReset
        {
            get { return (int)this["algorithmsRPECSwapNumIterationsBeforeReset"]; }
            set { this["algorithmsRPECSwapNumIterationsBeforeReset"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("1000")]
        public int algorithmsRPECSwapNumIterationsBeforeResetIncrement
        {
            get { return (int)this["algorithmsRPECSwapNumIterationsBeforeResetIncrement"]; }
            set { this["algorithmsRPECSwapNumIterationsBeforeResetIncrement"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("20000")]
        public int algorithmsRPECFederovCandidateSetSize
        {
            get { return (int)this["algorithmsRPECFederovCandidateSetSize"]; }
            set { this["algorithmsRPECFederovCandidateSetSize"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public int algorithmsRPECFederovMaxIterations
        {
            get { return (int)this["algorithmsRPECFederovMaxIterations"]; }
            set { this["algorithmsRPECFederovMaxIterations"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0.001")]
        public double algorithmsRPECGreedyStepSize
        {
            get { return (double)this["algorithmsRPECGreedyStepSize"]; }
            set { this["algorithmsRPECGreedyStepSize"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0.001")]
        public double algorithmsRPECNelderMeadConvergence
        {
            get { return (double)this["algorithmsRPECNelderMeadConvergence"]; }
            set { this["algorithmsRPECNelderMeadConvergence"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("2")]
        public int algorithmsRPECNelderMeadMaxRuns
        {
            get { return (int)this["algorithmsRPECNelderMeadMaxRuns"]; }
            set { this["algorithmsRPECNelderMeadMaxRuns"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool algorithmsRPECNelderMeadPostInterimDesigns
        {
            get { return (bool)this["algorithmsRPECNelderMeadPostInterimDesigns"]; }
            set { this["algorithmsRPECNelderMeadPostInterimDesigns"] = value; }
        }

        /// <summary>
        /// RPECPanel follows the other panel groups, with 10 seed iterations, 1 and 3 per column,
        /// and 200 both before reset and as the increment.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("10")]
        public int algorithmsRPECPanelSwapNumIterationsForSeed
        {
            get { return (int)this["algorithmsRPECPanelSwapNumIterationsForSeed"]; }
            set { this["algorithmsRPECPanelSwapNumIterationsForSeed"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public int algorithmsRPECPanelSwapNumIterationsPerColumnStart
        {
            get { return (int)this["algorithmsRPECPanelSwapNumIterationsPerColumnStart"]; }
            set { this["algorithmsRPECPanelSwapNumIterationsPerColumnStart"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("3")]
        public int algorithmsRPECPanelSwapNumIterationsPerColumnWhenImprovement
        {
            get { return (int)this["algorithmsRPECPanelSwapNumIterationsPerColumnWhenImprovement"]; }
            set { this["algorithmsRPECPanelSwapNumIterationsPerColumnWhenImprovement"] = value; }
        }

        /// <summary>
        /// Starts at 200, equal to its increment.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public int algorithmsRPECPanelSwapNumIterationsBeforeReset
        {
            get { return (int)this["algorithmsRPECPanelSwapNumIterationsBeforeReset"]; }
            set { this["algorithmsRPECPanelSwapNumIterationsBeforeReset"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public int algorithmsRPECPanelSwapNumIterationsBeforeResetIncrement
        {
            get { return (int)this["algorithmsRPECPanelSwapNumIterationsBeforeResetIncrement"]; }
            set { this["algorithmsRPECPanelSwapNumIterationsBeforeResetIncrement"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("20000")]
        public int algorithmsRPECPanelFederovCandidateSetSize
        {
            get { return (int)this["algorithmsRPECPanelFederovCandidateSetSize"]; }
            set { this["algorithmsRPECPanelFederovCandidateSetSize"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public int algorithmsRPECPanelFederovMaxIterations
        {
            get { return (int)this["algorithmsRPECPanelFederovMaxIterations"]; }
            set { this["algorithmsRPECPanelFederovMaxIterations"] = value; }
        }

        /// <summary>
        /// 0.001, as in the other seven groups.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0.001")]
        public double algorithmsRPECPanelGreedyStepSize
        {
            get { return (double)this["algorithmsRPECPanelGreedyStepSize"]; }
            set { this["algorithmsRPECPanelGreedyStepSize"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0.001")]
        public double algorithmsRPECPanelNelderMeadConvergence
        {
            get { return (double)this["algorithmsRPECPanelNelderMeadConvergence"]; }
            set { this["algorithmsRPECPanelNelderMeadConvergence"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("2")]
        public int algorithmsRPECPanelNelderMeadMaxRuns
        {
            get { return (int)this["algorithmsRPECPanelNelderMeadMaxRuns"]; }
            set { this["algorithmsRPECPanelNelderMeadMaxRuns"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool algorithmsRPECPanelNelderMeadPostInterimDesigns
        {
            get { return (bool)this["algorithmsRPECPanelNelderMeadPostInterimDesigns"]; }
            set { this["algorithmsRPECPanelNelderMeadPostInterimDesigns"] = value; }
        }

        /// <summary>
        /// The ModelAveraging group has no panel prefix, yet its swap defaults match the panel
        /// groups (10, 1, 3, 200, 200) rather than RP, EC or RPEC; its other six defaults match
        /// every group.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("10")]
        public int algorithmsModelAveragingSwapNumIterationsForSeed
        {
            get { return (int)this["algorithmsModelAveragingSwapNumIterationsForSeed"]; }
            set { this["algorithmsModelAveragingSwapNumIterationsForSeed"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public int algorithmsModelAveragingSwapNumIterationsPerColumnStart
        {
            get { return (int)this["algorithmsModelAveragingSwapNumIterationsPerColumnStart"]; }
            set { this["algorithmsModelAveragingSwapNumIterationsPerColumnStart"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("3")]
        public int algorithmsModelAveragingSwapNumIterationsPerColumnWhenImprovement
        {
            get { return (int)this["algorithmsModelAveragingSwapNumIterationsPerColumnWhenImprovement"]; }
            set { this["algorithmsModelAveragingSwapNumIterationsPerColumnWhenImprovement"] = value; }
        }

        /// <summary>
        /// Starts at 200, like the reset counts of the panel groups.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public int algorithmsModelAveragingSwapNumIterationsBeforeReset
        {
            get { return (int)this["algorithmsModelAveragingSwapNumIterationsBeforeReset"]; }
            set { this["algorithmsModelAveragingSwapNumIterationsBeforeReset"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public int algorithmsModelAveragingSwapNumIterationsBeforeResetIncrement
        {
            get { return (int)this["algorithmsModelAveragingSwapNumIterationsBeforeResetIncrement"]; }
            set { this["algorithmsModelAveragingSwapNumIterationsBeforeResetIncrement"] = value; }
        }

        /// <summary>
        /// Starts at 20000, like the candidate set size of every other group.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("20000")]
        public int algorithmsModelAveragingFederovCandidateSetSize
        {
            get { return (int)this["algorithmsModelAveragingFederovCandidateSetSize"]; }
            set { this["algorithmsModelAveragingFederovCandidateSetSize"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public int algorithmsModelAveragingFederovMaxIterations
        {
            get { return (int)this["algorithmsModelAveragingFederovMaxIterations"]; }
            set { this["algorithmsModelAveragingFederovMaxIterations"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0.001")]
        public double algorithmsModelAveragingGreedyStepSize
        {
            get { return (double)this["algorithmsModelAveragingGreedyStepSize"]; }
            set { this["algorithmsModelAveragingGreedyStepSize"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0.001")]
        public double algorithmsModelAveragingNelderMeadConvergence
        {
            get { return (double)this["algorithmsModelAveragingNelderMeadConvergence"]; }
            set { this["algorithmsModelAveragingNelderMeadConvergence"] = value; }
        }

        /// <summary>
        /// Starts at 2, as in every group.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("2")]
        public int algorithmsModelAveragingNelderMeadMaxRuns
        {
            get { return (int)this["algorithmsModelAveragingNelderMeadMaxRuns"]; }
            set { this["algorithmsModelAveragingNelderMeadMaxRuns"] = value; }
        }

        /// <summary>
        /// The last setting in the class; like its seven counterparts in the other groups, it
        /// starts as true and is read back through a (bool) cast of the stored value.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool algorithmsModelAveragingNelderMeadPostInterimDesigns
        {
            get { return (bool)this["algorithmsModelAveragingNelderMeadPostInterimDesigns"]; }
            set { this["algorithmsModelAveragingNelderMeadPostInterimDesigns"] = value; }
        }
    }
}
