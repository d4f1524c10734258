/*
 * Holds report and design settings on top of OutputSettings: mostly plain properties, plus lists
 * of Conditions, DesignSpec rules, DesignGenerator sections and Table steps. The constructor seeds
 * values from SettingsStore and then calls i and j, which use Precision2 and GroupDepth to choose
 * which cached count goes into UpperLimit or FieldCount, and into GroupMode or PageSize. Several
 * setters also set companion flags. Query members scan Conditions for the codes Condition.c
 * assigns. k prepares the rules, sections and steps, and CreateCandidate then builds a Candidate
 * from them.
 */
using System;
using System.Collections.Generic;

public class ReportOptions : OutputSettings
{
    /// <summary>
    /// Compared against Condition.o by HasSpecialKind.
    /// </summary>
    public const int Kind1 = 1;
    public const int Kind2 = 2;
    public const int Kind3 = 3;
    public const int Kind16 = 16;
    public const int Kind4 = 4;
    public const int Kind5 = 5;
    public const int Kind6 = 6;
    public const int Kind7 = 7;
    public const int Kind8 = 8;
    public const int Kind9 = 9;
    public const int Kind10 = 10;
    public const int Kind11 = 11;
    public const int Kind12 = 12;
    /// <summary>
    /// Returned by q when the conditions hold more than one kind or the list is empty. Condition.c
    /// never assigns kind 13.
    /// </summary>
    public const int MixedKind = 13;
    public const int Kind14 = 14;
    public const int Kind15 = 15;
    public const int Kind17 = 17;
    public const int Kind18 = 18;

    private List<DesignGenerator> sections = new List<DesignGenerator>();
    private List<DesignSpec> rules = new List<DesignSpec>();
    private List<Table> steps = new List<Table>();
    protected bool isCompact;
    protected bool isCondensed;
    protected int decimalPlaces;
    private int roundingMode = 2;
    private bool showHeader = true;
    private int maxDepth = 3;
    private bool showTotals;
    private int minDepth = 3;
    private List<Condition> conditions = new List<Condition>();
    protected int indentLevel = 1;
    private bool useCache = true;
    /// <summary>
    /// Seeded from the millisecond part of the clock, a value from 0 to 999. The constructor draws
    /// lowerLimit and Defaults from it.
    /// </summary>
    private Random randomizer = new Random(DateTime.Now.Millisecond);
    private int roundingModeValue;
    private SampleSet limitRange;
    private bool showFooter;
    protected int lowerLimit = 1;
    private bool showBorders;
    protected int upperLimit = 200;
    private int precision2 = 2;
    private SampleSet bounds;
    /// <summary>
    /// Initialized from SettingsStore here and assigned again in the constructor.
    /// </summary>
    private int multiplier = SettingsStore.CachedBdrawsRedrawsPercentage;
    protected int fieldCount;
    protected bool hasFieldCount;
    protected bool hasIndexes;
    private List<int> indexList = new List<int>();
    private bool useSortOrder;
    private double lowerBound = 2.5;
    private double upperBound = 2.5;
    protected double zScore = 1.96;
    private int columnWidth = 200;
    private int headerWidth = 200;
    private int footerWidth = 200;
    /// <summary>
    /// Backs SortMode. Writing the field directly, as the constructor does, leaves hasSortMode
    /// false.
    /// </summary>
    protected int Defaults;
    protected bool hasSortMode;
    protected bool hasGroupMode;
    /// <summary>
    /// Backs GroupMode. It starts at 200 and is replaced by j for GroupDepth 1, 2, 3 or 5.
    /// </summary>
    protected int rowHeight = 200;
    private int groupDepth = 2;
    private SampleSet threshold;
    private bool allowEmpty;
    private bool allowNull;
    protected int pageSize;
    protected bool hasPageSize;
    protected bool hasCodes;
    private List<int> codeList = new List<int>();
    private int leftMargin = 200;
    private int rightMargin = 200;
    private int topMargin = 200;
    private int bottomMargin = 200;
    private int lineSpacing = 1;
    private bool isVisible = true;
    private bool isHighlighted;
    private List<ItemSet> optionList = new List<ItemSet>();
    protected bool showRowNumbers;
    private Dictionary<string, DesignGenerator> sectionByName = new Dictionary<string, DesignGenerator>();
    private Dictionary<string, List<DesignGenerator>> sectionGroups = new Dictionary<string, List<DesignGenerator>>();
    private bool isEditable = true;
    private Dictionary<string, string> aliasMap = new Dictionary<string, string>();
    private bool showGridLines;
    private bool repeatHeader;
    private bool wrapText;
    private bool autoFit;
    private string prefix = "";
    /// <summary>
    /// Backs IsLocked, while isLocked below backs IsLockedState. The two are separate values.
    /// </summary>
    private bool lockedValue = true;
    private bool isMarked;
    private int startRow;
    private int endRow;
    private bool forceUpdate;
    protected bool isLocked;

