/*
 * Turns a block of design-specification text into one ReportOptions object and a DesignModel of
 * optimizer stages. Process splits the text into lines, and BuildLookup sorts them into single
 * key/value entries and repeatable grouped entries. A fixed sequence of Parse methods then reads
 * each key into Settings and into the parser's protected flags, and ValidateSettings checks how
 * those settings combine. Later parsers depend on earlier ones: sections come from ParseBlocks,
 * terms from ParseTerms, depth from ParseLevelList and specs from ParseDesignSpecs. Rejected input
 * normally adds a ParseMessage to Messages and throws ParseException, and GetNode uses the flags
 * left behind to choose the stages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Ngene;

/// <summary>
/// Parse state is kept in protected flags so that subclasses overriding the virtual Parse methods
/// can read or set it. The flags are written during Process, read by later Parse calls and by
/// ValidateSettings, and finally read by GetNode. A parser instance is meant for one Process call:
/// flags such as HasSplitPlots or HasFixedRuns are set but never reset, and terms only grows.
/// </summary>
internal class DesignParser : PatternParser
{
    /// <summary>
    /// Created in the constructor and filled in place by every Parse call in Process. GetSpec
    /// returns this same object, and every stage built in ParseTerms, ParseDirectTerm,
    /// ParseAlternateTerm and GetNode is constructed over it, so later changes to Settings are
    /// visible to those stages.
    /// </summary>
    protected ReportOptions Settings;

    /// <summary>
    /// Set by ParseSimpleMode. ParseLevelList, the two combination parsers, ParseCriterion and
    /// ValidateSettings all change their rules when it is true.
    /// </summary>
    protected bool IsSimpleMode = false;

    /// <summary>
    /// Set by ParseCombinedTerms as soon as its key is present, even when the value is empty.
    /// GetNode uses it in the fixed-run branch, and ValidateSettings requires it for highlighted
    /// sections and forbids it with simple mode or randomized mode.
    /// </summary>
    protected bool HasSplitPlots = false;

    /// <summary>
    /// Set when the ParseErrorTerm key is present; ValidateSettings uses it, together with the
    /// specs' random-parameter counts, to pick which message it adds.
    /// </summary>
    protected bool HasVarianceGoal = false;

    /// <summary>
    /// True when the ParseErrorTerm value carried an argument group. It suppresses the info message
    /// ValidateSettings would otherwise add about the GroupMode default.
    /// </summary>
    protected bool HasSeedList = false;

    /// <summary>
    /// Set by ParseMeasure when its key is present; ValidateSettings combines it with the specs'
    /// Bayesian prior counts to choose a warning or an info message.
    /// </summary>
    protected bool HasMeasureSpec = false;

    /// <summary>
    /// True when ParseMeasure saw an argument after the name; it suppresses the info message
    /// ValidateSettings would otherwise add about UpperLimit.
    /// </summary>
    protected bool HasSeedValues = false;

    protected bool HasOptimality = false;

    protected bool HasReplicates = false;

    /// <summary>
    /// Set by ParseFixedFlag when its key is present; ValidateSettings rejects it unless
    /// HasFixedRuns is also set.
    /// </summary>
    protected bool HasBlockGroups = false;

    /// <summary>
    /// Set by ParseBlocks when a block-group line exists; ValidateSettings then rejects any term
    /// whose Description equals StringTable.a(32205).
    /// </summary>
    protected bool HasRandomOrder = false;

    /// <summary>
    /// Set by ParseTerms for a ShiftedDesignStage term; ValidateSettings then gives every section a
    /// new AttributeCombiner report.
    /// </summary>
    protected bool HasDiscreteSteps = false;

    /// <summary>
    /// Set by each of the seven CrossedDesignStage term kinds; ValidateSettings then requires
    /// matching levels down each column of the first spec.
    /// </summary>
    protected bool HasFullCrossings = false;

    /// <summary>
    /// Set by ParseAlternativeMode as soon as its key exists. It selects the fixed-run branch in
    /// GetNode, is tested by ParseRunList and ParseCriterion, and drives many ValidateSettings
    /// rules.
    /// </summary>
    protected bool HasFixedRuns = false;

    /// <summary>
    /// Stays -1 until ParseAlternativeMode stores 1, 2, 3 or 4. ParseRunList and the signature
    /// checks in ValidateSettings read it, and under fixed runs it becomes each section's Step.
    /// </summary>
    protected int alternativeMode = -1;

    /// <summary>
    /// Set together with alternativeMode whenever ParseAlternativeMode recognises a keyword; an
    /// empty value leaves it false while still turning on fixed runs.
    /// </summary>
    protected bool HasAlternatives = false;

    /// <summary>
    /// Set when ParseLevelList accepts its keyword entry in simple mode; ValidateSettings then
    /// skips the uneven-level warning.
    /// </summary>
    protected bool HasNoBlocks = false;

    /// <summary>
    /// -1 means ParseLevelList uses the level count itself as each section's SampleLimit.
    /// ParseTerms overwrites it with MaxEvaluations from an ExhaustiveSearch or LocalSearch2 term,
    /// and that value is used instead; the last such term parsed wins.
    /// </summary>
    protected int primaryIndex = -1;

    /// <summary>
    /// Loader of the last LocalSearch2 term parsed. ParseLevelList copies it into each section's
    /// Matrix, so sections get null when no such term appears before the level list is read.
    /// </summary>
    protected SampleSet ErrorLaw = null;

    protected bool allowRepeats = true;

    protected int stepCount = 1;

    protected bool checkUniqueness = true;

    protected bool checkBalance = true;

    protected bool checkCoverage = true;

    /// <summary>
    /// Set by a direct term or by a linked FilterStep term inside the terms list. ValidateSettings
    /// accepts it as a design mode on its own, and ParseRunList skips its message when it is set.
    /// </summary>
    protected bool HasLinkedTerm = false;

    /// <summary>
    /// When true, GetNode returns a model holding only DirectTerm, and the two combination parsers
    /// set only allSecondKind instead of inspecting terms.
    /// </summary>
    protected bool IsDirect = false;

    /// <summary>
    /// FilterStep made by ParseDirectTerm over the looked-up data set; it is only used when
    /// IsDirect is true.
    /// </summary>
    protected OptimizerBase DirectTerm;

    /// <summary>
    /// Set by ParseAlternateTerm; GetNode then adds AlternateTerm ahead of the parsed terms or the
    /// default search.
    /// </summary>
    protected bool HasAlternateTerm = false;

    protected OptimizerBase AlternateTerm;

    /// <summary>
    /// Backing field for IsRandomized; ParseAlternativeMode sets it through the property for mode
    /// 4.
    /// </summary>
    private bool isRandomized = false;

    /// <summary>
    /// True until ParseTerms sees its key. While true, the combination parsers clear all three
    /// all-kind flags; once false, ValidateSettings forbids direct, simple and fixed-run modes.
    /// </summary>
    protected bool checkRequired = true;

    /// <summary>
    /// Optimizer stages in the order ParseTerms read them. GetNode adds them to the model in that
    /// order, and the combination, criterion and validation checks compare their Description
    /// strings.
    /// </summary>
    protected List<OptimizerBase> terms = new List<OptimizerBase>();

    /// <summary>
    /// Copies six cached SettingsStore values into a fresh ReportOptions and keeps rules in the
    /// inherited Rules field, which ParseLevelList consults to raise section depth.
    /// </summary>
    public DesignParser(List<ParseMessage> messages, SampleSet rules)
    {
        Messages = messages;
        Settings = new ReportOptions();
        Settings.ColumnWidth = SettingsStore.CachedBdrawsNumRemoveHalton;
        Settings.FooterWidth = SettingsStore.CachedBdrawsNumRemoveMLHS;
        Settings.HeaderWidth = SettingsStore.CachedBdrawsNumRemoveSobol;
        Settings.LeftMargin = SettingsStore.CachedRdrawsNumRemoveHalton;
        Settings.TopMargin = SettingsStore.CachedRdrawsNumRemoveMLHS;
        Settings.RightMargin = SettingsStore.CachedRdrawsNumRemoveSobol;
        // rules may be null; ParseLevelList tests for null before reading ShortestSeriesLength.
        Rules = rules;
    }

    /// <summary>
    /// Runs the key parsers in a fixed order that later steps rely on. The first ParseException
    /// stops the sequence and propagates, leaving Settings only partly filled and Messages holding
    /// the error.
    /// </summary>
    public override void Process(string text, string title)
    {
        Settings.Text = title;
        var lines = SplitTrimmed(text);
        var groups = new Dictionary<string, List<ParsedPair>>();
        // Scalar keys land in values, each at most once; grouped keys, which may repeat, are
        // appended to groups under a fixed group name.
        var values = BuildLookup(lines, groups);
        ParseDepth(Settings, values);
        ParseDisplayFlag(Settings, values);
        // Simple mode must be known before ParseLevelList, the combination parsers and
        // ParseCriterion, which all test IsSimpleMode.
        ParseSimpleMode(Settings, values);
        // ParseCombinedTerms adds its Conditions before ParseAlternativeMode may append another
        // one for mode 4.
        ParseCombinedTerms(Settings, values);
        ParseForcedFlag(Settings, values);
        // ParseBlocks creates the sections; ParseFixedFlag, ParseLevelList, ParseRunList,
        // ParseAttributeList and the combination parsers all iterate or look them up afterwards.
        ParseBlocks(Settings, groups);
        ParseEmptyFlags(Settings, values);
        ParseHighlightFlag(Settings, values);
        ParseRoundingValue(Settings, values);
        ParseLevelCount(Settings, values);
        // ParseMeasure sets Precision2 here, which ValidateSettings later tests against condition
        // moments.
        ParseMeasure(Settings, values);
        ParseProportions(Settings, values);
        ParseSeedCount(Settings, values);
        ParseErrorTerm(Settings, values);
        ParseMinimumSize(Settings, values);
        ParseLineSpacing(Settings, values);
        // ParseDirectTerm runs before ParseRunList, which reads HasLinkedTerm, and before the
        // combination parsers, which read IsDirect.
        ParseDirectTerm(Settings, values);
        ParseAlternateTerm(Settings, values);
        // ParseTerms must precede ParseLevelList, which reads primaryIndex and ErrorLaw set here,
        // and the combination and criterion parsers, which inspect terms.
        ParseTerms(Settings, values);
        // ParseAlternativeMode sets HasFixedRuns and alternativeMode before ParseRunList and
        // ParseCriterion read them.
        ParseAlternativeMode(Settings, values);
        // The level count is fixed here, before attribute parsing, because ParseCounts bounds
        // every count by generator.Depth.
        ParseLevelList(Settings, values);
        // Design specs must exist before ParseAttributeList, whose BindAttribute looks each spec
        // up by name in options.Rules.
        ParseDesignSpecs(Settings, groups);
        ParseAttributeList(Settings, groups);
        // Models refer to priors that ParseAttributeList attached to the specs, so this call must
        // follow it.
        ParseModels(Settings, groups);
        ParseFixedFlag(Settings, values);
        bool allowRuns = (!HasFixedRuns) && (!IsSimpleMode);
        ParseRunList(Settings, values, allowRuns);
        // Rule names are checked against attribute FullNames, so attributes must already be bound.
        ParseRequiredCombos(Settings, values);
        ParseExcludedCombos(Settings, values);
        // ParseCriterion reads terms, IsSimpleMode and HasFixedRuns, all settled by now.
        ParseCriterion(Settings, values);
        ParseEnableFlag(Settings, values);
        ParseExcludeFlag(Settings, values);
        ParseOutputPath(Settings, values);
        ParseVerboseFlag(Settings, values);
        // Cross-key rules are checked only once every key has been read.
        ValidateSettings(Settings);
        Settings.k(Messages);
    }

    public override OutputSettings GetSpec()
    {
        return Settings;
    }

    /// <summary>
    /// Returns true unconditionally; missing required keys, checked in ParseLevelList,
    /// ParseDesignSpecs and ParseAttributeList, make Process throw instead.
    /// </summary>
    public override bool IsComplete()
    {
        return true;
    }

    /// <summary>
    /// Picks the stages by precedence: a direct term alone, then condensed settings, then
    /// randomized mode, then fixed runs with three sub-cases. Otherwise an alternate term, if any,
    /// is added first, followed by every parsed term or, when none was parsed, a default
    /// TabuSearchStage.
    /// </summary>
    public override DesignModel GetNode()
    {
        var model = new DesignModel();
        bool hasTerms = (terms.Count > 0);
        // A direct term excludes every other stage, which is why ValidateSettings rejects direct
        // mode together with terms, simple mode or fixed runs.
        if (IsDirect)
        {
            model.a(DirectTerm);
            return model;
        }
        // IsStrict2 reads Settings.IsCondensed, which ParseSimpleMode sets, so simple mode ends
        // here with a single SetupTask.
        if (IsStrict2)
        {
            model.a(new SetupTask(Settings));
            return model;
        }
        else if (IsRandomized)
        {
            model.a(new ShiftedDesignStage(Settings));
            return model;
        }
        else if (IsFixedRuns)
        {
            // Under fixed runs a split-plot setting takes precedence over the enabled-rule case.
            if (HasSplitPlots)
            {
                model.a(new RefinementStage(Settings));
                return model;
            }
            else if (Settings.HasEnabledRule)
            {
                // With HasEnabledRule the conditions parsed so far are replaced by one new
                // Condition, prepared by its b method, before a RefinementStage is built.
                Settings.Conditions.Clear();
                Condition condition = new Condition();
                condition.b();
                Settings.Conditions.Add(condition);
                model.a(new RefinementStage(Settings));
                return model;
            }
            else
            {
                // Fixed runs with neither split plots nor an enabled rule get a FeasibilityStage.
                model.a(new FeasibilityStage(Settings));
                return model;
            }
        }
        else if (HasAlternateTerm)
        {
            // An alternate term does not return early; it is placed ahead of the parsed terms or
            // the default search.
            model.a(AlternateTerm);
        }
        if (hasTerms)
        {
            foreach (var term in terms)
            {
                model.a(term);
            }
            return model;
        }
        else
        {
            // No terms were parsed: a TabuSearchStage with the level from Settings.q() is the
            // default.
            OptimizerBase search = new TabuSearchStage(Settings);
            {
                int level = Settings.q();
                search.ApplyLevel(level);
                model.a(search);
                return model;
            }
        }
    }

    /// <summary>
    /// Mirrors Settings.IsCondensed rather than keeping a field of its own.
    /// </summary>
    protected bool IsStrict2
    {
        get
        {
            return Settings.IsCondensed;
        }
    }

    protected bool IsFixedRuns
    {
        get
        {
            return HasFixedRuns;
        }
    }

    /// <summary>
    /// Public so callers can set it before GetNode; ParseAlternativeMode also sets it for mode 4,
    /// and ValidateSettings rejects it together with split plots.
    /// </summary>
    public bool IsRandomized
    {
        get
        {
            return isRandomized;
        }
        set
        {
            isRandomized = value;
        }
    }

    /// <summary>
    /// Reads an integer from 0 to 12 into Precision and returns true; returns false when the key is
    /// absent so Precision keeps its default. Non-numeric, overflowing and out-of-range input all
    /// produce the same message pair.
    /// </summary>
    public bool ParseDepth(ReportOptions options, Dictionary<string, string> values)
    {
        if (values.ContainsKey(StringTable.a(12552)))
        {
            int depth = 0;
            string text = values[StringTable.a(12552)];
            try
            {
                depth = Convert.ToInt32(text);
            }
            catch (FormatException)
            {
                Messages.Add(new ParseMessage(StringResources.dt, StringResources.ds));
                throw new ParseException(StringResources.ds);
            }
            catch (OverflowException)
            {
                Messages.Add(new ParseMessage(StringResources.dt, StringResources.ds));
                throw new ParseException(StringResources.ds);
            }
            // For example 12 is accepted, while 13 or -1 is rejected.
            if (depth < 0 || depth > 12)
            {
                Messages.Add(new ParseMessage(StringResources.dt, StringResources.ds));
                throw new ParseException(StringResources.ds);
            }
            options.Precision = depth;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Presence of the key, whatever its value, turns UseCache off; absence turns it on, so every
    /// call overwrites the field.
    /// </summary>
    public void ParseDisplayFlag(ReportOptions options, Dictionary<string, string> values)
    {
        if (values.ContainsKey(StringTable.a(12547)))
        {
            options.UseCache = false;
        }
        else
        {
            options.UseCache = true;
        }
    }

    /// <summary>
    /// Simple mode also sets IsCompact and IsCondensed; IsCondensed is what GetNode later tests
    /// through IsStrict2. Nothing here clears these flags.
    /// </summary>
    void ParseSimpleMode(ReportOptions options, Dictionary<string, string> values)
    {
        if (values.ContainsKey(StringTable.a(12575)))
        {
            IsSimpleMode = true;
            options.IsCompact = true;
            options.IsCondensed = true;
            allowRepeats = false;
        }
    }

    /// <summary>
    /// Splits the lowered value on '+' into Conditions, each parsed by its c method, and records
    /// which Rank values appear. Rank 1 and Rank 2 cannot be mixed, the Rank found becomes
    /// IndentLevel, and a condition whose Error is 8 must be the only one.
    /// </summary>
    public void ParseCombinedTerms(ReportOptions options, Dictionary<string, string> values)
    {
        if (values.ContainsKey(StringTable.a(12570)))
        {
            bool hasFirst = false;
            bool hasSecond = false;
            bool hasSingle = false;
            // Split plots are flagged as soon as the key exists, even when the value turns out to
            // be empty.
            HasSplitPlots = true;
            string text = values[StringTable.a(12570)].ToLower().Trim();
            // An empty value still adds one Condition, prepared by its a method, and reports an
            // info message instead of failing.
            if (text == "")
            {
                Condition empty = new Condition();
                empty.a();
                options.Conditions.Add(empty);
                Messages.Add(new ParseMessage(ParseMessage.Info, StringTable.a(12566)));
                return;
            }
            string[] parts = text.Split('+');
            foreach (string part in parts)
            {
                Condition condition = new Condition();
                condition.c(part, options, Messages);
                // Each condition is added before its Rank and Error are inspected, so a failing
                // check leaves it in options.Conditions.
                options.Conditions.Add(condition);
                if (condition.Rank == 1)
                {
                    hasFirst = true;
                }
                else if (condition.Rank == 2)
                {
                    hasSecond = true;
                }
                if (condition.Error == 8)
                {
                    hasSingle = true;
                }
            }
            // For example one condition of Rank 1 and another of Rank 2 joined by '+' raise this
            // error.
            if (hasFirst & hasSecond)
            {
                Messages.Add(new ParseMessage(ParseMessage.Error, StringTable.a(12609)));
                throw new ParseException(StringTable.a(12609));
            }
            // IndentLevel is left unchanged when no condition has Rank 1 or 2.
            if (hasFirst)
            {
                options.IndentLevel = 1;
            }
            else if (hasSecond)
            {
                options.IndentLevel = 2;
            }
            // For example a single Error-8 condition passes, but the same condition joined with
            // '+' to any other fails.
            if (hasSingle && options.Conditions.Count > 1)
            {
                Messages.Add(new ParseMessage(ParseMessage.Error, StringTable.a(12781)));
                throw new ParseException(StringTable.a(12781));
            }
        }
    }

    /// <summary>
    /// Only ever sets ForceUpdate to true; ValidateSettings later records an error when it is set
    /// while some spec has fewer than three alternatives.
    /// </summary>
    public void ParseForcedFlag(ReportOptions options, Dictionary<string, string> values)
    {
        if (values.ContainsKey(StringTable.a(23640)))
        {
            options.ForceUpdate = true;
        }
    }

    /// <summary>
    /// Reads the optional block-group line into one Table of Cells plus named DesignGenerator
    /// sections, or creates a single unnamed section when the line is absent. Each '+' segment
    /// names a group and lists label and share entries; labels become sections shared across
    /// groups, and shares are scaled to thousandths so totals can be compared as integers.
    /// </summary>
    public virtual void ParseBlocks(ReportOptions options, Dictionary<string, List<ParsedPair>> groups)
    {
        if (groups.ContainsKey(StringTable.a(12339)))
        {
            // A block group makes sections non-editable, so ParseAttributeList must look each spec
            // up by its section label instead of using Sections[0].
            HasRandomOrder = true;
            options.IsEditable = false;
            var pairs = groups[StringTable.a(12339)];
            // Only one block-group line is allowed, although BuildLookup collects repeats into the
            // list.
            if (pairs.Count > 1)
            {
                string message = StringTable.a(12300);
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            foreach (ParsedPair pair in pairs)
            {
                // The table name is the pair key, lowered and trimmed; ValidateSettings later
                // matches condition names against it.
                string tableName = pair.Key.Trim().ToLower();
                Table table = new Table(options);
                table.Name = tableName;
                options.Steps.Add(table);
                foreach (string segment in pair.Value.Split('+'))
                {
                    ParsedToken token = new ParsedToken(segment, StringTable.a(23905), StringTable.a(24609));
                    // A segment must contain a group; its Outside text is the group name and its
                    // Inner text the comma-separated entries. Anything else is an error.
                    if (token.FindFirst() == 1)
                    {
                        string groupName = token.Outside.Trim().ToLower();
                        foreach (string entry in token.Inner.Split(','))
                        {
                            ParsedToken entryToken = new ParsedToken(entry, StringTable.a(12401), StringTable.a(12367));
                            // Each entry needs its own inner group: Outside is the section label
                            // and Inner the share.
                            if (entryToken.FindFirst() == 1)
                            {
                                DesignGenerator generator = new DesignGenerator(options);
                                string label = entryToken.Outside.Trim().ToLower();
                                // A label seen before must belong to the same group name; the
                                // existing section is reused so each label has exactly one
                                // DesignGenerator.
                                if (options.SectionByName.ContainsKey(label))
                                {
                                    DesignGenerator existing = options.SectionByName[label];
                                    if (existing.Name.ToLower() != groupName)
                                    {
                                        string message = StringTable.a(12365) + label + StringTable.a(26256);
                                        Messages.Add(new ParseMessage(ParseMessage.Error, message));
                                        throw new ParseException(message);
                                    }
                                    generator = existing;
                                }
                                else
                                {
                                    generator = new DesignGenerator(options);
                                    generator.Name = groupName;
                                    generator.Label = label;
                                    options.Sections.Add(generator);
                                    options.SectionByName.Add(label, generator);
                                }
                                string share = entryToken.Inner.Trim();
                                int lower = 0;
                                int upper = 0;
                                string shareLabel = "";
                                // A share containing the range marker is split on ':' into exactly
                                // two bounds, each multiplied by 1000 and rounded; 0.2:0.4 gives
                                // Actual 200 and Expected 400.
                                if (share.Contains(StringTable.a(17283)))
                                {
                                    string[] bounds = share.Split(':');
                                    if (bounds.Length != 2)
                                    {
                                        string message = StringTable.a(12485) + share + StringTable.a(26256);
                                        Messages.Add(new ParseMessage(ParseMessage.Error, message));
                                        throw new ParseException(message);
                                    }
                                    try
                                    {
                                        lower = (int)Math.Round(Convert.ToDouble(bounds[0]) * 1000d);
                                        upper = (int)Math.Round(Convert.ToDouble(bounds[1]) * 1000d);
                                    }
                                    catch (FormatException)
                                    {
                                        string message = StringTable.a(12440) + share + StringTable.a(26256);
                                        Messages.Add(new ParseMessage(ParseMessage.Error, message));
                                        throw new ParseException(message);
                                    }
                                    catch (OverflowException)
                                    {
                                        string message = StringTable.a(12440) + share + StringTable.a(26256);
                                        Messages.Add(new ParseMessage(ParseMessage.Error, message));
                                        throw new ParseException(message);
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        // A plain number gives equal bounds, so 0.25 becomes 250
                                        // and 250. Text that is not a number is kept lowered as
                                        // the cell Label with both bounds 0.
                                        lower = (int)Math.Round(Convert.ToDouble(share) * 1000d);
                                        upper = lower;
                                    }
                                    catch (FormatException)
                                    {
                                        shareLabel = share.ToLower();
                                    }
                                    catch (OverflowException)
                                    {
                                        shareLabel = share.ToLower();
                                    }
                                }
                                Cell cell = new Cell();
                                cell.Key = label;
                                cell.Actual = lower;
                                cell.Expected = upper;
                                cell.Label = shareLabel;
                                table.Cells.Add(cell);
                                // SectionGroups lists the sections per group name; a label
                                // repeated within the same group adds its section again.
                                if (options.SectionGroups.ContainsKey(groupName))
                                {
                                    options.SectionGroups[groupName].Add(generator);
                                }
                                else
                                {
                                    List<DesignGenerator> members = new List<DesignGenerator>();
                                    members.Add(generator);
                                    options.SectionGroups.Add(groupName, members);
                                }
                            }
                            else
                            {
                                // An entry without a label group stops parsing.
                                string message = StringTable.a(3947);
                                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                                throw new ParseException(message);
                            }
                        }
                    }
                    else
                    {
                        string message = StringTable.a(3922);
                        Messages.Add(new ParseMessage(ParseMessage.Error, message));
                        throw new ParseException(message);
                    }
                }
                // Totals are summed in thousandths. With table.HasDifference the lower total may
                // not exceed 1000 and the upper may not fall below 1000; otherwise the lower total
                // must equal 1000. Shares 0.3 and 0.7 pass, 0.3 and 0.6 fail with 900, and ranges
                // 0.2:0.4 with 0.5:0.7 give 700 and 1100. Label cells add 0 to both totals.
                int lowerTotal = 0;
                int upperTotal = 0;
                foreach (Cell cell in table.Cells)
                {
                    lowerTotal += cell.Actual;
                    upperTotal += cell.Expected;
                }
                if (table.HasDifference)
                {
                    if (lowerTotal > 1000)
                    {
                        string message = StringTable.a(3994);
                        Messages.Add(new ParseMessage(ParseMessage.Error, message));
                        throw new ParseException(message);
                    }
                    if (upperTotal < 1000)
                    {
                        string message = StringTable.a(4051);
                        Messages.Add(new ParseMessage(ParseMessage.Error, message));
                        throw new ParseException(message);
                    }
                }
                else if (lowerTotal != 1000)
                {
                    string message = StringTable.a(3692);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
            }
        }
        else
        {
            // Without a block group there is one editable section with an empty name, which
            // ParseAttributeList uses for every spec.
            options.IsEditable = true;
            DesignGenerator generator = new DesignGenerator(options);
            generator.Name = "";
            options.Sections.Add(generator);
        }
    }

    /// <summary>
    /// Stores any integer into LowerLimit with no range check; returns false when the key is
    /// absent.
    /// </summary>
    public bool ParseLevelCount(ReportOptions options, Dictionary<string, string> values)
    {
        if (values.ContainsKey(StringTable.a(3754)))
        {
            int count = 0;
            string text = values[StringTable.a(3754)];
            try
            {
                count = Convert.ToInt32(text);
            }
            catch (FormatException)
            {
                Messages.Add(new ParseMessage(StringResources.ej, StringResources.ei));
                throw new ParseException(StringResources.ei);
            }
            catch (OverflowException)
            {
                Messages.Add(new ParseMessage(StringResources.ej, StringResources.ei));
                throw new ParseException(StringResources.ei);
            }
            options.LowerLimit = count;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reads either a bare name or a name with an argument group. Five recognised names map to
    /// Precision2 values 1 to 5; any other name maps to 6 and must name a data set found by
    /// Context.FindData, which becomes Bounds. An argument is a list of integers 1 to 32 for
    /// Precision2 4 and a single positive integer for UpperLimit otherwise.
    /// </summary>
    public bool ParseMeasure(ReportOptions options, Dictionary<string, string> values)
    {
        if (values.ContainsKey(StringTable.a(3748)))
        {
            HasMeasureSpec = true;
            string text = values[StringTable.a(3748)].Trim().ToLower();
            string name = "";
            string argument = "";
            ParsedToken token = new ParsedToken(text);
            // FindFirst returning 1 yields the name in Outside and the argument in Inner;
            // returning 7 takes the whole text as the name; any other result is an error.
            int kind = token.FindFirst();
            bool isName = false;
            if (kind == 1)
            {
                name = token.Outside;
                argument = token.Inner;
            }
            else if (kind == 7)
            {
                isName = true;
                name = text;
            }
            else
            {
                Messages.Add(new ParseMessage(ParseMessage.Error, StringTable.a(3773)));
                throw new ParseException(StringTable.a(3773));
            }
            if (name == StringTable.a(24809))
            {
                options.Precision2 = 1;
            }
            else if (name == StringTable.a(3808))
            {
                options.Precision2 = 2;
            }
            else if (name == StringTable.a(3833))
            {
                options.Precision2 = 4;
            }
            else if (name == StringTable.a(3827))
            {
                options.Precision2 = 3;
            }
            else if (name == StringTable.a(3789))
            {
                options.Precision2 = 5;
            }
            else
            {
                options.Precision2 = 6;
            }
            if (!isName)
            {
                // An argument recorded in HasSeedValues changes the message ValidateSettings adds.
                HasSeedValues = true;
                if (options.Precision2 == 4)
                {
                    // For Precision2 4 each comma item must be an integer from 1 to 32. One item
                    // sets FieldCount and several go to options.f as a list, so 5 sets FieldCount
                    // 5 while 2,4 passes both values on.
                    string[] items = argument.Split(',');
                    var numbers = new List<int>();
                    foreach (string item in items)
                    {
                        int number = -1;
                        try
                        {
                            number = Convert.ToInt32(item);
                        }
                        catch (FormatException)
                        {
                            Messages.Add(new ParseMessage(StringResources.en, StringResources.em));
                            throw new ParseException(StringResources.em);
                        }
                        catch (OverflowException)
                        {
                            Messages.Add(new ParseMessage(StringResources.en, StringResources.em));
                            throw new ParseException(StringResources.em);
                        }
                        if (number < 1 || number > 32)
                        {
                            Messages.Add(new ParseMessage(StringResources.ep, StringResources.eo));
                            throw new ParseException(StringResources.eo);
                        }
                        numbers.Add(number);
                    }
                    if (numbers.Count == 1)
                    {
                        options.FieldCount = numbers[0];
                    }
                    else
                    {
                        options.f(numbers);
                    }
                }
                else
                {
                    // Every other name takes one integer of at least 1. This includes data-set
                    // names, since the argument is parsed before the data-set lookup below.
                    try
                    {
                        options.UpperLimit = Convert.ToInt32(argument);
                        if (options.UpperLimit < 1)
                        {
                            Messages.Add(new ParseMessage(StringResources.en, StringResources.em));
                            throw new ParseException(StringResources.em);
                        }
                    }
                    catch (FormatException)
                    {
                        Messages.Add(new ParseMessage(StringResources.en, StringResources.em));
                        throw new ParseException(StringResources.em);
                    }
                    catch (OverflowException)
                    {
                        Messages.Add(new ParseMessage(StringResources.en, StringResources.em));
                        throw new ParseException(StringResources.em);
                    }
                }
            }
            // Only Precision2 6 passes this test, so the data-set lookup happens just for
            // unrecognised names.
            if (options.Precision2 != 1 && options.Precision2 != 2 && options.Precision2 != 3 && options.Precision2 != 5 && options.Precision2 != 4)
            {
                SampleSet source = Context.FindData(name);
                if (source == null)
                {
                    string message = StringTable.a(3784) + name + StringTable.a(26256);
                    Messages.Add(new ParseMessage(StringResources.ad, message));
                    throw new ParseException(message);
                }
                options.Bounds = source;
                options.Precision2 = 6;
            }
            // A bare name with no argument ends with a call to options.i().
            if (isName)
            {
                options.i();
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reads two comma-separated numbers with options.NumberFormat, each within 0 to 100, whose sum
    /// stays below 100 and whose first does not exceed the second. For example 2.5,5 is accepted,
    /// 60,50 fails the sum and 5,2.5 fails the order.
    /// </summary>
    public void ParseProportions(ReportOptions options, Dictionary<string, string> values)
    {
        if (values.ContainsKey(StringTable.a(3425)))
        {
            string[] parts = values[StringTable.a(3425)].ToLower().Split(',');
            // Exactly two parts are required; one or three values are rejected with the same
            // message as bad numbers.
            if (parts.Length != 2)
            {
                Messages.Add(new ParseMessage(StringResources.er, StringResources.eq));
                throw new ParseException(StringResources.eq);
            }
            string lowerText = parts[0];
            string upperText = parts[1];
            // 2.5 is only an initial value; accepted input overwrites both.
            double lower = 2.5;
            double upper = 2.5;
            try
            {
                lower = Convert.ToDouble(lowerText, options.NumberFormat);
                upper = Convert.ToDouble(upperText, options.NumberFormat);
            }
            catch (FormatException)
            {
                Messages.Add(new ParseMessage(StringResources.er, StringResources.eq));
                throw new ParseException(StringResources.eq);
            }
            catch (OverflowException)
            {
                Messages.Add(new ParseMessage(StringResources.er, StringResources.eq));
                throw new ParseException(StringResources.eq);
            }
            // The sum test uses >=, so 50,50 is rejected while 49,50 passes.
            if (lower < 0 || lower > 100 || upper < 0 || upper > 100 || lower + upper >= 100)
            {
                Messages.Add(new ParseMessage(StringResources.er, StringResources.eq));
                throw new ParseException(StringResources.eq);
            }
            if (lower > upper)
            {
                Messages.Add(new ParseMessage(StringResources.et, StringResources.es));
                throw new ParseException(StringResources.es);
            }
            // UseSortOrder is only switched on once both bounds are accepted.
            options.UseSortOrder = true;
            options.LowerBound = lower;
            options.UpperBound = upper;
        }
    }

    /// <summary>
    /// Any integer goes into SortMode without a range check; returns false when the key is absent.
    /// </summary>
    public bool ParseSeedCount(ReportOptions options, Dictionary<string, string> values)
    {
        if (values.ContainsKey(StringTable.a(3448)))
        {
            int count = 0;
            string text = values[StringTable.a(3448)];
            try
            {
                count = Convert.ToInt32(text);
            }
            catch (FormatException)
            {
                Messages.Add(new ParseMessage(StringResources.ev, StringResources.eu));
                throw new ParseException(StringResources.eu);
            }
            catch (OverflowException)
            {
                Messages.Add(new ParseMessage(StringResources.ev, StringResources.eu));
                throw new ParseException(StringResources.eu);
            }
            options.SortMode = count;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Mirrors ParseMeasure for the random-parameter settings. Recognised names map to GroupDepth 1
    /// to 5; other names are looked up with Context.FindData and stored in Threshold with
    /// GroupDepth 6. A list of 1 to 32 goes to PageSize or options.h, and a single argument must be
    /// a positive integer in GroupMode.
    /// </summary>
    public virtual bool ParseErrorTerm(ReportOptions options, Dictionary<string, string> values)
    {
        if (values.ContainsKey(StringTable.a(3442)))
        {
            HasVarianceGoal = true;
            string text = values[StringTable.a(3442)].Trim().ToLower();
            string name = "";
            string argument = "";
            ParsedToken token = new ParsedToken(text);
            int kind = token.FindFirst();
            bool isName = false;
            if (kind == 1)
            {
                name = token.Outside;
                argument = token.Inner;
                try
                {
                    options.GroupMode = Convert.ToInt32(token.Inner);
                }
                catch (FormatException)
                {
                    Messages.Add(new ParseMessage(StringResources.ez, StringResources.ey));
                    throw new ParseException(StringResources.ey);
                }
                catch (OverflowException)
                {
                    Messages.Add(new ParseMessage(StringResources.ez, StringResources.ey));
                    throw new ParseException(StringResources.ey);
                }
            }
            else if (kind == 7)
            {
                isName = true;
                name = text;
            }
            else
            {
                Messages.Add(new ParseMessage(ParseMessage.Error, StringTable.a(3403)));
                throw new ParseException(StringTable.a(3403));
            }
            if (name == StringTable.a(24809))
            {
                options.GroupDepth = 1;
            }
            else if (name == StringTable.a(3808))
            {
                options.GroupDepth = 2;
            }
            else if (name == StringTable.a(3833))
            {
                options.GroupDepth = 4;
            }
            else if (name == StringTable.a(3827))
            {
                options.GroupDepth = 3;
            }
            else if (name == StringTable.a(3789))
            {
                options.GroupDepth = 5;
            }
            // An argument after the name sets HasSeedList, which silences one info message in
            // ValidateSettings.
            if (!isName)
            {
                HasSeedList = true;
                if (options.GroupDepth == 4)
                {
                    string[] items = argument.Split(',');
                    var numbers = new List<int>();
                    foreach (string item in items)
                    {
                        int number = -1;
                        try
                        {
                            number = Convert.ToInt32(item);
                        }
                        catch (FormatException)
                        {
                            Messages.Add(new ParseMessage(StringResources.ez, StringResources.ey));
                            throw new ParseException(StringResources.ey);
                        }
                        catch (OverflowException)
                        {
                            Messages.Add(new ParseMessage(StringResources.ez, StringResources.ey));
                            throw new ParseException(StringResources.ey);
                        }
                        if (number < 1 || number > 32)
                        {
                            Messages.Add(new ParseMessage(StringResources.fb, StringResources.fa));
                            throw new ParseException(StringResources.fa);
                        }
                        numbers.Add(number);
                    }
                    // One value sets PageSize; two or more go to options.h.
                    if (numbers.Count == 1)
                    {
                        options.PageSize = numbers[0];
                    }
                    else
                    {
                        options.h(numbers);
                    }
                }
                else
                {
                    try
                    {
                        options.GroupMode = Convert.ToInt32(argument);
                        if (options.GroupMode < 1)
                        {
                            Messages.Add(new ParseMessage(StringResources.ez, StringResources.ey));
                            throw new ParseException(StringResources.ey);
                        }
                    }
                    catch (FormatException)
                    {
                        Messages.Add(new ParseMessage(StringResources.ez, StringResources.ey));
                        throw new ParseException(StringResources.ey);
                    }
                    catch (OverflowException)
                    {
                        Messages.Add(new ParseMessage(StringResources.ez, StringResources.ey));
                        throw new ParseException(StringResources.ey);
                    }
                }
            }
            // Any GroupDepth outside 1 to 5 after name matching triggers the data-set lookup,
            // whose result is stored in Threshold with GroupDepth 6.
            if (options.GroupDepth != 1 && options.GroupDepth != 2 && options.GroupDepth != 3 && options.GroupDepth != 4 && options.GroupDepth != 5)
            {
                SampleSet source = Context.FindData(name);
                if (source == null)
                {
                    string message = StringTable.a(3470) + name + StringTable.a(26256);
                    Messages.Add(new ParseMessage(StringResources.ad, message));
                    throw new ParseException(message);
                }
                options.Threshold = source;
                options.GroupDepth = 6;
            }
            // A bare name finishes with a call to options.j().
            if (isName)
            {
                options.j();
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Requires an integer of at least 2, stored in BottomMargin; 1, 0 and non-numbers share one
    /// message pair.
    /// </summary>
    public bool ParseMinimumSize(ReportOptions options, Dictionary<string, string> values)
    {
        if (values.ContainsKey(StringTable.a(3111)))
        {
            int size = 0;
            string text = values[StringTable.a(3111)];
            try
            {
                size = Convert.ToInt32(text);
                // The range test sits inside the try, but the ParseException it throws is not
                // caught by the FormatException or OverflowException handlers and propagates as
                // is.
                if (size < 2)
                {
                    Messages.Add(new ParseMessage(StringResources.fd, StringResources.fc));
                    throw new ParseException(StringResources.fc);
                }
            }
            catch (FormatException)
            {
                Messages.Add(new ParseMessage(StringResources.fd, StringResources.fc));
                throw new ParseException(StringResources.fc);
            }
            catch (OverflowException)
            {
                Messages.Add(new ParseMessage(StringResources.fd, StringResources.fc));
                throw new ParseException(StringResources.fc);
            }
            options.BottomMargin = size;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Any integer is accepted into LineSpacing; returns false when the key is absent.
    /// </summary>
    bool ParseLineSpacing(ReportOptions options, Dictionary<string, string> values)
    {
        if (values.ContainsKey(StringTable.a(3107)))
        {
            int spacing = 0;
            string text = values[StringTable.a(3107)];
            try
            {
                spacing = Convert.ToInt32(text);
            }
            catch (FormatException)
            {
                Messages.Add(new ParseMessage(StringResources.ff, StringResources.fe));
                throw new ParseException(StringResources.fe);
            }
            catch (OverflowException)
            {
                Messages.Add(new ParseMessage(StringResources.ff, StringResources.fe));
                throw new ParseException(StringResources.fe);
            }
            options.LineSpacing = spacing;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Two independent presence flags; each field is overwritten on every call, so absence always
    /// means false.
    /// </summary>
    void ParseEmptyFlags(ReportOptions options, Dictionary<string, string> values)
    {
        if (values.ContainsKey(StringTable.a(3133)))
        {
            options.AllowEmpty = true;
        }
        else
        {
            options.AllowEmpty = false;
        }
        if (values.ContainsKey(StringTable.a(3121)))
        {
            options.AllowNull = true;
        }
        else
        {
            options.AllowNull = false;
        }
    }

    /// <summary>
    /// Presence alone sets IsHighlighted; the value is ignored.
    /// </summary>
    void ParseHighlightFlag(ReportOptions options, Dictionary<string, string> values)
    {
        if (values.ContainsKey(StringTable.a(3077)))
        {
            options.IsHighlighted = true;
        }
        else
        {
            options.IsHighlighted = false;
        }
    }

    /// <summary>
    /// Accepts either the keyword StringTable.a(3094), stored as -1, or an integer of at least 1;
    /// absence leaves RoundingModeValue untouched.
    /// </summary>
    void ParseRoundingValue(ReportOptions options, Dictionary<string, string> values)
    {
        if (values.ContainsKey(StringTable.a(3100)))
        {
            int number = 0;
            string text = values[StringTable.a(3100)].Trim();
            if (text == StringTable.a(3094))
            {
                options.RoundingModeValue = -1;
                return;
            }
            string message = StringTable.a(3090);
            try
            {
                number = Convert.ToInt32(text);
            }
            catch (FormatException)
            {
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            catch (OverflowException)
            {
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            if (number < 1)
            {
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            options.RoundingModeValue = number;
        }
    }

    /// <summary>
    /// Looks up the lowered value as a data set and wraps it in a FilterStep that GetNode returns
    /// on its own; a missing data set is an error. Setting HasLinkedTerm lets ParseRunList and
    /// ValidateSettings accept the design without any other mode.
    /// </summary>
    public virtual void ParseDirectTerm(ReportOptions options, Dictionary<string, string> values)
    {
        if (values.ContainsKey(StringTable.a(3160)))
        {
            string name = values[StringTable.a(3160)].Trim().ToLower();
            SampleSet source = Context.FindData(name);
            if (source == null)
            {
                string message = StringResources.fy + StringTable.a(26259) + name + StringTable.a(26256);
                Messages.Add(new ParseMessage(StringResources.fz, message));
                throw new ParseException(message);
            }
            IsDirect = true;
            HasLinkedTerm = true;
            DirectTerm = new FilterStep(Settings, source);
        }
    }

    /// <summary>
    /// Same lookup as ParseDirectTerm, but the FilterStep is placed before the other stages in
    /// GetNode instead of replacing them, and HasLinkedTerm is not set.
    /// </summary>
    public virtual void ParseAlternateTerm(ReportOptions options, Dictionary<string, string> values)
    {
        if (values.ContainsKey(StringTable.a(3155)))
        {
            string name = values[StringTable.a(3155)].Trim().ToLower();
            SampleSet source = Context.FindData(name);
            if (source == null)
            {
                string message = StringResources.gc + StringTable.a(26259) + name + StringTable.a(26256);
                Messages.Add(new ParseMessage(StringResources.gd, message));
                throw new ParseException(message);
            }
            AlternateTerm = new FilterStep(Settings, source);
            HasAlternateTerm = true;
        }
    }

    /// <summary>
    /// Reads a separator-joined list of optimizer terms, each a kind with an optional argument
    /// group. Arguments become a key/value dictionary, the kind picks the OptimizerBase subclass,
    /// an optional modifier key is applied first, and ApplyOptions then receives the rest. Keys
    /// still present afterwards are reported as unknown, and each accepted term is appended to
    /// terms in input order.
    /// </summary>
    public virtual void ParseTerms(ReportOptions options, Dictionary<string, string> values)
    {
        if (values.ContainsKey(StringTable.a(3245)))
        {
            // Seeing this key at all clears checkRequired, which ValidateSettings and the
            // combination parsers read.
            checkRequired = false;
            string text = values[StringTable.a(3245)].Trim().ToLower();
            // The level from options.q() is fetched once and applied to every search term kind
            // that takes one.
            int level = options.q();
            // SplitBalanced receives '(' and ')' as the bracket pair along with the
            // StringTable.a(3241) separator.
            foreach (string item in SplitBalanced(text, '(', ')', StringTable.a(3241)))
            {
                string arguments = "";
                string kind = "";
                ParsedToken token = new ParsedToken(item, StringTable.a(23905), StringTable.a(24609));
                // FindOutermost results 1 and 7 both proceed; with 7 the Inner text is expected to
                // be empty, so no parameters are read.
                int tokenKind = token.FindOutermost();
                if (tokenKind == 1 || tokenKind == 7)
                {
                    var parameters = new Dictionary<string, string>();
                    arguments = token.Inner.Trim().ToLower();
                    if (arguments != "")
                    {
                        foreach (string argument in arguments.Split(','))
                        {
                            // An argument without '=' is stored with an empty value; with '=' the
                            // text after it, possibly empty, becomes the value. A repeated key
                            // makes Dictionary.Add throw ArgumentException rather than
                            // ParseException.
                            int equals = argument.IndexOf('=');
                            if (equals == -1)
                            {
                                parameters.Add(argument.Trim().ToLower(), "");
                            }
                            else
                            {
                                string key = argument.Substring(0, equals).Trim().ToLower();
                                string value = "";
                                if (argument.Length > equals + 1)
                                {
                                    value = argument.Substring(equals + 1).Trim().ToLower();
                                }
                                parameters.Add(key, value);
                            }
                        }
                    }
                    kind = token.Outside.Trim().ToLower();
                    OptimizerBase term = null;
                    // The kind string selects one optimizer; the ExhaustiveSearch, LocalSearch and
                    // LocalSearch2 kinds also set IsCompact on Settings.
                    if (kind == StringTable.a(24809))
                    {
                        term = new IterativeSearch(Settings);
                    }
                    else if (kind == StringTable.a(29595))
                    {
                        term = new TabuSearchStage(Settings);
                        term.ApplyLevel(level);
                    }
                    else if (kind == StringTable.a(24010))
                    {
                        term = new ShiftedDesignStage(Settings);
                        // A ShiftedDesignStage term sets HasDiscreteSteps, which gives every
                        // section an AttributeCombiner in ValidateSettings.
                        HasDiscreteSteps = true;
                    }
                    else if (kind == StringTable.a(3226))
                    {
                        Settings.IsCompact = true;
                        term = new LocalSearch2(Settings);
                        term.ApplyLevel(level);
                    }
                    else if (kind == StringTable.a(3094))
                    {
                        Settings.IsCompact = true;
                        term = new ExhaustiveSearch(Settings);
                        term.ApplyLevel(level);
                        // MaxEvaluations of an exhaustive search is read before ApplyOptions and
                        // later becomes each section's SampleLimit in ParseLevelList.
                        primaryIndex = (int)((ExhaustiveSearch)term).MaxEvaluations;
                    }
                    else if (kind == StringTable.a(3217))
                    {
                        Settings.IsCompact = true;
                        term = new LocalSearch(Settings);
                        term.ApplyLevel(level);
                    }
                    else if (kind == StringTable.a(3304))
                    {
                        term = new SearchAlgorithm(Settings);
                        term.ApplyLevel(level);
                    }
                    else if (kind == StringTable.a(3160))
                    {
                        HasLinkedTerm = true;
                        string sourceName = "";
                        // A linked term takes its data-set name from the StringTable.a(17141)
                        // parameter when present. Otherwise the whole argument text is the name
                        // and every parameter is dropped, so ApplyOptions receives none.
                        if (parameters.ContainsKey(StringTable.a(17141)))
                        {
                            sourceName = parameters[StringTable.a(17141)];
                            parameters.Remove(StringTable.a(17141));
                        }
                        else
                        {
                            sourceName = arguments;
                            parameters.Clear();
                        }
                        SampleSet source = Context.FindData(sourceName);
                        if (source == null)
                        {
                            string message = StringResources.fy + StringTable.a(26259) + sourceName + StringTable.a(26256);
                            Messages.Add(new ParseMessage(StringResources.fz, message));
                            throw new ParseException(message);
                        }
                        term = new FilterStep(Settings, source);
                    }
                    else if (kind == StringTable.a(3296))
                    {
                        // The seven CrossedDesignStage kinds cover each non-empty combination of
                        // the three flags, from a single flag true up to all three.
                        HasFullCrossings = true;
                        term = new CrossedDesignStage(Settings, true, true, true);
                    }
                    else if (kind == StringTable.a(3324))
                    {
                        HasFullCrossings = true;
                        term = new CrossedDesignStage(Settings, true, false, false);
                    }
                    else if (kind == StringTable.a(23653))
                    {
                        HasFullCrossings = true;
                        term = new CrossedDesignStage(Settings, false, true, false);
                    }
                    else if (kind == StringTable.a(3322))
                    {
                        HasFullCrossings = true;
                        term = new CrossedDesignStage(Settings, false, false, true);
                    }
                    else if (kind == StringTable.a(3320))
                    {
                        HasFullCrossings = true;
                        term = new CrossedDesignStage(Settings, true, true, false);
                    }
                    else if (kind == StringTable.a(3317))
                    {
                        HasFullCrossings = true;
                        term = new CrossedDesignStage(Settings, true, false, true);
                    }
                    else if (kind == StringTable.a(3314))
                    {
                        HasFullCrossings = true;
                        term = new CrossedDesignStage(Settings, false, true, true);
                    }
                    else if (kind == StringTable.a(3279))
                    {
                        term = new SimplexSearchOptimizer(Settings);
                    }
                    else if (kind == StringTable.a(3268))
                    {
                        term = new CoordinateSearch(Settings);
                    }
                    else
                    {
                        // An unrecognised kind is named in the error message.
                        string message = StringTable.a(3293) + kind + StringTable.a(26256);
                        Messages.Add(new ParseMessage(ParseMessage.Error, message));
                        throw new ParseException(message);
                    }
                    // The modifier key is removed before ApplyOptions so it is neither treated as
                    // an option nor reported as unknown.
                    if (parameters.ContainsKey(StringTable.a(2846)))
                    {
                        string modifier = parameters[StringTable.a(2846)];
                        parameters.Remove(StringTable.a(2846));
                        ApplyModifier(modifier, term);
                    }
                    // ApplyOptions gets a loader bound to Context.FindData and the inherited
                    // IsStrict value.
                    term.ApplyOptions(parameters, Messages, new SampleSetLoader(Context.FindData), IsStrict);
                    // For a LocalSearch2 term, MaxEvaluations and Loader are read after
                    // ApplyOptions has run; they feed primaryIndex and ErrorLaw for
                    // ParseLevelList, and a later such term replaces the values of an earlier one.
                    if (kind == StringTable.a(3226))
                    {
                        primaryIndex = ((LocalSearch2)term).MaxEvaluations;
                        ErrorLaw = ((LocalSearch2)term).Loader;
                    }
                    // Keys still in parameters after ApplyOptions are joined with
                    // StringTable.a(2841) into one error listing them all.
                    if (parameters.Count > 0)
                    {
                        string unknown = "";
                        bool firstKey = true;
                        foreach (KeyValuePair<string, string> parameter in parameters)
                        {
                            if (firstKey)
                            {
                                firstKey = false;
                            }
                            else
                            {
                                unknown += StringTable.a(2841);
                            }
                            unknown += parameter.Key;
                        }
                        string message = StringTable.a(2838) + unknown + StringTable.a(26256);
                        Messages.Add(new ParseMessage(ParseMessage.Error, message));
                        throw new ParseException(message);
                    }
                    terms.Add(term);
                }
                else
                {
                    // Items whose outermost token is neither result 1 nor 7 are rejected.
                    Messages.Add(new ParseMessage(ParseMessage.Error, StringTable.a(2901)));
                    throw new ParseException(StringTable.a(2901));
                }
            }
        }
    }

    /// <summary>
    /// Chooses between the two limit kinds by the modifier's prefix and lets ParseDuration read the
    /// amount; any other prefix is an error. At most one flag is set per call.
    /// </summary>
    public void ApplyModifier(string text, OptimizerBase term)
    {
        bool timeLimit = false;
        bool stallLimit = false;
        if (text.StartsWith(StringTable.a(2954)))
        {
            stallLimit = true;
            ParseDuration(text, term, timeLimit, stallLimit);
        }
        else if (text.StartsWith(StringTable.a(2945)))
        {
            timeLimit = true;
            ParseDuration(text, term, timeLimit, stallLimit);
        }
        // Both flags still false means neither prefix matched.
        if (!(timeLimit | stallLimit))
        {
            string message = StringTable.a(2971) + text + StringTable.a(26256);
            Messages.Add(new ParseMessage(ParseMessage.Error, message));
            throw new ParseException(message);
        }
    }

    /// <summary>
    /// Reads an amount from the modifier's group and strips one of three unit suffixes: the first
    /// two remove four characters, the third ten. The amount must be an integer of at least 1; with
    /// the inMinutes suffix it is multiplied by 60, so 3 becomes 180. The inSteps suffix sets a
    /// progress or best-state interval, the others the time or stall limit.
    /// </summary>
    protected void ParseDuration(string text, OptimizerBase term, bool timeLimit, bool stallLimit)
    {
        ParsedToken token = new ParsedToken(text, StringTable.a(23905), StringTable.a(24609));
        int kind = token.FindFirst();
        string amount = "";
        if (kind == 1)
        {
            amount = token.Inner.Trim();
        }
        else
        {
            Messages.Add(new ParseMessage(StringResources.gf, StringResources.ge));
            throw new ParseException(StringResources.ge);
        }
        bool inMinutes = false;
        bool inSteps = false;
        if (amount.EndsWith(StringTable.a(3012)))
        {
            amount = amount.Substring(0, amount.Length - 4);
        }
        else if (amount.EndsWith(StringTable.a(3039)))
        {
            inMinutes = true;
            amount = amount.Substring(0, amount.Length - 4);
        }
        else if (amount.EndsWith(StringTable.a(3034)))
        {
            inSteps = true;
            amount = amount.Substring(0, amount.Length - 10);
        }
        else
        {
            Messages.Add(new ParseMessage(StringResources.gh, StringResources.gg));
            throw new ParseException(StringResources.gg);
        }
        amount = amount.Trim();
        // 5 is only a placeholder; it is overwritten or an exception is thrown.
        int value = 5;
        try
        {
            value = Convert.ToInt32(amount);
            // The range check throws from inside the try; only format and overflow errors reach
            // the handlers below.
            if (value < 1)
            {
                Messages.Add(new ParseMessage(StringResources.gh, StringResources.gg));
                throw new ParseException(StringResources.gg);
            }
        }
        catch (FormatException)
        {
            Messages.Add(new ParseMessage(StringResources.gh, StringResources.gg));
            throw new ParseException(StringResources.gg);
        }
        catch (OverflowException)
        {
            Messages.Add(new ParseMessage(StringResources.gh, StringResources.gg));
            throw new ParseException(StringResources.gg);
        }
        if (inMinutes)
        {
            value = 60 * value;
        }
        // value is at least 1 here, so the cast to ulong keeps it unchanged.
        if (inSteps)
        {
            if (timeLimit)
            {
                term.ShowProgress = true;
                term.ReportInterval = (ulong)value;
            }
            if (stallLimit)
            {
                term.TrackBestState = true;
                term.CheckInterval = (ulong)value;
            }
        }
        else
        {
            if (timeLimit)
            {
                term.TimeLimitEnabled = true;
                term.TimeLimitSeconds = value;
            }
            if (stallLimit)
            {
                term.StallLimitEnabled = true;
                term.StallLimitSeconds = value;
            }
        }
    }

    /// <summary>
    /// Presence of this key turns on fixed runs even when the value is empty. Each recognised
    /// keyword sets alternativeMode 1 to 4; mode 4 also sets IsRandomized, appends a Condition
    /// prepared by its h method and forces IndentLevel 2. An empty value only adds a message, while
    /// an unrecognised value throws.
    /// </summary>
    public virtual void ParseAlternativeMode(ReportOptions options, Dictionary<string, string> values)
    {
        if (values.ContainsKey(StringTable.a(2607)))
        {
            HasFixedRuns = true;
            string text = values[StringTable.a(2607)].Trim().ToLower();
            if (text == StringTable.a(2602))
            {
                HasAlternatives = true;
                alternativeMode = 1;
                return;
            }
            if (text == StringTable.a(2598))
            {
                HasAlternatives = true;
                alternativeMode = 3;
                return;
            }
            // Two different keywords map to mode 2.
            if (text == StringTable.a(2593) || text == StringTable.a(2621))
            {
                HasAlternatives = true;
                alternativeMode = 2;
                return;
            }
            if (text == StringTable.a(24010))
            {
                HasAlternatives = true;
                alternativeMode = 4;
                IsRandomized = true;
                Condition condition = new Condition();
                condition.h();
                // This condition joins any added by ParseCombinedTerms, but ValidateSettings
                // rejects IsRandomized together with HasSplitPlots.
                options.Conditions.Add(condition);
                options.IndentLevel = 2;
                return;
            }
            // An empty value is tolerated with a message and leaves alternativeMode at -1.
            if (text == "")
            {
                Messages.Add(new ParseMessage(StringResources.dv, StringResources.du));
                return;
            }
            Messages.Add(new ParseMessage(StringResources.dx, StringResources.dw));
            throw new ParseException(StringResources.dw);
        }
    }

    /// <summary>
    /// Sets IsFixed on every section from the presence of one key. HasBlockGroups is set inside the
    /// loop, and ParseBlocks leaves at least one section or throws, so the flag follows the key.
    /// </summary>
    void ParseFixedFlag(ReportOptions options, Dictionary<string, string> values)
    {
        foreach (DesignGenerator generator in options.Sections)
        {
            if (values.ContainsKey(StringTable.a(2616)))
            {
                HasBlockGroups = true;
                generator.IsFixed = true;
            }
            else
            {
                generator.IsFixed = false;
            }
        }
    }

    /// <summary>
    /// Reads comma-separated entries of four sorts: a repeated positive count, one of two mutually
    /// exclusive order keywords, one of two mutually exclusive prefixed time spans, and an
    /// interactive keyword. After the loop every section receives the count, or -1 when none was
    /// given, and the interactive flag.
    /// </summary>
    public virtual void ParseRunList(ReportOptions options, Dictionary<string, string> values, bool allowRuns)
    {
        if (values.ContainsKey(StringTable.a(2575)))
        {
            bool hasCount = false;
            bool hasFirstOrder = false;
            bool hasSecondOrder = false;
            bool hasTotalsLimit = false;
            bool hasHeaderLimit = false;
            int count = -1;
            bool interactive = false;
            string text = values[StringTable.a(2575)];
            // An empty value is an error rather than an absent setting.
            if (text.Trim() == "")
            {
                string message = StringTable.a(2569);
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            foreach (string item in text.Split(','))
            {
                string entry = item.Trim().ToLower();
                bool isNumber = true;
                try
                {
                    // All numeric entries must be equal and at least 1, so 3,3 is accepted and 3,4
                    // is rejected.
                    int number = Convert.ToInt32(entry);
                    if (hasCount && number != count)
                    {
                        Messages.Add(new ParseMessage(StringResources.hn, StringResources.hm));
                        throw new ParseException(StringResources.hm);
                    }
                    if (number < 1)
                    {
                        Messages.Add(new ParseMessage(StringResources.dz, StringResources.dy));
                        throw new ParseException(StringResources.dy);
                    }
                    count = number;
                    hasCount = true;
                }
                catch (FormatException)
                {
                    // A non-number falls through to the keyword checks below.
                    isNumber = false;
                }
                catch (OverflowException)
                {
                    isNumber = false;
                }
                if (!isNumber)
                {
                    // The two order keywords set RoundingMode 1 or 2; giving one after the other
                    // is rejected whichever comes first.
                    if (entry == StringTable.a(2673))
                    {
                        if (hasSecondOrder)
                        {
                            Messages.Add(new ParseMessage(StringResources.hp, StringResources.ho));
                            throw new ParseException(StringResources.ho);
                        }
                        options.RoundingMode = 1;
                        hasFirstOrder = true;
                    }
                    else if (entry == StringTable.a(2634))
                    {
                        if (hasFirstOrder)
                        {
                            Messages.Add(new ParseMessage(StringResources.hp, StringResources.ho));
                            throw new ParseException(StringResources.ho);
                        }
                        options.RoundingMode = 2;
                        hasSecondOrder = true;
                    }
                    else if (entry.StartsWith(StringTable.a(2954)))
                    {
                        // The StringTable.a(2954) prefix sets ShowTotals and MinDepth, the
                        // StringTable.a(2945) prefix ShowHeader and MaxDepth, both parsed by
                        // ParseTimeSpan; the second one given writes its fields and then raises an
                        // error.
                        options.ShowTotals = true;
                        options.ShowHeader = false;
                        options.MinDepth = ParseTimeSpan(entry, false);
                        if (hasHeaderLimit)
                        {
                            Messages.Add(new ParseMessage(StringResources.hr, StringResources.hq));
                            throw new ParseException(StringResources.hq);
                        }
                        hasTotalsLimit = true;
                    }
                    else if (entry.StartsWith(StringTable.a(2945)))
                    {
                        options.ShowHeader = true;
                        options.ShowTotals = false;
                        options.MaxDepth = ParseTimeSpan(entry, false);
                        if (hasTotalsLimit)
                        {
                            Messages.Add(new ParseMessage(StringResources.hr, StringResources.hq));
                            throw new ParseException(StringResources.hq);
                        }
                        hasHeaderLimit = true;
                    }
                    else if (entry == StringTable.a(2627))
                    {
                        interactive = true;
                    }
                    else
                    {
                        string message = StringResources.hs + StringTable.a(26259) + entry + StringTable.a(26256);
                        Messages.Add(new ParseMessage(StringResources.ht, message));
                        throw new ParseException(message);
                    }
                }
            }
            // Without an order keyword, mode-1 fixed runs or a linked term, a message is added but
            // parsing continues.
            if (!(HasFixedRuns && alternativeMode == 1) && !hasFirstOrder && !hasSecondOrder && !HasLinkedTerm)
            {
                Messages.Add(new ParseMessage(StringResources.hv, StringResources.hu));
            }
            // Every section gets the same count and interactive flag, overwriting per-section
            // values.
            foreach (DesignGenerator generator in options.Sections)
            {
                generator.BlockCount = count;
                generator.IsInteractive = interactive;
            }
        }
    }

    /// <summary>
    /// Same amount and suffix rules as ParseDuration minus the steps suffix, returning the number
    /// with the inMinutes case multiplied by 60. forTerm only chooses which message pair reports
    /// errors, and every call in this class passes false.
    /// </summary>
    protected int ParseTimeSpan(string text, bool forTerm)
    {
        ParsedToken token = new ParsedToken(text, StringTable.a(23905), StringTable.a(24609));
        int kind = token.FindFirst();
        string amount = "";
        if (kind == 1)
        {
            amount = token.Inner.Trim();
        }
        else
        {
            if (forTerm)
            {
                Messages.Add(new ParseMessage(StringResources.gf, StringResources.ge));
                throw new ParseException(StringResources.ge);
            }
            Messages.Add(new ParseMessage(StringResources.hx, StringResources.hw));
            throw new ParseException(StringResources.hw);
        }
        bool inMinutes = false;
        if (amount.EndsWith(StringTable.a(3012)))
        {
            amount = amount.Substring(0, amount.Length - 4);
        }
        else if (amount.EndsWith(StringTable.a(3039)))
        {
            inMinutes = true;
            amount = amount.Substring(0, amount.Length - 4);
        }
        else
        {
            if (forTerm)
            {
                Messages.Add(new ParseMessage(StringResources.gh, StringResources.gg));
                throw new ParseException(StringResources.gg);
            }
            Messages.Add(new ParseMessage(StringResources.hz, StringResources.hy));
            throw new ParseException(StringResources.hy);
        }
        amount = amount.Trim();
        // 5 is only a placeholder; every path either assigns a parsed value or throws.
        int value = 5;
        try
        {
            value = Convert.ToInt32(amount);
            if (value < 1)
            {
                if (forTerm)
                {
                    Messages.Add(new ParseMessage(StringResources.gh, StringResources.gg));
                    throw new ParseException(StringResources.gg);
                }
                Messages.Add(new ParseMessage(StringResources.hz, StringResources.hy));
                throw new ParseException(StringResources.hy);
            }
        }
        catch (FormatException)
        {
            if (forTerm)
            {
                Messages.Add(new ParseMessage(StringResources.gh, StringResources.gg));
                throw new ParseException(StringResources.gg);
            }
            Messages.Add(new ParseMessage(StringResources.hz, StringResources.hy));
            throw new ParseException(StringResources.hy);
        }
        catch (OverflowException)
        {
            if (forTerm)
            {
                Messages.Add(new ParseMessage(StringResources.gh, StringResources.gg));
                throw new ParseException(StringResources.gg);
            }
            Messages.Add(new ParseMessage(StringResources.hz, StringResources.hy));
            throw new ParseException(StringResources.hy);
        }
        if (inMinutes)
        {
            return 60 * value;
        }
        return value;
    }

    /// <summary>
    /// Required key: reads the design size, an optional keyword for unsampled simple-mode designs
    /// and an optional data-set entry. Numbers set Depth, IsSampled, Matrix and SampleLimit on
    /// every section, a data set shortens Width by its shortest series length, and the
    /// constructor's Rules may raise Depth.
    /// </summary>
    public void ParseLevelList(ReportOptions options, Dictionary<string, string> values)
    {
        if (values.ContainsKey(StringTable.a(2647)))
        {
            bool hasCount = false;
            bool isRandom = false;
            bool hasSource = false;
            // 12 is used when no number is given, both for the keyword's Depth and for Width.
            int count = 12;
            string sourceName = "";
            foreach (string item in values[StringTable.a(2647)].ToLower().Trim().Split(','))
            {
                string entry = item.Trim().ToLower();
                bool isNumber = false;
                int number = -1;
                try
                {
                    number = Convert.ToInt32(entry);
                    isNumber = true;
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
                if (isNumber)
                {
                    // Every number must match the first and be at least 2; each one rewrites every
                    // section.
                    if (hasCount && number != count)
                    {
                        Messages.Add(new ParseMessage(StringResources.hn, StringResources.hm));
                        throw new ParseException(StringResources.hm);
                    }
                    if (number < 2)
                    {
                        Messages.Add(new ParseMessage(StringResources.eh, StringResources.eg));
                        throw new ParseException(StringResources.eg);
                    }
                    foreach (DesignGenerator generator in options.Sections)
                    {
                        generator.Depth = number;
                        generator.IsSampled = true;
                        generator.Matrix = ErrorLaw;
                        // primaryIndex -1 means no search term supplied a limit, so SampleLimit
                        // equals the size; size 12 with no such term gives 12, while an exhaustive
                        // term with MaxEvaluations 500 gives 500.
                        if (primaryIndex == -1)
                        {
                            generator.SampleLimit = number;
                        }
                        else
                        {
                            generator.SampleLimit = primaryIndex;
                        }
                    }
                    count = number;
                    hasCount = true;
                }
                else if (entry == StringTable.a(3094))
                {
                    isRandom = true;
                    // The keyword is allowed only in simple mode; it marks HasNoBlocks and makes
                    // every section unsampled at the current count.
                    if (!IsSimpleMode)
                    {
                        string message = StringTable.a(2642);
                        Messages.Add(new ParseMessage(ParseMessage.Error, message));
                        throw new ParseException(message);
                    }
                    HasNoBlocks = true;
                    foreach (DesignGenerator generator in options.Sections)
                    {
                        generator.Depth = count;
                        generator.IsSampled = false;
                    }
                }
                else if (entry.StartsWith(StringTable.a(2793)))
                {
                    ParsedToken token = new ParsedToken(entry);
                    int kind = token.FindFirst();
                    // The entry must be a group whose Outside text equals the head exactly;
                    // FindFirst result 7 and other results have their own messages.
                    if (kind == 1)
                    {
                        string head = token.Outside.Trim();
                        string name = token.Inner.Trim();
                        if (head == StringTable.a(2793))
                        {
                            hasSource = true;
                            sourceName = name;
                        }
                        else
                        {
                            string message = StringTable.a(2789) + entry + StringTable.a(26256);
                            Messages.Add(new ParseMessage(ParseMessage.Error, message));
                            throw new ParseException(message);
                        }
                    }
                    else
                    {
                        if (kind == 7)
                        {
                            Messages.Add(new ParseMessage(ParseMessage.Error, StringTable.a(2346)));
                            throw new ParseException(StringTable.a(2346));
                        }
                        Messages.Add(new ParseMessage(ParseMessage.Error, StringTable.a(2413)));
                        throw new ParseException(StringTable.a(2413));
                    }
                }
                else
                {
                    string message = StringTable.a(2789) + entry + StringTable.a(26256);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
            }
            // The keyword excludes both numbers and a data set whatever order they appear in,
            // since the check runs after the loop.
            if (isRandom)
            {
                if (hasCount)
                {
                    string message = StringTable.a(2386);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
                if (hasSource)
                {
                    string message = StringTable.a(2545);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
            }
            if (hasSource)
            {
                SampleSet source = Context.FindData(sourceName);
                if (source == null)
                {
                    string message = StringTable.a(2159) + sourceName + StringTable.a(26256);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
                // The data set's shortest series must be strictly shorter than the count; Width
                // gets the difference, so count 12 and shortest 4 give Width 8, and shortest 12 is
                // rejected.
                if (source.ShortestSeriesLength >= count)
                {
                    string message = StringTable.a(2217) + source.ShortestSeriesLength.ToString() + StringTable.a(2212) + count.ToString() + StringTable.a(2303);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
                int remaining = count - source.ShortestSeriesLength;
                foreach (DesignGenerator generator in options.Sections)
                {
                    generator.Options.LimitRange = source;
                    generator.Width = remaining;
                }
            }
            else
            {
                // Without a data set, Width equals the count, so 12 when no number was given.
                foreach (DesignGenerator generator in options.Sections)
                {
                    generator.Width = count;
                }
            }
            // When the constructor's rules have a longer shortest series and there is exactly one
            // section, Depth is raised to that length with an info message; Width keeps the value
            // set above.
            if (Rules != null && Rules.ShortestSeriesLength > count && options.Sections.Count == 1)
            {
                string message = StringTable.a(2260);
                Messages.Add(new ParseMessage(ParseMessage.Info, message));
                foreach (DesignGenerator generator in options.Sections)
                {
                    generator.Depth = Rules.ShortestSeriesLength;
                }
            }
        }
        else
        {
            // The level list is required; its absence stops Process.
            string message = StringTable.a(1922);
            Messages.Add(new ParseMessage(ParseMessage.Error, message));
            throw new ParseException(message);
        }
    }

    /// <summary>
    /// Required key: each line's key may list several comma-separated spec names, and each gets its
    /// own DesignSpec with the alternatives from the value. options.Rules is cleared first, so only
    /// specs defined here remain.
    /// </summary>
    void ParseDesignSpecs(ReportOptions options, Dictionary<string, List<ParsedPair>> groups)
    {
        if (groups.ContainsKey(StringTable.a(2024)))
        {
            options.Rules.Clear();
            foreach (ParsedPair pair in groups[StringTable.a(2024)])
            {
                foreach (string item in pair.Key.Split(','))
                {
                    string name = item;
                    name = name.Trim().ToLower();
                    DesignSpec spec = new DesignSpec(options);
                    spec.Name = name;
                    spec.Alternatives.Clear();
                    spec.Marks.Clear();
                    string[] levels = pair.Value.Split(',');
                    // A value without a comma gives one alternative, which is rejected; at least
                    // two are needed.
                    if (levels.Length == 1)
                    {
                        Messages.Add(new ParseMessage(StringResources.eb, StringResources.ea));
                        throw new ParseException(StringResources.ea);
                    }
                    foreach (string level in levels)
                    {
                        bool marked = false;
                        string label = level.Trim();
                        // An alternative ending in StringTable.a(19086) is marked and loses its
                        // last character; BindAttribute reads the mark, and ParseAttribute
                        // requires each alternative's attributes to agree with it.
                        if (label.EndsWith(StringTable.a(19086)))
                        {
                            marked = true;
                            label = label.Substring(0, label.Length - 1).Trim();
                        }
                        spec.AddAlternative(label, marked);
                    }
                    options.Rules.Add(spec);
                }
            }
        }
        else
        {
            Messages.Add(new ParseMessage(StringResources.ef, StringResources.ee));
            throw new ParseException(StringResources.ee);
        }
    }

    /// <summary>
    /// Required key: each line's key lists spec names and its value holds one '/'-separated block
    /// per alternative. Each block has an alternative group left of '=' and '+'-joined terms on the
    /// right. Plain terms are bound first, then composite terms get their member attributes, and
    /// after every line each block-group table applies its cells.
    /// </summary>
    public virtual void ParseAttributeList(ReportOptions options, Dictionary<string, List<ParsedPair>> groups)
    {
        if (groups.ContainsKey(StringTable.a(2019)))
        {
            // seenNames rejects a spec name given on two lines or twice on one.
            var seenNames = new Dictionary<string, int>();
            options.AliasMap = new Dictionary<string, string>();
            foreach (ParsedPair pair in groups[StringTable.a(2019)])
            {
                // position is the spec's index among the names on this line; frozen and clamped
                // level lists pick their value by it.
                int position = 0;
                string[] names = pair.Key.Split(',');
                foreach (string rawName in names)
                {
                    string name = rawName;
                    name = name.Trim().ToLower();
                    if (seenNames.ContainsKey(name))
                    {
                        string message = StringTable.a(2045) + rawName + StringTable.a(1579);
                        Messages.Add(new ParseMessage(ParseMessage.Error, message));
                        throw new ParseException(message);
                    }
                    seenNames.Add(name, 0);
                    DesignGenerator generator = null;
                    // Without a block group the single editable section holds every spec;
                    // otherwise the spec name must be a section label from ParseBlocks.
                    if (options.IsEditable)
                    {
                        generator = options.Sections[0];
                    }
                    else if (options.SectionByName.ContainsKey(name))
                    {
                        generator = options.SectionByName[name];
                    }
                    else
                    {
                        string message = StringTable.a(1576) + rawName + StringTable.a(26256);
                        Messages.Add(new ParseMessage(ParseMessage.Error, message));
                        throw new ParseException(message);
                    }
                    int index = 0;
                    string[] altNames = new string[pair.Value.Split('/').Length];
                    // priors is kept per spec name, so a prior named again in a later alternative
                    // reuses the spans parsed the first time.
                    var priors = new Dictionary<string, List<PriorSpan>>();
                    foreach (string block in pair.Value.Split('/'))
                    {
                        if (block.Trim() == "")
                        {
                            string message = StringTable.a(1625);
                            Messages.Add(new ParseMessage(StringResources.ig, message));
                            throw new ParseException(message);
                        }
                        // Each block needs exactly one '='; zero or two are rejected.
                        string[] sides = block.Split('=');
                        if (sides.Length != 2)
                        {
                            string message = StringResources.ie + StringTable.a(26259) + block + StringTable.a(26256);
                            Messages.Add(new ParseMessage(StringResources.ig, message));
                            throw new ParseException(message);
                        }
                        // The left side is lowered and must be a group whose Outside text equals
                        // StringTable.a(1388); its Inner text is the alternative name.
                        ParsedToken token = new ParsedToken(sides[0].Trim().ToLower(), StringTable.a(23905), StringTable.a(24609));
                        int kind = token.FindFirst();
                        altNames[index] = token.Inner;
                        // Compares every pair of alternative names read so far on this line, so a
                        // repeat fails as soon as it appears; for index 2 the pairs (1,0), (2,0)
                        // and (2,1) are compared.
                        if (index > 0)
                        {
                            for (int i = 1; i < index + 1; i++)
                            {
                                for (int j = 0; j < index; j++)
                                {
                                    if (i != j && altNames[i] == altNames[j])
                                    {
                                        string message = StringTable.a(1295) + altNames[i] + StringTable.a(26256);
                                        Messages.Add(new ParseMessage(ParseMessage.Error, message));
                                        throw new ParseException(message);
                                    }
                                }
                            }
                        }
                        if (kind != 1)
                        {
                            string message = StringResources.ih + StringTable.a(26259) + sides[0] + StringTable.a(26256);
                            Messages.Add(new ParseMessage(StringResources.ii, message));
                            throw new ParseException(message);
                        }
                        if (token.Outside.Trim() != StringTable.a(1388))
                        {
                            string message = StringResources.ih + StringTable.a(26259) + sides[0] + StringTable.a(26256);
                            Messages.Add(new ParseMessage(StringResources.ii, message));
                            throw new ParseException(message);
                        }
                        var attributes = new List<Ngene.Attribute>();
                        var composites = new List<CompositeAttribute>();
                        foreach (string term in SplitTerms(sides[1]))
                        {
                            BindAttribute(options, term.Trim(), name, altNames[index], position, names.Length, priors, attributes, composites, generator);
                        }
                        // Composite members are bound after every plain term of this alternative,
                        // so the attribute search in BindAttributeValues already sees what those
                        // terms created.
                        foreach (CompositeAttribute composite in composites)
                        {
                            BindAttributeValues(options, name, altNames[index], position, names.Length, generator, composite);
                        }
                        index++;
                    }
                    position++;
                }
            }
            // ApplyAll is called on each table only after every line has been bound.
            foreach (Table table in options.Steps)
            {
                table.ApplyAll();
            }
        }
        else
        {
            Messages.Add(new ParseMessage(StringResources.id, StringResources.ic));
            throw new ParseException(StringResources.ic);
        }
    }

    /// <summary>
    /// Splits a term list on '+' after rewriting each group opened by StringTable.a(1386): inside
    /// the group every StringTable.a(1383) is replaced by StringTable.a(1381), and each resulting
    /// part gets the reverse replacement. Groups are found with FindLast, and the search repeats on
    /// the token's Outside text until no group remains.
    /// </summary>
    string[] SplitTerms(string text)
    {
        bool searching = true;
        string remaining = text;
        string[] parts;
        while (searching)
        {
            ParsedToken token = new ParsedToken(remaining, StringTable.a(1386), StringTable.a(24609));
            if (token.FindLast() == 1)
            {
                string group = StringTable.a(1386) + token.Inner.Replace(StringTable.a(1383), StringTable.a(1381)) + StringTable.a(24609);
                int position = token.Position;
                // The rewritten group is written back into text at the position reported for
                // remaining, replacing the original span.
                text = text.Remove(position, remaining.Length - token.Outside.Length).Insert(position, group);
                remaining = token.Outside;
            }
            else
            {
                searching = false;
            }
        }
        parts = text.Split('+');
        for (int i = 0; i < parts.Length; i++)
        {
            parts[i] = parts[i].Replace(StringTable.a(1381), StringTable.a(1383));
        }
        return parts;
    }

    /// <summary>
    /// Binds one term of an alternative: the first '*' factor names the priors, any further factors
    /// name attributes. One factor gives a fixed attribute with hidden priors, two factors parse a
    /// single attribute, and more make a CompositeAttribute for BindAttributeValues. Every prior
    /// span then becomes a column of the spec for this alternative.
    /// </summary>
    public virtual void BindAttribute(ReportOptions options, string term, string specName, string altName, int position, int count, Dictionary<string, List<PriorSpan>> priors, List<Ngene.Attribute> attributes, List<CompositeAttribute> composites, DesignGenerator generator)
    {
        string[] factors = term.Split('*');
        DesignSpec spec = null;
        var spans = new List<PriorSpan>();
        int start = 1;
        int spanCount = 0;
        // The spec is found by case-insensitive name; it must have been defined by
        // ParseDesignSpecs.
        foreach (DesignSpec candidate in options.Rules)
        {
            if (candidate.Name.ToLower() == specName.ToLower())
            {
                spec = candidate;
                break;
            }
        }
        if (spec == null)
        {
            string message = StringTable.a(1407) + specName + StringTable.a(26256);
            Messages.Add(new ParseMessage(ParseMessage.Error, message));
            throw new ParseException(message);
        }
        bool found = false;
        bool marked = false;
        int index = 0;
        // The alternative must be declared in the spec; its mark comes from spec.Marks at the same
        // index.
        foreach (string level in spec.Alternatives)
        {
            if (level.ToLower() == altName.ToLower())
            {
                found = true;
                marked = spec.Marks[index];
            }
            index++;
        }
        if (!found)
        {
            string message = StringTable.a(1407) + spec.Name + StringTable.a(26256);
            Messages.Add(new ParseMessage(ParseMessage.Error, message));
            throw new ParseException(message);
        }
        // start comes from the first span only and spanCount from all spans; ParseAttribute uses
        // both to check level counts.
        spans = ParsePriors(options, factors[0].Trim(), spec, altName, priors);
        PriorSpan first = spans[0];
        start = first.Start;
        spanCount = spans.Count;
        // The spec records which generator it was bound to, overwritten by each term.
        spec.GeneratorName = generator.Name;
        Ngene.Attribute attribute = null;
        if (factors.Length == 2)
        {
            attribute = ParseAttribute(options, factors[1].Trim(), specName, altName, position, count, start, spanCount, generator, marked);
            attributes.Add(attribute);
            // A clamped attribute whose first value is 0 marks every prior span as carrying zero
            // information.
            if (attribute.IsClamped && attribute.Values[0] == 0d)
            {
                foreach (PriorSpan span in spans)
                {
                    span.Prior.ZeroInformation = true;
                }
            }
        }
        else if (factors.Length > 2)
        {
            // Composite terms are only allowed when the first span's Start is 1.
            if (start != 1)
            {
                string message = StringTable.a(1423) + term + StringTable.a(26256);
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            var names = new List<string>();
            for (int i = 1; i < factors.Length; i++)
            {
                names.Add(factors[i].Trim());
            }
            CompositeAttribute composite = CreateGroup(names, spans, marked);
            attribute = composite;
            composites.Add(composite);
        }
        else
        {
            // A prior with no attribute factor gets a fixed attribute and its priors are hidden.
            attribute = Ngene.Attribute.CreateFixed();
            foreach (PriorSpan span in spans)
            {
                span.Prior.IsHidden = true;
            }
        }
        // Each span adds one column, covering its Start to End, for this alternative.
        foreach (PriorSpan span in spans)
        {
            spec.AddColumn(span.Prior, altName, attribute, span.Start, span.End);
        }
    }

    /// <summary>
    /// Parses a prior reference: an optional group after the name holds '|'-separated prior values.
    /// A dot suffix from the first set makes kind 2, from the second set kind 3, and any dot suffix
    /// is removed from the name. Each item becomes one PriorSpan numbered from 0, and the list is
    /// cached in priors under the lowered name.
    /// </summary>
    List<PriorSpan> ParsePriors(ReportOptions options, string text, DesignSpec spec, string altName, Dictionary<string, List<PriorSpan>> priors)
    {
        var spans = new List<PriorSpan>();
        string key = ExtractPriorKey(ref text);
        string name = text.Trim();
        int kind = 1;
        int dot = name.LastIndexOf('.');
        if (dot != -1)
        {
            string suffix = name.Substring(dot, name.Length - dot);
            if (suffix == StringTable.a(1042) || suffix == StringTable.a(1135) || suffix == StringTable.a(1131) || suffix == StringTable.a(1126) || suffix == StringTable.a(1120))
            {
                kind = 2;
            }
            else if (suffix == StringTable.a(1145) || suffix == StringTable.a(1142) || suffix == StringTable.a(1138) || suffix == StringTable.a(1101) || suffix == StringTable.a(1095) || suffix == StringTable.a(1088) || suffix == StringTable.a(1112))
            {
                kind = 3;
            }
            name = name.Remove(dot, name.Length - dot);
            name = name.Trim();
        }
        // A name already parsed for this spec returns the cached spans; a new key on the repeat is
        // ignored with a warning.
        foreach (KeyValuePair<string, List<PriorSpan>> entry in priors)
        {
            if (entry.Key == name.ToLower())
            {
                if (key != "")
                {
                    string warning = StringTable.a(1199) + name + StringTable.a(1206);
                    Messages.Add(new ParseMessage(ParseMessage.Warning, warning));
                }
                return entry.Value;
            }
        }
        int index = 0;
        string[] items = key.Split('|');
        // Several items need kind 2 or 3; kind 1 with a '|' is rejected.
        if (items.Length > 1 && kind == 1)
        {
            string message = StringResources.@in + StringTable.a(26259) + text + StringTable.a(26256);
            Messages.Add(new ParseMessage(StringResources.io, message));
            throw new ParseException(message);
        }
        foreach (string item in items)
        {
            Ngene.Prior prior = null;
            bool parsed = true;
            // No key, or an empty item, gives a prior with mean 0, and the name is added to
            // AliasMap, which ValidateSettings later lists in a notice.
            if (item == "")
            {
                prior = new Ngene.Prior();
                prior.Mean = 0d;
                string lower = name.ToLower();
                if (!options.AliasMap.ContainsKey(lower))
                {
                    options.AliasMap.Add(lower, name);
                }
            }
            else
            {
                // A number becomes a plain prior with that mean, read with options.NumberFormat.
                try
                {
                    double mean = Convert.ToDouble(item, options.NumberFormat);
                    prior = new Ngene.Prior();
                    prior.Mean = mean;
                }
                catch (FormatException)
                {
                    parsed = false;
                }
                catch (OverflowException)
                {
                    parsed = false;
                }
            }
            // Otherwise ExtractGroups splits the item on commas outside groups: one part is a
            // single distribution for ParseNormalPrior, two or three parts a composite for
            // ParseCompositePrior, and more is an error.
            if (!parsed)
            {
                var replacements = new Dictionary<string, string>();
                List<string> parts = ExtractGroups(item, ref replacements);
                if (parts.Count == 1)
                {
                    prior = ParseNormalPrior(options, item);
                }
                else if (parts.Count == 2 || parts.Count == 3)
                {
                    prior = ParseCompositePrior(options, parts, replacements, item);
                }
                else
                {
                    string message = StringResources.il + StringTable.a(26259) + text + StringTable.a(26256);
                    Messages.Add(new ParseMessage(StringResources.im, message));
                    throw new ParseException(message);
                }
            }
            prior.Name = name;
            // Key values 0.5|1 on a kind-2 name give two spans, index 0 with mean 0.5 and index 1
            // with mean 1.
            PriorSpan span = new PriorSpan(prior, kind, index);
            spans.Add(span);
            index++;
        }
        priors.Add(name.ToLower(), spans);
        return spans;
    }

    /// <summary>
    /// Matches the text against two patterns that differ only in StringTable.a(823) versus
    /// StringTable.a(1388), the same strings ParseCompositePrior accepts as kinds. The first yields
    /// a GaussHermitePrior with Mean from part 1 and Spread from part 2; the second a
    /// UniformDistribution with Lower and Upper. Each bound is limited to an absolute value of 1e6.
    /// </summary>
    protected Ngene.Prior ParseNormalPrior(ReportOptions options, string text)
    {
        Ngene.Prior prior = null;
        string number = StringTable.a(809);
        string separator = StringTable.a(805);
        string normalPattern = StringTable.a(826) + number + StringTable.a(823) + number + StringTable.a(18549) + number + separator + number + StringTable.a(18549) + number + separator + number + StringTable.a(821);
        string uniformPattern = StringTable.a(826) + number + StringTable.a(1388) + number + StringTable.a(18549) + number + separator + number + StringTable.a(18549) + number + separator + number + StringTable.a(821);
        Regex normalRegex = new Regex(normalPattern);
        Match normalMatch = normalRegex.Match(text);
        Regex uniformRegex = new Regex(uniformPattern);
        Match uniformMatch = uniformRegex.Match(text);
        // The first pattern is tested first, so text matching both is read as the
        // GaussHermitePrior form.
        if (normalMatch.Success)
        {
            // The matched text goes through Unwrap, is trimmed and split on commas; parts 1 and 2
            // are read.
            string body = Unwrap(normalMatch.Value);
            body = body.Trim();
            string[] parts = body.Split(',');
            GaussHermitePrior normal = new GaussHermitePrior();
            double mean = 0d;
            try
            {
                mean = Convert.ToDouble(parts[1].Trim(), options.NumberFormat);
                normal.Mean = mean;
                // Mean must lie within -1e6 to 1e6; it is assigned before the check, but a failure
                // throws so the prior is not returned.
                if (Math.Abs(mean) > 1e+06)
                {
                    string message = StringResources.ip + StringTable.a(26259) + body + StringTable.a(26256);
                    Messages.Add(new ParseMessage(StringResources.iq, message));
                    throw new ParseException(message);
                }
            }
            catch (FormatException)
            {
                string message = StringResources.ip + StringTable.a(26259) + body + StringTable.a(26256);
                Messages.Add(new ParseMessage(StringResources.iq, message));
                throw new ParseException(message);
            }
            catch (OverflowException)
            {
                string message = StringResources.ip + StringTable.a(26259) + body + StringTable.a(26256);
                Messages.Add(new ParseMessage(StringResources.iq, message));
                throw new ParseException(message);
            }
            try
            {
                double deviation = Convert.ToDouble(parts[2].Trim(), options.NumberFormat);
                normal.Spread = deviation;
                // Spread must be from 0 to 1e6; a negative value has its own message.
                if (deviation < 0d)
                {
                    string message = StringResources.it + StringTable.a(26259) + body + StringTable.a(26256);
                    Messages.Add(new ParseMessage(StringResources.iu, message));
                    throw new ParseException(message);
                }
                if (deviation > 1e+06)
                {
                    string message = StringResources.ir + StringTable.a(26259) + body + StringTable.a(26256);
                    Messages.Add(new ParseMessage(StringResources.@is, message));
                    throw new ParseException(message);
                }
            }
            catch (FormatException)
            {
                string message = StringResources.ir + StringTable.a(26259) + body + StringTable.a(26256);
                Messages.Add(new ParseMessage(StringResources.@is, message));
                throw new ParseException(message);
            }
            catch (OverflowException)
            {
                string message = StringResources.ir + StringTable.a(26259) + body + StringTable.a(26256);
                Messages.Add(new ParseMessage(StringResources.@is, message));
                throw new ParseException(message);
            }
            prior = normal;
        }
        else if (uniformMatch.Success)
        {
            string body = Unwrap(uniformMatch.Value);
            body = body.Trim();
            string[] parts = body.Split(',');
            UniformDistribution uniform = new UniformDistribution();
            double lower = 0d;
            try
            {
                lower = Convert.ToDouble(parts[1].Trim(), options.NumberFormat);
                uniform.Lower = lower;
            }
            catch (FormatException)
            {
                string message = StringResources.iv + StringTable.a(26259) + body + StringTable.a(26256);
                Messages.Add(new ParseMessage(StringResources.iw, message));
                throw new ParseException(message);
            }
            catch (OverflowException)
            {
                string message = StringResources.iv + StringTable.a(26259) + body + StringTable.a(26256);
                Messages.Add(new ParseMessage(StringResources.iw, message));
                throw new ParseException(message);
            }
            // Lower is range-checked outside the try, after parsing succeeded.
            if (Math.Abs(lower) > 1e+06)
            {
                string message = StringResources.iv + StringTable.a(26259) + body + StringTable.a(26256);
                Messages.Add(new ParseMessage(StringResources.iw, message));
                throw new ParseException(message);
            }
            try
            {
                double upper = Convert.ToDouble(parts[2].Trim(), options.NumberFormat);
                // Upper may equal Lower but not be below it; bounds -1 and 1 pass while 1 and -1
                // fail.
                if (upper < lower)
                {
                    string message = StringResources.iz + StringTable.a(26259) + body + StringTable.a(26256);
                    Messages.Add(new ParseMessage(StringResources.ja, message));
                    throw new ParseException(message);
                }
                if (Math.Abs(upper) > 1e+06)
                {
                    string message = StringResources.ix + StringTable.a(26259) + body + StringTable.a(26256);
                    Messages.Add(new ParseMessage(StringResources.iy, message));
                    throw new ParseException(message);
                }
                uniform.Upper = upper;
            }
            catch (FormatException)
            {
                string message = StringResources.ix + StringTable.a(26259) + body + StringTable.a(26256);
                Messages.Add(new ParseMessage(StringResources.iy, message));
                throw new ParseException(message);
            }
            catch (OverflowException)
            {
                string message = StringResources.ix + StringTable.a(26259) + body + StringTable.a(26256);
                Messages.Add(new ParseMessage(StringResources.iy, message));
                throw new ParseException(message);
            }
            prior = uniform;
        }
        else
        {
            // Text matching neither pattern is an error naming the text.
            string message = StringResources.jb + StringTable.a(26259) + text + StringTable.a(26256);
            Messages.Add(new ParseMessage(StringResources.jc, message));
            throw new ParseException(message);
        }
        return prior;
    }

    /// <summary>
    /// Builds a two-part prior from parts produced by ExtractGroups. Placeholders are swapped back
    /// to their groups in a copy, part 0 names the kind, and parts 1 and 2 are each either a number
    /// or a distribution parsed by ParseNormalPrior.
    /// </summary>
    Ngene.Prior ParseCompositePrior(ReportOptions options, List<string> parts, Dictionary<string, string> replacements, string text)
    {
        // The copy keeps parts unchanged; kind is read from the untouched parts[0].
        var restored = new List<string>(parts);
        foreach (KeyValuePair<string, string> replacement in replacements)
        {
            string placeholder = replacement.Key;
            string original = replacement.Value;
            for (int i = 0; i < restored.Count; i++)
            {
                string part = restored[i];
                part = part.Replace(placeholder, original);
                restored[i] = part;
            }
        }
        string kind = parts[0].Trim().ToLower();
        // Only the three kinds handled below are accepted.
        if (!(kind == StringTable.a(823)) && !(kind == StringTable.a(1388)) && !(kind == StringTable.a(24044)))
        {
            string message = StringResources.jd + StringTable.a(26259) + text + StringTable.a(26256);
            Messages.Add(new ParseMessage(StringResources.je, message));
            throw new ParseException(message);
        }
        // A number gives a plain prior with that Mean; anything else must be a distribution.
        string firstText = restored[1].Trim();
        Ngene.Prior first;
        try
        {
            double value = Convert.ToDouble(firstText, options.NumberFormat);
            first = new Ngene.Prior();
            first.Mean = value;
        }
        catch (FormatException)
        {
            first = ParseNormalPrior(options, firstText);
        }
        catch (OverflowException)
        {
            first = ParseNormalPrior(options, firstText);
        }
        Ngene.Prior second = null;
        if (parts.Count >= 3)
        {
            string secondText = restored[2].Trim();
            try
            {
                double value = Convert.ToDouble(secondText, options.NumberFormat);
                second = new Ngene.Prior();
                second.Mean = value;
            }
            catch (FormatException)
            {
                second = ParseNormalPrior(options, secondText);
            }
            catch (OverflowException)
            {
                second = ParseNormalPrior(options, secondText);
            }
        }
        // The StringTable.a(823) kind needs both parts: first becomes the offset prior and second
        // the scale prior.
        if (kind == StringTable.a(823))
        {
            if (parts.Count < 3)
            {
                string message = StringResources.il + StringTable.a(26259) + text + StringTable.a(26256);
                Messages.Add(new ParseMessage(StringResources.im, message));
                throw new ParseException(message);
            }
            GaussHermitePrior2 gauss = new GaussHermitePrior2();
            gauss.SetOffsetPrior(first);
            gauss.SetScalePrior(second);
            return gauss;
        }
        // The StringTable.a(1388) kind also needs both parts, and first.Highest() may not exceed
        // second.Lowest().
        if (kind == StringTable.a(1388))
        {
            if (parts.Count < 3)
            {
                string message = StringResources.il + StringTable.a(26259) + text + StringTable.a(26256);
                Messages.Add(new ParseMessage(StringResources.im, message));
                throw new ParseException(message);
            }
            BlendedPrior blended = new BlendedPrior();
            blended.SetLeft(first);
            blended.SetRight(second);
            double firstUpper = first.Highest();
            double secondLower = second.Lowest();
            if (firstUpper > secondLower)
            {
                string message = StringResources.jf + StringTable.a(26259) + text + StringTable.a(26256);
                Messages.Add(new ParseMessage(StringResources.jg, message));
                throw new ParseException(message);
            }
            return blended;
        }
        // The StringTable.a(24044) kind fixes the offset at a mean-0 prior with HasFixedMean set
        // and uses the first part as scale.
        if (kind == StringTable.a(24044))
        {
            GaussHermitePrior2 gauss = new GaussHermitePrior2() { HasFixedMean = true };
            Ngene.Prior zero = new Ngene.Prior();
            zero.Mean = 0d;
            gauss.SetOffsetPrior(zero);
            gauss.SetScalePrior(first);
            return gauss;
        }
        return null;
    }

    /// <summary>
    /// Pulls a group delimited by StringTable.a(12401) and StringTable.a(12367) out of text,
    /// returning its Inner and leaving its Outside in text. FindFirst result 7 returns an empty key
    /// with text unchanged; any other result throws.
    /// </summary>
    protected string ExtractPriorKey(ref string text)
    {
        ParsedToken token = new ParsedToken(text, StringTable.a(12401), StringTable.a(12367));
        int kind = token.FindFirst();
        if (kind == 1)
        {
            text = token.Outside;
            return token.Inner;
        }
        if (kind == 7)
        {
            return "";
        }
        string message = StringResources.ij + StringTable.a(26259) + text + StringTable.a(26256);
        Messages.Add(new ParseMessage(StringResources.ik, message));
        throw new ParseException(message);
    }

    /// <summary>
    /// Replaces each group delimited by StringTable.a(23905) and StringTable.a(24609) with a
    /// numbered placeholder, records the original group text, then splits on commas. Commas inside
    /// groups therefore do not split: a kind, a group containing a comma and a number give three
    /// parts. ParseCompositePrior swaps the placeholders back.
    /// </summary>
    List<string> ExtractGroups(string text, ref Dictionary<string, string> replacements)
    {
        bool searching = true;
        string remaining = text;
        int counter = 1;
        while (searching)
        {
            ParsedToken token = new ParsedToken(remaining, StringTable.a(23905), StringTable.a(24609));
            if (token.FindFirst() == 1)
            {
                string group = StringTable.a(23905) + token.Inner + StringTable.a(24609);
                int position = token.Position;
                remaining = token.Outside;
                // Placeholders are StringTable.a(818) followed by 1, 2, 3 and so on in the order
                // groups are found.
                string placeholder = StringTable.a(818) + counter.ToString();
                remaining = remaining.Insert(position, placeholder);
                replacements.Add(placeholder, group);
                counter++;
            }
            else
            {
                searching = false;
            }
        }
        return new List<string>(remaining.Split(','));
    }

    /// <summary>
    /// Builds one attribute from a name, an optional dot suffix, a level group and a count group,
    /// then attaches it to the alternative altName in the generator. Suffixes mark it frozen,
    /// inverted or clamped; frozen and clamped are refused when prior spans start at 2 or 3. A
    /// same-named attribute in this alternative is reused; one in another alternative supplies or
    /// checks its levels.
    /// </summary>
    public Ngene.Attribute ParseAttribute(ReportOptions options, string text, string specName, string altName, int position, int count, int start, int spanCount, DesignGenerator generator, bool marked)
    {
        string body = text.Trim();
        // Levels come from the StringTable.a(12401) group and counts from the StringTable.a(23905)
        // group; each extraction removes its group from body.
        string levels = ExtractPrefix(ref body);
        string counts = ExtractSuffix(ref body);
        string name = body;
        Ngene.Attribute attribute = new Ngene.Attribute();
        int dot = name.LastIndexOf('.');
        if (dot != -1)
        {
            string suffix = name.Substring(dot, name.Length - dot);
            if (suffix == StringTable.a(816) || suffix == StringTable.a(781) || suffix == StringTable.a(777) || suffix == StringTable.a(772) || suffix == StringTable.a(798) || suffix == StringTable.a(791) || suffix == StringTable.a(879) || suffix == StringTable.a(870) || suffix == StringTable.a(892))
            {
                if (start == 2)
                {
                    string message = StringTable.a(881);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
                if (start == 3)
                {
                    string message = StringTable.a(915);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
                attribute.IsFrozen = true;
            }
            else if (suffix == StringTable.a(563) || suffix == StringTable.a(560) || suffix == StringTable.a(524) || suffix == StringTable.a(519) || suffix == StringTable.a(513))
            {
                attribute.IsInverted = true;
            }
            else if (suffix == StringTable.a(538) || suffix == StringTable.a(535) || suffix == StringTable.a(531) || suffix == StringTable.a(622) || suffix == StringTable.a(616) || suffix == StringTable.a(609) || suffix == StringTable.a(633) || suffix == StringTable.a(624) || suffix == StringTable.a(582))
            {
                if (start == 2)
                {
                    string message = StringTable.a(603);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
                if (start == 3)
                {
                    string message = StringTable.a(739);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
                attribute.IsClamped = true;
            }
            // Any dot suffix is removed from the name whether or not it matched a set.
            body = body.Remove(dot, body.Length - dot);
        }
        attribute.Name = body.Trim();
        // ParseCounts runs before ParseLevels but its result is compared only once levels exist: a
        // non-empty count list needs one entry per value, so three count entries against four
        // levels are rejected.
        int countTotal = ParseCounts(attribute, generator, counts);
        bool hasLevels = ParseLevels(attribute, levels, generator, position, count, spanCount);
        if (countTotal > 0 && countTotal != attribute.ValueCount)
        {
            string message = StringTable.a(265) + attribute.Name + StringTable.a(285) + counts + StringTable.a(26256);
            Messages.Add(new ParseMessage(ParseMessage.Error, message));
            throw new ParseException(message);
        }
        bool altFound = false;
        Ngene.Alternative existingAlt = null;
        Ngene.Alternative alternative = null;
        Ngene.Attribute sameAttribute = null;
        Ngene.Attribute otherAttribute = null;
        // Scans every alternative once: the matching one supplies alternative and any same-named
        // attribute, and the first other alternative holding that name supplies otherAttribute.
        foreach (Ngene.Alternative candidate in generator.Alternatives)
        {
            if (candidate.e.ToLower() == altName.ToLower())
            {
                altFound = true;
                existingAlt = candidate;
                alternative = candidate;
                foreach (Ngene.Attribute existing in candidate.dnt)
                {
                    if (existing.Name.ToLower() == attribute.Name.ToLower())
                    {
                        sameAttribute = existing;
                        break;
                    }
                }
                continue;
            }
            foreach (Ngene.Attribute existing in candidate.dnt)
            {
                if (existing.Name.ToLower() == attribute.Name.ToLower() && otherAttribute == null)
                {
                    otherAttribute = existing;
                    break;
                }
            }
        }
        // A new alternative takes the mark from the spec; an existing one must carry the same
        // mark.
        if (!altFound)
        {
            alternative = new Ngene.Alternative();
            alternative.e = altName;
            alternative.g = marked;
            generator.Alternatives.Add(alternative);
        }
        else if (existingAlt.g != marked)
        {
            string message = StringTable.a(343);
            Messages.Add(new ParseMessage(ParseMessage.Error, message));
            throw new ParseException(message);
        }
        attribute.Option = alternative;
        // An attribute already in this alternative is reused; new levels, if given, must be
        // compatible and the new object is then dropped.
        if (sameAttribute != null)
        {
            if (hasLevels)
            {
                attribute.CheckCompatible(sameAttribute, Messages);
            }
            attribute = sameAttribute;
        }
        else if (otherAttribute != null)
        {
            // An attribute seen in another alternative lends its levels through CopyFrom when none
            // were given here, and is checked for compatibility otherwise.
            if (!hasLevels)
            {
                attribute.CopyFrom(otherAttribute);
            }
            else
            {
                attribute.CheckCompatible(otherAttribute, Messages);
            }
        }
        else if (attribute.ValueCount == 0 && !attribute.IsDerived && !attribute.IsUniform && !attribute.IsHidden)
        {
            // With no levels, no shared attribute and none of derived, uniform or hidden set, the
            // attribute is rejected.
            string message = StringTable.a(453) + attribute.FullName + StringTable.a(26256);
            Messages.Add(new ParseMessage(ParseMessage.Error, message));
            throw new ParseException(message);
        }
        // Priors whose spans start after 1 need exactly spanCount + 1 levels, taken from the
        // parent for a derived attribute; 3 spans need 4 levels. Frozen and clamped attributes are
        // refused in this case.
        if (start != 1)
        {
            if (attribute.IsFrozen)
            {
                string message = StringTable.a(24) + attribute.Name + StringTable.a(26256);
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            if (attribute.IsInverted)
            {
                if (attribute.Values.Count != spanCount + 1)
                {
                    string message = StringTable.a(170) + attribute.Name + StringTable.a(26256);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
            }
            else
            {
                if (attribute.IsClamped)
                {
                    string message = StringTable.a(255) + attribute.Name + StringTable.a(26256);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
                int valueCount = attribute.Values.Count;
                if (attribute.IsDerived)
                {
                    valueCount = attribute.Parent.ValueCount;
                }
                if (valueCount != spanCount + 1)
                {
                    string message = StringTable.a(170) + attribute.Name + StringTable.a(26256);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
            }
        }
        // Only a newly created attribute is added to the alternative and the generator and gets
        // the generator as Context.
        if (sameAttribute == null)
        {
            alternative.a(attribute);
            attribute.Option = alternative;
            generator.AddAttribute(attribute);
            attribute.Context = generator;
        }
        return attribute;
    }

    /// <summary>
    /// Binds each member name of a CompositeAttribute the way ParseAttribute binds a single
    /// attribute, with two differences: a first dot suffix from the ParsePriors kind-2 or kind-3
    /// sets may carry a weight in a group, and an unknown second suffix is an error. A weighted
    /// member takes no level list and must equal one of the attribute's values; every member joins
    /// the composite with a WeightEntry.
    /// </summary>
    public void BindAttributeValues(ReportOptions options, string specName, string altName, int position, int count, DesignGenerator generator, CompositeAttribute composite)
    {
        foreach (string item in composite.Names)
        {
            string body = item.Trim();
            string name = body;
            bool hasWeight = false;
            // double.MaxValue stands in while there is no weight; hasWeight tells the cases apart.
            double weight = double.MaxValue;
            string weightLabel = "";
            Ngene.Attribute attribute = new Ngene.Attribute();
            string levels = "";
            string counts = "";
            // The first dot is used here so the weight suffix is examined before level and count
            // groups are removed.
            int dot = name.IndexOf('.');
            if (dot != -1)
            {
                string suffix = name.Substring(dot, name.Length - dot);
                if (suffix.StartsWith(StringTable.a(1042)))
                {
                    string value = ExtractPrefix(ref suffix);
                    if (suffix == StringTable.a(1042) || suffix == StringTable.a(1135) || suffix == StringTable.a(1131) || suffix == StringTable.a(1126) || suffix == StringTable.a(1120))
                    {
                        string message = StringTable.a(7991);
                        hasWeight = true;
                        weightLabel = suffix + StringTable.a(12401) + value + StringTable.a(12367);
                        try
                        {
                            weight = Convert.ToDouble(value);
                        }
                        catch (FormatException)
                        {
                            Messages.Add(new ParseMessage(ParseMessage.Error, message));
                            throw new ParseException(message);
                        }
                        catch (OverflowException)
                        {
                            Messages.Add(new ParseMessage(ParseMessage.Error, message));
                            throw new ParseException(message);
                        }
                        // Removing the weight suffix and resetting dot lets level, count and
                        // attribute-suffix parsing below start afresh on the remaining body.
                        body = body.Remove(dot, body.Length - dot);
                        dot = -1;
                    }
                    else
                    {
                        string message = StringTable.a(7954) + suffix + StringTable.a(8035);
                        Messages.Add(new ParseMessage(ParseMessage.Error, message));
                        throw new ParseException(message);
                    }
                }
                else if (suffix.StartsWith(StringTable.a(1145)))
                {
                    string value = ExtractPrefix(ref suffix);
                    if (suffix == StringTable.a(1145) || suffix == StringTable.a(1142) || suffix == StringTable.a(1138) || suffix == StringTable.a(1101) || suffix == StringTable.a(1095) || suffix == StringTable.a(1088) || suffix == StringTable.a(1112))
                    {
                        string message = StringTable.a(7991);
                        hasWeight = true;
                        weightLabel = suffix + StringTable.a(12401) + value + StringTable.a(12367);
                        try
                        {
                            weight = Convert.ToDouble(value);
                        }
                        catch (FormatException)
                        {
                            Messages.Add(new ParseMessage(ParseMessage.Error, message));
                            throw new ParseException(message);
                        }
                        catch (OverflowException)
                        {
                            Messages.Add(new ParseMessage(ParseMessage.Error, message));
                            throw new ParseException(message);
                        }
                        body = body.Remove(dot, body.Length - dot);
                        dot = -1;
                    }
                    else
                    {
                        string message = StringTable.a(7954) + suffix + StringTable.a(8068);
                        Messages.Add(new ParseMessage(ParseMessage.Error, message));
                        throw new ParseException(message);
                    }
                }
            }
            // After the weight suffix is gone, the level and count groups are extracted and the
            // last dot is searched for a flag suffix.
            levels = ExtractPrefix(ref body);
            counts = ExtractSuffix(ref body);
            dot = body.LastIndexOf('.');
            if (dot != -1)
            {
                string suffix = body.Substring(dot, body.Length - dot);
                if (suffix == StringTable.a(816) || suffix == StringTable.a(781) || suffix == StringTable.a(777) || suffix == StringTable.a(772) || suffix == StringTable.a(798) || suffix == StringTable.a(791) || suffix == StringTable.a(879) || suffix == StringTable.a(870) || suffix == StringTable.a(892))
                {
                    attribute.IsFrozen = true;
                }
                else if (suffix == StringTable.a(563) || suffix == StringTable.a(560) || suffix == StringTable.a(524) || suffix == StringTable.a(519) || suffix == StringTable.a(513))
                {
                    attribute.IsInverted = true;
                }
                else if (suffix == StringTable.a(538) || suffix == StringTable.a(535) || suffix == StringTable.a(531) || suffix == StringTable.a(622) || suffix == StringTable.a(616) || suffix == StringTable.a(609) || suffix == StringTable.a(633) || suffix == StringTable.a(624) || suffix == StringTable.a(582))
                {
                    attribute.IsClamped = true;
                }
                else
                {
                    string message = StringTable.a(7954) + suffix + StringTable.a(7715);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
                body = body.Remove(dot, body.Length - dot);
            }
            attribute.Name = body.Trim();
            // A weight and a level list together are rejected.
            if (hasWeight && levels != "")
            {
                string message = StringTable.a(7735) + attribute.Name + StringTable.a(7869);
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            bool hasLevels = false;
            int countTotal = ParseCounts(attribute, generator, counts);
            if (!hasWeight)
            {
                // Levels are parsed with spanCount 1, so a member without a level list gets no
                // generated 0..n values.
                hasLevels = ParseLevels(attribute, levels, generator, position, count, 1);
            }
            if (countTotal > 0 && countTotal != attribute.ValueCount)
            {
                string message = StringTable.a(265) + attribute.Name + StringTable.a(285) + counts + StringTable.a(26256);
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            // As in BindAttribute, a clamped member whose first value is 0 marks every span in the
            // composite's Conditions as zero-information.
            if (attribute.IsClamped && attribute.Values[0] == 0d)
            {
                foreach (PriorSpan span in composite.Conditions)
                {
                    span.Prior.ZeroInformation = true;
                }
            }
            bool altFound = false;
            Ngene.Alternative existingAlt = null;
            Ngene.Alternative alternative = null;
            Ngene.Attribute sameAttribute = null;
            Ngene.Attribute otherAttribute = null;
            foreach (Ngene.Alternative candidate in generator.Alternatives)
            {
                if (candidate.e.ToLower() == altName.ToLower())
                {
                    altFound = true;
                    existingAlt = candidate;
                    alternative = candidate;
                    foreach (Ngene.Attribute existing in candidate.dnt)
                    {
                        if (existing.Name.ToLower() == attribute.Name.ToLower())
                        {
                            sameAttribute = existing;
                            break;
                        }
                    }
                    continue;
                }
                foreach (Ngene.Attribute existing in candidate.dnt)
                {
                    if (existing.Name.ToLower() == attribute.Name.ToLower() && otherAttribute == null)
                    {
                        otherAttribute = existing;
                        break;
                    }
                }
            }
            if (!altFound)
            {
                alternative = new Ngene.Alternative();
                alternative.e = altName;
                alternative.g = composite.Negated;
                generator.Alternatives.Add(alternative);
            }
            else if (existingAlt.g != composite.Negated)
            {
                // Marks are compared with composite.Negated, which CreateGroup copied from the
                // spec's mark.
                string message = StringTable.a(343);
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            attribute.Option = alternative;
            if (sameAttribute != null)
            {
                // Compatibility is checked only for an unweighted member that brought its own
                // levels.
                if (!hasWeight & hasLevels)
                {
                    attribute.CheckCompatible(sameAttribute, Messages);
                }
                attribute = sameAttribute;
            }
            else if (otherAttribute != null)
            {
                if (!hasWeight)
                {
                    if (!hasLevels)
                    {
                        attribute.CopyFrom(otherAttribute);
                    }
                    else
                    {
                        attribute.CheckCompatible(otherAttribute, Messages);
                    }
                }
            }
            else if (attribute.ValueCount == 0 && !attribute.IsDerived && !attribute.IsUniform && !attribute.IsHidden)
            {
                string message = StringTable.a(453) + attribute.FullName + StringTable.a(26256);
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            // The weight must equal one of the resolved attribute's values exactly; weight 2
            // passes for levels 1, 2, 3 and fails for 1.5, 2.5.
            if (hasWeight)
            {
                bool matches = false;
                foreach (double value in attribute.Values)
                {
                    if (value == weight)
                    {
                        matches = true;
                        break;
                    }
                }
                if (!matches)
                {
                    string message = StringTable.a(7810) + weight.ToString() + StringTable.a(7830) + attribute.FullName + StringTable.a(1579);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
            }
            // Reused attributes are not added to the alternative again, but each member is still
            // added to the composite.
            WeightEntry entry = new WeightEntry(hasWeight, weight, weightLabel);
            if (sameAttribute == null)
            {
                alternative.a(attribute);
                attribute.Option = alternative;
                generator.AddAttribute(attribute);
                attribute.Context = generator;
                composite.AddChild(attribute, entry);
            }
            else
            {
                composite.AddChild(attribute, entry);
            }
        }
    }

    /// <summary>
    /// Collects the member names, the prior spans and the negation flag that BindAttributeValues
    /// later reads.
    /// </summary>
    public CompositeAttribute CreateGroup(List<string> names, List<PriorSpan> spans, bool negated)
    {
        CompositeAttribute group = new CompositeAttribute();
        foreach (string name in names)
        {
            group.AddName(name);
        }
        group.Conditions = spans;
        group.Negated = negated;
        return group;
    }

    /// <summary>
    /// Same contract as ExtractPriorKey with the StringTable.a(23905) and StringTable.a(24609)
    /// delimiters; callers use the returned text as the count list.
    /// </summary>
    protected string ExtractSuffix(ref string text)
    {
        ParsedToken token = new ParsedToken(text, StringTable.a(23905), StringTable.a(24609));
        int kind = token.FindFirst();
        if (kind == 1)
        {
            text = token.Outside;
            return token.Inner;
        }
        if (kind == 7)
        {
            return "";
        }
        string message = StringResources.jj + StringTable.a(26259) + text + StringTable.a(26256);
        Messages.Add(new ParseMessage(StringResources.jk, message));
        throw new ParseException(message);
    }

    /// <summary>
    /// Same contract and delimiters as ExtractPriorKey; callers use the returned text as the level
    /// list, or as the weight value in BindAttributeValues.
    /// </summary>
    protected string ExtractPrefix(ref string text)
    {
        ParsedToken token = new ParsedToken(text, StringTable.a(12401), StringTable.a(12367));
        int kind = token.FindFirst();
        if (kind == 1)
        {
            text = token.Outside;
            return token.Inner;
        }
        if (kind == 7)
        {
            return "";
        }
        string message = StringResources.jh + StringTable.a(26259) + text + StringTable.a(26256);
        Messages.Add(new ParseMessage(StringResources.ji, message));
        throw new ParseException(message);
    }

    /// <summary>
    /// Parses a comma list of per-level count bounds, each one number or a min and max around
    /// StringTable.a(25858). Every bound lies between 0 and generator.Depth, min may not exceed
    /// max, and the minima must sum to at most Depth while the maxima sum to at least Depth.
    /// Returns the number of MinCounts entries, or 0 for an empty list.
    /// </summary>
    int ParseCounts(Ngene.Attribute attribute, DesignGenerator generator, string text)
    {
        string trimmed = text.Trim();
        if (trimmed != "")
        {
            int minTotal = 0;
            int maxTotal = 0;
            foreach (string item in trimmed.Split(','))
            {
                string entry = item.Trim();
                string minText;
                string maxText;
                int min;
                int max;
                int separator = entry.IndexOf(StringTable.a(25858));
                bool single = false;
                if (separator == -1)
                {
                    // A single number is both min and max, so 3 means exactly 3.
                    single = true;
                    minText = entry.Trim();
                    maxText = entry.Trim();
                }
                else
                {
                    minText = entry.Substring(0, separator).Trim();
                    maxText = entry.Substring(separator + 1).Trim();
                }
                string minMessage = StringTable.a(265) + attribute.FullName + StringTable.a(7482) + entry + StringTable.a(26256);
                try
                {
                    min = Convert.ToInt32(minText);
                }
                catch (FormatException)
                {
                    Messages.Add(new ParseMessage(ParseMessage.Error, minMessage));
                    throw new ParseException(minMessage);
                }
                catch (OverflowException)
                {
                    Messages.Add(new ParseMessage(ParseMessage.Error, minMessage));
                    throw new ParseException(minMessage);
                }
                // A single number out of range gets its own message wording.
                if (min < 0 || min > generator.Depth)
                {
                    string message = StringTable.a(265) + attribute.FullName + StringTable.a(7542) + entry + StringTable.a(26256);
                    if (single)
                    {
                        message = StringTable.a(265) + attribute.FullName + StringTable.a(7579) + entry + StringTable.a(26256);
                    }
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
                // A max equal to StringTable.a(7226) is stored as -999 and skips the range and
                // order checks.
                if (maxText == StringTable.a(7226))
                {
                    max = -999;
                }
                else
                {
                    string maxMessage = StringTable.a(265) + attribute.FullName + StringTable.a(7222) + entry + StringTable.a(26256);
                    try
                    {
                        max = Convert.ToInt32(maxText);
                    }
                    catch (FormatException)
                    {
                        Messages.Add(new ParseMessage(ParseMessage.Error, maxMessage));
                        throw new ParseException(maxMessage);
                    }
                    catch (OverflowException)
                    {
                        Messages.Add(new ParseMessage(ParseMessage.Error, maxMessage));
                        throw new ParseException(maxMessage);
                    }
                    if (max < 0 || max > generator.Depth)
                    {
                        string message = StringTable.a(265) + attribute.FullName + StringTable.a(7282) + entry + StringTable.a(26256);
                        Messages.Add(new ParseMessage(ParseMessage.Error, message));
                        throw new ParseException(message);
                    }
                    if (min > max)
                    {
                        string message = StringTable.a(265) + attribute.FullName + StringTable.a(7319) + entry + StringTable.a(26256);
                        Messages.Add(new ParseMessage(ParseMessage.Error, message));
                        throw new ParseException(message);
                    }
                }
                attribute.MinCounts.Add(min);
                minTotal += min;
                attribute.MaxCounts.Add(max);
                maxTotal += max == -999 ? generator.Depth : max;
            }
            // With Depth 12, entries 2 to 5 and 3 to 6 give minTotal 5 and maxTotal 11, so the
            // second check fails; 2 to 5 and 3 to 8 give 13 and pass.
            if (minTotal > generator.Depth)
            {
                string message = StringTable.a(265) + attribute.FullName + StringTable.a(6920);
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            // An open maximum (-999) counts as the whole depth, so one is enough to pass this
            // check.
            if (maxTotal < generator.Depth)
            {
                string message = StringTable.a(265) + attribute.FullName + StringTable.a(6997);
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            // The attribute passed in is newly created by its caller, so this equals the number of
            // entries read.
            return attribute.MinCounts.Count;
        }
        return 0;
    }

    /// <summary>
    /// A level text equal to the lowered name of an attribute already in the generator makes this
    /// attribute derived from it; otherwise the flag-specific parser handles the text. Returns true
    /// whenever text was given. With no text and more than one span, values 0 to spanCount are
    /// generated: 3 spans give 0, 1, 2, 3, matching the spanCount + 1 rule in ParseAttribute.
    /// </summary>
    bool ParseLevels(Ngene.Attribute attribute, string text, DesignGenerator generator, int position, int count, int spanCount)
    {
        string trimmed = text.Trim();
        if (trimmed != "")
        {
            foreach (Ngene.Attribute existing in generator.Attributes)
            {
                string existingName = existing.Name.ToLower();
                // A derived attribute stops being adjustable and is added to its parent's
                // Children.
                if (trimmed == existingName)
                {
                    attribute.IsDerived = true;
                    attribute.Parent = existing;
                    attribute.IsAdjustable = false;
                    existing.Children.Add(attribute);
                    break;
                }
            }
            if (!attribute.IsDerived)
            {
                if (attribute.IsFrozen)
                {
                    ParseFrozenLevels(attribute, trimmed, position, count);
                }
                else if (attribute.IsInverted)
                {
                    ParseInvertedLevels(attribute, trimmed, position, generator);
                }
                else if (attribute.IsClamped)
                {
                    ParseClampedLevels(attribute, trimmed, position);
                }
                else
                {
                    ParseValueLevels(attribute, trimmed, generator);
                }
            }
            return true;
        }
        if (spanCount > 1)
        {
            for (int i = 0; i < spanCount + 1; i++)
            {
                attribute.AddValue(i);
            }
        }
        return false;
    }

    /// <summary>
    /// Hands the formula text to AttributeFormula.a, then calls ek; if no EvaluationException
    /// occurs, the attribute gets the evaluator. An EvaluationException becomes a ParseMessage and
    /// ParseException carrying its a text.
    /// </summary>
    void ParseEvaluator(Ngene.Attribute attribute, string text, DesignGenerator generator)
    {
        AttributeFormula evaluator = new AttributeFormula();
        evaluator.a(text.Trim().ToLower());
        try
        {
            evaluator.ek();
            attribute.Evaluator = evaluator;
            // Being hidden exempts the attribute from the empty-level check in ParseAttribute and
            // from the uneven-level warning in ValidateSettings.
            attribute.IsHidden = true;
            attribute.IsAdjustable = false;
        }
        catch (EvaluationException ex)
        {
            Messages.Add(new ParseMessage(ParseMessage.Error, ex.a));
            throw new ParseException(ex.a);
        }
    }

    /// <summary>
    /// Takes one value per spec name on the attribute line: the list must have exactly count items
    /// and the item at position is used. With three spec names and levels 1,2,3 the spec at
    /// position 1 gets 2. Ranges and empty items are rejected.
    /// </summary>
    void ParseFrozenLevels(Ngene.Attribute attribute, string text, int position, int count)
    {
        if (text.Contains(StringTable.a(17283)))
        {
            Messages.Add(new ParseMessage(ParseMessage.Error, StringTable.a(7138) + attribute.Name + StringTable.a(7106)));
            throw new ParseException(StringTable.a(7138) + attribute.Name + StringTable.a(7106));
        }
        string[] items = text.Split(',');
        string value = "";
        if (count != items.Length)
        {
            string message = StringTable.a(6697) + attribute.Name + StringTable.a(6763) + items.Length.ToString() + StringTable.a(6759) + count.ToString() + StringTable.a(6741);
            Messages.Add(new ParseMessage(ParseMessage.Error, message));
            throw new ParseException(message);
        }
        value = items[position];
        if (value == "")
        {
            Messages.Add(new ParseMessage(ParseMessage.Error, StringTable.a(7138) + attribute.Name + StringTable.a(6738)));
            throw new ParseException(StringTable.a(7138) + attribute.Name + StringTable.a(6738));
        }
        try
        {
            double number = Convert.ToDouble(value);
            attribute.AddValue(number);
        }
        catch (FormatException)
        {
            Messages.Add(new ParseMessage(ParseMessage.Error, StringTable.a(6835) + value + StringTable.a(16037)));
            throw new ParseException(StringTable.a(6835) + value + StringTable.a(16037));
        }
        catch (OverflowException)
        {
            Messages.Add(new ParseMessage(ParseMessage.Error, StringTable.a(6835) + value + StringTable.a(16037)));
            throw new ParseException(StringTable.a(6835) + value + StringTable.a(16037));
        }
    }

    /// <summary>
    /// Builds levels relative to a frozen attribute of the same name already in the generator,
    /// whose first value becomes Weight. A plain item adds to Weight and an item ending in the
    /// percent marker scales it: with Weight 10, items -5 and 20% give 5 and 12. Duplicate results
    /// are rejected.
    /// </summary>
    void ParseInvertedLevels(Ngene.Attribute attribute, string text, int position, DesignGenerator generator)
    {
        if (text.Contains(StringTable.a(17283)))
        {
            Messages.Add(new ParseMessage(ParseMessage.Error, StringTable.a(6813) + attribute.Name + StringTable.a(7106)));
            throw new ParseException(StringTable.a(6813) + attribute.Name + StringTable.a(7106));
        }
        // When several frozen attributes share the name, the last one found sets Weight.
        bool found = false;
        foreach (Ngene.Attribute existing in generator.Attributes)
        {
            if (existing.Name.ToLower() == attribute.Name.ToLower() && existing.IsFrozen)
            {
                attribute.Weight = existing.Values[0];
                found = true;
            }
        }
        if (!found)
        {
            Messages.Add(new ParseMessage(ParseMessage.Error, StringTable.a(6887) + attribute.Name + StringTable.a(1579)));
            throw new ParseException(StringTable.a(6887) + attribute.Name + StringTable.a(1579));
        }
        if (text == "")
        {
            Messages.Add(new ParseMessage(ParseMessage.Error, StringTable.a(6864) + attribute.Name + StringTable.a(1579)));
            throw new ParseException(StringTable.a(6864) + attribute.Name + StringTable.a(1579));
        }
        foreach (string item in text.Split(','))
        {
            string entry = item.Trim();
            // IsSeeded is set per item, so after the loop it reflects the last item.
            if (entry.EndsWith(StringTable.a(17376)))
            {
                attribute.IsSeeded = true;
                entry = entry.TrimEnd('%');
            }
            else
            {
                attribute.IsSeeded = false;
            }
            try
            {
                double number = Convert.ToDouble(entry, generator.Options.NumberFormat);
                double value = 0d;
                if (attribute.IsSeeded)
                {
                    value = attribute.Weight + attribute.Weight * (number / 100d);
                }
                else
                {
                    value = attribute.Weight + number;
                }
                // The duplicate test is on the computed value, so 2 and 20% with Weight 10 both
                // give 12 and collide.
                if (attribute.HasValue(value))
                {
                    string message = StringTable.a(265) + attribute.Name + StringTable.a(6408) + item.Trim() + StringTable.a(6508);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
                attribute.AddValue(value);
            }
            catch (FormatException)
            {
                Messages.Add(new ParseMessage(ParseMessage.Error, StringTable.a(6835) + entry + StringTable.a(16037)));
                throw new ParseException(StringTable.a(6835) + entry + StringTable.a(16037));
            }
            catch (OverflowException)
            {
                Messages.Add(new ParseMessage(ParseMessage.Error, StringTable.a(6835) + entry + StringTable.a(16037)));
                throw new ParseException(StringTable.a(6835) + entry + StringTable.a(16037));
            }
        }
    }

    /// <summary>
    /// Like ParseFrozenLevels, but the list only needs enough items to reach position; extra items
    /// are ignored.
    /// </summary>
    void ParseClampedLevels(Ngene.Attribute attribute, string text, int position)
    {
        if (text.Contains(StringTable.a(17283)))
        {
            Messages.Add(new ParseMessage(ParseMessage.Error, StringTable.a(6591) + attribute.Name + StringTable.a(7106)));
            throw new ParseException(StringTable.a(6591) + attribute.Name + StringTable.a(7106));
        }
        string[] items = text.Split(',');
        string value = "";
        if (position > items.Length - 1)
        {
            Messages.Add(new ParseMessage(ParseMessage.Error, StringTable.a(6591) + attribute.Name + StringTable.a(6533)));
            throw new ParseException(StringTable.a(6591) + attribute.Name + StringTable.a(6533));
        }
        value = items[position];
        if (value == "")
        {
            Messages.Add(new ParseMessage(ParseMessage.Error, StringTable.a(6591) + attribute.Name + StringTable.a(6738)));
            throw new ParseException(StringTable.a(6591) + attribute.Name + StringTable.a(6738));
        }
        try
        {
            double number = Convert.ToDouble(value);
            attribute.AddValue(number);
        }
        catch (FormatException)
        {
            Messages.Add(new ParseMessage(ParseMessage.Error, StringTable.a(6624) + value + StringTable.a(16037)));
            throw new ParseException(StringTable.a(6624) + value + StringTable.a(16037));
        }
        catch (OverflowException)
        {
            Messages.Add(new ParseMessage(ParseMessage.Error, StringTable.a(6624) + value + StringTable.a(16037)));
            throw new ParseException(StringTable.a(6624) + value + StringTable.a(16037));
        }
    }

    /// <summary>
    /// Handles three level forms: from:to:step, expanded into a list; two colon-separated bounds,
    /// which become a range through SetRange and forbid count bounds; and a plain comma list or,
    /// with the StringTable.a(6128) prefix, a formula handled by ParseEvaluator. Listed values must
    /// be distinct.
    /// </summary>
    void ParseValueLevels(Ngene.Attribute attribute, string text, DesignGenerator generator)
    {
        if (text.Contains(StringTable.a(17283)))
        {
            string[] parts = text.Split(':');
            if (parts.Length == 3)
            {
                string message = StringTable.a(6592) + text + StringTable.a(6203);
                try
                {
                    double from = Convert.ToDouble(parts[0].Trim());
                    double to = Convert.ToDouble(parts[1].Trim());
                    double step = Convert.ToDouble(parts[2].Trim());
                    // Checks run in order: from below to, step no larger than to minus from, then
                    // step above 0.
                    if (from >= to)
                    {
                        string detail = StringTable.a(6592) + text + StringTable.a(6333);
                        Messages.Add(new ParseMessage(ParseMessage.Error, detail));
                        throw new ParseException(detail);
                    }
                    if (step > to - from)
                    {
                        string detail = StringTable.a(6592) + text + StringTable.a(6393);
                        Messages.Add(new ParseMessage(ParseMessage.Error, detail));
                        throw new ParseException(detail);
                    }
                    if (step <= 0d)
                    {
                        string detail = StringTable.a(6592) + text + StringTable.a(5999);
                        Messages.Add(new ParseMessage(ParseMessage.Error, detail));
                        throw new ParseException(detail);
                    }
                    // The value count is the whole number of steps plus one; 1:3:0.5 gives 4 + 1 =
                    // 5 values, 1, 1.5, 2, 2.5, 3. Each value is built from the previous one's
                    // string form.
                    int stepCount = (int)((to - from) / step) + 1;
                    string[] items = new string[stepCount];
                    for (int i = 0; i < stepCount; i++)
                    {
                        if (i == 0)
                        {
                            items[i] = Convert.ToString(from);
                        }
                        else
                        {
                            items[i] = Convert.ToString(Convert.ToDouble(items[i - 1]) + step);
                        }
                    }
                    foreach (string item in items)
                    {
                        double number = Convert.ToDouble(item.Trim(), generator.Options.NumberFormat);
                        if (attribute.HasValue(number))
                        {
                            string detail = StringTable.a(265) + attribute.Name + StringTable.a(6408) + item + StringTable.a(6508);
                            Messages.Add(new ParseMessage(ParseMessage.Error, detail));
                            throw new ParseException(detail);
                        }
                        attribute.AddValue(number);
                    }
                }
                catch (FormatException)
                {
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
                catch (OverflowException)
                {
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
            }
            else
            {
                // Any colon form without exactly three parts lands here and uses only the first
                // two parts.
                try
                {
                    attribute.SetRange(Convert.ToDouble(parts[0].Trim()), Convert.ToDouble(parts[1].Trim()));
                }
                catch (FormatException)
                {
                    Messages.Add(new ParseMessage(ParseMessage.Error, StringTable.a(5974) + text + StringTable.a(16037)));
                    throw new ParseException(StringTable.a(5974) + text + StringTable.a(16037));
                }
                catch (OverflowException)
                {
                    Messages.Add(new ParseMessage(ParseMessage.Error, StringTable.a(5974) + text + StringTable.a(16037)));
                    throw new ParseException(StringTable.a(5974) + text + StringTable.a(16037));
                }
                // A continuous range cannot be combined with count bounds; ParseCounts has already
                // filled MinCounts and MaxCounts by this point.
                if (attribute.MinCounts.Count > 0 || attribute.MaxCounts.Count > 0)
                {
                    Messages.Add(new ParseMessage(ParseMessage.Error, StringTable.a(6069) + attribute.Name + StringTable.a(26256)));
                    throw new ParseException(StringTable.a(6069) + attribute.Name + StringTable.a(26256));
                }
            }
        }
        else
        {
            // The formula form must be one outermost group after the prefix; its Inner text goes
            // to ParseEvaluator.
            if (text.StartsWith(StringTable.a(6128)))
            {
                string body = "";
                ParsedToken token = new ParsedToken(text, StringTable.a(23905), StringTable.a(24609));
                if (token.FindOutermost() == 1)
                {
                    body = token.Inner;
                }
                else
                {
                    string message = StringTable.a(6091) + text + StringTable.a(26256);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
                ParseEvaluator(attribute, body, generator);
                return;
            }
            foreach (string item in text.Split(','))
            {
                string entry = item.Trim();
                string message = StringTable.a(6592) + text + StringTable.a(6203);
                try
                {
                    double number = Convert.ToDouble(entry, generator.Options.NumberFormat);
                    // Duplicates are compared as parsed numbers, so 1 and 1.0 collide.
                    if (attribute.HasValue(number))
                    {
                        string detail = StringTable.a(265) + attribute.Name + StringTable.a(6408) + item + StringTable.a(6508);
                        Messages.Add(new ParseMessage(ParseMessage.Error, detail));
                        throw new ParseException(detail);
                    }
                    attribute.AddValue(number);
                }
                catch (FormatException)
                {
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
                catch (OverflowException)
                {
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
            }
        }
    }

    /// <summary>
    /// Allowed only when every term shares one of three Description values, in simple mode, or for
    /// a direct term. Each comma-separated rule is parsed by RestrictionRule; every name its ep
    /// call returns must be an attribute FullName in every section, and the rule is added to that
    /// section's Requirements once per such name.
    /// </summary>
    public virtual void ParseRequiredCombos(ReportOptions options, Dictionary<string, string> values)
    {
        if (values.ContainsKey(StringTable.a(5655)))
        {
            bool allFirstKind = true;
            bool allSecondKind = true;
            bool allThirdKind = true;
            // A direct term counts as the second kind only.
            if (IsDirect)
            {
                allFirstKind = false;
                allSecondKind = true;
                allThirdKind = false;
            }
            else
            {
                // With terms, each flag stays true only if every term has that Description; with
                // no terms key, checkRequired clears all three.
                foreach (OptimizerBase term in terms)
                {
                    if (term.Description != StringTable.a(32205))
                    {
                        allFirstKind = false;
                    }
                    if (term.Description != StringTable.a(24983))
                    {
                        allSecondKind = false;
                    }
                    if (term.Description != StringTable.a(25260))
                    {
                        allThirdKind = false;
                    }
                }
                if (checkRequired)
                {
                    allFirstKind = false;
                    allSecondKind = false;
                    allThirdKind = false;
                }
            }
            // Allowed when any of the three flags or IsSimpleMode is true.
            if (!((allFirstKind | allSecondKind || IsSimpleMode) | allThirdKind))
            {
                string message = StringTable.a(5648);
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            foreach (string item in values[StringTable.a(5655)].Split(','))
            {
                RestrictionRule rule = new RestrictionRule();
                rule.a(item.Trim().ToLower());
                // Errors from a or ep outside the try are not converted; only ek, ep and the
                // lookups inside are covered by the EvaluationException handler.
                try
                {
                    rule.ek();
                    List<string> names = rule.ep(new List<string>());
                    foreach (DesignGenerator generator in options.Sections)
                    {
                        foreach (string name in names)
                        {
                            bool found = false;
                            foreach (Ngene.Attribute attribute in generator.Attributes)
                            {
                                if (attribute.FullName == name)
                                {
                                    found = true;
                                    break;
                                }
                            }
                            if (!found)
                            {
                                string message = StringTable.a(5879) + name + StringTable.a(26256);
                                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                                throw new ParseException(message);
                            }
                            generator.Requirements.Add(rule);
                        }
                    }
                }
                catch (EvaluationException ex)
                {
                    Messages.Add(new ParseMessage(ParseMessage.Error, ex.a));
                    throw new ParseException(ex.a);
                }
            }
        }
    }

    /// <summary>
    /// Same eligibility and name checks as ParseRequiredCombos, but the rules go into each
    /// section's Prohibitions.
    /// </summary>
    public virtual void ParseExcludedCombos(ReportOptions options, Dictionary<string, string> values)
    {
        if (values.ContainsKey(StringTable.a(5381)))
        {
            bool allFirstKind = true;
            bool allSecondKind = true;
            bool allThirdKind = true;
            if (IsDirect)
            {
                allFirstKind = false;
                allSecondKind = true;
                allThirdKind = false;
            }
            else
            {
                foreach (OptimizerBase term in terms)
                {
                    if (term.Description != StringTable.a(32205))
                    {
                        allFirstKind = false;
                    }
                    if (term.Description != StringTable.a(24983))
                    {
                        allSecondKind = false;
                    }
                    if (term.Description != StringTable.a(25260))
                    {
                        allThirdKind = false;
                    }
                }
                if (checkRequired)
                {
                    allFirstKind = false;
                    allSecondKind = false;
                    allThirdKind = false;
                }
            }
            if (!((allFirstKind | allSecondKind || IsSimpleMode) | allThirdKind))
            {
                string message = StringTable.a(5405);
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            foreach (string item in values[StringTable.a(5381)].Split(','))
            {
                RestrictionRule rule = new RestrictionRule();
                rule.a(item.Trim().ToLower());
                try
                {
                    rule.ek();
                    List<string> names = rule.ep(new List<string>());
                    foreach (DesignGenerator generator in options.Sections)
                    {
                        foreach (string name in names)
                        {
                            bool found = false;
                            foreach (Ngene.Attribute attribute in generator.Attributes)
                            {
                                if (attribute.FullName == name)
                                {
                                    found = true;
                                    break;
                                }
                            }
                            if (!found)
                            {
                                string message = StringTable.a(5603) + name + StringTable.a(26256);
                                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                                throw new ParseException(message);
                            }
                            generator.Prohibitions.Add(rule);
                        }
                    }
                }
                catch (EvaluationException ex)
                {
                    Messages.Add(new ParseMessage(ParseMessage.Error, ex.a));
                    throw new ParseException(ex.a);
                }
            }
        }
    }

    /// <summary>
    /// Reads a separator-joined list of conditional rules plus an optional tolerance entry, then
    /// groups rules into SearchSteps by the attributes they share. Not allowed in simple mode, with
    /// fixed runs, or with a term whose Description is StringTable.a(32205). Each step is sized
    /// with the tolerance, its first attribute is marked aggregate and the rest paired, and a
    /// summary is added as an info message.
    /// </summary>
    public virtual void ParseCriterion(ReportOptions options, Dictionary<string, string> values)
    {
        if (values.ContainsKey(StringTable.a(5168)))
        {
            // 100 is used when no tolerance entry appears.
            double tolerance = 100d;
            if (IsSimpleMode)
            {
                string message = StringTable.a(5131);
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            if (HasFixedRuns)
            {
                string message = StringTable.a(5187);
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            foreach (OptimizerBase term in terms)
            {
                if (term.Description == StringTable.a(32205))
                {
                    string message = StringTable.a(5274);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
            }
            HasOptimality = true;
            string text = values[StringTable.a(5168)].Trim().ToLower();
            List<string> items = SplitBalanced(text, '(', ')', StringTable.a(4925));
            var groups = new List<ConditionalRule>();
            foreach (string item in items)
            {
                string entry = item.Trim();
                // The tolerance entry needs an '=' and a number after it; a trailing
                // StringTable.a(17376) is dropped first, so the value 50 with the marker gives 50.
                // The loop then moves to the next item.
                if (entry.StartsWith(StringTable.a(4973)))
                {
                    string[] sides = entry.Split('=');
                    if (sides.Length > 1)
                    {
                        string toleranceText = sides[1].Trim();
                        if (toleranceText.EndsWith(StringTable.a(17376)))
                        {
                            toleranceText = toleranceText.Substring(0, toleranceText.Length - 1);
                        }
                        string invalid = StringTable.a(4962);
                        try
                        {
                            tolerance = Convert.ToDouble(toleranceText);
                            continue;
                        }
                        catch (FormatException)
                        {
                            Messages.Add(new ParseMessage(ParseMessage.Error, invalid));
                            throw new ParseException(invalid);
                        }
                        catch (OverflowException)
                        {
                            Messages.Add(new ParseMessage(ParseMessage.Error, invalid));
                            throw new ParseException(invalid);
                        }
                    }
                    string missing = StringTable.a(4955);
                    Messages.Add(new ParseMessage(ParseMessage.Error, missing));
                    throw new ParseException(missing);
                }
                if (!entry.StartsWith(StringTable.a(5042)))
                {
                    string message = StringTable.a(5007) + item + StringTable.a(26256);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
                // After the prefix check, the first two characters are removed before the outer
                // group is read.
                entry = entry.Remove(0, 2);
                ParsedToken token = new ParsedToken(entry, StringTable.a(23905), StringTable.a(24609));
                if (token.FindOutermost() != 1)
                {
                    string message = StringTable.a(5112) + item + StringTable.a(26256);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
                string body = token.Inner.Trim();
                // The group's body must split into exactly two parts around StringTable.a(4657): a
                // condition rule and a target rule.
                List<string> parts = SplitBalanced(body, '[', ']', StringTable.a(4657));
                if (parts.Count != 2)
                {
                    string message = StringTable.a(4705) + item + StringTable.a(26256);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
                string conditionText = parts[0].Trim();
                RestrictionRule condition = new RestrictionRule();
                condition.a(conditionText);
                try
                {
                    condition.ek();
                }
                catch (EvaluationException ex)
                {
                    Messages.Add(new ParseMessage(ParseMessage.Error, ex.a));
                    throw new ParseException(ex.a);
                }
                string targetText = parts[1].Trim();
                RestrictionRule target = new RestrictionRule();
                target.a(targetText);
                try
                {
                    target.ek();
                    // When target.b() is 7 and target.er() returns a list, each value in that list
                    // must be a level of every attribute collected by target.ep.
                    if (target.b() == 7)
                    {
                        List<double> allowed = target.er();
                        if (allowed != null)
                        {
                            var attributes = new List<Ngene.Attribute>();
                            target.ep(options, Messages, attributes, true);
                            foreach (Ngene.Attribute attribute in attributes)
                            {
                                List<double> levels = attribute.Values;
                                foreach (double value in allowed)
                                {
                                    if (!levels.Contains(value))
                                    {
                                        string message = StringTable.a(4737);
                                        Messages.Add(new ParseMessage(ParseMessage.Error, message));
                                        throw new ParseException(message);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (EvaluationException ex)
                {
                    Messages.Add(new ParseMessage(ParseMessage.Error, ex.a));
                    throw new ParseException(ex.a);
                }
                // The ConditionalRule keeps the original item text in f and the two parsed rules
                // in g and h; its a method is then called with options and Messages.
                ConditionalRule group = new ConditionalRule();
                group.f = item.Trim();
                group.g = condition;
                group.h = target;
                groups.Add(group);
                group.a(options, Messages);
            }
            var steps = new List<SearchStep>();
            SearchStep firstStep = new SearchStep();
            // The first rule seeds the first step; with no rules an empty step is still created.
            if (groups.Count > 0)
            {
                ConditionalRule first = groups[0];
                groups.RemoveAt(0);
                firstStep.b(first);
            }
            steps.Add(firstStep);
            // Each later rule is linked to every step whose a returns true for one of the
            // attributes in the rule's i. None makes a new step, one absorbs the rule, and several
            // are merged into the first through c with the others removed. When a rule links two
            // steps, steps shrinks by one.
            foreach (ConditionalRule group in groups)
            {
                var linked = new List<SearchStep>();
                foreach (SearchStep existing in steps)
                {
                    foreach (Ngene.Attribute attribute in group.i)
                    {
                        if (existing.a(attribute))
                        {
                            linked.Add(existing);
                            break;
                        }
                    }
                }
                if (linked.Count == 0)
                {
                    SearchStep created = new SearchStep();
                    created.b(group);
                    steps.Add(created);
                }
                else if (linked.Count == 1)
                {
                    linked[0].b(group);
                }
                else
                {
                    SearchStep merged = linked[0];
                    merged.b(group);
                    for (int i = 1; i < linked.Count; i++)
                    {
                        SearchStep other = linked[i];
                        merged.c(other);
                        steps.Remove(other);
                    }
                }
            }
            // Every section's Subgroups list is cleared at this point.
            foreach (DesignGenerator generator in options.Sections)
            {
                generator.Subgroups.Clear();
            }
            foreach (SearchStep existing in steps)
            {
                foreach (Ngene.Attribute attribute in existing.bs_)
                {
                    // Uniform attributes may not appear in any step.
                    if (attribute.IsUniform)
                    {
                        string message = StringTable.a(11954) + attribute.Name + StringTable.a(26256);
                        Messages.Add(new ParseMessage(ParseMessage.Error, message));
                        throw new ParseException(message);
                    }
                }
            }
            StringBuilder summary = new StringBuilder();
            int stepNumber = 1;
            foreach (SearchStep existing in steps)
            {
                int size = existing.d(tolerance, Messages);
                existing.f(options, Messages);
                summary.Append(StringTable.a(25893));
                summary.Append(StringTable.a(4356));
                summary.Append(stepNumber);
                summary.Append(StringTable.a(4473));
                summary.Append(size);
                summary.Append(StringTable.a(4430));
                // When the size from d exceeds h.Depth, the shortfall goes into the summary; size
                // 15 with Depth 12 reports 3.
                if (existing.h.Depth < size)
                {
                    int shortfall = size - existing.h.Depth;
                    summary.Append(StringTable.a(4543) + existing.h.Depth.ToString() + StringTable.a(4487) + shortfall.ToString() + StringTable.a(4497));
                }
                summary.Append(StringTable.a(4559));
                foreach (ConditionalRule group in existing.br_)
                {
                    summary.Append(StringTable.a(4147));
                    summary.Append(group.f);
                }
                stepNumber++;
                // The first attribute of each step is marked aggregate, every other one paired and
                // no longer adjustable, and the paired list is passed to the first through a.
                if (existing.bs_[0] != null)
                {
                    existing.bs_[0].IsAggregate = true;
                }
                var paired = new List<Ngene.Attribute>();
                for (int i = 1; i < existing.bs_.Count; i++)
                {
                    existing.bs_[i].IsPaired = true;
                    existing.bs_[i].IsAdjustable = false;
                    paired.Add(existing.bs_[i]);
                }
                existing.bs_[0].a(paired);
            }
            summary.Append(StringTable.a(4105));
            string report = summary.ToString();
            Messages.Add(new ParseMessage(ParseMessage.Info, report));
        }
    }

    /// <summary>
    /// Returns the smallest multiple of the first number that all the others divide, trying
    /// multiples in order and giving up with -1 once a candidate exceeds 100000. An empty list also
    /// yields -1 and a single number is returned as is. The first element is removed from the
    /// caller's list. For 4 and 6 the candidates are 4, 8, then 12, which is returned.
    /// </summary>
    public int FindLeastCommonMultiple(List<int> numbers)
    {
        if (numbers.Count == 0)
        {
            return -1;
        }
        else if (numbers.Count == 1)
        {
            return numbers[0];
        }
        else
        {
            int first = numbers[0];
            numbers.RemoveAt(0);
            int factor = 1;
            while (true)
            {
                int candidate = first * factor;
                if (candidate > 100000)
                {
                    return -1;
                }
                bool divisible = true;
                foreach (int number in numbers)
                {
                    if (candidate % number != 0)
                    {
                        divisible = false;
                        break;
                    }
                }
                if (divisible)
                {
                    return candidate;
                }
                factor++;
            }
        }
    }

    /// <summary>
    /// Optional key: each line names a spec and lists models, each a name with a group holding
    /// weights and constraints separated by '/'. Model names must be unique across all lines.
    /// Constraints must name priors of the spec; weights are either the marker, which adds the
    /// spec's priors by distinct label, or names that are all weighted or all plain.
    /// </summary>
    void ParseModels(ReportOptions options, Dictionary<string, List<ParsedPair>> groups)
    {
        if (groups.ContainsKey(StringTable.a(24023)))
        {
            var modelNames = new List<string>();
            foreach (ParsedPair pair in groups[StringTable.a(24023)])
            {
                string specName = pair.Key.Trim();
                DesignSpec spec = null;
                foreach (DesignSpec candidate in options.Rules)
                {
                    if (candidate.Name.ToLower() == specName.ToLower())
                    {
                        spec = candidate;
                        break;
                    }
                }
                if (spec == null)
                {
                    string message = "";
                    // An empty spec name and an unknown one get different messages.
                    if (specName == "")
                    {
                        message = StringTable.a(4240);
                    }
                    else
                    {
                        message = StringTable.a(61200) + specName + StringTable.a(26256);
                    }
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
                foreach (string item in SplitBalanced(pair.Value, '(', ')', StringTable.a(61374)))
                {
                    var token = new ParsedToken(item.Trim());
                    if (token.FindOutermost() == 1)
                    {
                        string modelName = token.Outside.Trim();
                        ModelDefinition model = new ModelDefinition(modelName);
                        // Uniqueness is checked against every model name read so far, across all
                        // specs.
                        if (modelNames.Contains(modelName))
                        {
                            string message = StringTable.a(61423) + modelName + StringTable.a(61439);
                            Messages.Add(new ParseMessage(ParseMessage.Error, message));
                            throw new ParseException(message);
                        }
                        modelNames.Add(modelName);
                        string[] sides = token.Inner.Trim().Split('/');
                        // The group must split into exactly two sides; none or a second '/' is
                        // rejected.
                        if (sides.Length == 2)
                        {
                            string weights = sides[0].Trim();
                            string constraints = sides[1].Trim();
                            foreach (string constraint in constraints.Split(','))
                            {
                                // Only the first prior found for each constraint name is attached.
                                List<Ngene.Prior> priors = spec.FindPriors(constraint.Trim().ToLower());
                                if (priors.Count == 0)
                                {
                                    string message = StringTable.a(61407) + constraints + StringTable.a(26256);
                                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                                    throw new ParseException(message);
                                }
                                model.AddConstraint(priors[0], constraint.Trim());
                            }
                            if (weights == "")
                            {
                                Messages.Add(new ParseMessage(ParseMessage.Error, StringTable.a(60946)));
                                throw new ParseException(StringTable.a(60946));
                            }
                            // The marker StringTable.a(19086) adds each spec prior once per
                            // distinct Label, skipping the label equal to the constraints text.
                            if (weights == StringTable.a(19086))
                            {
                                var added = new Dictionary<string, string>();
                                foreach (Ngene.Prior prior in spec.Priors)
                                {
                                    string label = prior.Label(spec);
                                    if (!added.ContainsKey(label) && label != constraints)
                                    {
                                        model.Add(prior, prior.Name);
                                        added.Add(label, "");
                                    }
                                }
                            }
                            else
                            {
                                int total = 0;
                                int weighted = 0;
                                foreach (string entry in weights.Split(','))
                                {
                                    total++;
                                    string name = "";
                                    double weight = -1d;
                                    bool hasWeight = false;
                                    // An entry is a name or weight*name; more than one '*' is an
                                    // error.
                                    string[] factors = entry.Trim().Split('*');
                                    if (factors.Length == 1)
                                    {
                                        name = factors[0];
                                    }
                                    else if (factors.Length == 2)
                                    {
                                        try
                                        {
                                            weight = Convert.ToDouble(factors[0]);
                                            hasWeight = true;
                                            weighted++;
                                        }
                                        catch (FormatException)
                                        {
                                            string message = StringTable.a(60999) + weights + StringTable.a(26256);
                                            Messages.Add(new ParseMessage(ParseMessage.Error, message));
                                            throw new ParseException(message);
                                        }
                                        catch (OverflowException)
                                        {
                                            string message = StringTable.a(60999) + weights + StringTable.a(26256);
                                            Messages.Add(new ParseMessage(ParseMessage.Error, message));
                                            throw new ParseException(message);
                                        }
                                        name = factors[1];
                                    }
                                    else
                                    {
                                        string message = StringTable.a(61066) + weights + StringTable.a(26256);
                                        Messages.Add(new ParseMessage(ParseMessage.Error, message));
                                        throw new ParseException(message);
                                    }
                                    // A name may not also appear among the constraint labels.
                                    foreach (string label in model.ConstraintLabels)
                                    {
                                        if (name.ToLower() == label.ToLower())
                                        {
                                            string message = StringTable.a(61168) + name + StringTable.a(26256);
                                            Messages.Add(new ParseMessage(ParseMessage.Error, message));
                                            throw new ParseException(message);
                                        }
                                    }
                                    List<Ngene.Prior> matches = spec.FindPriors(name.ToLower());
                                    if (matches.Count == 0)
                                    {
                                        string message = StringTable.a(60677) + name + StringTable.a(26256);
                                        Messages.Add(new ParseMessage(ParseMessage.Error, message));
                                        throw new ParseException(message);
                                    }
                                    // Weighted names add every matching prior with the weight;
                                    // plain names add every matching prior without one.
                                    if (hasWeight)
                                    {
                                        foreach (Ngene.Prior prior in matches)
                                        {
                                            model.AddWeighted(prior, name, weight);
                                        }
                                        continue;
                                    }
                                    foreach (Ngene.Prior prior in matches)
                                    {
                                        model.Add(prior, name);
                                    }
                                }
                                // Weights must be all or nothing: 0.5*a, b gives weighted 1 of
                                // total 2 and is rejected.
                                if (weighted != 0 && weighted != total)
                                {
                                    string message = StringTable.a(60755) + weights + StringTable.a(26256);
                                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                                    throw new ParseException(message);
                                }
                            }
                        }
                        else
                        {
                            string message = StringTable.a(60892) + item + StringTable.a(26256);
                            Messages.Add(new ParseMessage(ParseMessage.Error, message));
                            throw new ParseException(message);
                        }
                        spec.Models.Add(model);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Presence alone sets ShowGridLines; every call overwrites the field.
    /// </summary>
    public void ParseEnableFlag(ReportOptions options, Dictionary<string, string> values)
    {
        if (values.ContainsKey(StringTable.a(60418)))
        {
            options.ShowGridLines = true;
        }
        else
        {
            options.ShowGridLines = false;
        }
    }

    /// <summary>
    /// Presence alone sets WrapText; every call overwrites the field.
    /// </summary>
    public void ParseExcludeFlag(ReportOptions options, Dictionary<string, string> values)
    {
        if (values.ContainsKey(StringTable.a(60440)))
        {
            options.WrapText = true;
        }
        else
        {
            options.WrapText = false;
        }
    }

    /// <summary>
    /// Presence sets AutoFit. An empty value needs a package file path or an existing Prefix, then
    /// clears Prefix and locks. Otherwise up to two comma items are read: a lock keyword, a keyword
    /// setting fb, a timed entry for ParseOutputTime, and at most one rooted path, which becomes
    /// Prefix. Afterwards the package path or Prefix must be non-empty.
    /// </summary>
    public virtual void ParseOutputPath(ReportOptions options, Dictionary<string, string> values)
    {
        if (values.ContainsKey(StringTable.a(60435)))
        {
            options.AutoFit = true;
            string text = values[StringTable.a(60435)];
            if (text.Trim() == "")
            {
                if (Context.Package.PackageFilePath == "" && options.Prefix == "")
                {
                    string message = StringResources.jl;
                    Messages.Add(new ParseMessage(StringResources.jm, message));
                    throw new ParseException(message);
                }
                options.Prefix = "";
                options.IsLocked = true;
                return;
            }
            string[] items = text.Split(',');
            // At most two items are allowed; three or more are rejected before any is read.
            if (items.Length > 2)
            {
                string message = StringResources.jp;
                Messages.Add(new ParseMessage(StringResources.jq, message));
                throw new ParseException(message);
            }
            foreach (string item in items)
            {
                string entry = item.Trim().ToLower();
                if (entry != "")
                {
                    if (entry == StringTable.a(3094))
                    {
                        options.IsLocked = true;
                    }
                    else if (entry == StringTable.a(60527))
                    {
                        options.fb = true;
                        options.IsLocked = false;
                    }
                    else if (entry.StartsWith(StringTable.a(60522)))
                    {
                        ParseOutputTime(entry, options);
                        options.IsLocked = false;
                    }
                    else if (options.Prefix == "")
                    {
                        // Prefix keeps the item's original case, since entry is lowered; a path
                        // that is not rooted is ignored, and an ArgumentException from
                        // Path.IsPathRooted leaves Prefix empty.
                        try
                        {
                            if (Path.IsPathRooted(item.Trim()))
                            {
                                options.Prefix = item.Trim();
                            }
                        }
                        catch (ArgumentException)
                        {
                            options.Prefix = "";
                        }
                    }
                    else
                    {
                        // Once Prefix is set, any further unrecognised item is an error.
                        string message = StringResources.jn + StringTable.a(26259) + entry + StringTable.a(26256);
                        Messages.Add(new ParseMessage(StringResources.jo, message));
                        throw new ParseException(message);
                    }
                }
            }
            if (Context.Package.PackageFilePath == "" && options.Prefix == "")
            {
                string message = StringResources.jl;
                Messages.Add(new ParseMessage(StringResources.jm, message));
                throw new ParseException(message);
            }
        }
    }

    /// <summary>
    /// Presence alone sets RepeatHeader, which ValidateSettings answers with a warning.
    /// </summary>
    public void ParseVerboseFlag(ReportOptions options, Dictionary<string, string> values)
    {
        if (values.ContainsKey(StringTable.a(60516)))
        {
            options.RepeatHeader = true;
        }
        else
        {
            options.RepeatHeader = false;
        }
    }

    /// <summary>
    /// Parses an amount with one of four unit suffixes from the entry's group: the first two remove
    /// four characters, the third five and the fourth eleven. The second multiplies by 60 and the
    /// third by 3600, so 2 with the third suffix gives 7200. The fourth stores the unscaled amount
    /// in EndRow; the rest go to StartRow.
    /// </summary>
    void ParseOutputTime(string text, ReportOptions options)
    {
        ParsedToken token = new ParsedToken(text, StringTable.a(23905), StringTable.a(24609));
        int kind = token.FindFirst();
        string amount = "";
        if (kind == 1)
        {
            amount = token.Inner.Trim();
        }
        else
        {
            Messages.Add(new ParseMessage(StringResources.js, StringResources.jr));
            throw new ParseException(StringResources.jr);
        }
        bool inMinutes = false;
        bool inHours = false;
        bool inSmallUnits = false;
        if (amount.EndsWith(StringTable.a(3012)))
        {
            amount = amount.Substring(0, amount.Length - 4);
        }
        else if (amount.EndsWith(StringTable.a(3039)))
        {
            inMinutes = true;
            amount = amount.Substring(0, amount.Length - 4);
        }
        else if (amount.EndsWith(StringTable.a(60543)))
        {
            inHours = true;
            amount = amount.Substring(0, amount.Length - 5);
        }
        else if (amount.EndsWith(StringTable.a(60537)))
        {
            inSmallUnits = true;
            amount = amount.Substring(0, amount.Length - 11);
        }
        else
        {
            Messages.Add(new ParseMessage(StringResources.ju, StringResources.jt));
            throw new ParseException(StringResources.jt);
        }
        amount = amount.Trim();
        int value = 5;
        try
        {
            value = Convert.ToInt32(amount);
            if (value < 1)
            {
                Messages.Add(new ParseMessage(StringResources.ju, StringResources.jt));
                throw new ParseException(StringResources.jt);
            }
        }
        catch (FormatException)
        {
            Messages.Add(new ParseMessage(StringResources.ju, StringResources.jt));
            throw new ParseException(StringResources.jt);
        }
        catch (OverflowException)
        {
            Messages.Add(new ParseMessage(StringResources.ju, StringResources.jt));
            throw new ParseException(StringResources.jt);
        }
        if (inMinutes)
        {
            value = 60 * value;
        }
        if (inHours)
        {
            value = 3600 * value;
        }
        if (inSmallUnits)
        {
            options.EndRow = value;
            return;
        }
        options.StartRow = value;
    }

    /// <summary>
    /// Cross-checks the flags and parsed structures once every key has been read, throwing at the
    /// first violation. It also completes the setup: sections get IsEnabled, Report and Step under
    /// fixed runs, IsOrdered when all alternatives share one level-count pattern, and several info
    /// and warning messages are added.
    /// </summary>
    protected virtual void ValidateSettings(ReportOptions options)
    {
        // An explicit terms list cannot be combined with a direct term, simple mode or fixed runs.
        if (!checkRequired)
        {
            if (IsDirect)
            {
                string message = StringTable.a(60493);
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            else if (IsSimpleMode)
            {
                string message = StringTable.a(60571);
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            else if (HasFixedRuns)
            {
                string message = StringTable.a(60201);
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
        }
        // At least one design mode must be present: simple mode, fixed runs, split plots or a
        // linked term.
        if (!IsSimpleMode && !HasFixedRuns && !HasSplitPlots && !HasLinkedTerm)
        {
            string message = StringTable.a(60279);
            Messages.Add(new ParseMessage(ParseMessage.Error, message));
            throw new ParseException(message);
        }
        // Highlighted sections need split plots.
        if (Settings.HasHighlightedSection && !HasSplitPlots)
        {
            string message = StringTable.a(59966);
            Messages.Add(new ParseMessage(ParseMessage.Error, message));
            throw new ParseException(message);
        }
        // A direct term excludes simple mode and fixed runs.
        if (IsDirect)
        {
            if (IsSimpleMode)
            {
                string message = StringTable.a(60025);
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            else if (HasFixedRuns)
            {
                string message = StringTable.a(60038);
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
        }
        // Nested attributes exclude fixed runs and terms with any of three Description values.
        bool hasNested = false;
        foreach (DesignGenerator generator in options.Sections)
        {
            if (generator.HasNestedAttributes)
            {
                hasNested = true;
            }
        }
        if (hasNested)
        {
            if (HasFixedRuns)
            {
                string message = StringTable.a(60115);
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            foreach (OptimizerBase term in terms)
            {
                if (term.Description == StringTable.a(29222))
                {
                    string message = StringTable.a(59728);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
                if (term.Description == StringTable.a(32205))
                {
                    string message = StringTable.a(59438);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
                if (term.Description == StringTable.a(30973))
                {
                    string message = StringTable.a(59583);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
            }
        }
        // Dependencies exclude fixed runs and terms with any of three Description values, one of
        // which differs from the nested case.
        bool hasDependencies = false;
        foreach (DesignGenerator generator in options.Sections)
        {
            if (generator.HasDependencies)
            {
                hasDependencies = true;
            }
        }
        if (hasDependencies)
        {
            if (HasFixedRuns)
            {
                string message = StringTable.a(59189);
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            foreach (OptimizerBase term in terms)
            {
                if (term.Description == StringTable.a(29222))
                {
                    string message = StringTable.a(59201);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
                if (term.Description == StringTable.a(28863))
                {
                    string message = StringTable.a(59374);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
                if (term.Description == StringTable.a(30973))
                {
                    string message = StringTable.a(58939);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
            }
        }
        // Randomized mode and split plots are mutually exclusive.
        if (IsRandomized && HasSplitPlots)
        {
            string message = StringTable.a(58944);
            Messages.Add(new ParseMessage(ParseMessage.Error, message));
            throw new ParseException(message);
        }
        // With crossed terms, within each column of the first spec's Columns every non-null,
        // non-fixed attribute must have the same level count and the same values in the same order
        // as the one before it.
        if (HasFullCrossings)
        {
            List<List<Ngene.Attribute>> rows = options.Rules[0].Columns;
            for (int column = 0; column < rows[0].Count; column++)
            {
                var active = new List<Ngene.Attribute>();
                for (int row = 0; row < rows.Count; row++)
                {
                    if (rows[row][column] != null && !rows[row][column].IsFixed)
                    {
                        active.Add(rows[row][column]);
                    }
                }
                if (active.Count >= 2)
                {
                    for (int i = 1; i < active.Count; i++)
                    {
                        if (active[i - 1].ValueCount != active[i].ValueCount)
                        {
                            string message = StringTable.a(59034);
                            Messages.Add(new ParseMessage(ParseMessage.Error, message));
                            throw new ParseException(message);
                        }
                        for (int j = 0; j < active[i].Values.Count; j++)
                        {
                            if (active[i - 1].Values[j] != active[i].Values[j])
                            {
                                string message = StringTable.a(58632);
                                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                                throw new ParseException(message);
                            }
                        }
                    }
                }
            }
        }
        // A term with Description StringTable.a(32205) cannot be combined with a block group.
        foreach (OptimizerBase term in terms)
        {
            if (term.Description == StringTable.a(32205) && HasRandomOrder)
            {
                string message = StringTable.a(58784);
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
        }
        // Each spec needs Depth × (rows − 1) at least EstimatedCount. The reported minimum is that
        // count over rows − 1 rounded up, or the count itself for a single row: 7 with 3 rows
        // gives 4, and 8 also gives 4.
        foreach (DesignSpec spec in options.Rules)
        {
            int rowCount = spec.Columns.Count;
            int required = spec.EstimatedCount;
            if (spec.Generator.Depth * (rowCount - 1) < required)
            {
                int minimum = 1;
                if (rowCount > 1)
                {
                    if (required % (rowCount - 1) != 0)
                    {
                        minimum = required / (rowCount - 1) + 1;
                    }
                    else
                    {
                        minimum = required / (rowCount - 1);
                    }
                }
                else
                {
                    minimum = required;
                }
                string message = StringTable.a(58373) + minimum.ToString() + StringTable.a(32743);
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            // In each row at most one attribute may be fixed while its prior lacks HasFixedMean;
            // if every row has one, the spec is rejected, naming the spec when there are several.
            // Priors are matched to row entries by position.
            bool allFixed = true;
            foreach (List<Ngene.Attribute> row in spec.Columns)
            {
                bool hasFixed = false;
                int index = 0;
                int fixedCount = 0;
                var fixedNames = new List<string>();
                foreach (Ngene.Attribute attribute in row)
                {
                    Ngene.Prior prior = spec.Priors[index];
                    if (attribute != null && attribute.IsFixed && !prior.HasFixedMean)
                    {
                        hasFixed = true;
                        fixedCount++;
                        fixedNames.Add(prior.Name);
                    }
                    index++;
                }
                if (!hasFixed)
                {
                    allFixed = false;
                }
                if (fixedCount > 1)
                {
                    string message = StringTable.a(58509) + string.Join(StringTable.a(2841), fixedNames.ToArray()) + StringTable.a(32743);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
            }
            if (allFixed)
            {
                if (options.Rules.Count > 1)
                {
                    string message = StringTable.a(58581) + spec.Name + StringTable.a(58157);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
                else
                {
                    string message = StringTable.a(58141);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
            }
        }
        // Lists the original names of priors that received mean 0 from an empty key in
        // ParsePriors.
        if (options.AliasMap.Count > 0)
        {
            bool separated = false;
            string names = "";
            foreach (KeyValuePair<string, string> alias in options.AliasMap)
            {
                if (separated)
                {
                    names += StringTable.a(2841);
                }
                else
                {
                    separated = true;
                }
                names += alias.Value;
            }
            string notice = StringResources.ia + StringTable.a(19876) + names + StringTable.a(26256);
            Messages.Add(new ParseMessage(StringResources.ib, notice));
        }
        // Warns when a spec with only fixed priors mixes zero and non-zero means, such as 0, 0.5,
        // 0.
        bool mixedPriors = false;
        foreach (DesignSpec spec in options.Rules)
        {
            if (spec.HasFixedPriorsOnly)
            {
                int zeroCount = 0;
                int total = 0;
                foreach (Ngene.Prior prior in spec.Priors)
                {
                    total++;
                    if (prior.Mean == 0d)
                    {
                        zeroCount++;
                    }
                }
                if (zeroCount > 0 && zeroCount < total)
                {
                    mixedPriors = true;
                }
            }
        }
        if (mixedPriors)
        {
            Messages.Add(new ParseMessage(ParseMessage.Warning, StringTable.a(58181)));
        }
        // Simple mode excludes split plots and fixed runs.
        if (IsSimpleMode)
        {
            if (HasSplitPlots)
            {
                Messages.Add(new ParseMessage(StringResources.dp, StringResources.dn));
                throw new ParseException(StringResources.dn);
            }
            else if (HasFixedRuns)
            {
                Messages.Add(new ParseMessage(StringResources.dr, StringResources.dq));
                throw new ParseException(StringResources.dq);
            }
        }
        // Fixed sections from ParseFixedFlag require fixed runs.
        if (HasBlockGroups && !HasFixedRuns)
        {
            string message = StringTable.a(57690);
            Messages.Add(new ParseMessage(ParseMessage.Error, message));
            throw new ParseException(message);
        }
        // An IndexList longer than a spec's BayesianPriorCount only warns; a shorter one is an
        // error.
        int measureCount = 0;
        foreach (DesignSpec spec in options.Rules)
        {
            measureCount += spec.BayesianPriorCount;
            if (options.HasIndexes)
            {
                if (options.IndexList.Count > spec.BayesianPriorCount)
                {
                    if (options.Rules.Count == 1)
                    {
                        Messages.Add(new ParseMessage(ParseMessage.Warning, StringTable.a(57750)));
                    }
                    else
                    {
                        Messages.Add(new ParseMessage(ParseMessage.Warning, StringTable.a(57403) + spec.Name + StringTable.a(1579)));
                    }
                }
                else if (options.IndexList.Count < spec.BayesianPriorCount)
                {
                    string message = StringTable.a(57430);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
            }
        }
        // These messages depend on whether Bayesian priors exist and whether ParseMeasure was
        // given, with or without an argument.
        if (HasMeasureSpec)
        {
            if (measureCount == 0)
            {
                Messages.Add(new ParseMessage(ParseMessage.Warning, StringTable.a(57595)));
            }
            else if (!HasSeedValues)
            {
                Messages.Add(new ParseMessage(ParseMessage.Info, StringTable.a(65280) + options.SortModeLabel + StringTable.a(65296) + options.UpperLimit.ToString() + StringTable.a(65404)));
            }
        }
        else if (measureCount > 0)
        {
            Messages.Add(new ParseMessage(ParseMessage.Info, StringTable.a(65396) + options.UpperLimit.ToString() + StringTable.a(19753) + options.SortModeLabel + StringTable.a(65349)));
        }
        // Same pattern for random-parameter counts against ParseErrorTerm.
        int varianceCount = 0;
        foreach (DesignSpec spec in options.Rules)
        {
            varianceCount += spec.RandomParameterCount;
        }
        if (HasVarianceGoal)
        {
            if (varianceCount == 0)
            {
                Messages.Add(new ParseMessage(ParseMessage.Warning, StringTable.a(65364)));
            }
            else if (!HasSeedList)
            {
                Messages.Add(new ParseMessage(ParseMessage.Info, StringTable.a(65280) + options.GroupModeLabel + StringTable.a(65531) + options.GroupMode.ToString() + StringTable.a(65404)));
            }
        }
        else if (varianceCount > 0)
        {
            Messages.Add(new ParseMessage(ParseMessage.Info, StringTable.a(65396) + options.GroupMode.ToString() + StringTable.a(19753) + options.GroupModeLabel + StringTable.a(65481)));
        }
        // For each spec, a condition applies when its n names the spec, or names a table with a
        // cell keyed by the spec. Applying conditions with Moment other than 6 need Bayesian
        // priors, and o values 7 or 10, 8 or 11, and 9 or 12 need estimated random parameters,
        // fixed-mean random parameters, or both.
        foreach (DesignSpec spec in options.Rules)
        {
            bool hasMeasures = false;
            if (spec.BayesianPriorCount > 0)
            {
                hasMeasures = true;
            }
            bool hasVariances = false;
            if (spec.EstimatedRandomCount > 0)
            {
                hasVariances = true;
            }
            bool hasCovariances = false;
            if (spec.FixedMeanRandomCount > 0)
            {
                hasCovariances = true;
            }
            bool needsVariances = false;
            bool needsCovariances = false;
            bool needsBoth = false;
            foreach (Condition condition in options.Conditions)
            {
                bool applies = condition.n.ToLower() == spec.Name.ToLower();
                foreach (Table table in options.Steps)
                {
                    if (condition.n.ToLower() == table.Name.ToLower())
                    {
                        foreach (Cell cell in table.Cells)
                        {
                            if (cell.Key.ToLower() == spec.Name.ToLower())
                            {
                                applies = true;
                            }
                        }
                    }
                }
                if (!hasMeasures)
                {
                    if (applies && condition.Moment != 6)
                    {
                        string where = "";
                        string ending = StringTable.a(32743);
                        if (condition.n != "")
                        {
                            where = StringTable.a(65498) + spec.Name + StringTable.a(26256);
                            ending = StringTable.a(65069);
                        }
                        string message = StringTable.a(65084) + where + StringTable.a(65132) + ending;
                        Messages.Add(new ParseMessage(ParseMessage.Error, message));
                        throw new ParseException(message);
                    }
                }
                if (applies)
                {
                    if (condition.o == 7 || condition.o == 10)
                    {
                        needsVariances = true;
                    }
                }
                if (applies)
                {
                    if (condition.o == 8 || condition.o == 11)
                    {
                        needsCovariances = true;
                    }
                }
                if (applies)
                {
                    if (condition.o == 9 || condition.o == 12)
                    {
                        needsBoth = true;
                    }
                }
            }
            if (needsVariances && !hasVariances)
            {
                string where = "";
                string ending = StringTable.a(32743);
                if (spec.Name != "")
                {
                    where = StringTable.a(65498) + spec.Name + StringTable.a(26256);
                    ending = StringTable.a(65069);
                }
                string message = StringTable.a(65119) + where + StringTable.a(65203) + ending;
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            if (needsCovariances && !hasCovariances)
            {
                string where = "";
                string ending = StringTable.a(32743);
                if (spec.Name != "")
                {
                    where = StringTable.a(65498) + spec.Name + StringTable.a(26256);
                    ending = StringTable.a(65069);
                }
                string message = StringTable.a(65256) + where + StringTable.a(65244) + ending;
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            if (needsBoth && !(hasVariances & hasCovariances))
            {
                string where = "";
                string ending = StringTable.a(32743);
                if (spec.Name != "")
                {
                    where = StringTable.a(65498) + spec.Name + StringTable.a(26256);
                    ending = StringTable.a(65069);
                }
                string message = StringTable.a(64776) + where + StringTable.a(64888) + ending;
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
        }
        // Every condition must name a spec or a table; table conditions may not have Error 3 or 7.
        var specNames = new Dictionary<string, int>();
        var tableNames = new Dictionary<string, int>();
        foreach (DesignSpec spec in options.Rules)
        {
            if (!specNames.ContainsKey(spec.Name.ToLower()))
            {
                specNames.Add(spec.Name.ToLower(), 0);
            }
        }
        foreach (Table table in options.Steps)
        {
            if (!tableNames.ContainsKey(table.Name.ToLower()))
            {
                tableNames.Add(table.Name.ToLower(), 0);
            }
        }
        foreach (Condition condition in options.Conditions)
        {
            if (!specNames.ContainsKey(condition.n.ToLower()) && !tableNames.ContainsKey(condition.n.ToLower()))
            {
                string message = StringTable.a(64949) + condition.n + StringTable.a(26256);
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            if (tableNames.ContainsKey(condition.n.ToLower()) && condition.Error == 3)
            {
                string message = StringTable.a(64563) + condition.n + StringTable.a(26256);
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            if (tableNames.ContainsKey(condition.n.ToLower()) && condition.Error == 7)
            {
                string message = StringTable.a(64693) + condition.n + StringTable.a(26256);
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            // With Precision2 4, Moment values 2 to 5 are rejected.
            if (options.Precision2 == 4)
            {
                if (condition.Moment == 2 || condition.Moment == 3 || condition.Moment == 4 || condition.Moment == 5)
                {
                    string message = StringTable.a(64309);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
            }
            // Error 7 needs o equal to 1 and a model named by t that belongs to the spec named by
            // n.
            if (condition.Error == 7)
            {
                if (condition.o != 1)
                {
                    string message = StringTable.a(64408);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
                bool found = false;
                string owner = "";
                foreach (DesignSpec spec in options.Rules)
                {
                    foreach (ModelDefinition model in spec.Models)
                    {
                        if (model.Name.ToLower() == condition.t.ToLower())
                        {
                            found = true;
                            owner = spec.Name;
                            break;
                        }
                    }
                    if (found)
                    {
                        break;
                    }
                }
                if (!found)
                {
                    string message = StringTable.a(64054) + condition.t + StringTable.a(26256);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
                if (owner.ToLower() != condition.n.ToLower())
                {
                    string message = StringTable.a(64117);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
            }
            // o equal to 4 needs Error 1 and Moment 6.
            if (condition.o == 4 && condition.Error != 1)
            {
                string message = StringTable.a(64233);
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            if (condition.o == 4 && condition.Moment != 6)
            {
                string message = StringTable.a(63773);
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
        }
        // Fixed runs enable every section with a new AttributeCombiner report and, when a mode was
        // given, copy alternativeMode into Step.
        if (HasFixedRuns)
        {
            foreach (DesignGenerator generator in options.Sections)
            {
                generator.IsEnabled = true;
                generator.Report = new AttributeCombiner();
                if (HasAlternatives)
                {
                    generator.Step = alternativeMode;
                }
            }
        }
        // Discrete-step terms also give every section a new AttributeCombiner report.
        if (HasDiscreteSteps)
        {
            foreach (DesignGenerator generator in options.Sections)
            {
                generator.Report = new AttributeCombiner();
            }
        }
        // An alternative's signature is its attributes' level counts joined with
        // StringTable.a(18547) in order, so counts 3 then 2 match each other but not 2 then 3.
        // Modes 2 and 4 need a single signature per section, mode 3 forbids repeats, and one
        // signature marks the section IsOrdered.
        bool hasDuplicate = false;
        foreach (DesignGenerator generator in options.Sections)
        {
            var signatures = new Dictionary<string, string>();
            foreach (Ngene.Alternative alternative in generator.Alternatives)
            {
                string signature = "";
                foreach (Ngene.Attribute attribute in alternative.dnt)
                {
                    signature = signature + attribute.ValueCount.ToString() + StringTable.a(18547);
                }
                if (!signatures.ContainsKey(signature))
                {
                    signatures.Add(signature, "");
                }
                else
                {
                    hasDuplicate = true;
                }
            }
            if (HasAlternatives && alternativeMode == 2 && signatures.Count > 1)
            {
                string message = StringTable.a(63923);
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            if (HasAlternatives && alternativeMode == 4 && signatures.Count > 1)
            {
                string message = StringTable.a(63537);
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            if ((HasAlternatives && alternativeMode == 3) & hasDuplicate)
            {
                string message = StringTable.a(63631);
                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            if (signatures.Count == 1)
            {
                generator.IsOrdered = true;
            }
        }
        // RepeatHeader set by ParseVerboseFlag produces a warning.
        if (options.RepeatHeader)
        {
            Messages.Add(new ParseMessage(ParseMessage.Warning, StringTable.a(63428)));
        }
        // Warns about visible attributes whose level count does not divide Depth, unless
        // HasNoBlocks is set: Depth 12 flags 5 levels, remainder 2, but not 4.
        var unevenNames = new List<string>();
        foreach (DesignGenerator generator in options.Sections)
        {
            foreach (Ngene.Attribute attribute in generator.Attributes)
            {
                if (!attribute.IsHidden && !attribute.IsUniform && (generator.Depth % attribute.ValueCount) != 0 && !HasNoBlocks)
                {
                    unevenNames.Add(attribute.FullName);
                }
            }
        }
        if (unevenNames.Count > 0)
        {
            string warning = StringTable.a(62999) + string.Join(StringTable.a(2841), unevenNames.ToArray());
            Messages.Add(new ParseMessage(ParseMessage.Warning, warning));
        }
        // Every spec in a block-group table must match the first cell's spec in alternatives,
        // design name, column shape, attribute names and level counts, and prior names and kinds,
        // where kind is 1 for a plain prior, 2 for GaussHermitePrior2 and 3 for BlendedPrior.
        foreach (Table table in options.Steps)
        {
            DesignSpec reference = table.Cells[0].Dimension;
            var others = new List<DesignSpec>();
            for (int i = 1; i < table.Cells.Count; i++)
            {
                others.Add(table.Cells[i].Dimension);
            }
            foreach (DesignSpec other in others)
            {
                if (other.Alternatives.Count != reference.Alternatives.Count)
                {
                    string message = FormatMessage(other.Name, table.Name) + StringTable.a(63136);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
                if (other.DesignName != reference.DesignName)
                {
                    string message = FormatMessage(other.Name, table.Name) + StringTable.a(63125);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
                for (int i = 0; i < reference.Alternatives.Count; i++)
                {
                    if (other.Alternatives[i] != reference.Alternatives[i])
                    {
                        string message = FormatMessage(other.Name, table.Name) + StringTable.a(63191);
                        Messages.Add(new ParseMessage(ParseMessage.Error, message));
                        throw new ParseException(message);
                    }
                }
            }
            for (int row = 0; row < reference.Columns.Count; row++)
            {
                foreach (DesignSpec other in others)
                {
                    if (other.Columns.Count != reference.Columns.Count)
                    {
                        string message = FormatMessage(other.Name, table.Name) + StringTable.a(62771);
                        Messages.Add(new ParseMessage(ParseMessage.Error, message));
                        throw new ParseException(message);
                    }
                }
                for (int column = 0; column < reference.Columns[row].Count; column++)
                {
                    Ngene.Attribute expected = reference.Columns[row][column];
                    foreach (DesignSpec other in others)
                    {
                        Ngene.Attribute actual = other.Columns[row][column];
                        if (expected == null && actual != null || expected != null && actual == null)
                        {
                            string message = FormatMessage(other.Name, table.Name) + StringTable.a(62846);
                            Messages.Add(new ParseMessage(ParseMessage.Error, message));
                            throw new ParseException(message);
                        }
                        if (expected != null && actual != null)
                        {
                            if (expected.Name != actual.Name)
                            {
                                string message = FormatMessage(other.Name, table.Name) + StringTable.a(62887);
                                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                                throw new ParseException(message);
                            }
                            if (expected.ValueCount != actual.ValueCount)
                            {
                                string message = FormatMessage(other.Name, table.Name) + StringTable.a(62964) + expected.FullName + StringTable.a(26256);
                                Messages.Add(new ParseMessage(ParseMessage.Error, message));
                                throw new ParseException(message);
                            }
                        }
                    }
                }
            }
            foreach (DesignSpec other in others)
            {
                if (other.Priors.Count != reference.Priors.Count)
                {
                    string message = FormatMessage(other.Name, table.Name) + StringTable.a(62502);
                    Messages.Add(new ParseMessage(ParseMessage.Error, message));
                    throw new ParseException(message);
                }
            }
            for (int index = 0; index < reference.Priors.Count; index++)
            {
                Ngene.Prior expected = reference.Priors[index];
                int expectedKind = 1;
                if (expected is GaussHermitePrior2)
                {
                    expectedKind = 2;
                }
                else if (expected is BlendedPrior)
                {
                    expectedKind = 3;
                }
                foreach (DesignSpec other in others)
                {
                    Ngene.Prior actual = other.Priors[index];
                    if (actual.Name != expected.Name)
                    {
                        string message = FormatMessage(other.Name, table.Name) + StringTable.a(62488);
                        Messages.Add(new ParseMessage(ParseMessage.Error, message));
                        throw new ParseException(message);
                    }
                    int actualKind = 1;
                    if (actual is GaussHermitePrior2)
                    {
                        actualKind = 2;
                    }
                    else if (actual is BlendedPrior)
                    {
                        actualKind = 3;
                    }
                    if (actualKind != expectedKind)
                    {
                        string message = FormatMessage(other.Name, table.Name) + StringTable.a(62633) + expected.Name + StringTable.a(26256);
                        Messages.Add(new ParseMessage(ParseMessage.Error, message));
                        throw new ParseException(message);
                    }
                }
            }
        }
        bool hasFewLevels = false;
        foreach (DesignSpec spec in options.Rules)
        {
            if (spec.Alternatives.Count < 3)
            {
                hasFewLevels = true;
            }
        }
        // This case only records an error message and does not throw, so parsing still completes.
        if (options.ForceUpdate & hasFewLevels)
        {
            Messages.Add(new ParseMessage(ParseMessage.Error, StringTable.a(62656)));
        }
    }

    /// <summary>
    /// Builds the shared prefix naming the spec and the table for the table-consistency errors.
    /// </summary>
    protected string FormatMessage(string specName, string tableName)
    {
        return StringTable.a(62458) + specName + StringTable.a(62414) + tableName + StringTable.a(62422);
    }

    /// <summary>
    /// Splits each line into key and value. Lines starting with certain keys split at the first
    /// '='; other lines split at the StringTable.a(62067) regex match when there is one, else at
    /// '='. Four grouped keys collect ParsedPair entries under fixed group names and may repeat;
    /// any other key must pass IsKnownToken and appear once.
    /// </summary>
    public override Dictionary<string, string> BuildLookup(List<string> lines, Dictionary<string, List<ParsedPair>> groups)
    {
        var values = new Dictionary<string, string>();
        foreach (string line in lines)
        {
            bool isFirstListKey = false;
            bool isSecondListKey = false;
            bool isThirdListKey = false;
            bool isFourthListKey = false;
            bool isTermsKey = false;
            bool isMeasureKey = false;
            bool isErrorKey = false;
            bool isAlternateKey = false;
            bool isDirectKey = false;
            bool isOutputKey = false;
            if (line.StartsWith(StringTable.a(61975)))
            {
                isFirstListKey = true;
            }
            else if (line.StartsWith(StringTable.a(61969)))
            {
                isSecondListKey = true;
            }
            else if (line.StartsWith(StringTable.a(62057)))
            {
                isThirdListKey = true;
            }
            else if (line.StartsWith(StringTable.a(62072)))
            {
                isFourthListKey = true;
            }
            else if (line.StartsWith(StringTable.a(3245)))
            {
                isTermsKey = true;
            }
            else if (line.StartsWith(StringTable.a(3748)))
            {
                isMeasureKey = true;
            }
            else if (line.StartsWith(StringTable.a(3442)))
            {
                isErrorKey = true;
            }
            else if (line.StartsWith(StringTable.a(3155)))
            {
                isAlternateKey = true;
            }
            else if (line.StartsWith(StringTable.a(3160)))
            {
                isDirectKey = true;
            }
            else if (line.StartsWith(StringTable.a(60435)))
            {
                isOutputKey = true;
            }
            char separator;
            var pattern = new Regex(StringTable.a(62067), RegexOptions.IgnoreCase);
            int position = -1;
            // The pattern is case-insensitive; a line that does not match, or starts with one of
            // the listed keys, uses '=' instead.
            if (!pattern.IsMatch(line) | isFirstListKey | isSecondListKey | isThirdListKey | isFourthListKey | isTermsKey | isMeasureKey | isErrorKey | isAlternateKey | isDirectKey | isOutputKey)
            {
                separator = '=';
                position = line.IndexOf(separator);
            }
            else
            {
                separator = ':';
                Match match = pattern.Match(line);
                if (match.Success)
                {
                    position = match.Index;
                }
            }
            string key = "";
            string value = "";
            // A line with no separator is a key with an empty value, which is how the
            // presence-only flags are written.
            if (position == -1)
            {
                key = line.Trim();
            }
            else
            {
                key = line.Substring(0, position).Trim();
                if (line.Length > position + 1)
                {
                    // Values pass through HtmlEscaper.b except for three keys whose text is kept
                    // as written.
                    if (key.ToLower() != StringTable.a(62027) && key.ToLower() != StringTable.a(62047) && key.ToLower() != StringTable.a(62126))
                    {
                        value = HtmlEscaper.b(line.Substring(position + 1).Trim());
                    }
                    else
                    {
                        value = line.Substring(position + 1).Trim();
                    }
                }
            }
            string lowerKey = key.ToLower();
            string lowerLine = line.ToLower();
            // Grouped lines are parsed from the lowered whole line after dropping a fixed number
            // of leading characters (5, 6, 4 or 3 by group), with ':' as the pair separator for
            // the first group and '=' for the rest.
            if (lowerKey.StartsWith(StringTable.a(2019)))
            {
                string rest = lowerLine.Remove(0, 5);
                var pair = new ParsedPair();
                pair.ParsePair(rest, Messages, ':');
                if (!groups.ContainsKey(StringTable.a(2019)))
                {
                    groups.Add(StringTable.a(2019), new List<ParsedPair>());
                }
                groups[StringTable.a(2019)].Add(pair);
            }
            else if (lowerKey.StartsWith(StringTable.a(12339)))
            {
                string rest = lowerLine.Remove(0, 6);
                var pair = new ParsedPair();
                pair.ParsePair(rest, Messages, '=');
                if (!groups.ContainsKey(StringTable.a(12339)))
                {
                    groups.Add(StringTable.a(12339), new List<ParsedPair>());
                }
                groups[StringTable.a(12339)].Add(pair);
            }
            else if (lowerKey.StartsWith(StringTable.a(2024)))
            {
                string rest = lowerLine.Remove(0, 4);
                var pair = new ParsedPair();
                pair.ParsePair(rest, Messages, '=');
                if (!groups.ContainsKey(StringTable.a(2024)))
                {
                    groups.Add(StringTable.a(2024), new List<ParsedPair>());
                }
                groups[StringTable.a(2024)].Add(pair);
            }
            else if (lowerKey.StartsWith(StringTable.a(24023)))
            {
                string rest = lowerLine.Remove(0, 3);
                var pair = new ParsedPair();
                pair.ParsePair(rest, Messages, '=');
                if (!groups.ContainsKey(StringTable.a(24023)))
                {
                    groups.Add(StringTable.a(24023), new List<ParsedPair>());
                }
                groups[StringTable.a(24023)].Add(pair);
            }
            else
            {
                // An unknown key or a repeated scalar key stops parsing.
                if (!IsKnownToken(lowerKey))
                {
                    string message = StringResources.dh + StringTable.a(26259) + key + StringTable.a(26256);
                    Messages.Add(new ParseMessage(StringResources.di, message));
                    throw new ParseException(message);
                }
                if (values.ContainsKey(lowerKey))
                {
                    string message = StringResources.dj + StringTable.a(26259) + key + StringTable.a(26256);
                    Messages.Add(new ParseMessage(StringResources.dk, message));
                    throw new ParseException(message);
                }
                values.Add(lowerKey, value);
            }
        }
        return values;
    }

    /// <summary>
    /// Adds the key names to Tokens; BuildLookup rejects any scalar key that IsKnownToken does not
    /// recognise.
    /// </summary>
    protected override void Initialize()
    {
        Tokens.Add(StringTable.a(62141));
        Tokens.Add(StringTable.a(2024));
        Tokens.Add(StringTable.a(2647));
        Tokens.Add(StringTable.a(2019));
        Tokens.Add(StringTable.a(12339));
        Tokens.Add(StringTable.a(12547));
        Tokens.Add(StringTable.a(5655));
        Tokens.Add(StringTable.a(5381));
        Tokens.Add(StringTable.a(5168));
        Tokens.Add(StringTable.a(2607));
        Tokens.Add(StringTable.a(2616));
        Tokens.Add(StringTable.a(2575));
        Tokens.Add(StringTable.a(3425));
        Tokens.Add(StringTable.a(12552));
        Tokens.Add(StringTable.a(3245));
        Tokens.Add(StringTable.a(3160));
        Tokens.Add(StringTable.a(3155));
        Tokens.Add(StringTable.a(12570));
        Tokens.Add(StringTable.a(12575));
        Tokens.Add(StringTable.a(24023));
        Tokens.Add(StringTable.a(23640));
        Tokens.Add(StringTable.a(3754));
        Tokens.Add(StringTable.a(3748));
        Tokens.Add(StringTable.a(3448));
        Tokens.Add(StringTable.a(3442));
        Tokens.Add(StringTable.a(3133));
        Tokens.Add(StringTable.a(3111));
        Tokens.Add(StringTable.a(3107));
        Tokens.Add(StringTable.a(3121));
        Tokens.Add(StringTable.a(3077));
        Tokens.Add(StringTable.a(3100));
        Tokens.Add(StringTable.a(62136));
        Tokens.Add(StringTable.a(62129));
        Tokens.Add(StringTable.a(61969));
        Tokens.Add(StringTable.a(62090));
        Tokens.Add(StringTable.a(62110));
        Tokens.Add(StringTable.a(62188));
        Tokens.Add(StringTable.a(62202));
        Tokens.Add(StringTable.a(62148));
        Tokens.Add(StringTable.a(62057));
        Tokens.Add(StringTable.a(62027));
        Tokens.Add(StringTable.a(62047));
        Tokens.Add(StringTable.a(62126));
        Tokens.Add(StringTable.a(60418));
        Tokens.Add(StringTable.a(60440));
        Tokens.Add(StringTable.a(60516));
        Tokens.Add(StringTable.a(60435));
    }
}
