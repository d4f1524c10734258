/*
 * Keeps the program's settings in three copies and moves values between them. The copies are the
 * persisted Properties.Settings.Default store, the instance fields of a SettingsStore (with eight
 * AlgorithmSettings groups), and internal static Cached fields that can be read without an
 * instance. The constructor fills the statics from the store, and LoadFromSettings fills the
 * instance from the store. SaveToSettings writes the instance to the store and saves it,
 * CacheValues copies the instance into the statics, and ResetToDefaults overwrites only the
 * instance with fixed values. No copy follows another on its own, so a change meant for both the
 * store and the statics needs both SaveToSettings and CacheValues.
 */
using GemBox.Spreadsheet;
using Properties = Ngene.Properties;

/// <summary>
/// Each setting appears in several hand-written lists in this class: a Cached static, an instance
/// field or AlgorithmSettings member, and one line each in the constructor, LoadFromSettings,
/// SaveToSettings, CacheValues and ResetToDefaults. The spelling differs between lists, for example
/// Mnl against algorithmsMNL, csvFormat against CSVFormatting, and the lower-case key
/// openDataFilesWithColumnHeaders. Adding, renaming or removing a setting therefore means editing
/// every list. A missed line still compiles and leaves that one copy holding an old or default
/// value, with nothing to report it.
/// </summary>
public class SettingsStore
{
    /// <summary>
    /// Process-wide copies of every setting, shared by all SettingsStore instances rather than
    /// owned by one. Inside this class only two places write them: the constructor copies them from
    /// the persisted store, and CacheValues copies them from an instance. Every construction runs
    /// the first of these. So creating any SettingsStore, even one that is never used afterwards,
    /// replaces values an earlier CacheValues published with whatever the store last held.
    /// </summary>
    internal static int CachedNumSearchItemsRetainedInMemory;
    /// <summary>
    /// Like the other general statics in this first block, this one has an instance field and a
    /// public property with the same name minus the Cached prefix. The algorithm groups further
    /// down have no such properties and are reached through AlgorithmSettings members instead.
    /// </summary>
    internal static int CachedPrecision;
    /// <summary>
    /// The four recently-used sizes are copied as plain ints with no lower or upper bound applied
    /// anywhere in this class. Zero or a negative value passes through load, save and cache
    /// unchanged.
    /// </summary>
    internal static int CachedNumRecentlyUsedSyntax;
    internal static int CachedNumRecentlyUsedData;
    internal static int CachedNumRecentlyUsedDesigns;
    internal static int CachedNumRecentlyUsedProjects;
    /// <summary>
    /// Copied from the store key openDataFilesWithColumnHeaders, whose first letter is lower case
    /// unlike most other keys, so a search for the capitalised name will miss it.
    /// </summary>
    internal static bool CachedOpenDataFilesWithColumnHeaders;
    /// <summary>
    /// CsvType is not declared in this class. Because it is assigned directly to and from the
    /// store's CSVFormatting value with no cast, both sides must stay the same enum type. Changing
    /// either one breaks the constructor, LoadFromSettings and SaveToSettings together.
    /// </summary>
    internal static CsvType CachedCsvFormatting;
    /// <summary>
    /// CachedBdrawsType holds the raw int from the store. Nothing in this class maps that number to
    /// a draw method, so readers of this static interpret it themselves, and a stored value outside
    /// the range they expect is not caught here.
    /// </summary>
    internal static int CachedBdrawsType;
    internal static int CachedBdrawsNumRandom;
    internal static int CachedBdrawsNumHalton;
    /// <summary>
    /// The Random, Halton, Sobol, MLHS and Gauss counts are stored side by side, one per kind. This
    /// class keeps all of them whatever the draws type is, so switching type does not lose the
    /// counts set for the others.
    /// </summary>
    internal static int CachedBdrawsNumSobol;
    internal static int CachedBdrawsNumMLHS;
    internal static int CachedBdrawsNumGauss;
    /// <summary>
    /// The Remove counts exist only for Halton, Sobol and MLHS. Random and Gauss have no Remove
    /// setting in either the Bdraws or the Rdraws group.
    /// </summary>
    internal static int CachedBdrawsNumRemoveHalton;
    internal static int CachedBdrawsNumRemoveSobol;
    internal static int CachedBdrawsNumRemoveMLHS;
    /// <summary>
    /// Only the Bdraws group has a redraws percentage. The Rdraws group below stops at its three
    /// Remove counts, and every list in this class follows that same asymmetry.
    /// </summary>
    internal static int CachedBdrawsRedrawsPercentage;
    /// <summary>
    /// The Rdraws statics mirror the Bdraws ones name for name, apart from the missing redraws
    /// percentage. They are read from keys that differ only in the B or R prefix, so copying a
    /// Bdraws line and forgetting to change that letter would cross-wire the two groups.
    /// </summary>
    internal static int CachedRdrawsType;
    internal static int CachedRdrawsNumRandom;
    internal static int CachedRdrawsNumHalton;
    internal static int CachedRdrawsNumSobol;
    internal static int CachedRdrawsNumMLHS;
    internal static int CachedRdrawsNumGauss;
    internal static int CachedRdrawsNumRemoveHalton;
    internal static int CachedRdrawsNumRemoveSobol;
    internal static int CachedRdrawsNumRemoveMLHS;
    /// <summary>
    /// Each algorithm group has eleven cached values in the same order. They are five swap
    /// iteration counts, two Federov limits, the greedy step size, and three Nelder-Mead values.
    /// Only GreedyStepSize and NelderMeadConvergence are double and only
    /// NelderMeadPostInterimDesigns is bool. The static types must stay assignable both from the
    /// AlgorithmSettings members and from the store values.
    /// </summary>
    internal static int CachedMnlSwapNumIterationsForSeed;
    internal static int CachedMnlSwapNumIterationsPerColumnStart;
    internal static int CachedMnlSwapNumIterationsPerColumnWhenImprovement;
    internal static int CachedMnlSwapNumIterationsBeforeReset;
    internal static int CachedMnlSwapNumIterationsBeforeResetIncrement;
    internal static int CachedMnlFederovCandidateSetSize;
    internal static int CachedMnlFederovMaxIterations;
    /// <summary>
    /// Step size and convergence are kept as double. ResetToDefaults gives both 0.001 in every
    /// group, and nothing here rejects zero or negative numbers.
    /// </summary>
    internal static double CachedMnlGreedyStepSize;
    internal static double CachedMnlNelderMeadConvergence;
    internal static int CachedMnlNelderMeadMaxRuns;
    internal static bool CachedMnlNelderMeadPostInterimDesigns;
    /// <summary>
    /// Rp group, read from the algorithmsRP keys and copied from the Rp field. ResetToDefaults
    /// gives it 20 seed iterations, 1 per column at start, 5 per column on improvement and 1000 for
    /// both reset values.
    /// </summary>
    internal static int CachedRpSwapNumIterationsForSeed;
    internal static int CachedRpSwapNumIterationsPerColumnStart;
    internal static int CachedRpSwapNumIterationsPerColumnWhenImprovement;
    internal static int CachedRpSwapNumIterationsBeforeReset;
    internal static int CachedRpSwapNumIterationsBeforeResetIncrement;
    internal static int CachedRpFederovCandidateSetSize;
    internal static int CachedRpFederovMaxIterations;
    internal static double CachedRpGreedyStepSize;
    internal static double CachedRpNelderMeadConvergence;
    internal static int CachedRpNelderMeadMaxRuns;
    internal static bool CachedRpNelderMeadPostInterimDesigns;
    /// <summary>
    /// RpPanel group, read from the algorithmsRPPanel keys. Its reset swap values are 10, 1, 3, 200
    /// and 200, the same as the other panel groups and ModelAveraging.
    /// </summary>
    internal static int CachedRpPanelSwapNumIterationsForSeed;
    internal static int CachedRpPanelSwapNumIterationsPerColumnStart;
    internal static int CachedRpPanelSwapNumIterationsPerColumnWhenImprovement;
    internal static int CachedRpPanelSwapNumIterationsBeforeReset;
    internal static int CachedRpPanelSwapNumIterationsBeforeResetIncrement;
    internal static int CachedRpPanelFederovCandidateSetSize;
    internal static int CachedRpPanelFederovMaxIterations;
    internal static double CachedRpPanelGreedyStepSize;
    internal static double CachedRpPanelNelderMeadConvergence;
    internal static int CachedRpPanelNelderMeadMaxRuns;
    internal static bool CachedRpPanelNelderMeadPostInterimDesigns;
    /// <summary>
    /// Ec group, read from the algorithmsEC keys. Its reset swap values are 20, 1, 5, 1000 and
    /// 1000, matching Rp and RpEc.
    /// </summary>
    internal static int CachedEcSwapNumIterationsForSeed;
    internal static int CachedEcSwapNumIterationsPerColumnStart;
    internal static int CachedEcSwapNumIterationsPerColumnWhenImprovement;
    internal static int CachedEcSwapNumIterationsBeforeReset;
    internal static int CachedEcSwapNumIterationsBeforeResetIncrement;
    internal static int CachedEcFederovCandidateSetSize;
    internal static int CachedEcFederovMaxIterations;
    internal static double CachedEcGreedyStepSize;
    internal static double CachedEcNelderMeadConvergence;
    internal static int CachedEcNelderMeadMaxRuns;
    internal static bool CachedEcNelderMeadPostInterimDesigns;
    /// <summary>
    /// EcPanel group, read from the algorithmsECPanel keys, with the same reset values as RpPanel.
    /// </summary>
    internal static int CachedEcPanelSwapNumIterationsForSeed;
    internal static int CachedEcPanelSwapNumIterationsPerColumnStart;
    internal static int CachedEcPanelSwapNumIterationsPerColumnWhenImprovement;
    internal static int CachedEcPanelSwapNumIterationsBeforeReset;
    internal static int CachedEcPanelSwapNumIterationsBeforeResetIncrement;
    internal static int CachedEcPanelFederovCandidateSetSize;
    internal static int CachedEcPanelFederovMaxIterations;
    internal static double CachedEcPanelGreedyStepSize;
    internal static double CachedEcPanelNelderMeadConvergence;
    internal static int CachedEcPanelNelderMeadMaxRuns;
    internal static bool CachedEcPanelNelderMeadPostInterimDesigns;
    /// <summary>
    /// RpEc group. The store keys run the two prefixes together as algorithmsRPEC, while these
    /// statics and the instance field use RpEc.
    /// </summary>
    internal static int CachedRpEcSwapNumIterationsForSeed;
    internal static int CachedRpEcSwapNumIterationsPerColumnStart;
    internal static int CachedRpEcSwapNumIterationsPerColumnWhenImprovement;
    internal static int CachedRpEcSwapNumIterationsBeforeReset;
    internal static int CachedRpEcSwapNumIterationsBeforeResetIncrement;
    internal static int CachedRpEcFederovCandidateSetSize;
    internal static int CachedRpEcFederovMaxIterations;
    internal static double CachedRpEcGreedyStepSize;
    internal static double CachedRpEcNelderMeadConvergence;
    internal static int CachedRpEcNelderMeadMaxRuns;
    internal static bool CachedRpEcNelderMeadPostInterimDesigns;
    /// <summary>
    /// RpEcPanel group, read from the algorithmsRPECPanel keys. It sits next to RpEc and its names
    /// differ only by the Panel suffix, so the two are easy to swap by mistake when editing the
    /// lists.
    /// </summary>
    internal static int CachedRpEcPanelSwapNumIterationsForSeed;
    internal static int CachedRpEcPanelSwapNumIterationsPerColumnStart;
    internal static int CachedRpEcPanelSwapNumIterationsPerColumnWhenImprovement;
    internal static int CachedRpEcPanelSwapNumIterationsBeforeReset;
    internal static int CachedRpEcPanelSwapNumIterationsBeforeResetIncrement;
    internal static int CachedRpEcPanelFederovCandidateSetSize;
    internal static int CachedRpEcPanelFederovMaxIterations;
    internal static double CachedRpEcPanelGreedyStepSize;
    internal static double CachedRpEcPanelNelderMeadConvergence;
    internal static int CachedRpEcPanelNelderMeadMaxRuns;
    internal static bool CachedRpEcPanelNelderMeadPostInterimDesigns;
    /// <summary>
    /// ModelAveraging group, read from the algorithmsModelAveraging keys. It is the one group whose
    /// key spells its name out in mixed case rather than as upper-case letters. Its reset values
    /// match the panel groups.
    /// </summary>
    internal static int CachedModelAveragingSwapNumIterationsForSeed;
    internal static int CachedModelAveragingSwapNumIterationsPerColumnStart;
    internal static int CachedModelAveragingSwapNumIterationsPerColumnWhenImprovement;
    internal static int CachedModelAveragingSwapNumIterationsBeforeReset;
    internal static int CachedModelAveragingSwapNumIterationsBeforeResetIncrement;
    internal static int CachedModelAveragingFederovCandidateSetSize;
    internal static int CachedModelAveragingFederovMaxIterations;
    internal static double CachedModelAveragingGreedyStepSize;
    internal static double CachedModelAveragingNelderMeadConvergence;
    internal static int CachedModelAveragingNelderMeadMaxRuns;
    internal static bool CachedModelAveragingNelderMeadPostInterimDesigns;