    public List<DesignGenerator> Sections {
      get { return sections; } set { sections = value; }
    }

    public List<DesignSpec> Rules {
      get { return rules; } set { rules = value; }
    }

    public List<Table> Steps {
      get { return steps; } set { steps = value; }
    }

    public bool IsCompact {
      get { return isCompact; } set { isCompact = value; }
    }

    public bool IsCondensed {
      get { return isCondensed; } set { isCondensed = value; }
    }

    public int DecimalPlaces {
      get { return decimalPlaces; } set { decimalPlaces = value; }
    }

    public int RoundingMode {
      get { return roundingMode; } set { roundingMode = value; }
    }

    public bool ShowHeader {
      get { return showHeader; } set { showHeader = value; }
    }

    public int MaxDepth {
      get { return maxDepth; } set { maxDepth = value; }
    }

    public bool ShowTotals {
      get { return showTotals; } set { showTotals = value; }
    }

    public int MinDepth {
      get { return minDepth; } set { minDepth = value; }
    }

    public List<Condition> Conditions {
      get { return conditions; } set { conditions = value; }
    }

    public int IndentLevel {
      get { return indentLevel; } set { indentLevel = value; }
    }

    /// <summary>
    /// Linear scan over Conditions. It returns false when the list is empty.
    /// </summary>
    public bool HasKind(int kind)
    {
      foreach (Condition condition in Conditions)
      {
        if (condition.o == kind)
        {
          return true;
        }
      }
      return false;
    }
    
    /// <summary>
    /// Matches kinds 10, 11 and 12 and the kinds 18, 19 and 20 that Condition.c remaps them to when
    /// IsFlagged is set.
    /// </summary>
    public bool HasSpecialKind()
    {
      foreach (Condition condition in Conditions)
      {
        if (condition.o == ReportOptions.Kind11 || condition.o == ReportOptions.Kind10 || condition.o == ReportOptions.Kind12 || condition.o == 19 || condition.o == ReportOptions.Kind18 || condition.o == 20)
        {
          return true;
        }
      }
      return false;
    }
    public bool HasError(int errorKind)
    {
      foreach (Condition condition in Conditions)
      {
        if (condition.Error == errorKind)
        {
          return true;
        }
      }
      return false;
    }
    public bool HasMoment(int momentKind)
    {
      foreach (Condition condition in Conditions)
      {
        if (condition.Moment == momentKind)
        {
          return true;
        }
      }
      return false;
    }

    public bool UseCache {
      get { return useCache; } set { useCache = value; }
    }

    public Random Randomizer {
      get { return randomizer; } set { randomizer = value; }
    }

    public int RoundingModeValue {
      get { return roundingModeValue; } set { roundingModeValue = value; }
    }

    public SampleSet LimitRange {
      get { return limitRange; } set { limitRange = value; }
    }

    public bool ShowFooter {
      get { return showFooter; } set { showFooter = value; }
    }

    /// <summary>
    /// Any set through this property also turns showFooter on. The constructor writes the field
    /// directly, so showFooter stays false there.
    /// </summary>
    public int LowerLimit
    {
      get { return lowerLimit; }
      set { lowerLimit = value; showFooter = true; }
    }

    public bool ShowBorders {
      get { return showBorders; } set { showBorders = value; }
    }

    /// <summary>
    /// Any set through this property turns showBorders on, so the constructor's call to i enables
    /// borders when Precision2 is 1, 2, 3 or 5.
    /// </summary>
    public int UpperLimit
    {
      get { return upperLimit; }
      set { upperLimit = value; showBorders = true; }
    }

    public int Precision2 {
      get { return precision2; } set { precision2 = value; }
    }

    public SampleSet Bounds {
      get { return bounds; } set { bounds = value; }
    }

    public int Multiplier {
      get { return multiplier; } set { multiplier = value; }
    }

    /// <summary>
    /// Multiplier is a percentage of UpperLimit: 50 and 200 give 100. Math.Round uses
    /// round-half-to-even, so 25 and 50 give 12.5, which becomes 12.
    /// </summary>
    public int ScaledUpperLimit
    {
      get { return Convert.ToInt32(Math.Round(((Multiplier / 100.0) * UpperLimit), 0)); }
    }

    public int FieldCount
    {
      // Setting it also turns on HasFieldCount, which never turns off again.
      get { return fieldCount; } set { fieldCount = value; hasFieldCount = true; }
    }

    public bool HasFieldCount
    {
      get { return hasFieldCount; } 
    }

    public bool HasIndexes
    {
      get { return hasIndexes; } 
    }

    public List<int> IndexList
    {
      get { return indexList; } set { indexList = value; }
    }

    /// <summary>
    /// Adding turns HasIndexes on. Replacing the list through IndexList does not change the flag.
    /// </summary>
    public void AddIndex(int index)
    {
      indexList.Add(index);
      hasIndexes = true;
    }

    /// <summary>
    /// Sets HasIndexes only if indexes has at least one element. An empty list leaves the flag as
    /// it was.
    /// </summary>
    public void f(List<int> indexes)
    {
      foreach (int index in indexes)
      {
        indexList.Add(index);
        hasIndexes = true;
      }
    }

    public int IndexCount 
    {
      get { return indexList.Count; } 
    }

    public bool UseSortOrder {
      get { return useSortOrder; } set { useSortOrder = value; }
    }

    public double LowerBound {
      get { return lowerBound; } set { lowerBound = value; }
    }

    public double UpperBound {
      get { return upperBound; } set { upperBound = value; }
    }

    public double ZScore {
      get { return zScore; } set { zScore = value; }
    }

    public int ColumnWidth {
        get { return columnWidth; } set { columnWidth = value; }
    }

    public int HeaderWidth {
      get { return headerWidth; } set { headerWidth = value; }
    }

    public int FooterWidth {
        get { return footerWidth; } set { footerWidth = value; }
    }

    /// <summary>
    /// Any set through this property turns hasSortMode on.
    /// </summary>
    public int SortMode {
      get { return Defaults; } set { Defaults = value; hasSortMode = true; }
    }

    /// <summary>
    /// Any set through this property turns hasGroupMode on.
    /// </summary>
    public int GroupMode {
        get { return rowHeight; } set { rowHeight = value; hasGroupMode = true; }
    }

    public int GroupDepth {
        get { return groupDepth; } set { groupDepth = value; }
    }

    public SampleSet Threshold {
        get { return threshold; } set { threshold = value; }
    }

    public bool AllowEmpty {
        get { return allowEmpty; } set { allowEmpty = value; }
    }

    public bool AllowNull {
        get { return allowNull; } set { allowNull = value; }
    }
    public int PageSize
    {
      // Setting it turns on HasPageSize, as the constructor's call to j does when GroupDepth is 4.
      get { return pageSize; } set { pageSize = value; hasPageSize = true; }
    }

    public bool HasPageSize
    {
      get { return hasPageSize; } 
    }

    public bool HasCodes
    {
      get { return hasCodes; } 
    }

    public List<int> CodeList
    {
      get { return codeList; } set { codeList = value; }
    }

    /// <summary>
    /// Follows the same flag rule as AddIndex: HasCodes turns on when a code is added.
    /// </summary>
    public void AddCode(int code)
    {
      codeList.Add(code);
      hasCodes = true;
    }

    /// <summary>
    /// Sets HasCodes only when codes is non-empty.
    /// </summary>
    public void h(List<int> codes)
    {
      foreach (int code in codes)
      {
        codeList.Add(code);
        hasCodes = true;
      }
    }
    public int CodeCount
    {
      get { return codeList.Count; }
    }
    public int LeftMargin
    {
      get { return leftMargin; } set { leftMargin = value; }
    }