    /// <summary>
    /// Instance copies, edited through the properties below or through the AlgorithmSettings
    /// fields. The constructor does not read the persisted store into them. A new instance
    /// therefore holds these initializer values until LoadFromSettings runs, and if
    /// LoadFromSettings is not called first, SaveToSettings would write these initial values over
    /// whatever was saved.
    /// </summary>
    private int numSearchItemsRetainedInMemory = 10;
    private int precision = 6;
    private int numRecentlyUsedSyntax = 6;
    private int numRecentlyUsedData = 6;
    private int numRecentlyUsedDesigns = 6;
    private int numRecentlyUsedProjects = 6;
    private bool openDataFilesWithColumnHeaders = true;
    /// <summary>
    /// CommaDelimited is also the value ResetToDefaults restores, so a fresh instance and a reset
    /// one agree on CSV format.
    /// </summary>
    private CsvType csvFormat = CsvType.CommaDelimited;
    /// <summary>
    /// A raw int with the same starting value as in ResetToDefaults. This class never checks it
    /// against a list of known draw types.
    /// </summary>
    private int bDrawsType = 2;
    private int bDrawsNumRandom = 200;
    private int bDrawsNumHalton = 200;
    private int bDrawsNumSobol = 200;
    private int bDrawsNumMLHS = 200;
    private int bDrawsNumGauss = 3;
    private int bDrawsNumRemoveHalton = 200;
    private int bDrawsNumRemoveSobol = 200;
    private int bDrawsNumRemoveMLHS = 200;
    /// <summary>
    /// No initializer, so C# starts it at 0, the same value ResetToDefaults assigns.
    /// </summary>
    private int bDrawsRedrawsPercentage;
    private int rDrawsType = 2;
    private int rDrawsNumRandom = 200;
    private int rDrawsNumHalton = 200;
    private int rDrawsNumSobol = 200;
    private int rDrawsNumMLHS = 200;
    private int rDrawsNumGauss = 3;
    private int rDrawsNumRemoveHalton = 200;
    private int rDrawsNumRemoveSobol = 200;
    private int rDrawsNumRemoveMLHS = 200;
    /// <summary>
    /// Eight tuning objects, each created with whatever AlgorithmSettings' own constructor sets.
    /// This class puts its values into them only in LoadFromSettings or ResetToDefaults. They are
    /// public mutable fields. The load, save, cache and reset methods all go through whatever
    /// object each field refers to when called. Assigning one object to two fields makes those
    /// groups share values, and assigning null makes those four methods throw
    /// NullReferenceException partway through.
    /// </summary>
    public AlgorithmSettings Mnl = new AlgorithmSettings();
    public AlgorithmSettings Rp = new AlgorithmSettings();
    public AlgorithmSettings RpPanel = new AlgorithmSettings();
    public AlgorithmSettings Ec = new AlgorithmSettings();
    public AlgorithmSettings EcPanel = new AlgorithmSettings();
    public AlgorithmSettings RpEc = new AlgorithmSettings();
    public AlgorithmSettings RpEcPanel = new AlgorithmSettings();
    /// <summary>
    /// Last of the eight groups. Every list in the methods below walks them in this declaration
    /// order, which makes a missing or extra line easier to spot when comparing lists.
    /// </summary>
    public AlgorithmSettings ModelAveraging = new AlgorithmSettings();

    /// <summary>
    /// Plain pass-through properties with no range checks. Zero, negative or very large values are
    /// stored exactly as given, then saved and cached unchanged, so any validation has to happen
    /// before the setter is called.
    /// </summary>
    public int NumSearchItemsRetainedInMemory { get { return numSearchItemsRetainedInMemory; } set { numSearchItemsRetainedInMemory = value; } }
    public int Precision { get { return precision; } set { precision = value; } }
    public int NumRecentlyUsedSyntax { get { return numRecentlyUsedSyntax; } set { numRecentlyUsedSyntax = value; } }
    public int NumRecentlyUsedData { get { return numRecentlyUsedData; } set { numRecentlyUsedData = value; } }
    public int NumRecentlyUsedDesigns { get { return numRecentlyUsedDesigns; } set { numRecentlyUsedDesigns = value; } }
    public int NumRecentlyUsedProjects { get { return numRecentlyUsedProjects; } set { numRecentlyUsedProjects = value; } }
    public bool OpenDataFilesWithColumnHeaders { get { return openDataFilesWithColumnHeaders; } set { openDataFilesWithColumnHeaders = value; } }
    /// <summary>
    /// The public name CsvFormatting, the field csvFormat and the store key CSVFormatting all refer
    /// to the same value.
    /// </summary>
    public CsvType CsvFormatting { get { return csvFormat; } set { csvFormat = value; } }
    /// <summary>
    /// The Bdraws properties expose exactly the fields declared above, in the same order, including
    /// the redraws percentage that the Rdraws group lacks.
    /// </summary>
    public int BdrawsType { get { return bDrawsType; } set { bDrawsType = value; } }
    public int BdrawsNumRandom { get { return bDrawsNumRandom; } set { bDrawsNumRandom = value; } }
    public int BdrawsNumHalton { get { return bDrawsNumHalton; } set { bDrawsNumHalton = value; } }
    public int BdrawsNumSobol { get { return bDrawsNumSobol; } set { bDrawsNumSobol = value; } }
    public int BdrawsNumMLHS { get { return bDrawsNumMLHS; } set { bDrawsNumMLHS = value; } }
    public int BdrawsNumGauss { get { return bDrawsNumGauss; } set { bDrawsNumGauss = value; } }
    public int BdrawsNumRemoveHalton { get { return bDrawsNumRemoveHalton; } set { bDrawsNumRemoveHalton = value; } }
    public int BdrawsNumRemoveSobol { get { return bDrawsNumRemoveSobol; } set { bDrawsNumRemoveSobol = value; } }
    public int BdrawsNumRemoveMLHS { get { return bDrawsNumRemoveMLHS; } set { bDrawsNumRemoveMLHS = value; } }
    public int BdrawsRedrawsPercentage { get { return bDrawsRedrawsPercentage; } set { bDrawsRedrawsPercentage = value; } }
    /// <summary>
    /// The Rdraws properties end at RdrawsNumRemoveMLHS; there is no RdrawsRedrawsPercentage
    /// property or field.
    /// </summary>
    public int RdrawsType { get { return rDrawsType; } set { rDrawsType = value; } }
    public int RdrawsNumRandom { get { return rDrawsNumRandom; } set { rDrawsNumRandom = value; } }
    public int RdrawsNumHalton { get { return rDrawsNumHalton; } set { rDrawsNumHalton = value; } }
    public int RdrawsNumSobol { get { return rDrawsNumSobol; } set { rDrawsNumSobol = value; } }
    public int RdrawsNumMLHS { get { return rDrawsNumMLHS; } set { rDrawsNumMLHS = value; } }
    public int RdrawsNumGauss { get { return rDrawsNumGauss; } set { rDrawsNumGauss = value; } }
    public int RdrawsNumRemoveHalton { get { return rDrawsNumRemoveHalton; } set { rDrawsNumRemoveHalton = value; } }
    public int RdrawsNumRemoveSobol { get { return rDrawsNumRemoveSobol; } set { rDrawsNumRemoveSobol = value; } }
    public int RdrawsNumRemoveMLHS { get { return rDrawsNumRemoveMLHS; } set { rDrawsNumRemoveMLHS = value; } }