    public int RightMargin
    {
      get { return rightMargin; } set { rightMargin = value; }
    }

    public int TopMargin
    {
      get { return topMargin; } set { topMargin = value; }
    }

    public int BottomMargin
    {
      get { return bottomMargin; } set { bottomMargin = value; }
    }

    public int LineSpacing
    {
      get { return lineSpacing; } set { lineSpacing = value; }
    }

    public bool IsVisible
    {
      get { return isVisible; } set { isVisible = value; }
    }

    public bool IsHighlighted
    {
      get { return isHighlighted; } set { isHighlighted = value; }
    }

    public List<ItemSet> OptionList
    {
      get { return this.optionList; } set { this.optionList = value; }
    }

    public bool ShowRowNumbers
    {
      get { return showRowNumbers; } set { this.showRowNumbers = value; }
    }

    public Dictionary<string, DesignGenerator> SectionByName
    {
      get { return this.sectionByName; } set { this.sectionByName = value; }
    }

    public Dictionary<string, List<DesignGenerator>> SectionGroups
    {
      get { return this.sectionGroups; } set { this.sectionGroups = value; }
    }

    public bool IsEditable
    {
      get { return isEditable; } set { isEditable = value; }
    }

    public Dictionary<string, string> AliasMap
    {
      get { return aliasMap; } set { aliasMap = value; }
    }

    public bool ShowGridLines
    {
      get { return this.showGridLines; } set { this.showGridLines = value; }
    }

    public bool RepeatHeader
    {
      get { return this.repeatHeader; } set { this.repeatHeader = value; }
    }

    public bool WrapText
    {
      get { return this.wrapText; } set { this.wrapText = value; }
    }

    public bool AutoFit
    {
      get { return this.autoFit; } set { this.autoFit = value; }
    }

    public string Prefix
    {
      get { return this.prefix; } set { this.prefix = value; }
    }

    public bool IsLocked
    {
      // Reads and writes lockedValue, which starts true, not isLocked.
      get { return this.lockedValue; } set { lockedValue = value; }
    }

    public bool fb
    {
      get { return this.isMarked; } set { this.isMarked = value; }
    }

    public int StartRow
    {
      get { return this.startRow; } set { this.startRow = value; }
    }

    public int EndRow
    {
      get { return this.endRow; } set { this.endRow = value; }
    }

    /// <summary>
    /// Scans every condition, with no early exit, and returns true if any is flagged.
    /// </summary>
    public bool AnyTotalsShown
    {
      get 
      {
        bool anyShown = false;
        foreach (Condition condition in this.Conditions)
        {
          if (condition.IsFlagged == true)
          {
            anyShown = true;
          }
        }
        return anyShown;
      }
    }

    public bool ForceUpdate
    {

      // Returns true whenever a condition is flagged, whatever was stored, so setting false has no
      // effect while AnyTotalsShown holds.
      get
      {
        if (this.AnyTotalsShown) { return true; }
        return this.forceUpdate;
      }
      set { this.forceUpdate = value; }
    }

    /// <summary>
    /// The order matters: Precision2 must be set before i and GroupDepth before j, since both
    /// branch on them. lowerLimit and Defaults are written as fields with nonnegative random
    /// values, so showFooter and hasSortMode stay false.
    /// </summary>
    public ReportOptions()
    {
      this.Precision = SettingsStore.CachedPrecision;
      this.RoundingModeValue = SettingsStore.CachedNumSearchItemsRetainedInMemory;
      this.Multiplier = SettingsStore.CachedBdrawsRedrawsPercentage;
      this.Precision2 = SettingsStore.CachedBdrawsType;

      lowerLimit = Randomizer.Next();
      this.i();
      this.GroupDepth = SettingsStore.CachedRdrawsType;
      this.Defaults = Randomizer.Next();
      this.j();

    }

    /// <summary>
    /// Precision2 1, 2, 3 or 5 selects a cached count for UpperLimit. 4 sets FieldCount instead,
    /// and 6 or any other value leaves UpperLimit at 200.
    /// </summary>
    public void i()
    {

      if (this.Precision2 == 1)
      {
        this.UpperLimit = SettingsStore.CachedBdrawsNumRandom;
      }
      else if (this.Precision2 == 2)
      {
        this.UpperLimit = SettingsStore.CachedBdrawsNumHalton;
      }
      else if (this.Precision2 == 3)
      {
        this.UpperLimit = SettingsStore.CachedBdrawsNumSobol;
      }
      else if (this.Precision2 == 5)
      {
        this.UpperLimit = SettingsStore.CachedBdrawsNumRemoveMLHS;
      }
      else if (this.Precision2 == 4)
      {
        this.FieldCount = SettingsStore.CachedBdrawsNumGauss;
      }
    }
    /// <summary>
    /// Mirrors i for GroupDepth. 1, 2, 3 or 5 set GroupMode, 4 sets PageSize, and other values
    /// change nothing.
    /// </summary>
    public void j()
    {
      if (this.GroupDepth == 1)
      {
        this.GroupMode = SettingsStore.CachedRdrawsNumRandom;
      }
      else if (this.GroupDepth == 2)
      {
        this.GroupMode = SettingsStore.CachedRdrawsNumHalton;
      }
      else if (this.GroupDepth == 3)
      {
        this.GroupMode = SettingsStore.CachedRdrawsNumSobol;
      }
      else if (this.GroupDepth == 5)
      {
        this.GroupMode = SettingsStore.CachedRdrawsNumRemoveMLHS;
      }
      else if (this.GroupDepth == 4)
      {
        this.PageSize = SettingsStore.CachedRdrawsNumGauss;
      }
    }

    /// <summary>
    /// Keyed on Precision2, not on SortMode. It shares its StringTable entries code for code with
    /// GroupModeLabel.
    /// </summary>
    public string SortModeLabel
    {
      get 
      {
        if (this.Precision2 == 1)
        {
            return StringTable.a(24809);
        }
        else if (this.Precision2 == 2)
        {
            return StringTable.a(24300);
        }
        else if (this.Precision2 == 3)
        {
            return StringTable.a(24293);
        }
        else if (this.Precision2 == 5)
        {
            return StringTable.a(24319);
        }
        else if (this.Precision2 == 4)
        {
            return StringTable.a(24314);
        }
        else if (this.Precision2 == 6)
        {
            return StringTable.a(24308);
        }
        else
        {
          return "";
        }
      }
    }
    public string GroupModeLabel
    {
      get 
      {
        if (this.GroupDepth == 1)
        {
            return StringTable.a(24809);
        }
        else if (this.GroupDepth == 2)
        {
            return StringTable.a(24300);
        }
        else if (this.GroupDepth == 3)
        {
            return StringTable.a(24293);
        }
        else if (this.GroupDepth == 5)
        {
            return StringTable.a(24319);
        }
        else if (this.GroupDepth == 4)
        {
            return StringTable.a(24314);
        }
        else if (this.GroupDepth == 6)
        {
            return StringTable.a(24308);
        }
        else
        {
          return "";
        }
      }
    }
    /// <summary>
    /// Finishes the rules first, then initializes the sections with the same message list, then
    /// applies the steps.
    /// </summary>
    public void k(List<ParseMessage> messages)
    {
      foreach (DesignSpec spec in this.Rules)
      {
        spec.Finish(messages);
      }
      foreach (DesignGenerator generator in this.Sections)
      {
        generator.Initialize(messages);
      }
      foreach(Table table in this.Steps)
      {
        table.ApplyAll();
      }

    }
    