    /// <summary>
    /// Fills only the static Cached fields from the persisted store. The instance fields and the
    /// eight AlgorithmSettings objects keep their starting values. Because the statics are shared,
    /// each construction also overwrites whatever CacheValues last published. After the constructor
    /// returns, the statics match the saved store even if they had been set to unsaved values
    /// before.
    /// </summary>
    public SettingsStore()
    {
        // Things that we're happy to initialise with when SettingsStore object is constructed
        CachedNumSearchItemsRetainedInMemory = Properties.Settings.Default.NumSearchItemsRetainedInMemory;
        CachedPrecision = Properties.Settings.Default.Precision;
        CachedNumRecentlyUsedSyntax = Properties.Settings.Default.NumRecentlyUsedSyntax;
        CachedNumRecentlyUsedData = Properties.Settings.Default.NumRecentlyUsedData;
        CachedNumRecentlyUsedDesigns = Properties.Settings.Default.NumRecentlyUsedDesigns;
        CachedNumRecentlyUsedProjects = Properties.Settings.Default.NumRecentlyUsedProjects;
        // This key is the only one in the list that starts with a lower-case letter; it must stay
        // spelled that way in every method that reads or writes it.
        CachedOpenDataFilesWithColumnHeaders = Properties.Settings.Default.openDataFilesWithColumnHeaders;
        CachedCsvFormatting = Properties.Settings.Default.CSVFormatting;
        // The Bdraws block is copied in the same field order used by LoadFromSettings,
        // SaveToSettings and CacheValues, which makes a line-by-line comparison of the four
        // methods practical.
        CachedBdrawsType = Properties.Settings.Default.BdrawsType;
        CachedBdrawsNumRandom = Properties.Settings.Default.BdrawsNumRandom;
        CachedBdrawsNumHalton = Properties.Settings.Default.BdrawsNumHalton;
        CachedBdrawsNumSobol = Properties.Settings.Default.BdrawsNumSobol;
        CachedBdrawsNumMLHS = Properties.Settings.Default.BdrawsNumMLHS;
        CachedBdrawsNumGauss = Properties.Settings.Default.BdrawsNumGauss;
        CachedBdrawsNumRemoveHalton = Properties.Settings.Default.BdrawsNumRemoveHalton;
        CachedBdrawsNumRemoveSobol = Properties.Settings.Default.BdrawsNumRemoveSobol;
        CachedBdrawsNumRemoveMLHS = Properties.Settings.Default.BdrawsNumRemoveMLHS;
        // The redraws percentage is read for Bdraws only; the Rdraws lines that follow have no
        // matching key.
        CachedBdrawsRedrawsPercentage = Properties.Settings.Default.BdrawsRedrawsPercentage;
        CachedRdrawsType = Properties.Settings.Default.RdrawsType;
        CachedRdrawsNumRandom = Properties.Settings.Default.RdrawsNumRandom;
        CachedRdrawsNumHalton = Properties.Settings.Default.RdrawsNumHalton;
        CachedRdrawsNumSobol = Properties.Settings.Default.RdrawsNumSobol;
        CachedRdrawsNumMLHS = Properties.Settings.Default.RdrawsNumMLHS;
        CachedRdrawsNumGauss = Properties.Settings.Default.RdrawsNumGauss;
        CachedRdrawsNumRemoveHalton = Properties.Settings.Default.RdrawsNumRemoveHalton;
        CachedRdrawsNumRemoveSobol = Properties.Settings.Default.RdrawsNumRemoveSobol;
        CachedRdrawsNumRemoveMLHS = Properties.Settings.Default.RdrawsNumRemoveMLHS;
        // From here each algorithm group is read key by key. The store keys use upper-case
        // prefixes (MNL, RP, RPPanel, EC, ECPanel, RPEC, RPECPanel, ModelAveraging) while the
        // statics use Mnl, Rp, RpPanel, Ec, EcPanel, RpEc, RpEcPanel and ModelAveraging.
        CachedMnlSwapNumIterationsForSeed = Properties.Settings.Default.algorithmsMNLSwapNumIterationsForSeed;
        CachedMnlSwapNumIterationsPerColumnStart = Properties.Settings.Default.algorithmsMNLSwapNumIterationsPerColumnStart;
        CachedMnlSwapNumIterationsPerColumnWhenImprovement = Properties.Settings.Default.algorithmsMNLSwapNumIterationsPerColumnWhenImprovement;
        CachedMnlSwapNumIterationsBeforeReset = Properties.Settings.Default.algorithmsMNLSwapNumIterationsBeforeReset;
        CachedMnlSwapNumIterationsBeforeResetIncrement = Properties.Settings.Default.algorithmsMNLSwapNumIterationsBeforeResetIncrement;
        CachedMnlFederovCandidateSetSize = Properties.Settings.Default.algorithmsMNLFederovCandidateSetSize;
        CachedMnlFederovMaxIterations = Properties.Settings.Default.algorithmsMNLFederovMaxIterations;
        // The double values are copied straight across. The store and the static must agree on
        // type, or the assignment here and the one in LoadFromSettings will not compile.
        CachedMnlGreedyStepSize = Properties.Settings.Default.algorithmsMNLGreedyStepSize;
        CachedMnlNelderMeadConvergence = Properties.Settings.Default.algorithmsMNLNelderMeadConvergence;
        CachedMnlNelderMeadMaxRuns = Properties.Settings.Default.algorithmsMNLNelderMeadMaxRuns;
        CachedMnlNelderMeadPostInterimDesigns = Properties.Settings.Default.algorithmsMNLNelderMeadPostInterimDesigns;
        CachedRpSwapNumIterationsForSeed = Properties.Settings.Default.algorithmsRPSwapNumIterationsForSeed;
        CachedRpSwapNumIterationsPerColumnStart = Properties.Settings.Default.algorithmsRPSwapNumIterationsPerColumnStart;
        CachedRpSwapNumIterationsPerColumnWhenImprovement = Properties.Settings.Default.algorithmsRPSwapNumIterationsPerColumnWhenImprovement;
        CachedRpSwapNumIterationsBeforeReset = Properties.Settings.Default.algorithmsRPSwapNumIterationsBeforeReset;
        CachedRpSwapNumIterationsBeforeResetIncrement = Properties.Settings.Default.algorithmsRPSwapNumIterationsBeforeResetIncrement;
        CachedRpFederovCandidateSetSize = Properties.Settings.Default.algorithmsRPFederovCandidateSetSize;
        CachedRpFederovMaxIterations = Properties.Settings.Default.algorithmsRPFederovMaxIterations;
        CachedRpGreedyStepSize = Properties.Settings.Default.algorithmsRPGreedyStepSize;
        CachedRpNelderMeadConvergence = Properties.Settings.Default.algorithmsRPNelderMeadConvergence;
        CachedRpNelderMeadMaxRuns = Properties.Settings.Default.algorithmsRPNelderMeadMaxRuns;
        CachedRpNelderMeadPostInterimDesigns = Properties.Settings.Default.algorithmsRPNelderMeadPostInterimDesigns;
        CachedRpPanelSwapNumIterationsForSeed = Properties.Settings.Default.algorithmsRPPanelSwapNumIterationsForSeed;
        CachedRpPanelSwapNumIterationsPerColumnStart = Properties.Settings.Default.algorithmsRPPanelSwapNumIterationsPerColumnStart;
        CachedRpPanelSwapNumIterationsPerColumnWhenImprovement = Properties.Settings.Default.algorithmsRPPanelSwapNumIterationsPerColumnWhenImprovement;
        CachedRpPanelSwapNumIterationsBeforeReset = Properties.Settings.Default.algorithmsRPPanelSwapNumIterationsBeforeReset;
        CachedRpPanelSwapNumIterationsBeforeResetIncrement = Properties.Settings.Default.algorithmsRPPanelSwapNumIterationsBeforeResetIncrement;
        CachedRpPanelFederovCandidateSetSize = Properties.Settings.Default.algorithmsRPPanelFederovCandidateSetSize;
        CachedRpPanelFederovMaxIterations = Properties.Settings.Default.algorithmsRPPanelFederovMaxIterations;
        CachedRpPanelGreedyStepSize = Properties.Settings.Default.algorithmsRPPanelGreedyStepSize;
        CachedRpPanelNelderMeadConvergence = Properties.Settings.Default.algorithmsRPPanelNelderMeadConvergence;
        CachedRpPanelNelderMeadMaxRuns = Properties.Settings.Default.algorithmsRPPanelNelderMeadMaxRuns;
        CachedRpPanelNelderMeadPostInterimDesigns = Properties.Settings.Default.algorithmsRPPanelNelderMeadPostInterimDesigns;
        CachedEcSwapNumIterationsForSeed = Properties.Settings.Default.algorithmsECSwapNumIterationsForSeed;
        CachedEcSwapNumIterationsPerColumnStart = Properties.Settings.Default.algorithmsECSwapNumIterationsPerColumnStart;
        CachedEcSwapNumIterationsPerColumnWhenImprovement = Properties.Settings.Default.algorithmsECSwapNumIterationsPerColumnWhenImprovement;
        CachedEcSwapNumIterationsBeforeReset = Properties.Settings.Default.algorithmsECSwapNumIterationsBeforeReset;
        CachedEcSwapNumIterationsBeforeResetIncrement = Properties.Settings.Default.algorithmsECSwapNumIterationsBeforeResetIncrement;
        CachedEcFederovCandidateSetSize = Properties.Settings.Default.algorithmsECFederovCandidateSetSize;
        CachedEcFederovMaxIterations = Properties.Settings.Default.algorithmsECFederovMaxIterations;
        CachedEcGreedyStepSize = Properties.Settings.Default.algorithmsECGreedyStepSize;
        CachedEcNelderMeadConvergence = Properties.Settings.Default.algorithmsECNelderMeadConvergence;
        CachedEcNelderMeadMaxRuns = Properties.Settings.Default.algorithmsECNelderMeadMaxRuns;
        CachedEcNelderMeadPostInterimDesigns = Properties.Settings.Default.algorithmsECNelderMeadPostInterimDesigns;
        CachedEcPanelSwapNumIterationsForSeed = Properties.Settings.Default.algorithmsECPanelSwapNumIterationsForSeed;
        CachedEcPanelSwapNumIterationsPerColumnStart = Properties.Settings.Default.algorithmsECPanelSwapNumIterationsPerColumnStart;
        CachedEcPanelSwapNumIterationsPerColumnWhenImprovement = Properties.Settings.Default.algorithmsECPanelSwapNumIterationsPerColumnWhenImprovement;
        CachedEcPanelSwapNumIterationsBeforeReset = Properties.Settings.Default.algorithmsECPanelSwapNumIterationsBeforeReset;
        CachedEcPanelSwapNumIterationsBeforeResetIncrement = Properties.Settings.Default.algorithmsECPanelSwapNumIterationsBeforeResetIncrement;
        CachedEcPanelFederovCandidateSetSize = Properties.Settings.Default.algorithmsECPanelFederovCandidateSetSize;
        CachedEcPanelFederovMaxIterations = Properties.Settings.Default.algorithmsECPanelFederovMaxIterations;
        CachedEcPanelGreedyStepSize = Properties.Settings.Default.algorithmsECPanelGreedyStepSize;
        CachedEcPanelNelderMeadConvergence = Properties.Settings.Default.algorithmsECPanelNelderMeadConvergence;
        CachedEcPanelNelderMeadMaxRuns = Properties.Settings.Default.algorithmsECPanelNelderMeadMaxRuns;
        CachedEcPanelNelderMeadPostInterimDesigns = Properties.Settings.Default.algorithmsECPanelNelderMeadPostInterimDesigns;
        // RPEC keys feed the RpEc statics, and the RPECPanel keys a few lines down feed RpEcPanel.
        CachedRpEcSwapNumIterationsForSeed = Properties.Settings.Default.algorithmsRPECSwapNumIterationsForSeed;
        CachedRpEcSwapNumIterationsPerColumnStart = Properties.Settings.Default.algorithmsRPECSwapNumIterationsPerColumnStart;
        CachedRpEcSwapNumIterationsPerColumnWhenImprovement = Properties.Settings.Default.algorithmsRPECSwapNumIterationsPerColumnWhenImprovement;
        CachedRpEcSwapNumIterationsBeforeReset = Properties.Settings.Default.algorithmsRPECSwapNumIterationsBeforeReset;
        CachedRpEcSwapNumIterationsBeforeResetIncrement = Properties.Settings.Default.algorithmsRPECSwapNumIterationsBeforeResetIncrement;
        CachedRpEcFederovCandidateSetSize = Properties.Settings.Default.algorithmsRPECFederovCandidateSetSize;
        CachedRpEcFederovMaxIterations = Properties.Settings.Default.algorithmsRPECFederovMaxIterations;
        CachedRpEcGreedyStepSize = Properties.Settings.Default.algorithmsRPECGreedyStepSize;
        CachedRpEcNelderMeadConvergence = Properties.Settings.Default.algorithmsRPECNelderMeadConvergence;
        CachedRpEcNelderMeadMaxRuns = Properties.Settings.Default.algorithmsRPECNelderMeadMaxRuns;
        CachedRpEcNelderMeadPostInterimDesigns = Properties.Settings.Default.algorithmsRPECNelderMeadPostInterimDesigns;
        CachedRpEcPanelSwapNumIterationsForSeed = Properties.Settings.Default.algorithmsRPECPanelSwapNumIterationsForSeed;
        CachedRpEcPanelSwapNumIterationsPerColumnStart = Properties.Settings.Default.algorithmsRPECPanelSwapNumIterationsPerColumnStart;
        CachedRpEcPanelSwapNumIterationsPerColumnWhenImprovement = Properties.Settings.Default.algorithmsRPECPanelSwapNumIterationsPerColumnWhenImprovement;
        CachedRpEcPanelSwapNumIterationsBeforeReset = Properties.Settings.Default.algorithmsRPECPanelSwapNumIterationsBeforeReset;
        CachedRpEcPanelSwapNumIterationsBeforeResetIncrement = Properties.Settings.Default.algorithmsRPECPanelSwapNumIterationsBeforeResetIncrement;
        CachedRpEcPanelFederovCandidateSetSize = Properties.Settings.Default.algorithmsRPECPanelFederovCandidateSetSize;
        CachedRpEcPanelFederovMaxIterations = Properties.Settings.Default.algorithmsRPECPanelFederovMaxIterations;
        CachedRpEcPanelGreedyStepSize = Properties.Settings.Default.algorithmsRPECPanelGreedyStepSize;
        CachedRpEcPanelNelderMeadConvergence = Properties.Settings.Default.algorithmsRPECPanelNelderMeadConvergence;
        CachedRpEcPanelNelderMeadMaxRuns = Properties.Settings.Default.algorithmsRPECPanelNelderMeadMaxRuns;
        CachedRpEcPanelNelderMeadPostInterimDesigns = Properties.Settings.Default.algorithmsRPECPanelNelderMeadPostInterimDesigns;
        // ModelAveraging is the last group read. Its eleven lines close the static list in the
        // same order as every other group.
        CachedModelAveragingSwapNumIterationsForSeed = Properties.Settings.Default.algorithmsModelAveragingSwapNumIterationsForSeed;
        CachedModelAveragingSwapNumIterationsPerColumnStart = Properties.Settings.Default.algorithmsModelAveragingSwapNumIterationsPerColumnStart;
        CachedModelAveragingSwapNumIterationsPerColumnWhenImprovement = Properties.Settings.Default.algorithmsModelAveragingSwapNumIterationsPerColumnWhenImprovement;
        CachedModelAveragingSwapNumIterationsBeforeReset = Properties.Settings.Default.algorithmsModelAveragingSwapNumIterationsBeforeReset;
        CachedModelAveragingSwapNumIterationsBeforeResetIncrement = Properties.Settings.Default.algorithmsModelAveragingSwapNumIterationsBeforeResetIncrement;
        CachedModelAveragingFederovCandidateSetSize = Properties.Settings.Default.algorithmsModelAveragingFederovCandidateSetSize;
        CachedModelAveragingFederovMaxIterations = Properties.Settings.Default.algorithmsModelAveragingFederovMaxIterations;
        CachedModelAveragingGreedyStepSize = Properties.Settings.Default.algorithmsModelAveragingGreedyStepSize;
        CachedModelAveragingNelderMeadConvergence = Properties.Settings.Default.algorithmsModelAveragingNelderMeadConvergence;
        CachedModelAveragingNelderMeadMaxRuns = Properties.Settings.Default.algorithmsModelAveragingNelderMeadMaxRuns;
        CachedModelAveragingNelderMeadPostInterimDesigns = Properties.Settings.Default.algorithmsModelAveragingNelderMeadPostInterimDesigns;
    }
    /// <summary>
    /// Overwrites every instance field and every member of the eight AlgorithmSettings objects with
    /// the value in Properties.Settings.Default. Any unsaved edits and anything ResetToDefaults set
    /// are lost. It leaves the static Cached fields alone, so call CacheValues afterwards if the
    /// statics should follow the loaded values. The store's in-memory values are read, so values
    /// assigned by SaveToSettings in the same run come back even if Save was never reached.
    /// </summary>
    public void LoadFromSettings()
    {
        // The general settings come first and go into the private fields directly, so no property
        // setter runs during a load.
        numSearchItemsRetainedInMemory = Properties.Settings.Default.NumSearchItemsRetainedInMemory;
        precision = Properties.Settings.Default.Precision;
        numRecentlyUsedSyntax = Properties.Settings.Default.NumRecentlyUsedSyntax;
        numRecentlyUsedData = Properties.Settings.Default.NumRecentlyUsedData;
        numRecentlyUsedDesigns = Properties.Settings.Default.NumRecentlyUsedDesigns;
        numRecentlyUsedProjects = Properties.Settings.Default.NumRecentlyUsedProjects;
        openDataFilesWithColumnHeaders = Properties.Settings.Default.openDataFilesWithColumnHeaders;
        csvFormat = Properties.Settings.Default.CSVFormatting;
        // Draw settings are loaded for both groups, including the three Remove counts per group.
        bDrawsType = Properties.Settings.Default.BdrawsType;
        bDrawsNumRandom = Properties.Settings.Default.BdrawsNumRandom;
        bDrawsNumHalton = Properties.Settings.Default.BdrawsNumHalton;
        bDrawsNumSobol = Properties.Settings.Default.BdrawsNumSobol;
        bDrawsNumMLHS = Properties.Settings.Default.BdrawsNumMLHS;
        bDrawsNumGauss = Properties.Settings.Default.BdrawsNumGauss;
        bDrawsNumRemoveHalton = Properties.Settings.Default.BdrawsNumRemoveHalton;
        bDrawsNumRemoveSobol = Properties.Settings.Default.BdrawsNumRemoveSobol;
        bDrawsNumRemoveMLHS = Properties.Settings.Default.BdrawsNumRemoveMLHS;
        // Only the Bdraws group loads a redraws percentage; the Rdraws block has no such field to
        // fill.
        bDrawsRedrawsPercentage = Properties.Settings.Default.BdrawsRedrawsPercentage;
        rDrawsType = Properties.Settings.Default.RdrawsType;
        rDrawsNumRandom = Properties.Settings.Default.RdrawsNumRandom;
        rDrawsNumHalton = Properties.Settings.Default.RdrawsNumHalton;
        rDrawsNumSobol = Properties.Settings.Default.RdrawsNumSobol;
        rDrawsNumMLHS = Properties.Settings.Default.RdrawsNumMLHS;
        rDrawsNumGauss = Properties.Settings.Default.RdrawsNumGauss;
        rDrawsNumRemoveHalton = Properties.Settings.Default.RdrawsNumRemoveHalton;
        rDrawsNumRemoveSobol = Properties.Settings.Default.RdrawsNumRemoveSobol;
        rDrawsNumRemoveMLHS = Properties.Settings.Default.RdrawsNumRemoveMLHS;
        // Group values are written into the current Mnl, Rp and other objects rather than into new
        // ones. Any other code holding a reference to one of these objects sees the loaded values
        // at once.
        Mnl.swapNumIterationsForSeed = Properties.Settings.Default.algorithmsMNLSwapNumIterationsForSeed;
        Mnl.swapNumIterationsPerColumnStart = Properties.Settings.Default.algorithmsMNLSwapNumIterationsPerColumnStart;
        Mnl.swapNumIterationsPerColumnWhenImprovement = Properties.Settings.Default.algorithmsMNLSwapNumIterationsPerColumnWhenImprovement;
        Mnl.swapNumIterationsBeforeReset = Properties.Settings.Default.algorithmsMNLSwapNumIterationsBeforeReset;
        Mnl.swapNumIterationsBeforeResetIncrement = Properties.Settings.Default.algorithmsMNLSwapNumIterationsBeforeResetIncrement;
        Mnl.federovCandidateSetSize = Properties.Settings.Default.algorithmsMNLFederovCandidateSetSize;
        Mnl.federovMaxIterations = Properties.Settings.Default.algorithmsMNLFederovMaxIterations;
        Mnl.greedyStepSize = Properties.Settings.Default.algorithmsMNLGreedyStepSize;
        Mnl.nelderMeadConvergence = Properties.Settings.Default.algorithmsMNLNelderMeadConvergence;
        Mnl.nelderMeadMaxRuns = Properties.Settings.Default.algorithmsMNLNelderMeadMaxRuns;
        Mnl.nelderMeadPostInterimDesigns = Properties.Settings.Default.algorithmsMNLNelderMeadPostInterimDesigns;
        Rp.swapNumIterationsForSeed = Properties.Settings.Default.algorithmsRPSwapNumIterationsForSeed;
        Rp.swapNumIterationsPerColumnStart = Properties.Settings.Default.algorithmsRPSwapNumIterationsPerColumnStart;
        Rp.swapNumIterationsPerColumnWhenImprovement = Properties.Settings.Default.algorithmsRPSwapNumIterationsPerColumnWhenImprovement;
        Rp.swapNumIterationsBeforeReset = Properties.Settings.Default.algorithmsRPSwapNumIterationsBeforeReset;
        Rp.swapNumIterationsBeforeResetIncrement = Properties.Settings.Default.algorithmsRPSwapNumIterationsBeforeResetIncrement;
        Rp.federovCandidateSetSize = Properties.Settings.Default.algorithmsRPFederovCandidateSetSize;
        Rp.federovMaxIterations = Properties.Settings.Default.algorithmsRPFederovMaxIterations;
        Rp.greedyStepSize = Properties.Settings.Default.algorithmsRPGreedyStepSize;
        Rp.nelderMeadConvergence = Properties.Settings.Default.algorithmsRPNelderMeadConvergence;
        Rp.nelderMeadMaxRuns = Properties.Settings.Default.algorithmsRPNelderMeadMaxRuns;
        Rp.nelderMeadPostInterimDesigns = Properties.Settings.Default.algorithmsRPNelderMeadPostInterimDesigns;
        // The panel groups are loaded from their own keys, so a panel group can hold values
        // different from its non-panel counterpart.
        RpPanel.swapNumIterationsForSeed = Properties.Settings.Default.algorithmsRPPanelSwapNumIterationsForSeed;
        RpPanel.swapNumIterationsPerColumnStart = Properties.Settings.Default.algorithmsRPPanelSwapNumIterationsPerColumnStart;
        RpPanel.swapNumIterationsPerColumnWhenImprovement = Properties.Settings.Default.algorithmsRPPanelSwapNumIterationsPerColumnWhenImprovement;
        RpPanel.swapNumIterationsBeforeReset = Properties.Settings.Default.algorithmsRPPanelSwapNumIterationsBeforeReset;
        RpPanel.swapNumIterationsBeforeResetIncrement = Properties.Settings.Default.algorithmsRPPanelSwapNumIterationsBeforeResetIncrement;
        RpPanel.federovCandidateSetSize = Properties.Settings.Default.algorithmsRPPanelFederovCandidateSetSize;
        RpPanel.federovMaxIterations = Properties.Settings.Default.algorithmsRPPanelFederovMaxIterations;
        RpPanel.greedyStepSize = Properties.Settings.Default.algorithmsRPPanelGreedyStepSize;
        RpPanel.nelderMeadConvergence = Properties.Settings.Default.algorithmsRPPanelNelderMeadConvergence;
        RpPanel.nelderMeadMaxRuns = Properties.Settings.Default.algorithmsRPPanelNelderMeadMaxRuns;
        RpPanel.nelderMeadPostInterimDesigns = Properties.Settings.Default.algorithmsRPPanelNelderMeadPostInterimDesigns;
        Ec.swapNumIterationsForSeed = Properties.Settings.Default.algorithmsECSwapNumIterationsForSeed;
        Ec.swapNumIterationsPerColumnStart = Properties.Settings.Default.algorithmsECSwapNumIterationsPerColumnStart;
        Ec.swapNumIterationsPerColumnWhenImprovement = Properties.Settings.Default.algorithmsECSwapNumIterationsPerColumnWhenImprovement;
        Ec.swapNumIterationsBeforeReset = Properties.Settings.Default.algorithmsECSwapNumIterationsBeforeReset;
        Ec.swapNumIterationsBeforeResetIncrement = Properties.Settings.Default.algorithmsECSwapNumIterationsBeforeResetIncrement;
        Ec.federovCandidateSetSize = Properties.Settings.Default.algorithmsECFederovCandidateSetSize;
        Ec.federovMaxIterations = Properties.Settings.Default.algorithmsECFederovMaxIterations;
        Ec.greedyStepSize = Properties.Settings.Default.algorithmsECGreedyStepSize;
        Ec.nelderMeadConvergence = Properties.Settings.Default.algorithmsECNelderMeadConvergence;
        Ec.nelderMeadMaxRuns = Properties.Settings.Default.algorithmsECNelderMeadMaxRuns;
        Ec.nelderMeadPostInterimDesigns = Properties.Settings.Default.algorithmsECNelderMeadPostInterimDesigns;
        EcPanel.swapNumIterationsForSeed = Properties.Settings.Default.algorithmsECPanelSwapNumIterationsForSeed;
        EcPanel.swapNumIterationsPerColumnStart = Properties.Settings.Default.algorithmsECPanelSwapNumIterationsPerColumnStart;
        EcPanel.swapNumIterationsPerColumnWhenImprovement = Properties.Settings.Default.algorithmsECPanelSwapNumIterationsPerColumnWhenImprovement;
        EcPanel.swapNumIterationsBeforeReset = Properties.Settings.Default.algorithmsECPanelSwapNumIterationsBeforeReset;
        EcPanel.swapNumIterationsBeforeResetIncrement = Properties.Settings.Default.algorithmsECPanelSwapNumIterationsBeforeResetIncrement;
        EcPanel.federovCandidateSetSize = Properties.Settings.Default.algorithmsECPanelFederovCandidateSetSize;
        EcPanel.federovMaxIterations = Properties.Settings.Default.algorithmsECPanelFederovMaxIterations;
        EcPanel.greedyStepSize = Properties.Settings.Default.algorithmsECPanelGreedyStepSize;
        EcPanel.nelderMeadConvergence = Properties.Settings.Default.algorithmsECPanelNelderMeadConvergence;
        EcPanel.nelderMeadMaxRuns = Properties.Settings.Default.algorithmsECPanelNelderMeadMaxRuns;
        EcPanel.nelderMeadPostInterimDesigns = Properties.Settings.Default.algorithmsECPanelNelderMeadPostInterimDesigns;
        RpEc.swapNumIterationsForSeed = Properties.Settings.Default.algorithmsRPECSwapNumIterationsForSeed;
        RpEc.swapNumIterationsPerColumnStart = Properties.Settings.Default.algorithmsRPECSwapNumIterationsPerColumnStart;
        RpEc.swapNumIterationsPerColumnWhenImprovement = Properties.Settings.Default.algorithmsRPECSwapNumIterationsPerColumnWhenImprovement;
        RpEc.swapNumIterationsBeforeReset = Properties.Settings.Default.algorithmsRPECSwapNumIterationsBeforeReset;
        RpEc.swapNumIterationsBeforeResetIncrement = Properties.Settings.Default.algorithmsRPECSwapNumIterationsBeforeResetIncrement;
        RpEc.federovCandidateSetSize = Properties.Settings.Default.algorithmsRPECFederovCandidateSetSize;
        RpEc.federovMaxIterations = Properties.Settings.Default.algorithmsRPECFederovMaxIterations;
        RpEc.greedyStepSize = Properties.Settings.Default.algorithmsRPECGreedyStepSize;
        RpEc.nelderMeadConvergence = Properties.Settings.Default.algorithmsRPECNelderMeadConvergence;
        RpEc.nelderMeadMaxRuns = Properties.Settings.Default.algorithmsRPECNelderMeadMaxRuns;
        RpEc.nelderMeadPostInterimDesigns = Properties.Settings.Default.algorithmsRPECNelderMeadPostInterimDesigns;
        RpEcPanel.swapNumIterationsForSeed = Properties.Settings.Default.algorithmsRPECPanelSwapNumIterationsForSeed;
        RpEcPanel.swapNumIterationsPerColumnStart = Properties.Settings.Default.algorithmsRPECPanelSwapNumIterationsPerColumnStart;
        RpEcPanel.swapNumIterationsPerColumnWhenImprovement = Properties.Settings.Default.algorithmsRPECPanelSwapNumIterationsPerColumnWhenImprovement;
        RpEcPanel.swapNumIterationsBeforeReset = Properties.Settings.Default.algorithmsRPECPanelSwapNumIterationsBeforeReset;
        RpEcPanel.swapNumIterationsBeforeResetIncrement = Properties.Settings.Default.algorithmsRPECPanelSwapNumIterationsBeforeResetIncrement;
        RpEcPanel.federovCandidateSetSize = Properties.Settings.Default.algorithmsRPECPanelFederovCandidateSetSize;
        RpEcPanel.federovMaxIterations = Properties.Settings.Default.algorithmsRPECPanelFederovMaxIterations;
        RpEcPanel.greedyStepSize = Properties.Settings.Default.algorithmsRPECPanelGreedyStepSize;
        RpEcPanel.nelderMeadConvergence = Properties.Settings.Default.algorithmsRPECPanelNelderMeadConvergence;
        RpEcPanel.nelderMeadMaxRuns = Properties.Settings.Default.algorithmsRPECPanelNelderMeadMaxRuns;
        RpEcPanel.nelderMeadPostInterimDesigns = Properties.Settings.Default.algorithmsRPECPanelNelderMeadPostInterimDesigns;
        // ModelAveraging is loaded last. It needs its own eleven lines, because no loop or shared
        // helper covers the groups.
        ModelAveraging.swapNumIterationsForSeed = Properties.Settings.Default.algorithmsModelAveragingSwapNumIterationsForSeed;
        ModelAveraging.swapNumIterationsPerColumnStart = Properties.Settings.Default.algorithmsModelAveragingSwapNumIterationsPerColumnStart;
        ModelAveraging.swapNumIterationsPerColumnWhenImprovement = Properties.Settings.Default.algorithmsModelAveragingSwapNumIterationsPerColumnWhenImprovement;
        ModelAveraging.swapNumIterationsBeforeReset = Properties.Settings.Default.algorithmsModelAveragingSwapNumIterationsBeforeReset;
        ModelAveraging.swapNumIterationsBeforeResetIncrement = Properties.Settings.Default.algorithmsModelAveragingSwapNumIterationsBeforeResetIncrement;
        ModelAveraging.federovCandidateSetSize = Properties.Settings.Default.algorithmsModelAveragingFederovCandidateSetSize;
        ModelAveraging.federovMaxIterations = Properties.Settings.Default.algorithmsModelAveragingFederovMaxIterations;
        ModelAveraging.greedyStepSize = Properties.Settings.Default.algorithmsModelAveragingGreedyStepSize;
        ModelAveraging.nelderMeadConvergence = Properties.Settings.Default.algorithmsModelAveragingNelderMeadConvergence;
        ModelAveraging.nelderMeadMaxRuns = Properties.Settings.Default.algorithmsModelAveragingNelderMeadMaxRuns;
        ModelAveraging.nelderMeadPostInterimDesigns = Properties.Settings.Default.algorithmsModelAveragingNelderMeadPostInterimDesigns;
    }
    /// <summary>
    /// Copies every instance value into Properties.Settings.Default and then calls Save. If an
    /// assignment throws partway, for example because one of the AlgorithmSettings fields is null,
    /// Save is not reached. The in-memory store still holds the values assigned before the failure.
    /// The static Cached fields are not touched, so code that wants the rest of the program to use
    /// the new values must also call CacheValues.
    /// </summary>
    public void SaveToSettings()
    {
        // The general settings are written back from the private fields, the mirror image of the
        // first block of LoadFromSettings.
        Properties.Settings.Default.NumSearchItemsRetainedInMemory = numSearchItemsRetainedInMemory;
        Properties.Settings.Default.Precision = precision;
        Properties.Settings.Default.NumRecentlyUsedSyntax = numRecentlyUsedSyntax;
        Properties.Settings.Default.NumRecentlyUsedData = numRecentlyUsedData;
        Properties.Settings.Default.NumRecentlyUsedDesigns = numRecentlyUsedDesigns;
        Properties.Settings.Default.NumRecentlyUsedProjects = numRecentlyUsedProjects;
        Properties.Settings.Default.openDataFilesWithColumnHeaders = openDataFilesWithColumnHeaders;
        // The enum value is written directly to the CSVFormatting key without conversion.
        Properties.Settings.Default.CSVFormatting = csvFormat;
        Properties.Settings.Default.BdrawsType = bDrawsType;
        Properties.Settings.Default.BdrawsNumRandom = bDrawsNumRandom;
        Properties.Settings.Default.BdrawsNumHalton = bDrawsNumHalton;
        Properties.Settings.Default.BdrawsNumSobol = bDrawsNumSobol;
        Properties.Settings.Default.BdrawsNumMLHS = bDrawsNumMLHS;
        Properties.Settings.Default.BdrawsNumGauss = bDrawsNumGauss;
        Properties.Settings.Default.BdrawsNumRemoveHalton = bDrawsNumRemoveHalton;
        Properties.Settings.Default.BdrawsNumRemoveSobol = bDrawsNumRemoveSobol;
        Properties.Settings.Default.BdrawsNumRemoveMLHS = bDrawsNumRemoveMLHS;
        // Only the Bdraws group has a redraws percentage to write.
        Properties.Settings.Default.BdrawsRedrawsPercentage = bDrawsRedrawsPercentage;
        Properties.Settings.Default.RdrawsType = rDrawsType;
        Properties.Settings.Default.RdrawsNumRandom = rDrawsNumRandom;
        Properties.Settings.Default.RdrawsNumHalton = rDrawsNumHalton;
        Properties.Settings.Default.RdrawsNumSobol = rDrawsNumSobol;
        Properties.Settings.Default.RdrawsNumMLHS = rDrawsNumMLHS;
        Properties.Settings.Default.RdrawsNumGauss = rDrawsNumGauss;
        Properties.Settings.Default.RdrawsNumRemoveHalton = rDrawsNumRemoveHalton;
        Properties.Settings.Default.RdrawsNumRemoveSobol = rDrawsNumRemoveSobol;
        Properties.Settings.Default.RdrawsNumRemoveMLHS = rDrawsNumRemoveMLHS;
        // Each group's eleven members are written back in the same order they were loaded. Keys
        // follow the upper-case prefix scheme used throughout.
        Properties.Settings.Default.algorithmsMNLSwapNumIterationsForSeed = Mnl.swapNumIterationsForSeed;
        Properties.Settings.Default.algorithmsMNLSwapNumIterationsPerColumnStart = Mnl.swapNumIterationsPerColumnStart;
        Properties.Settings.Default.algorithmsMNLSwapNumIterationsPerColumnWhenImprovement = Mnl.swapNumIterationsPerColumnWhenImprovement;
        Properties.Settings.Default.algorithmsMNLSwapNumIterationsBeforeReset = Mnl.swapNumIterationsBeforeReset;
        Properties.Settings.Default.algorithmsMNLSwapNumIterationsBeforeResetIncrement = Mnl.swapNumIterationsBeforeResetIncrement;
        Properties.Settings.Default.algorithmsMNLFederovCandidateSetSize = Mnl.federovCandidateSetSize;
        Properties.Settings.Default.algorithmsMNLFederovMaxIterations = Mnl.federovMaxIterations;
        Properties.Settings.Default.algorithmsMNLGreedyStepSize = Mnl.greedyStepSize;
        Properties.Settings.Default.algorithmsMNLNelderMeadConvergence = Mnl.nelderMeadConvergence;
        Properties.Settings.Default.algorithmsMNLNelderMeadMaxRuns = Mnl.nelderMeadMaxRuns;
        Properties.Settings.Default.algorithmsMNLNelderMeadPostInterimDesigns = Mnl.nelderMeadPostInterimDesigns;
        Properties.Settings.Default.algorithmsRPSwapNumIterationsForSeed = Rp.swapNumIterationsForSeed;
        Properties.Settings.Default.algorithmsRPSwapNumIterationsPerColumnStart = Rp.swapNumIterationsPerColumnStart;
        Properties.Settings.Default.algorithmsRPSwapNumIterationsPerColumnWhenImprovement = Rp.swapNumIterationsPerColumnWhenImprovement;
        Properties.Settings.Default.algorithmsRPSwapNumIterationsBeforeReset = Rp.swapNumIterationsBeforeReset;
        Properties.Settings.Default.algorithmsRPSwapNumIterationsBeforeResetIncrement = Rp.swapNumIterationsBeforeResetIncrement;
        Properties.Settings.Default.algorithmsRPFederovCandidateSetSize = Rp.federovCandidateSetSize;
        Properties.Settings.Default.algorithmsRPFederovMaxIterations = Rp.federovMaxIterations;
        Properties.Settings.Default.algorithmsRPGreedyStepSize = Rp.greedyStepSize;
        Properties.Settings.Default.algorithmsRPNelderMeadConvergence = Rp.nelderMeadConvergence;
        Properties.Settings.Default.algorithmsRPNelderMeadMaxRuns = Rp.nelderMeadMaxRuns;
        Properties.Settings.Default.algorithmsRPNelderMeadPostInterimDesigns = Rp.nelderMeadPostInterimDesigns;
        Properties.Settings.Default.algorithmsRPPanelSwapNumIterationsForSeed = RpPanel.swapNumIterationsForSeed;
        Properties.Settings.Default.algorithmsRPPanelSwapNumIterationsPerColumnStart = RpPanel.swapNumIterationsPerColumnStart;
        Properties.Settings.Default.algorithmsRPPanelSwapNumIterationsPerColumnWhenImprovement = RpPanel.swapNumIterationsPerColumnWhenImprovement;
        Properties.Settings.Default.algorithmsRPPanelSwapNumIterationsBeforeReset = RpPanel.swapNumIterationsBeforeReset;
        Properties.Settings.Default.algorithmsRPPanelSwapNumIterationsBeforeResetIncrement = RpPanel.swapNumIterationsBeforeResetIncrement;
        Properties.Settings.Default.algorithmsRPPanelFederovCandidateSetSize = RpPanel.federovCandidateSetSize;
        Properties.Settings.Default.algorithmsRPPanelFederovMaxIterations = RpPanel.federovMaxIterations;
        Properties.Settings.Default.algorithmsRPPanelGreedyStepSize = RpPanel.greedyStepSize;
        Properties.Settings.Default.algorithmsRPPanelNelderMeadConvergence = RpPanel.nelderMeadConvergence;
        Properties.Settings.Default.algorithmsRPPanelNelderMeadMaxRuns = RpPanel.nelderMeadMaxRuns;
        Properties.Settings.Default.algorithmsRPPanelNelderMeadPostInterimDesigns = RpPanel.nelderMeadPostInterimDesigns;
        // The Ec and EcPanel groups come after RpPanel here, the same position they take in every
        // list in this class.
        Properties.Settings.Default.algorithmsECSwapNumIterationsForSeed = Ec.swapNumIterationsForSeed;
        Properties.Settings.Default.algorithmsECSwapNumIterationsPerColumnStart = Ec.swapNumIterationsPerColumnStart;
        Properties.Settings.Default.algorithmsECSwapNumIterationsPerColumnWhenImprovement = Ec.swapNumIterationsPerColumnWhenImprovement;
        Properties.Settings.Default.algorithmsECSwapNumIterationsBeforeReset = Ec.swapNumIterationsBeforeReset;
        Properties.Settings.Default.algorithmsECSwapNumIterationsBeforeResetIncrement = Ec.swapNumIterationsBeforeResetIncrement;
        Properties.Settings.Default.algorithmsECFederovCandidateSetSize = Ec.federovCandidateSetSize;
        Properties.Settings.Default.algorithmsECFederovMaxIterations = Ec.federovMaxIterations;
        Properties.Settings.Default.algorithmsECGreedyStepSize = Ec.greedyStepSize;
        Properties.Settings.Default.algorithmsECNelderMeadConvergence = Ec.nelderMeadConvergence;
        Properties.Settings.Default.algorithmsECNelderMeadMaxRuns = Ec.nelderMeadMaxRuns;
        Properties.Settings.Default.algorithmsECNelderMeadPostInterimDesigns = Ec.nelderMeadPostInterimDesigns;
        Properties.Settings.Default.algorithmsECPanelSwapNumIterationsForSeed = EcPanel.swapNumIterationsForSeed;
        Properties.Settings.Default.algorithmsECPanelSwapNumIterationsPerColumnStart = EcPanel.swapNumIterationsPerColumnStart;
        Properties.Settings.Default.algorithmsECPanelSwapNumIterationsPerColumnWhenImprovement = EcPanel.swapNumIterationsPerColumnWhenImprovement;
        Properties.Settings.Default.algorithmsECPanelSwapNumIterationsBeforeReset = EcPanel.swapNumIterationsBeforeReset;
        Properties.Settings.Default.algorithmsECPanelSwapNumIterationsBeforeResetIncrement = EcPanel.swapNumIterationsBeforeResetIncrement;
        Properties.Settings.Default.algorithmsECPanelFederovCandidateSetSize = EcPanel.federovCandidateSetSize;
        Properties.Settings.Default.algorithmsECPanelFederovMaxIterations = EcPanel.federovMaxIterations;
        Properties.Settings.Default.algorithmsECPanelGreedyStepSize = EcPanel.greedyStepSize;
        Properties.Settings.Default.algorithmsECPanelNelderMeadConvergence = EcPanel.nelderMeadConvergence;
        Properties.Settings.Default.algorithmsECPanelNelderMeadMaxRuns = EcPanel.nelderMeadMaxRuns;
        Properties.Settings.Default.algorithmsECPanelNelderMeadPostInterimDesigns = EcPanel.nelderMeadPostInterimDesigns;
        Properties.Settings.Default.algorithmsRPECSwapNumIterationsForSeed = RpEc.swapNumIterationsForSeed;
        Properties.Settings.Default.algorithmsRPECSwapNumIterationsPerColumnStart = RpEc.swapNumIterationsPerColumnStart;
        Properties.Settings.Default.algorithmsRPECSwapNumIterationsPerColumnWhenImprovement = RpEc.swapNumIterationsPerColumnWhenImprovement;
        Properties.Settings.Default.algorithmsRPECSwapNumIterationsBeforeReset = RpEc.swapNumIterationsBeforeReset;
        Properties.Settings.Default.algorithmsRPECSwapNumIterationsBeforeResetIncrement = RpEc.swapNumIterationsBeforeResetIncrement;
        Properties.Settings.Default.algorithmsRPECFederovCandidateSetSize = RpEc.federovCandidateSetSize;
        Properties.Settings.Default.algorithmsRPECFederovMaxIterations = RpEc.federovMaxIterations;
        Properties.Settings.Default.algorithmsRPECGreedyStepSize = RpEc.greedyStepSize;
        Properties.Settings.Default.algorithmsRPECNelderMeadConvergence = RpEc.nelderMeadConvergence;
        Properties.Settings.Default.algorithmsRPECNelderMeadMaxRuns = RpEc.nelderMeadMaxRuns;
        Properties.Settings.Default.algorithmsRPECNelderMeadPostInterimDesigns = RpEc.nelderMeadPostInterimDesigns;
        Properties.Settings.Default.algorithmsRPECPanelSwapNumIterationsForSeed = RpEcPanel.swapNumIterationsForSeed;
        Properties.Settings.Default.algorithmsRPECPanelSwapNumIterationsPerColumnStart = RpEcPanel.swapNumIterationsPerColumnStart;
        Properties.Settings.Default.algorithmsRPECPanelSwapNumIterationsPerColumnWhenImprovement = RpEcPanel.swapNumIterationsPerColumnWhenImprovement;
        Properties.Settings.Default.algorithmsRPECPanelSwapNumIterationsBeforeReset = RpEcPanel.swapNumIterationsBeforeReset;
        Properties.Settings.Default.algorithmsRPECPanelSwapNumIterationsBeforeResetIncrement = RpEcPanel.swapNumIterationsBeforeResetIncrement;
        Properties.Settings.Default.algorithmsRPECPanelFederovCandidateSetSize = RpEcPanel.federovCandidateSetSize;
        Properties.Settings.Default.algorithmsRPECPanelFederovMaxIterations = RpEcPanel.federovMaxIterations;
        Properties.Settings.Default.algorithmsRPECPanelGreedyStepSize = RpEcPanel.greedyStepSize;
        Properties.Settings.Default.algorithmsRPECPanelNelderMeadConvergence = RpEcPanel.nelderMeadConvergence;
        Properties.Settings.Default.algorithmsRPECPanelNelderMeadMaxRuns = RpEcPanel.nelderMeadMaxRuns;
        Properties.Settings.Default.algorithmsRPECPanelNelderMeadPostInterimDesigns = RpEcPanel.nelderMeadPostInterimDesigns;
        // ModelAveraging is written last, just before the save call.
        Properties.Settings.Default.algorithmsModelAveragingSwapNumIterationsForSeed = ModelAveraging.swapNumIterationsForSeed;
        Properties.Settings.Default.algorithmsModelAveragingSwapNumIterationsPerColumnStart = ModelAveraging.swapNumIterationsPerColumnStart;
        Properties.Settings.Default.algorithmsModelAveragingSwapNumIterationsPerColumnWhenImprovement = ModelAveraging.swapNumIterationsPerColumnWhenImprovement;
        Properties.Settings.Default.algorithmsModelAveragingSwapNumIterationsBeforeReset = ModelAveraging.swapNumIterationsBeforeReset;
        Properties.Settings.Default.algorithmsModelAveragingSwapNumIterationsBeforeResetIncrement = ModelAveraging.swapNumIterationsBeforeResetIncrement;
        Properties.Settings.Default.algorithmsModelAveragingFederovCandidateSetSize = ModelAveraging.federovCandidateSetSize;
        Properties.Settings.Default.algorithmsModelAveragingFederovMaxIterations = ModelAveraging.federovMaxIterations;
        Properties.Settings.Default.algorithmsModelAveragingGreedyStepSize = ModelAveraging.greedyStepSize;
        Properties.Settings.Default.algorithmsModelAveragingNelderMeadConvergence = ModelAveraging.nelderMeadConvergence;
        Properties.Settings.Default.algorithmsModelAveragingNelderMeadMaxRuns = ModelAveraging.nelderMeadMaxRuns;
        Properties.Settings.Default.algorithmsModelAveragingNelderMeadPostInterimDesigns = ModelAveraging.nelderMeadPostInterimDesigns;

        // Until this call runs, the assignments above exist only in memory. They are persisted
        // only when this call completes, so reaching this line is what makes them survive a
        // restart of the program.
        Properties.Settings.Default.Save();
    }
    /// <summary>
    /// Publishes this instance's values into the process-wide statics without touching the
    /// persisted store. The rest of the program can then use edited values that were never saved.
    /// Those values last until the next CacheValues call or the next SettingsStore construction,
    /// which puts the saved values back. It reads all eight AlgorithmSettings objects, so none may
    /// be null.
    /// </summary>
    internal void CacheValues()
    {
        // The general settings are cached first, directly from the private fields rather than
        // through the properties.
        CachedNumSearchItemsRetainedInMemory = numSearchItemsRetainedInMemory;
        CachedPrecision = precision;
        CachedNumRecentlyUsedSyntax = numRecentlyUsedSyntax;
        CachedNumRecentlyUsedData = numRecentlyUsedData;
        CachedNumRecentlyUsedDesigns = numRecentlyUsedDesigns;
        CachedNumRecentlyUsedProjects = numRecentlyUsedProjects;
        CachedOpenDataFilesWithColumnHeaders = openDataFilesWithColumnHeaders;
        // The enum value is copied as is, matching the type of the static.
        CachedCsvFormatting = csvFormat;
        CachedBdrawsType = bDrawsType;
        CachedBdrawsNumRandom = bDrawsNumRandom;
        CachedBdrawsNumHalton = bDrawsNumHalton;
        CachedBdrawsNumSobol = bDrawsNumSobol;
        CachedBdrawsNumMLHS = bDrawsNumMLHS;
        CachedBdrawsNumGauss = bDrawsNumGauss;
        CachedBdrawsNumRemoveHalton = bDrawsNumRemoveHalton;
        CachedBdrawsNumRemoveSobol = bDrawsNumRemoveSobol;
        CachedBdrawsNumRemoveMLHS = bDrawsNumRemoveMLHS;
        // The Bdraws redraws percentage has no Rdraws counterpart to cache.
        CachedBdrawsRedrawsPercentage = bDrawsRedrawsPercentage;
        CachedRdrawsType = rDrawsType;
        CachedRdrawsNumRandom = rDrawsNumRandom;
        CachedRdrawsNumHalton = rDrawsNumHalton;
        CachedRdrawsNumSobol = rDrawsNumSobol;
        CachedRdrawsNumMLHS = rDrawsNumMLHS;
        CachedRdrawsNumGauss = rDrawsNumGauss;
        CachedRdrawsNumRemoveHalton = rDrawsNumRemoveHalton;
        CachedRdrawsNumRemoveSobol = rDrawsNumRemoveSobol;
        CachedRdrawsNumRemoveMLHS = rDrawsNumRemoveMLHS;
        // Group values are read from the current AlgorithmSettings objects, so changes made to
        // them after this call do not reach the statics until CacheValues runs again.
        CachedMnlSwapNumIterationsForSeed = Mnl.swapNumIterationsForSeed;
        CachedMnlSwapNumIterationsPerColumnStart = Mnl.swapNumIterationsPerColumnStart;
        CachedMnlSwapNumIterationsPerColumnWhenImprovement = Mnl.swapNumIterationsPerColumnWhenImprovement;
        CachedMnlSwapNumIterationsBeforeReset = Mnl.swapNumIterationsBeforeReset;
        CachedMnlSwapNumIterationsBeforeResetIncrement = Mnl.swapNumIterationsBeforeResetIncrement;
        CachedMnlFederovCandidateSetSize = Mnl.federovCandidateSetSize;
        CachedMnlFederovMaxIterations = Mnl.federovMaxIterations;
        CachedMnlGreedyStepSize = Mnl.greedyStepSize;
        CachedMnlNelderMeadConvergence = Mnl.nelderMeadConvergence;
        CachedMnlNelderMeadMaxRuns = Mnl.nelderMeadMaxRuns;
        CachedMnlNelderMeadPostInterimDesigns = Mnl.nelderMeadPostInterimDesigns;
        CachedRpSwapNumIterationsForSeed = Rp.swapNumIterationsForSeed;
        CachedRpSwapNumIterationsPerColumnStart = Rp.swapNumIterationsPerColumnStart;
        CachedRpSwapNumIterationsPerColumnWhenImprovement = Rp.swapNumIterationsPerColumnWhenImprovement;
        CachedRpSwapNumIterationsBeforeReset = Rp.swapNumIterationsBeforeReset;
        CachedRpSwapNumIterationsBeforeResetIncrement = Rp.swapNumIterationsBeforeResetIncrement;
        CachedRpFederovCandidateSetSize = Rp.federovCandidateSetSize;
        CachedRpFederovMaxIterations = Rp.federovMaxIterations;
        CachedRpGreedyStepSize = Rp.greedyStepSize;
        CachedRpNelderMeadConvergence = Rp.nelderMeadConvergence;
        CachedRpNelderMeadMaxRuns = Rp.nelderMeadMaxRuns;
        CachedRpNelderMeadPostInterimDesigns = Rp.nelderMeadPostInterimDesigns;
        // The panel groups are cached separately from their non-panel counterparts; nothing here
        // copies one group's values into another.
        CachedRpPanelSwapNumIterationsForSeed = RpPanel.swapNumIterationsForSeed;
        CachedRpPanelSwapNumIterationsPerColumnStart = RpPanel.swapNumIterationsPerColumnStart;
        CachedRpPanelSwapNumIterationsPerColumnWhenImprovement = RpPanel.swapNumIterationsPerColumnWhenImprovement;
        CachedRpPanelSwapNumIterationsBeforeReset = RpPanel.swapNumIterationsBeforeReset;
        CachedRpPanelSwapNumIterationsBeforeResetIncrement = RpPanel.swapNumIterationsBeforeResetIncrement;
        CachedRpPanelFederovCandidateSetSize = RpPanel.federovCandidateSetSize;
        CachedRpPanelFederovMaxIterations = RpPanel.federovMaxIterations;
        CachedRpPanelGreedyStepSize = RpPanel.greedyStepSize;
        CachedRpPanelNelderMeadConvergence = RpPanel.nelderMeadConvergence;
        CachedRpPanelNelderMeadMaxRuns = RpPanel.nelderMeadMaxRuns;
        CachedRpPanelNelderMeadPostInterimDesigns = RpPanel.nelderMeadPostInterimDesigns;
        CachedEcSwapNumIterationsForSeed = Ec.swapNumIterationsForSeed;
        CachedEcSwapNumIterationsPerColumnStart = Ec.swapNumIterationsPerColumnStart;
        CachedEcSwapNumIterationsPerColumnWhenImprovement = Ec.swapNumIterationsPerColumnWhenImprovement;
        CachedEcSwapNumIterationsBeforeReset = Ec.swapNumIterationsBeforeReset;
        CachedEcSwapNumIterationsBeforeResetIncrement = Ec.swapNumIterationsBeforeResetIncrement;
        CachedEcFederovCandidateSetSize = Ec.federovCandidateSetSize;
        CachedEcFederovMaxIterations = Ec.federovMaxIterations;
        CachedEcGreedyStepSize = Ec.greedyStepSize;
        CachedEcNelderMeadConvergence = Ec.nelderMeadConvergence;
        CachedEcNelderMeadMaxRuns = Ec.nelderMeadMaxRuns;
        CachedEcNelderMeadPostInterimDesigns = Ec.nelderMeadPostInterimDesigns;
        CachedEcPanelSwapNumIterationsForSeed = EcPanel.swapNumIterationsForSeed;
        CachedEcPanelSwapNumIterationsPerColumnStart = EcPanel.swapNumIterationsPerColumnStart;
        CachedEcPanelSwapNumIterationsPerColumnWhenImprovement = EcPanel.swapNumIterationsPerColumnWhenImprovement;
        CachedEcPanelSwapNumIterationsBeforeReset = EcPanel.swapNumIterationsBeforeReset;
        CachedEcPanelSwapNumIterationsBeforeResetIncrement = EcPanel.swapNumIterationsBeforeResetIncrement;
        CachedEcPanelFederovCandidateSetSize = EcPanel.federovCandidateSetSize;
        CachedEcPanelFederovMaxIterations = EcPanel.federovMaxIterations;
        CachedEcPanelGreedyStepSize = EcPanel.greedyStepSize;
        CachedEcPanelNelderMeadConvergence = EcPanel.nelderMeadConvergence;
        CachedEcPanelNelderMeadMaxRuns = EcPanel.nelderMeadMaxRuns;
        CachedEcPanelNelderMeadPostInterimDesigns = EcPanel.nelderMeadPostInterimDesigns;
        CachedRpEcSwapNumIterationsForSeed = RpEc.swapNumIterationsForSeed;
        CachedRpEcSwapNumIterationsPerColumnStart = RpEc.swapNumIterationsPerColumnStart;
        CachedRpEcSwapNumIterationsPerColumnWhenImprovement = RpEc.swapNumIterationsPerColumnWhenImprovement;
        CachedRpEcSwapNumIterationsBeforeReset = RpEc.swapNumIterationsBeforeReset;
        CachedRpEcSwapNumIterationsBeforeResetIncrement = RpEc.swapNumIterationsBeforeResetIncrement;
        CachedRpEcFederovCandidateSetSize = RpEc.federovCandidateSetSize;
        CachedRpEcFederovMaxIterations = RpEc.federovMaxIterations;
        CachedRpEcGreedyStepSize = RpEc.greedyStepSize;
        CachedRpEcNelderMeadConvergence = RpEc.nelderMeadConvergence;
        CachedRpEcNelderMeadMaxRuns = RpEc.nelderMeadMaxRuns;
        CachedRpEcNelderMeadPostInterimDesigns = RpEc.nelderMeadPostInterimDesigns;
        CachedRpEcPanelSwapNumIterationsForSeed = RpEcPanel.swapNumIterationsForSeed;
        CachedRpEcPanelSwapNumIterationsPerColumnStart = RpEcPanel.swapNumIterationsPerColumnStart;
        CachedRpEcPanelSwapNumIterationsPerColumnWhenImprovement = RpEcPanel.swapNumIterationsPerColumnWhenImprovement;
        CachedRpEcPanelSwapNumIterationsBeforeReset = RpEcPanel.swapNumIterationsBeforeReset;
        CachedRpEcPanelSwapNumIterationsBeforeResetIncrement = RpEcPanel.swapNumIterationsBeforeResetIncrement;
        CachedRpEcPanelFederovCandidateSetSize = RpEcPanel.federovCandidateSetSize;
        CachedRpEcPanelFederovMaxIterations = RpEcPanel.federovMaxIterations;
        CachedRpEcPanelGreedyStepSize = RpEcPanel.greedyStepSize;
        CachedRpEcPanelNelderMeadConvergence = RpEcPanel.nelderMeadConvergence;
        CachedRpEcPanelNelderMeadMaxRuns = RpEcPanel.nelderMeadMaxRuns;
        CachedRpEcPanelNelderMeadPostInterimDesigns = RpEcPanel.nelderMeadPostInterimDesigns;
        // ModelAveraging is cached last, completing all eight groups.
        CachedModelAveragingSwapNumIterationsForSeed = ModelAveraging.swapNumIterationsForSeed;
        CachedModelAveragingSwapNumIterationsPerColumnStart = ModelAveraging.swapNumIterationsPerColumnStart;
        CachedModelAveragingSwapNumIterationsPerColumnWhenImprovement = ModelAveraging.swapNumIterationsPerColumnWhenImprovement;
        CachedModelAveragingSwapNumIterationsBeforeReset = ModelAveraging.swapNumIterationsBeforeReset;
        CachedModelAveragingSwapNumIterationsBeforeResetIncrement = ModelAveraging.swapNumIterationsBeforeResetIncrement;
        CachedModelAveragingFederovCandidateSetSize = ModelAveraging.federovCandidateSetSize;
        CachedModelAveragingFederovMaxIterations = ModelAveraging.federovMaxIterations;
        CachedModelAveragingGreedyStepSize = ModelAveraging.greedyStepSize;
        CachedModelAveragingNelderMeadConvergence = ModelAveraging.nelderMeadConvergence;
        CachedModelAveragingNelderMeadMaxRuns = ModelAveraging.nelderMeadMaxRuns;
        CachedModelAveragingNelderMeadPostInterimDesigns = ModelAveraging.nelderMeadPostInterimDesigns;
    }
    /// <summary>
    /// Writes fixed values into the instance fields and the eight groups only. Neither the
    /// persisted store nor the statics change until SaveToSettings or CacheValues runs, and a
    /// LoadFromSettings before then undoes the reset. Because every value is a literal here,
    /// changing a default means editing this method as well as the matching field initializer.
    /// </summary>
    internal void ResetToDefaults()
    {
        // The general values match the field initializers, so a new instance and a reset one agree
        // on these eight settings.
        numSearchItemsRetainedInMemory = 10;
        precision = 6;
        numRecentlyUsedSyntax = 6;
        numRecentlyUsedData = 6;
        numRecentlyUsedDesigns = 6;
        numRecentlyUsedProjects = 6;
        openDataFilesWithColumnHeaders = true;
        csvFormat = CsvType.CommaDelimited;
        // The draws type goes back to 2 for both groups. The number is stored as is and not
        // checked against any set of known types.
        bDrawsType = 2;
        bDrawsNumRandom = 200;
        bDrawsNumHalton = 200;
        bDrawsNumSobol = 200;
        bDrawsNumMLHS = 200;
        bDrawsNumGauss = 3;
        bDrawsNumRemoveHalton = 10;
        bDrawsNumRemoveSobol = 0;
        bDrawsNumRemoveMLHS = 0;
        // The redraws percentage goes back to 0, the same value C# gives the field when an
        // instance is created.
        bDrawsRedrawsPercentage = 0;
        rDrawsType = 2;
        rDrawsNumRandom = 200;
        rDrawsNumHalton = 200;
        rDrawsNumSobol = 200;
        rDrawsNumMLHS = 200;
        rDrawsNumGauss = 3;
        rDrawsNumRemoveHalton = 10;
        rDrawsNumRemoveSobol = 0;
        rDrawsNumRemoveMLHS = 0;
        // Mnl gets the largest swap values of all groups: 500 seed iterations, 40 per column on
        // improvement, and 10000 and 5000 for the two reset settings. The other groups use 20 or
        // 10 for the seed.
        Mnl.swapNumIterationsForSeed = 500;
        // Every group resets PerColumnStart to 1.
        Mnl.swapNumIterationsPerColumnStart = 1;
        Mnl.swapNumIterationsPerColumnWhenImprovement = 40;
        Mnl.swapNumIterationsBeforeReset = 10000;
        Mnl.swapNumIterationsBeforeResetIncrement = 5000;
        // The Federov, greedy and Nelder-Mead defaults are the same in all eight groups: candidate
        // set size 20000, 200 iterations, step size 0.001, convergence 0.001, 2 runs and
        // post-interim designs on.
        Mnl.federovCandidateSetSize = 20000;
        Mnl.federovMaxIterations = 200;
        Mnl.greedyStepSize = 0.001;
        Mnl.nelderMeadConvergence = 0.001;
        Mnl.nelderMeadMaxRuns = 2;
        Mnl.nelderMeadPostInterimDesigns = true;
        // Rp shares its swap defaults of 20, 1, 5, 1000 and 1000 with Ec and RpEc.
        Rp.swapNumIterationsForSeed = 20;
        Rp.swapNumIterationsPerColumnStart = 1;
        Rp.swapNumIterationsPerColumnWhenImprovement = 5;
        Rp.swapNumIterationsBeforeReset = 1000;
        Rp.swapNumIterationsBeforeResetIncrement = 1000;
        Rp.federovCandidateSetSize = 20000;
        Rp.federovMaxIterations = 200;
        Rp.greedyStepSize = 0.001;
        Rp.nelderMeadConvergence = 0.001;
        Rp.nelderMeadMaxRuns = 2;
        Rp.nelderMeadPostInterimDesigns = true;
        // RpPanel uses the smallest swap defaults of all groups (10, 1, 3, 200, 200). The same
        // five values are used by EcPanel, RpEcPanel and ModelAveraging.
        RpPanel.swapNumIterationsForSeed = 10;
        RpPanel.swapNumIterationsPerColumnStart = 1;
        RpPanel.swapNumIterationsPerColumnWhenImprovement = 3;
        RpPanel.swapNumIterationsBeforeReset = 200;
        RpPanel.swapNumIterationsBeforeResetIncrement = 200;
        RpPanel.federovCandidateSetSize = 20000;
        RpPanel.federovMaxIterations = 200;
        RpPanel.greedyStepSize = 0.001;
        RpPanel.nelderMeadConvergence = 0.001;
        RpPanel.nelderMeadMaxRuns = 2;
        RpPanel.nelderMeadPostInterimDesigns = true;
        // Ec is reset with the same values as Rp.
        Ec.swapNumIterationsForSeed = 20;
        Ec.swapNumIterationsPerColumnStart = 1;
        Ec.swapNumIterationsPerColumnWhenImprovement = 5;
        Ec.swapNumIterationsBeforeReset = 1000;
        Ec.swapNumIterationsBeforeResetIncrement = 1000;
        Ec.federovCandidateSetSize = 20000;
        Ec.federovMaxIterations = 200;
        Ec.greedyStepSize = 0.001;
        Ec.nelderMeadConvergence = 0.001;
        Ec.nelderMeadMaxRuns = 2;
        Ec.nelderMeadPostInterimDesigns = true;
        // EcPanel is reset with the same values as RpPanel.
        EcPanel.swapNumIterationsForSeed = 10;
        EcPanel.swapNumIterationsPerColumnStart = 1;
        EcPanel.swapNumIterationsPerColumnWhenImprovement = 3;
        EcPanel.swapNumIterationsBeforeReset = 200;
        EcPanel.swapNumIterationsBeforeResetIncrement = 200;
        EcPanel.federovCandidateSetSize = 20000;
        EcPanel.federovMaxIterations = 200;
        EcPanel.greedyStepSize = 0.001;
        EcPanel.nelderMeadConvergence = 0.001;
        EcPanel.nelderMeadMaxRuns = 2;
        EcPanel.nelderMeadPostInterimDesigns = true;
        // RpEc is reset with the same values as Rp and Ec.
        RpEc.swapNumIterationsForSeed = 20;
        RpEc.swapNumIterationsPerColumnStart = 1;
        RpEc.swapNumIterationsPerColumnWhenImprovement = 5;
        RpEc.swapNumIterationsBeforeReset = 1000;
        RpEc.swapNumIterationsBeforeResetIncrement = 1000;
        RpEc.federovCandidateSetSize = 20000;
        RpEc.federovMaxIterations = 200;
        RpEc.greedyStepSize = 0.001;
        RpEc.nelderMeadConvergence = 0.001;
        RpEc.nelderMeadMaxRuns = 2;
        RpEc.nelderMeadPostInterimDesigns = true;
        // RpEcPanel is reset with the same values as the other panel groups.
        RpEcPanel.swapNumIterationsForSeed = 10;
        RpEcPanel.swapNumIterationsPerColumnStart = 1;
        RpEcPanel.swapNumIterationsPerColumnWhenImprovement = 3;
        RpEcPanel.swapNumIterationsBeforeReset = 200;
        RpEcPanel.swapNumIterationsBeforeResetIncrement = 200;
        RpEcPanel.federovCandidateSetSize = 20000;
        RpEcPanel.federovMaxIterations = 200;
        RpEcPanel.greedyStepSize = 0.001;
        RpEcPanel.nelderMeadConvergence = 0.001;
        RpEcPanel.nelderMeadMaxRuns = 2;
        RpEcPanel.nelderMeadPostInterimDesigns = true;
        // ModelAveraging has no panel in its name but still gets the panel-sized swap defaults of
        // 10, 1, 3, 200 and 200.
        ModelAveraging.swapNumIterationsForSeed = 10;
        ModelAveraging.swapNumIterationsPerColumnStart = 1;
        ModelAveraging.swapNumIterationsPerColumnWhenImprovement = 3;
        ModelAveraging.swapNumIterationsBeforeReset = 200;
        ModelAveraging.swapNumIterationsBeforeResetIncrement = 200;
        ModelAveraging.federovCandidateSetSize = 20000;
        ModelAveraging.federovMaxIterations = 200;
        ModelAveraging.greedyStepSize = 0.001;
        ModelAveraging.nelderMeadConvergence = 0.001;
        ModelAveraging.nelderMeadMaxRuns = 2;
        ModelAveraging.nelderMeadPostInterimDesigns = true;
    }
}