    /// <summary>
    /// Builds a Candidate from the current sections, rules and steps. It returns null as soon as
    /// any rule fails to prepare its prior or parameter draws, and the partly built candidate is
    /// dropped.
    /// </summary>
    public Candidate CreateCandidate(DesignNode node, MessageHandler config, ProgressHandler progress)
    {
      Candidate candidate = new Candidate(this);
      #region section to group design choice sets in one generation
      foreach (KeyValuePair<string, List<DesignGenerator>> ContainingSet in this.SectionGroups)
      {
        List<DesignGenerator> BlockList = ContainingSet.Value;
        // Groups with one generator are skipped. In larger groups the first generator is weighted,
        // and the others are truncated and weighted.
        if (BlockList.Count > 1)
        {
          DesignGenerator FirstBlock = BlockList[0];
          FirstBlock.IsWeighted = true;
          for (int i = 1; i < BlockList.Count; i++)
          {
            BlockList[i].Truncated = true;
            BlockList[i].IsWeighted = true;
          }

          // Each attribute at index i of a later block is marked, then bound to the first block's
          // attribute i together with that block's position in Sections, or -1 if it is absent.
          // Every later block needs at least as many attributes as the first, and each call adds
          // the bindings again.
          for (int i = 0; i < FirstBlock.Attributes.Count; i++)
          {
            Ngene.Attribute FirstAttrib = FirstBlock.Attributes[i];
            for (int j = 1; j < BlockList.Count; j++)
            {
              DesignGenerator SubBlock = BlockList[j];
              Ngene.Attribute AttributeToRemove = SubBlock.Attributes[i];
              AttributeToRemove.IsMarked = true;
              int AIndex = this.IndexOfSection(SubBlock);

              FirstAttrib.Bindings.Add(
                new KeyValuePair<int ,Ngene.Attribute >(AIndex, AttributeToRemove));
            }
          }
        }


      }
      #endregion
      foreach (DesignGenerator generator in this.Sections)
      {
          DesignMatrix matrix = generator.CreateBuilder();
          matrix.Evaluator = candidate;
          // Any change to a matrix makes the candidate refresh its groups.
          matrix.Changed += new ChangeHandler(candidate.RefreshGroups);
          candidate.AddNode(matrix);
      }
      foreach (DesignSpec spec in this.Rules)
      {
        if (!spec.PreparePriorDraws(node, config, progress))
        { return null; }

          if (!spec.PrepareParameterDraws(node, config, progress))
          {
              return null;
          }

          Scenario scenario = spec.CreateScenario(candidate);
        candidate.AddGroup(scenario);
      }

      foreach (Table table in this.Steps)
      {
        Layer layer=table.Build(candidate);
        candidate.AddPairing(layer);
      }

      candidate.Touch();
      return candidate;
    }

    /// <summary>
    /// Returns the position of section in Sections, or -1 when it is not in the list.
    /// </summary>
    protected int IndexOfSection(DesignGenerator section)
    {
      for (int index = 0; index < this.Sections.Count; index++)
      {
        if (this.Sections[index]==section)
        {
          return index;
        }
      }
      return -1;
    }

    public bool HasHighlightedSection
    {
      get 
      {
        foreach (DesignGenerator generator in this.Sections)
        {
          if (generator.HasFactors)
          {
            return true;
          }
        }
        return false;
      } 
    }

    public void AddOption(ItemSet option)
    {
      this.OptionList.Add(option);
    }

    
    public bool IsLockedState
    {
      get { return this.isLocked; } 
    }

    public bool AnyRuleFlagged()
    {
      foreach (DesignSpec spec in this.Rules)
      {
        if (spec.HasRandomParameters())
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// double.MaxValue returns a fixed string. Other values are rounded to Precision digits, for
    /// example 3.14159 with Precision 2 gives "3.14", and formatted with the current culture.
    /// Math.Round accepts only 0–15 digits.
    /// </summary>
    public string p(double value,bool appendMarker)
    {
      if (value == double.MaxValue) { return StringTable.a(18539); }
      double rounded = Math.Round(value, this.Precision);
      string text = rounded.ToString();
      if (appendMarker) { text = text + StringTable.a(17376); }
      return text;
    }

    /// <summary>
    /// Returns the single kind shared by all conditions: [2, 2] gives 2, while [2, 3] or an empty
    /// list gives MixedKind (13).
    /// </summary>
    internal int q()
    {
      int commonKind = -1;
      bool first = true;
      foreach (Condition condition in this.Conditions)
      {
        if (first)
        {
          commonKind = condition.o;
          first = false;
        }
        else
        {
          if (condition.o != commonKind)
          {
            return MixedKind;
          }
        }
      }
      if (first)
      {
        return MixedKind;
      }
      else
      {
        return this.Conditions[0].o;
      }
    }


    public bool HasEnabledRule
    {
      get 
      {
        foreach (DesignSpec spec in this.Rules)
        {
          if (spec.HasInformativePriors)
          {
            return true;
          }
        }
        return false;
      } 
    }
}
