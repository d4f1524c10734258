/*
 * Reads a design specification made of named alternatives, utility expressions and numbered
 * options into a ModelSpec, then builds the DesignModel used for the search. Process splits the
 * content into lines, and BuildLookup turns each line into either a key/value option or an entry
 * in the utility block. A fixed sequence of Parse and Apply methods then copies those options into
 * the shared Design object; most of them do nothing when their key is absent. The order matters:
 * the alternatives and the source data set are read before the utility block, and the design
 * option counts columns that the utility block created. Any invalid value is appended to the
 * shared Messages list and then raised as a ParseException, which ends Process at that step.
 * GetNode reads the SearchMode set by the display option, so calling it before Process uses the
 * default of 1.
 */
#nullable disable

using System;
using System.Collections.Generic;
using Ngene;

/// <summary>
/// Extends PatternParser, whose Tokens, Messages, Rules and Context members are used throughout.
/// Every Parse and Apply method takes the spec explicitly but writes into the one Design object
/// passed in by Process.
/// </summary>
internal class DesignFileParser : PatternParser
{
    /// <summary>
    /// Collects every setting read by Process. GetSpec returns this same object and GetNode builds
    /// its optimizer from it, so both reflect whatever Process has stored so far, including a
    /// partly filled spec after a ParseException.
    /// </summary>
    protected ModelSpec Design;

    /// <summary>
    /// Stage given to the optimizer in GetNode. ParseDisplayOption sets it to a value from 1 to 4,
    /// and back to 1 when no display option is given.
    /// </summary>
    protected int SearchMode = 1;

    /// <summary>
    /// Starts with an empty ModelSpec. The messages list is held by reference, not copied, so the
    /// caller sees every notice and error that later steps append, including the error recorded
    /// just before each ParseException is thrown.
    /// </summary>
    public DesignFileParser(List<ParseMessage> messages, SampleSet rules)
    {
        this.Design = new ModelSpec();
        this.Rules = rules;
        this.Messages = messages;
    }

    public override OutputSettings GetSpec()
    {
        return this.Design;
    }

    /// <summary>
    /// Each call creates a new DesignModel and a new optimizer over the current Design, with the
    /// optimizer's Stage taken from SearchMode; the optimizer is then passed to model.a.
    /// </summary>
    public override DesignModel GetNode()
    {
        DesignModel model = new DesignModel();
        DesignOptimizer optimizer = new DesignOptimizer(this.Design);
        optimizer.Stage = this.SearchMode;
        model.a(optimizer);
        return model;
    }

    /// <summary>
    /// Returns true whatever has or has not been parsed.
    /// </summary>
    public override bool IsComplete()
    {
        return true;
    }

    public override void Process(string content, string text)
    {
        // The text argument is stored before any parsing, so Design.Text is set even when a later
        // step throws.
        this.Design.Text = text;
        List<string> lines = this.SplitTrimmed(content);
        // Filled by BuildLookup with the utility lines; those lines do not go into the options
        // dictionary.
        Dictionary<string, List<ParsedPair>> blocks = new Dictionary<string, List<ParsedPair>>();
        Dictionary<string, string> options = this.BuildLookup(lines, blocks);
        // Filled by ParseAttributeList and read by ParseBlockDefinitions, which resolves the left
        // side of each utility against it.
        List<NamedAlternative> alternatives = new List<NamedAlternative>();
        // Runs first because it sets GroupKind, which ParseDesignOption checks when the design
        // option is missing and which decides the contrast step after Assemble.
        this.ParseDesignType(this.Design, options);
        this.ParseNameTriple(this.Design, options);
        this.ParseAttributeList(this.Design, options, alternatives);
        // Must precede ParseBlockDefinitions: parameter blocks count distinct values in
        // spec.Basis, which this call sets.
        this.ParseSourceDesign(this.Design, options);
        // Creates the parameters and the ColumnIndexes and RowIndexes entries that
        // ParseDummyCovariates and the nlogit branch of ParseDesignOption read later.
        this.ParseBlockDefinitions(this.Design, options, blocks, alternatives);
        this.ParseRestrictionList(this.Design, options);
        this.ParseExclusionList(this.Design, options);
        this.ParseRangeList(this.Design, options);
        this.ParseLabel(this.Design, options);
        this.ParseDummyCovariates(this.Design, options);
        // Sets only SearchMode for GetNode; the spec argument is not touched.
        this.ParseDisplayOption(this.Design, options);
        // Placed after the utility parse because the nlogit kind derives MaxIndex from the column
        // layout built there.
        this.ParseDesignOption(this.Design, options);
        this.ApplyIndexOption(this.Design, options);
        this.ApplyLevelOption(this.Design, options);
        this.ApplyBlockSize(this.Design, options);
        this.ApplyChunkSize(this.Design, options);
        this.ApplyToggleOption(this.Design, options);
        this.ApplyBatchSize(this.Design, options);
        this.ParseInitialOptions(this.Design, options);
        this.ParseTitle(this.Design, options);
        this.ParseCriterionBound(this.Design, options);
        this.ApplyRequiredFlag(this.Design, options);
        this.ApplyOptionalFlag(this.Design, options);
        this.ApplyExclusiveFlag(this.Design, options);
        this.ApplyLimitFlag(this.Design, options);
        this.ParseIntegerList(this.Design, options);
        this.ApplyMaxOption(this.Design, options);
        this.ParseStageOption(this.Design, options);
        this.ParseSeedOption(this.Design, options);
        this.ParsePositiveReal(this.Design, options);
        this.ApplyPresenceFlag(this.Design, options);
        // ApplyRealParameter sets Order to 10 and ApplyCountParameter, which runs next, overwrites
        // it when HWtype is present: with HWIntervalSize and HWtype 3, Order ends at 3; with only
        // HWIntervalSize it stays 10.
        this.ApplyRealParameter(this.Design, options);
        this.ApplyCountParameter(this.Design, options);
        this.ApplyEnableFlag(this.Design, options);
        // Assemble receives the field by ref, so it may replace the Messages list; every later
        // message goes to whatever list it leaves there.
        this.Design.Assemble(ref this.Messages);
        // Group kinds 5 and 6 are the two values other than 1 that ParseDesignType can set from
        // supppush; for both, the column count is synced before the contrast matrix is built.
        if (this.Design.GroupKind == 5 || this.Design.GroupKind == 6)
        {
            this.Design.SyncColumnCount();
            this.Design.BuildContrastMatrix(ref this.Messages);
        }
        this.Design.Configure(this.Messages);
        // Added only when every step above returned without throwing, so its presence marks a
        // complete parse.
        this.Messages.Add(new ParseMessage(ParseMessage.Notice, "Parsing complete"));
    }

    /// <summary>
    /// Reads DiagSample as an Int32. Only 0 changes anything, clearing IsActive; any other number
    /// leaves IsActive as it was, yet the method still returns true because the key was present. A
    /// non-numeric or out-of-range value is logged and raised as a ParseException.
    /// </summary>
    public bool ApplyToggleOption(ModelSpec spec, Dictionary<string, string> options)
    {
        if (options.ContainsKey("DiagSample"))
        {
            string text = options["DiagSample"];
            int value;
            try
            {
                // Convert.ToInt32 accepts surrounding white space and a leading sign, so " -2 "
                // reads as -2; an empty value, which BuildLookup gives a key with nothing after
                // its separator, fails with FormatException.
                value = Convert.ToInt32(text);
            }
            catch (FormatException ex)
            {
                this.Messages.Add(new ParseMessage(StringResources.ax, StringResources.aw));
                throw new ParseException(StringResources.aw);
            }
            catch (OverflowException ex2)
            {
                this.Messages.Add(new ParseMessage(StringResources.ax, StringResources.aw));
                throw new ParseException(StringResources.aw);
            }
            if (value == 0)
            {
                spec.IsActive = false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Stores Randomization as an Int32 in EndIndex with no range check; the parse-and-report steps
    /// match ApplyToggleOption.
    /// </summary>
    public bool ApplyBlockSize(ModelSpec spec, Dictionary<string, string> options)
    {
        if (options.ContainsKey("Randomization"))
        {
            string text = options["Randomization"];
            int value;
            try
            {
                value = Convert.ToInt32(text);
            }
            catch (FormatException ex)
            {
                this.Messages.Add(new ParseMessage(StringResources.ax, StringResources.aw));
                throw new ParseException(StringResources.aw);
            }
            catch (OverflowException ex2)
            {
                this.Messages.Add(new ParseMessage(StringResources.ax, StringResources.aw));
                throw new ParseException(StringResources.aw);
            }
            spec.EndIndex = value;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Stores RemoteSeed as an Int32 in SourceIndex, with no range check.
    /// </summary>
    public bool ApplyChunkSize(ModelSpec spec, Dictionary<string, string> options)
    {
        if (options.ContainsKey("RemoteSeed"))
        {
            string text = options["RemoteSeed"];
            int value;
            try
            {
                value = Convert.ToInt32(text);
            }
            catch (FormatException ex)
            {
                this.Messages.Add(new ParseMessage(StringResources.ax, StringResources.aw));
                throw new ParseException(StringResources.aw);
            }
            catch (OverflowException ex2)
            {
                this.Messages.Add(new ParseMessage(StringResources.ax, StringResources.aw));
                throw new ParseException(StringResources.aw);
            }
            spec.SourceIndex = value;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Stores FWImprovedSeed as an Int32 in StartIndex, with no range check.
    /// </summary>
    public bool ApplyBatchSize(ModelSpec spec, Dictionary<string, string> options)
    {
        if (options.ContainsKey("FWImprovedSeed"))
        {
            string text = options["FWImprovedSeed"];
            int value;
            try
            {
                value = Convert.ToInt32(text);
            }
            catch (FormatException ex)
            {
                this.Messages.Add(new ParseMessage(StringResources.ax, StringResources.aw));
                throw new ParseException(StringResources.aw);
            }
            catch (OverflowException ex2)
            {
                this.Messages.Add(new ParseMessage(StringResources.ax, StringResources.aw));
                throw new ParseException(StringResources.aw);
            }
            spec.StartIndex = value;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Presence of the HW key alone turns on UseCentering; its value is not read, so "HW = 0" still
    /// enables it.
    /// </summary>
    public bool ApplyEnableFlag(ModelSpec spec, Dictionary<string, string> options)
    {
        if (options.ContainsKey("HW"))
        {
            spec.UseCentering = true;
            return true;
        }
        return false;
    }

    public bool ApplyRealParameter(ModelSpec spec, Dictionary<string, string> options)
    {
        if (options.ContainsKey("HWIntervalSize"))
        {
            string text = options["HWIntervalSize"];
            try
            {
                spec.Threshold = Convert.ToDouble(text);
            }
            catch (FormatException ex)
            {
                this.Messages.Add(new ParseMessage(StringResources.ax, StringResources.aw));
                throw new ParseException(StringResources.aw);
            }
            catch (OverflowException ex2)
            {
                this.Messages.Add(new ParseMessage(StringResources.ax, StringResources.aw));
                throw new ParseException(StringResources.aw);
            }
            spec.Order = 10;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Stores HWtype straight in Order; a value that fails conversion is logged and thrown before
    /// Order changes, since the assignment only completes when the conversion succeeds.
    /// </summary>
    public bool ApplyCountParameter(ModelSpec spec, Dictionary<string, string> options)
    {
        if (options.ContainsKey("HWtype"))
        {
            string text = options["HWtype"];
            try
            {
                spec.Order = Convert.ToInt32(text);
            }
            catch (FormatException ex)
            {
                this.Messages.Add(new ParseMessage(StringResources.ax, StringResources.aw));
                throw new ParseException(StringResources.aw);
            }
            catch (OverflowException ex2)
            {
                this.Messages.Add(new ParseMessage(StringResources.ax, StringResources.aw));
                throw new ParseException(StringResources.aw);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Like ApplyEnableFlag, the HWIterative key alone sets UseScaling, whatever its value.
    /// </summary>
    public bool ApplyPresenceFlag(ModelSpec spec, Dictionary<string, string> options)
    {
        if (options.ContainsKey("HWIterative"))
        {
            spec.UseScaling = true;
            return true;
        }
        return false;
    }

    /// <summary>
    /// HWTol is read as an integer, not a real, and stored in MinIndex; a value such as "0.5" fails
    /// as a FormatException.
    /// </summary>
    public bool ApplyIndexOption(ModelSpec spec, Dictionary<string, string> options)
    {
        if (options.ContainsKey("HWTol"))
        {
            string text = options["HWTol"];
            int value;
            try
            {
                value = Convert.ToInt32(text);
            }
            catch (FormatException ex)
            {
                this.Messages.Add(new ParseMessage(StringResources.ax, StringResources.aw));
                throw new ParseException(StringResources.aw);
            }
            catch (OverflowException ex2)
            {
                this.Messages.Add(new ParseMessage(StringResources.ax, StringResources.aw));
                throw new ParseException(StringResources.aw);
            }
            spec.MinIndex = value;
            return true;
        }
        return false;
    }

    /// <summary>
    /// HWMaxIter goes to ColumnStart, with no range check.
    /// </summary>
    public bool ApplyLevelOption(ModelSpec spec, Dictionary<string, string> options)
    {
        if (options.ContainsKey("HWMaxIter"))
        {
            string text = options["HWMaxIter"];
            int value;
            try
            {
                value = Convert.ToInt32(text);
            }
            catch (FormatException ex)
            {
                this.Messages.Add(new ParseMessage(StringResources.ax, StringResources.aw));
                throw new ParseException(StringResources.aw);
            }
            catch (OverflowException ex2)
            {
                this.Messages.Add(new ParseMessage(StringResources.ax, StringResources.aw));
                throw new ParseException(StringResources.aw);
            }
            spec.ColumnStart = value;
            return true;
        }
        return false;
    }

    /// <summary>
    /// HWCores goes to MinimumWidth, with no range check.
    /// </summary>
    public bool ApplyMaxOption(ModelSpec spec, Dictionary<string, string> options)
    {
        if (options.ContainsKey("HWCores"))
        {
            string text = options["HWCores"];
            int value;
            try
            {
                value = Convert.ToInt32(text);
            }
            catch (FormatException ex)
            {
                this.Messages.Add(new ParseMessage(StringResources.ax, StringResources.aw));
                throw new ParseException(StringResources.aw);
            }
            catch (OverflowException ex2)
            {
                this.Messages.Add(new ParseMessage(StringResources.ax, StringResources.aw));
                throw new ParseException(StringResources.aw);
            }
            spec.MinimumWidth = value;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Handles two independent options. initialgrid must be in the bracketed form, where FindFirst
    /// returns 1, and supplies a grid size, an iteration count, a true/false flag and an optional
    /// offset. initialsample, when bracketed, supplies a name and a list of reals. Returns true
    /// whether or not either key is present.
    /// </summary>
    private bool ParseInitialOptions(ModelSpec spec, Dictionary<string, string> options)
    {
        if (options.ContainsKey("initialgrid"))
        {
            // The value is trimmed and lowercased before ParsedToken sees it, so the flag may be
            // written in any case.
            ParsedToken token = new ParsedToken(options["initialgrid"].Trim().ToLower());
            int kind = token.FindFirst();
            if (kind == 1)
            {
                try
                {
                    // Example: an inner part "10,5,true" gives PartCount 10, PartSize 5,
                    // IsOrthogonal true and a clock-based PartOffset; "10,5,true,42" sets
                    // PartOffset to 42 instead.
                    string[] parts = token.Inner.Split(',');
                    // IsBalanced is set before the values are checked, so it stays true on the
                    // spec even when a later check throws.
                    spec.IsBalanced = true;
                    spec.PartCount = Convert.ToInt32(parts[0]);
                    if (spec.PartCount < 1)
                    {
                        this.Messages.Add(new ParseMessage(ParseMessage.Error, "The grid size in initialgrid must be at least 1."));
                        // This ParseException is not one of the two exception types caught below,
                        // so it leaves the method with its own message rather than the generic
                        // conversion message.
                        throw new ParseException("The grid size in initialgrid must be at least 1.");
                    }
                    spec.PartSize = Convert.ToInt32(parts[1]);
                    if (spec.PartSize < 1)
                    {
                        this.Messages.Add(new ParseMessage(ParseMessage.Error, "The number of iterations must be at least 1."));
                        throw new ParseException("The number of iterations must be at least 1.");
                    }
                    if (parts[2].Trim() == "false")
                    {
                        spec.IsOrthogonal = false;
                    }
                    else if (parts[2].Trim() == "true")
                    {
                        spec.IsOrthogonal = true;
                    }
                    else
                    {
                        this.Messages.Add(new ParseMessage(ParseMessage.Error, "The replicability flag in initialgrid must be true/false."));
                        throw new ParseException("The replicability flag in initialgrid must be true/false.");
                    }
                    if (parts.Length == 4)
                    {
                        // A fifth or later value makes Length differ from 4, so such input also
                        // takes the clock branch and the fourth value is not used.
                        spec.PartOffset = Convert.ToInt32(parts[3]);
                    }
                    else
                    {
                        // Without a fourth value the offset comes from the current clock ticks
                        // cast to int, so separate runs normally get different offsets.
                        spec.PartOffset = (int)DateTime.Now.Ticks;
                    }
                }
                catch (FormatException ex)
                {
                    this.Messages.Add(new ParseMessage(StringResources.ez, StringResources.ey));
                    throw new ParseException(StringResources.ey);
                }
                catch (OverflowException ex2)
                {
                    this.Messages.Add(new ParseMessage(StringResources.ez, StringResources.ey));
                    throw new ParseException(StringResources.ey);
                }
            }
            else
            {
                this.Messages.Add(new ParseMessage(ParseMessage.Error, "The type of the initialgrid option is wrong."));
                throw new ParseException("Format was not given properly via initialgrid.");
            }
        }
        // Unlike initialgrid, a value that is not in the bracketed form is passed over with no
        // message and nothing set.
        if (options.ContainsKey("initialsample"))
        {
            string text = options["initialsample"].Trim().ToLower();
            string name = "";
            ParsedToken token = new ParsedToken(text);
            if (token.FindFirst() == 1)
            {
                // The part outside the bracket names the sample and becomes Suffix; an empty name
                // is an error.
                name = token.Outside;
                if (name == "")
                {
                    this.Messages.Add(new ParseMessage(StringResources.az, StringResources.ay));
                    throw new ParseException(StringResources.ay);
                }
                spec.Suffix = name;
                string[] parts = token.Inner.Split(',');
                // Values is sized to the number of comma parts, so "1.5,2" gives two entries; an
                // empty part, such as one left by a trailing comma, fails conversion and stops
                // parsing.
                spec.Values = new double[parts.Length];
                for (int index = 0; index < parts.Length; index++)
                {
                    try
                    {
                        spec.Values[index] = Convert.ToDouble(parts[index]);
                    }
                    catch (FormatException ex3)
                    {
                        this.Messages.Add(new ParseMessage(StringResources.ez, StringResources.ey));
                        throw new ParseException(StringResources.ey);
                    }
                    catch (OverflowException ex4)
                    {
                        this.Messages.Add(new ParseMessage(StringResources.ez, StringResources.ey));
                        throw new ParseException(StringResources.ey);
                    }
                }
                // Defaults is raised only after all values converted.
                spec.Defaults = true;
            }
        }
        return true;
    }

    /// <summary>
    /// Reads ps as a bracketed pair: a real bound stored in Tolerance and a true/false flag stored
    /// in IsLocked, for example an inner part "0.05,true". IsSealed is set once at least two parts
    /// exist, before either is converted, and any third or later part is ignored.
    /// </summary>
    private bool ParseCriterionBound(ModelSpec spec, Dictionary<string, string> options)
    {
        if (options.ContainsKey("ps"))
        {
            ParsedToken token = new ParsedToken(options["ps"].Trim().ToLower());
            if (token.FindFirst() == 1)
            {
                try
                {
                    string[] parts = token.Inner.Split(',');
                    if (parts.Length < 2)
                    {
                        this.Messages.Add(new ParseMessage(ParseMessage.Error, "Both a bound and a preference flag must be given for parameter based D criterion."));
                        throw new ParseException("Both a bound and a preference flag must be given for parameter based D criterion.");
                    }
                    spec.IsSealed = true;
                    spec.Tolerance = Convert.ToDouble(parts[0]);
                    if (parts[1].Trim() == "false")
                    {
                        spec.IsLocked = false;
                    }
                    else if (parts[1].Trim() == "true")
                    {
                        spec.IsLocked = true;
                    }
                    else
                    {
                        this.Messages.Add(new ParseMessage(ParseMessage.Error, "Wrong preference value for parameter based D criterion."));
                        throw new ParseException("Wrong preference value for parameter based D criterion.");
                    }
                }
                catch (FormatException ex)
                {
                    this.Messages.Add(new ParseMessage(StringResources.ez, StringResources.ey));
                    throw new ParseException(StringResources.ey);
                }
                catch (OverflowException ex2)
                {
                    this.Messages.Add(new ParseMessage(StringResources.ez, StringResources.ey));
                    throw new ParseException(StringResources.ey);
                }
            }
            else
            {
                this.Messages.Add(new ParseMessage(ParseMessage.Error, "A numerical value must be given for parameter based D criterion."));
                throw new ParseException("A numerical value must be given for parameter based D criterion.");
            }
        }
        return true;
    }

    /// <summary>
    /// Reads the design option, either a bare name or a name with a bracketed argument list. Known
    /// model names set Kind; any other name is looked up as a data set and sets Kind to 5. The
    /// arguments give either the level list for cs or a size from 1 to 1,000,000 stored in
    /// ResultIndex, from which MaxIndex is derived. Returns false when the option is absent.
    /// </summary>
    private bool ParseDesignOption(ModelSpec spec, Dictionary<string, string> options)
    {
        if (options.ContainsKey("design"))
        {
            string text = options["design"].Trim().ToLower();
            string name = "";
            string arguments = "";
            ParsedToken token = new ParsedToken(text);
            int kind = token.FindFirst();
            bool useDefault = false;
            // A FindFirst result of 1 yields the name outside the bracket and its inner arguments;
            // 7 means no bracket, so the whole value is the name and the default size is used; any
            // other result is rejected.
            if (kind == 1)
            {
                name = token.Outside;
                arguments = token.Inner;
            }
            else
            {
                if (kind != 7)
                {
                    this.Messages.Add(new ParseMessage(ParseMessage.Error, "Wrong 'type' option for the design of the experiment."));
                    throw new ParseException("Wrong 'type' option for the design of the experiment.");
                }
                useDefault = true;
                name = text;
            }
            bool isModel = false;
            // Names are compared after lowercasing, so "MNL" and "mnl" are the same. The Kind
            // codes are not in listing order: mixl is 3, cs 4, lc 6 and nlogit 7.
            if (name == "mnl")
            {
                spec.Kind = 1;
                isModel = true;
            }
            else if (name == "mxl")
            {
                spec.Kind = 2;
                isModel = true;
            }
            else if (name == "nlogit")
            {
                spec.Kind = 7;
                isModel = true;
            }
            else if (name == "mixl")
            {
                spec.Kind = 3;
                isModel = true;
            }
            else if (name == "lc")
            {
                spec.Kind = 6;
                isModel = true;
            }
            else if (name == "cs")
            {
                spec.Kind = 4;
                isModel = true;
            }

            // A bare name gets ResultIndex 200 whatever the name is, cs included, and an info
            // message reports it; no level list is read in that case.
            if (useDefault)
            {
                int defaultCount = 200;
                spec.ResultIndex = defaultCount;
                this.Messages.Add(new ParseMessage(ParseMessage.Info, "Defaulty, the MNL model is assumed and defined for " + defaultCount.ToString() + " intended data points."));
            }
            else if (spec.Kind == 4)
            {
                // For cs each comma part is a level count from 1 to 32: "4" sets FixedLevel 4,
                // while "2,3,4" sets FixedLevel -1 and passes [2, 3, 4] to AddTerms. ResultIndex
                // is not assigned on this path, so MaxIndex below copies whatever value it already
                // held.
                string[] parts = arguments.Split(',');
                List<int> levels = new List<int>();
                foreach (string part in parts)
                {
                    int level = -1;
                    try
                    {
                        level = Convert.ToInt32(part);
                    }
                    catch (FormatException ex)
                    {
                        this.Messages.Add(new ParseMessage(StringResources.ez, StringResources.ey));
                        throw new ParseException(StringResources.ey);
                    }
                    catch (OverflowException ex2)
                    {
                        this.Messages.Add(new ParseMessage(StringResources.ez, StringResources.ey));
                        throw new ParseException(StringResources.ey);
                    }
                    if (level < 1 || level > 32)
                    {
                        this.Messages.Add(new ParseMessage(StringResources.fb, StringResources.fa));
                        throw new ParseException(StringResources.fa);
                    }
                    levels.Add(level);
                }
                if (levels.Count == 1)
                {
                    spec.FixedLevel = levels[0];
                }
                else
                {
                    spec.FixedLevel = -1;
                    spec.AddTerms(levels);
                }
            }
            else
            {
                try
                {
                    // A range failure throws ParseException from inside the try; only
                    // FormatException and OverflowException are caught here, so it passes out with
                    // the same message.
                    spec.ResultIndex = Convert.ToInt32(arguments);
                    if (spec.ResultIndex < 1 || spec.ResultIndex > 1000000)
                    {
                        this.Messages.Add(new ParseMessage(StringResources.av, StringResources.au));
                        throw new ParseException(StringResources.au);
                    }
                }
                catch (FormatException ex3)
                {
                    this.Messages.Add(new ParseMessage(StringResources.av, StringResources.au));
                    throw new ParseException(StringResources.au);
                }
                catch (OverflowException ex4)
                {
                    this.Messages.Add(new ParseMessage(StringResources.av, StringResources.au));
                    throw new ParseException(StringResources.au);
                }
            }
            // For nlogit the size is multiplied by 2 to the power of the number of ColumnIndexes
            // entries, among the first ExtraParameters.Count, that are not -1; such entries come
            // from hidden, distributed and dummy-coded parameters. Example: two such entries and
            // ResultIndex 200 give (1 << 2) * 200 = 800. Other kinds copy ResultIndex unchanged.
            if (spec.Kind == 7)
            {
                int count = 0;
                for (int index = 0; index < spec.ExtraParameters.Count; index++)
                {
                    if (spec.ColumnIndexes[index] != -1)
                    {
                        count++;
                    }
                }
                spec.MaxIndex = (1 << count) * spec.ResultIndex;
            }
            else
            {
                spec.MaxIndex = spec.ResultIndex;
            }
            // A name that matched no model is taken as the name of a data set from Context; that
            // set becomes Transform and Kind becomes 5, overriding nothing else.
            if (!isModel)
            {
                SampleSet source = this.Context.FindData(name);
                if (source == null)
                {
                    string message = "The experiment named '" + name + ".";
                    this.Messages.Add(new ParseMessage(StringResources.ad, message));
                    throw new ParseException(message);
                }
                spec.Transform = source;
                spec.Kind = 5;
            }
            return true;
        }
        // When there is no design option, a GroupKind of 5 from supppush makes its absence an
        // error; otherwise the method returns false and Kind keeps its prior value.
        if (this.Design.GroupKind == 5 || this.Design.GroupKind == 5)
        {
            this.Messages.Add(new ParseMessage(StringResources.at, StringResources.@as));
            throw new ParseException(StringResources.@as);
        }
        return false;
    }

    /// <summary>
    /// Maps the display value, trimmed and lowercased, to SearchMode: the string-table value gives
    /// 1, efficiency 2, estimate 3 and initial 4. An unknown value is rejected, with the value as
    /// written quoted in the message. A missing option logs a message and keeps mode 1.
    /// </summary>
    private void ParseDisplayOption(ModelSpec spec, Dictionary<string, string> options)
    {
        if (options.ContainsKey("display"))
        {
            string value = options["display"];
            string text = value.Trim().ToLower();
            if (text == StringTable.a(83695))
            {
                this.SearchMode = 1;
                return;
            }
            if (text == "efficiency")
            {
                this.SearchMode = 2;
                return;
            }
            if (text == "estimate")
            {
                this.SearchMode = 3;
                return;
            }
            if (!(text == "initial"))
            {
                string message = StringResources.am + " Known value: " + value + ".";
                this.Messages.Add(new ParseMessage(StringResources.an, message));
                throw new ParseException(message);
            }
            this.SearchMode = 4;
            return;
        }
        this.Messages.Add(new ParseMessage(StringResources.ap, StringResources.ao));
        this.SearchMode = 1;
    }

    /// <summary>
    /// Each comma-separated name in dummycov must match, ignoring case, the Label of at least one
    /// parameter in spec.Parameters, and every matching parameter gets Rounded set. Because it
    /// searches labels, this runs after the utility block parse, which calls spec.AddParameter. The
    /// first unmatched name stops parsing with an error.
    /// </summary>
    private void ParseDummyCovariates(ModelSpec spec, Dictionary<string, string> options)
    {
        if (options.ContainsKey("dummycov"))
        {
            string[] names = options["dummycov"].Split(',');
            for (int index = 0; index < names.Length; index++)
            {
                string text = names[index].Trim().ToLower();
                bool found = false;
                foreach (Parameter parameter in spec.Parameters)
                {
                    if (text == parameter.Label.ToLower())
                    {
                        parameter.Rounded = true;
                        found = true;
                    }
                }
                if (!found)
                {
                    string message = StringResources.ak + " Known value: " + names[index].Trim() + ".";
                    this.Messages.Add(new ParseMessage(StringResources.al, message));
                    throw new ParseException(message);
                }
            }
        }
    }

    /// <summary>
    /// Sets GroupKind from supppush: none gives 1, the string-table value 5, experiment 6, and
    /// anything else is rejected. Without the option a message is logged and GroupKind defaults to
    /// 1. suppseed, when present, must be non-empty after trimming and is stored lowercased in
    /// Prefix.
    /// </summary>
    public void ParseDesignType(ModelSpec spec, Dictionary<string, string> options)
    {
        if (options.ContainsKey("supppush"))
        {
            string text = options["supppush"].Trim().ToLower();
            if (text == "none")
            {
                spec.GroupKind = 1;
            }
            else if (text == StringTable.a(83706))
            {
                spec.GroupKind = 5;
            }
            else if (text == "experiment")
            {
                spec.GroupKind = 6;
            }
            else
            {
                string message = StringResources.es_ + " Known value: " + text + ".";
                this.Messages.Add(new ParseMessage(StringResources.b, message));
                throw new ParseException(message);
            }
        }
        else
        {
            this.Messages.Add(new ParseMessage(StringResources.f, StringResources.e));
            spec.GroupKind = 1;
        }
        if (options.ContainsKey("suppseed"))
        {
            string seed = options["suppseed"].Trim().ToLower();
            if (seed == "")
            {
                this.Messages.Add(new ParseMessage(StringResources.az, StringResources.ay));
                throw new ParseException(StringResources.ay);
            }
            spec.Prefix = seed;
        }
    }

    /// <summary>
    /// The model option is mandatory and must split on commas into exactly three non-empty parts,
    /// stored trimmed and with their case kept as Caption, Label2 and Title. "a, b, c" gives
    /// Caption "a", Label2 "b" and Title "c"; "a,,c" fails on the second part, and a comma inside
    /// any part changes the count and fails.
    /// </summary>
    public void ParseNameTriple(ModelSpec spec, Dictionary<string, string> options)
    {
        if (!options.ContainsKey("model"))
        {
            this.Messages.Add(new ParseMessage(StringResources.p, StringResources.o));
            throw new ParseException(StringResources.o);
        }
        string[] parts = options["model"].Split(',');
        if (parts.Length != 3)
        {
            this.Messages.Add(new ParseMessage(StringResources.h, StringResources.g));
            throw new ParseException(StringResources.g);
        }
        string caption = parts[0].Trim();
        if (caption == "")
        {
            this.Messages.Add(new ParseMessage(StringResources.j, StringResources.i));
            throw new ParseException(StringResources.i);
        }
        spec.Caption = caption;
        string label = parts[1].Trim();
        if (label == "")
        {
            this.Messages.Add(new ParseMessage(StringResources.l, StringResources.k));
            throw new ParseException(StringResources.k);
        }
        spec.Label2 = label;
        string title = parts[2].Trim();
        if (title == "")
        {
            this.Messages.Add(new ParseMessage(StringResources.n, StringResources.m));
            throw new ParseException(StringResources.m);
        }
        spec.Title = title;
    }

    /// <summary>
    /// Takes the alternative names from alternatives or, only when that key is missing, from wtp.
    /// At least two comma-separated names are needed, each passing IsValidIdentifier after
    /// trimming; each becomes a NamedAlternative in the shared list and an entry in spec.Names.
    /// Having neither key is an error.
    /// </summary>
    public void ParseAttributeList(ModelSpec spec, Dictionary<string, string> options, List<NamedAlternative> alternatives)
    {
        if (options.ContainsKey("alternatives") || options.ContainsKey("wtp"))
        {
            string text = "";
            if (options.ContainsKey("alternatives"))
            {
                text = options["alternatives"];
            }
            else if (options.ContainsKey("wtp"))
            {
                text = options["wtp"];
            }
            string[] names = text.Split(',');

            // A single name such as "car" gives one part and is rejected here.
            if (names.Length < 2)
            {
                this.Messages.Add(new ParseMessage(StringResources.r, StringResources.q));
                throw new ParseException(StringResources.q);
            }
            foreach (string entry in names)
            {
                string name = entry.Trim();
                if (PatternParser.IsValidIdentifier(name))
                {
                    NamedAlternative alternative = new NamedAlternative(name);
                    alternatives.Add(alternative);
                    spec.Names.Add(name);
                }
                else
                {
                    string message = StringResources.s + " Known value: " + name + ".";
                    this.Messages.Add(new ParseMessage(StringResources.t, message));
                    throw new ParseException(message);
                }
            }
            // LevelIndex equals the number of alternatives added, since any name that fails the
            // check throws before this line.
            spec.LevelIndex = names.Length;
            return;
        }
        this.Messages.Add(new ParseMessage(StringResources.v, StringResources.u));
        throw new ParseException(StringResources.u);
    }

    /// <summary>
    /// Reads the first utility entry collected by BuildLookup; later utility entries stay in blocks
    /// without being read here. Its value is split on '/' into one segment per utility, each
    /// starting with "u:" and holding one '=', with an optional bracketed parameter block ahead of
    /// the terms. Terms and blocks share one parameters dictionary, whose final size sets
    /// ColumnCount and RowCount, and flags records which alternatives carry a fixed term.
    /// </summary>
    public virtual void ParseBlockDefinitions(ModelSpec spec, Dictionary<string, string> options, Dictionary<string, List<ParsedPair>> blocks, List<NamedAlternative> alternatives)
    {
        if (!blocks.ContainsKey("utility"))
        {
            this.Messages.Add(new ParseMessage(StringResources.id, StringResources.ic));
            throw new ParseException(StringResources.ic);
        }
        ParsedPair pair = blocks["utility"][0];
        // Indexed by position - 1, which stays in range: ResolveAlternative rejects unknown names
        // and repeats before the flag is set, so there are never more segments than alternatives
        // at that point.
        bool[] flags = new bool[alternatives.Count];
        for (int index = 0; index < flags.Length; index++)
        {
            flags[index] = false;
        }
        string[] segments = pair.Value.Split(new char[]{'/'});
        Dictionary<string, Parameter> parameters = new Dictionary<string, Parameter>();
        Dictionary<string, Parameter> blockParameters = new Dictionary<string, Parameter>();
        // Counts segments whose terms include a fixed one; compared with the segment count after
        // the loop.
        int fixedCount = 0;
        // 1-based utility number, advanced once per segment and passed to the term and block
        // parsers as the position.
        int position = 1;
        // Records alternatives already given a utility, so ResolveAlternative can reject a second
        // utility for the same alternative.
        Dictionary<string, int> usedAlternatives = new Dictionary<string, int>();
        Dictionary<string, int> usedBlocks = new Dictionary<string, int>();

        foreach (string segment in segments)
        {
            string text = segment.Trim();
            // The prefix is compared case-insensitively, so "U:" also works; a segment with any
            // other start is an error.
            if (text.Substring(0, 2).ToLower() == "u:")
            {
                string[] sides = text.Split('=');
                string block = "";
                // Exactly one '=' is allowed, since a second would give three sides.
                if (sides.Length != 2)
                {
                    string message = StringResources.bg + " Known value: " + text + ".";
                    this.Messages.Add(new ParseMessage(StringResources.bh, message));
                    throw new ParseException(message);
                }
                sides[1] = sides[1].Trim();
                // A right side opening with '(' carries a parameter block ahead of the terms. The
                // scan records the first separator-table character, the first ')' after it, and
                // then the first '(' after both, which starts the terms. A second separator before
                // that '(' is an error, as is a second ')' after the separator, or no such '(' at
                // all.
                if (sides[1].Substring(0, 1) == "(")
                {
                    int separator = -1;
                    int start = -1;
                    int end = -1;

                    for (int i = 0; i < sides[1].Length; i++)
                    {
                        if (sides[1].Substring(i, 1) == StringTable.a(24609))
                        {
                            if (separator != -1)
                            {
                                string message = StringResources.bo + " Known value: " + sides[1].Substring(0, i + 1) + ".";
                                this.Messages.Add(new ParseMessage(StringResources.bh, message));
                                throw new ParseException(message);
                            }
                            separator = i;
                        }
                        else if (sides[1].Substring(i, 1) == ")")
                        {
                            if (end != -1)
                            {
                                string message = StringResources.bo + " Known value: " + sides[1].Substring(0, i + 1) + ".";
                                this.Messages.Add(new ParseMessage(StringResources.bh, message));
                                throw new ParseException(message);
                            }
                            if (separator != -1)
                            {
                                end = i;
                            }
                        }
                        else if (sides[1].Substring(i, 1) == "(" && end != -1 && separator != -1)
                        {
                            start = i;
                        }
                        if (start != -1)
                        {
                            break;
                        }
                    }
                    if (start == -1)
                    {
                        string message = StringResources.bo + " Known value: " + sides[1] + ".";
                        this.Messages.Add(new ParseMessage(StringResources.bh, message));
                        throw new ParseException(message);
                    }
                    // head runs from the start through the separator character and tail from the
                    // terms' '(' to the end; each must parse as a bracketed token delimited by '('
                    // and that character, and their inner texts become the block and the new right
                    // side.
                    ParsedToken head = new ParsedToken(sides[1].Substring(0, separator + 1), "(", StringTable.a(24609));
                    ParsedToken tail = new ParsedToken(sides[1].Substring(start, sides[1].Length - start), "(", StringTable.a(24609));
                    if (head.FindFirst() != 1)
                    {
                        string message = StringResources.bo + " The vector of parameters for the utility is " + sides[1].Substring(0, separator + 1) + ".";
                        this.Messages.Add(new ParseMessage(StringResources.bh, message));
                        throw new ParseException(message);
                    }
                    if (tail.FindFirst() != 1)
                    {
                        string message = StringResources.bo + " The choice set is " + sides[1].Substring(start, sides[1].Length - start) + ".";
                        this.Messages.Add(new ParseMessage(StringResources.bh, message));
                        throw new ParseException(message);
                    }
                    block = head.Inner.Trim();
                    sides[1] = tail.Inner.Trim();
                }
                // Terms are parsed before the block; a true result marks this utility as having a
                // fixed term.
                if (this.ParseAlternativeGroup(sides, position, ref spec, alternatives, parameters, usedAlternatives))
                {
                    fixedCount++;
                    flags[position - 1] = true;
                }
                // An empty block, as for a segment without the leading bracket, skips block
                // parsing.
                if (block.Length > 0)
                {
                    this.ParseParameterBlock(block, position, ref spec, alternatives, parameters, usedBlocks, blockParameters);
                }
                position++;
            }
            else
            {
                string message = StringResources.bo + " Known value: " + text + ".";
                this.Messages.Add(new ParseMessage(StringResources.bp, message));
                throw new ParseException(message);
            }
        }
        // Both counts take the number of entries in parameters, so a dummy-coded block level
        // counts once even though it adds two column entries.
        spec.ColumnCount = parameters.Count;
        spec.RowCount = parameters.Count;

        // Counts alternatives for which b() returns false; more than one such alternative is
        // rejected.
        int unusedCount = 0;
        foreach (NamedAlternative alternative in alternatives)
        {
            if (!alternative.b())
            {
                unusedCount++;
            }
        }
        if (unusedCount > 1)
        {
            this.Messages.Add(new ParseMessage(StringResources.bb, StringResources.ba));
            throw new ParseException(StringResources.ba);
        }
        // If every utility holds a fixed term the spec is rejected, so at least one utility must
        // be free of them.
        if (fixedCount == segments.Length)
        {
            this.Messages.Add(new ParseMessage(StringResources.bd, StringResources.bc));
            throw new ParseException(StringResources.bc);
        }
        spec.ActiveFlags = flags;
    }

    /// <summary>
    /// Parses one parameter block of the form head*factor*factor, where the head is a name
    /// optionally followed by ':' and a settings list. A new name creates one Parameter per
    /// combination of the factors' distinct values in spec.Basis; a name seen before may appear
    /// again only as its bare name. Square brackets may appear in the head but may not nest, and a
    /// '*' inside them does not split.
    /// </summary>
    public void ParseParameterBlock(string block, int position, ref ModelSpec spec, List<NamedAlternative> alternatives, Dictionary<string, Parameter> parameters, Dictionary<string, int> usedBlocks, Dictionary<string, Parameter> blockParameters)
    {
        bool outside = true;
        int index = 0;
        // The loop leaves index at the first '*' outside brackets, or at block.Length when there
        // is none.
        for (; index < block.Length; index++)
        {
            if (block.Substring(index)[0] == '[')
            {
                if (outside)
                {
                    outside = false;
                }
                else
                {
                    string message = StringResources.bk + " Known value: " + block + ".";
                    this.Messages.Add(new ParseMessage(StringResources.bl, message));
                    throw new ParseException(message);
                }
            }
            else if (block.Substring(index)[0] == ']')
            {
                if (!outside)
                {
                    outside = true;
                }
                else
                {
                    string message = StringResources.bk + " Known value: " + block + ".";
                    this.Messages.Add(new ParseMessage(StringResources.bl, message));
                    throw new ParseException(message);
                }
            }
            else if (block.Substring(index)[0] == '*')
            {
                if (outside)
                {
                    break;
                }
            }
        }
        string head = block.Substring(0, index);
        string[] factors = new string[0];
        // Example: "head*x*y" gives head "head" and factors ["x", "y"]; a doubled "**" or a
        // trailing '*' leaves an empty factor and is rejected.
        if (index < block.Length)
        {
            factors = block.Substring(index + 1, block.Length - index - 1).Split(new char[]{'*'});
            for (int i = 0; i < factors.Length; i++)
            {
                if (factors[i].Length == 0)
                {
                    string message = StringResources.bk + " Known value: " + block + ".";
                    this.Messages.Add(new ParseMessage(StringResources.bl, message));
                    throw new ParseException(message);
                }
            }
        }
        string name = "";
        string settings = "";
        // Delimiters are ':' and '.'. A result of 1 gives the name before ':' and the lowercased
        // settings between the delimiters, 7 means a bare name, 6 is rejected, and any other
        // result leaves name empty so the check below fails.
        ParsedToken token = new ParsedToken(head, ":", ".");
        int kind = token.FindFirst();
        if (kind == 1)
        {
            name = head.Substring(0, head.IndexOf(":"));
            settings = token.Inner.Trim().ToLower();
        }
        else if (kind == 7)
        {
            name = head;
        }
        else if (kind == 6)
        {
            string message = StringResources.bk + StringTable.a(83256) + block + ".";
            this.Messages.Add(new ParseMessage(StringResources.bl, message));
            throw new ParseException(message);
        }
        if (name == "")
        {
            string message = StringResources.bk + StringTable.a(83226) + block + ".";
            this.Messages.Add(new ParseMessage(StringResources.bl, message));
            throw new ParseException(message);
        }
        // A repeated block name acts only as a reference: giving settings or factors again is
        // logged and the block is skipped without throwing, and a bare reference returns having
        // added nothing.
        if (blockParameters.ContainsKey(name.ToLower()))
        {
            if (settings.Length != 0)
            {
                string message = StringResources.bm + StringTable.a(83298) + block + ".";
                this.Messages.Add(new ParseMessage(StringResources.bn, message));
                return;
            }
            if (factors.Length != 0)
            {
                string message = StringResources.bm + StringTable.a(83283) + block + ".";
                this.Messages.Add(new ParseMessage(StringResources.bn, message));
                return;
            }
        }
        else
        {
            if (settings.Length == 0)
            {
                string message = StringResources.bk + StringTable.a(83333) + block + ".";
                this.Messages.Add(new ParseMessage(StringResources.bl, message));
                throw new ParseException(message);
            }
            if (factors.Length == 0)
            {
                string message = StringResources.bk + StringTable.a(83454) + block + ".";
                this.Messages.Add(new ParseMessage(StringResources.bl, message));
                throw new ParseException(message);
            }
            // count is the product of the factors' distinct-value counts in Basis: factors with 3
            // and 4 values give 12 levels, each becoming its own parameter. A negative running
            // product is rejected.
            int count = 1;
            for (int i = 0; i < factors.Length; i++)
            {
                count *= spec.Basis.CountDistinctValues(factors[i]);
                if (count < 0)
                {
                    string message = StringResources.bk + StringTable.a(83413) + factors[i] + ".";
                    this.Messages.Add(new ParseMessage(StringResources.bl, message));
                    throw new ParseException(message);
                }
            }
            // Settings must have exactly three comma parts; only the first, the coding type, is
            // read here.
            string[] settingParts = settings.Split(new char[]{','});
            if (settingParts.Length != 3)
            {
                string message = StringResources.bk + StringTable.a(82994) + settings + ".";
                this.Messages.Add(new ParseMessage(StringResources.bl, message));
                throw new ParseException(message);
            }
            bool isDummy = false;
            int precision = 1;
            // The string-table value selects dummy coding with precision 3, "continuous" gives
            // precision 1, and any other coding is rejected. The comparison is case-sensitive, but
            // the settings were lowercased earlier.
            if (string.Compare(settingParts[0].Trim(), StringTable.a(1388)) == 0)
            {
                isDummy = true;
                precision = 3;
            }
            else
            {
                if (string.Compare(settingParts[0].Trim(), "continuous") != 0)
                {
                    string message = StringResources.bk + StringTable.a(83066) + settingParts[0].Trim() + ".";
                    this.Messages.Add(new ParseMessage(StringResources.bl, message));
                    throw new ParseException(message);
                }
                isDummy = false;
            }
            // Every parameter from a block gets RowIndexes entry 5, while terms from
            // ParseParameterTerm use their distribution code instead.
            int rowKind = 5;
            for (int level = 0; level < count; level++)
            {
                // Each level gets its own parameter, so labels and positions do not overwrite
                // each other.
                Parameter parameter = new Parameter(alternatives.Count);
                parameter.Enabled = true;
                parameter.Locked = false;
                parameter.Hidden = false;
                parameter.Precision = precision;
                parameter.Label = name + Convert.ToString(level);
                // MinLevel is the index the next ColumnIndexes entry will get. With 4 entries
                // already, a dummy level takes indexes 4 and 5, storing 5 at index 4 to point at
                // its partner and -1 at index 5, and gets MaxLevel 5. A continuous level takes one
                // entry of -1 and one null matrix slot.
                int column = spec.ColumnIndexes.Count;
                parameter.MinLevel = column;
                if (isDummy)
                {
                    spec.ColumnIndexes.Add(column + 1);
                    spec.ColumnIndexes.Add(-1);
                    spec.RowIndexes.Add(rowKind);
                    spec.RowIndexes.Add(rowKind);
                    // The same Parameter object is added to ExtraParameters for both entries, so
                    // after these lines its Label ends in " :R".
                    parameter.Label = name + Convert.ToString(level) + " :L";
                    spec.ExtraParameters.Add(parameter);
                    parameter.Label = name + Convert.ToString(level) + " :R";
                    spec.ExtraParameters.Add(parameter);
                    parameter.MaxLevel = column + 1;
                }
                else
                {
                    spec.ColumnIndexes.Add(-1);
                    spec.RowIndexes.Add(rowKind);
                    spec.ExtraParameters.Add(parameter);
                    spec.Matrices.Add(null);
                }
                spec.AddParameter(parameter);
                // The key is the label at this moment: name plus level for continuous coding, or
                // name plus level plus " :R" for dummy coding, such as "price0" or "price0 :R". A
                // key already present makes Dictionary.Add throw ArgumentException.
                parameters.Add(parameter.Label, parameter);
                // The first level is relabelled to the bare name and entered in blockParameters,
                // which is how later references to the block are recognised.
                if (level == 0)
                {
                    parameter.Label = name;
                    blockParameters.Add(name, parameter);
                }
            }
        }
    }

    /// <summary>
    /// Resolves the left side to an alternative, then parses each '+'-separated term of the right
    /// side through ParseParameterTerm with this utility's position. More than one fixed term in
    /// one utility is an error; the return value says whether there was one.
    /// </summary>
    public bool ParseAlternativeGroup(string[] sides, int position, ref ModelSpec spec, List<NamedAlternative> alternatives, Dictionary<string, Parameter> parameters, Dictionary<string, int> usedAlternatives)
    {
        string utilityValue = sides[0].Trim().ToLower();
        this.ResolveAlternative(utilityValue, alternatives, usedAlternatives);
        string[] terms = sides[1].Trim().Split('+');
        int fixedCount = 0;
        bool hasFixed = false;
        foreach (string term in terms)
        {
            string utility = term.Trim();
            if (this.ParseParameterTerm(utility, position, spec, alternatives, parameters))
            {
                fixedCount++;
                hasFixed = true;
            }
        }
        if (fixedCount > 1)
        {
            string message = StringResources.bi + " Known value: " + sides[1] + ".";
            this.Messages.Add(new ParseMessage(StringResources.bj, message));
            throw new ParseException(message);
        }
        return hasFixed;
    }

    /// <summary>
    /// Extracts the alternative name from the left side of a utility: the text between the
    /// two-character prefix and the first separator-table character. The separator must sit at
    /// index 3 or later, so the name has at least one character; with it at index 5, the name is
    /// characters 2 to 4. The name is matched case-insensitively against each NamedAlternative's
    /// evi.
    /// </summary>
    public Alternative ResolveAlternative(string text, List<NamedAlternative> alternatives, Dictionary<string, int> usedAlternatives)
    {
        text = text.Trim();
        text = text.ToLower();
        int index = text.IndexOf(StringTable.a(24609));
        if (index == -1 || index < 3)
        {
            string message = StringResources.bo + " Known value: " + text + ".";
            this.Messages.Add(new ParseMessage(StringResources.bp, message));
            throw new ParseException(message);
        }
        int start = 2;
        int length = index - start;
        string name = text.Substring(start, length);
        bool found = false;
        Alternative result = null;
        // On a match evj becomes the result and a() is called on that alternative before the
        // search stops.
        foreach (NamedAlternative alternative in alternatives)
        {
            if (alternative.evi.ToLower() == name.ToLower())
            {
                found = true;
                result = alternative.evj;
                alternative.a();
                break;
            }
        }
        if (!found)
        {
            string message = StringResources.bu + " Known value: " + name + ".";
            this.Messages.Add(new ParseMessage(StringResources.Constants, message));
            throw new ParseException(message);
        }
        // Checked after the match, so an unknown name is reported as unknown rather than as a
        // repeat.
        if (usedAlternatives.ContainsKey(name.ToLower()))
        {
            string message = StringResources.bw + " Known value: " + name + ".";
            this.Messages.Add(new ParseMessage(StringResources.bx, message));
            throw new ParseException(message);
        }
        usedAlternatives.Add(name.ToLower(), 0);
        return result;
    }

    /// <summary>
    /// Parses one utility term and registers or extends its Parameter. A single-factor term is
    /// either a name with a ':' setting, which must be blind, or a plain fixed term with an
    /// optional bracketed value. A term with '*' factors has a name, optional distribution settings
    /// and interaction factors. Returns true when the term is fixed.
    /// </summary>
    public bool ParseParameterTerm(string term, int position, ModelSpec spec, List<NamedAlternative> alternatives, Dictionary<string, Parameter> parameters)
    {
        string[] factors = term.Split('*');
        string name = "";
        // Defaults when a term gives no bracket: lower bound 0 and upper bound 0.1. Distribution
        // code 1 is kept for terms without distribution settings.
        double lowerBound = 0d;
        double upperBound = 0.1;
        bool hasBounds = false;
        List<string> interactions = new List<string>();
        bool isFixed = false;
        bool enabled = false;
        bool hidden = false;
        bool hasDistribution = false;
        int distribution = 1;
        if (factors.Length == 1)
        {
            ParsedToken token = new ParsedToken(term, ":", ".");
            int kind = token.FindFirst();
            // With a ':' part the only accepted setting is blind, giving distribution code 4 and a
            // hidden parameter that is not fixed.
            if (kind == 1)
            {
                hasDistribution = true;
                if (token.Inner.Trim().ToLower() == "blind")
                {
                    distribution = 4;
                    hidden = true;
                }
                else
                {
                    string message = StringResources.by + " Known value: " + name + ".";
                    this.Messages.Add(new ParseMessage(StringResources.bz, message));
                    throw new ParseException(message);
                }
                name = token.Outside.Trim();
            }
            else
            {
                if (kind != 7)
                {
                    string message = StringResources.ca + " Known value: " + name + ".";
                    this.Messages.Add(new ParseMessage(StringResources.cb, message));
                    throw new ParseException(message);
                }
                // A plain single-factor term is fixed. A bracket after the name, delimited by '('
                // and the separator-table character, supplies its value as the lower bound, while
                // the upper bound stays 0.1.
                isFixed = true;
                ParsedToken bracket = new ParsedToken(factors[0].Trim(), "(", StringTable.a(24609));
                if (bracket.FindFirst() == 1)
                {
                    string text = bracket.Inner.Trim().ToLower();
                    hasBounds = true;
                    lowerBound = Convert.ToDouble(text);
                }
                name = bracket.Outside.Trim();
                // A name that already belongs to a hidden parameter is treated as another use of
                // that hidden parameter rather than a fixed term, so it does not count toward the
                // one-fixed-term limit.
                if (parameters.ContainsKey(name.ToLower()) && parameters[name.ToLower()].Hidden)
                {
                    isFixed = false;
                    hidden = true;
                }
            }
        }
        else
        {
            if (factors.Length < 2)
            {
                string message = StringResources.ca + " Known value: " + name + ".";
                this.Messages.Add(new ParseMessage(StringResources.cb, message));
                throw new ParseException(message);
            }
            name = factors[0].Trim();
            ParsedToken token = new ParsedToken(name, ":", ".");
            int kind = token.FindFirst();
            // Settings may be bare, either "exp" or the string-table value, or bracketed with
            // exactly three values: the coding first, then lower and upper bounds. exp gives code
            // 2, the other value code 3, and anything else is rejected.
            if (kind == 1)
            {
                hasDistribution = true;
                string settings = token.Inner.Trim().ToLower();
                ParsedToken bracket = new ParsedToken(settings, "(", StringTable.a(24609));
                if (bracket.FindFirst() == 1)
                {
                    string[] values = bracket.Inner.Trim().ToLower().Split(new char[]{','});
                    if (values.Length != 3)
                    {
                        string message = StringResources.by + " Known value: " + name + StringTable.a(83037);
                        this.Messages.Add(new ParseMessage(StringResources.bz, message));
                        throw new ParseException(message);
                    }
                    hasBounds = true;
                    lowerBound = Convert.ToDouble(values[1]);
                    upperBound = Convert.ToDouble(values[2]);
                    settings = values[0];
                }
                if (settings == "exp")
                {
                    distribution = 2;
                }
                else
                {
                    if (!(settings == StringTable.a(1388)))
                    {
                        string message = StringResources.by + " Known value: " + name + ".";
                        this.Messages.Add(new ParseMessage(StringResources.bz, message));
                        throw new ParseException(message);
                    }
                    distribution = 3;
                }
                name = token.Outside.Trim();
            }
            else
            {
                if (kind != 7)
                {
                    string message = StringResources.ca + " Known value: " + name + ".";
                    this.Messages.Add(new ParseMessage(StringResources.cb, message));
                    throw new ParseException(message);
                }
                // Without settings, a bracketed value on the name sets only the lower bound; the
                // name is lowercased here before the bracket is read.
                ParsedToken bracket = new ParsedToken(name.Trim().ToLower(), "(", StringTable.a(24609));
                if (bracket.FindFirst() == 1)
                {
                    string text = bracket.Inner.Trim().ToLower();
                    hasBounds = true;
                    lowerBound = Convert.ToDouble(text);
                    name = bracket.Outside.Trim();
                }
            }
            // Factors after the first are kept, trimmed, as the interaction list recorded for this
            // position.
            for (int index = 1; index < factors.Length; index++)
            {
                interactions.Add(factors[index].Trim());
            }
        }
        // Lookup is by lowercased name, so "Price" and "price" are one parameter. An existing
        // parameter gets a level entry for this position; a fixed parameter reused in a non-fixed
        // term is rejected, after that entry has been added.
        if (parameters.ContainsKey(name.ToLower()))
        {
            Parameter parameter = parameters[name.ToLower()];
            parameter.AddLevelEntry(position, interactions);
            if (parameter.Locked && !isFixed)
            {
                string message = StringResources.cc + " Known value: " + term + ".";
                this.Messages.Add(new ParseMessage(StringResources.cd, message));
                throw new ParseException(message);
            }
        }
        else
        {
            // Enabled stays false for parameters created here, and Label keeps the case of its
            // first term while the dictionary key is lowercased.
            Parameter parameter = new Parameter(alternatives.Count);
            parameter.Label = name;
            parameter.Locked = isFixed;
            parameter.Hidden = hidden;
            parameter.Enabled = enabled;
            if (hasBounds)
            {
                parameter.LowerBound = lowerBound;
                parameter.UpperBound = upperBound;
                parameter.IsSet = hasBounds;
            }

            // Same column layout as ParseParameterBlock: a hidden parameter takes one entry
            // holding its own index, a distributed one a pair holding its partner's index and then
            // -1, and a plain one a single -1 plus a null matrix slot. RowIndexes entries carry
            // the distribution code: 4 hidden, 2 or 3 distributed, 1 plain.
            int column = spec.ColumnIndexes.Count;
            parameter.MinLevel = column;
            if (hidden)
            {
                spec.ColumnIndexes.Add(column);
                spec.RowIndexes.Add(distribution);
                spec.ExtraParameters.Add(parameter);
            }
            else if (hasDistribution)
            {
                spec.ColumnIndexes.Add(column + 1);
                spec.ColumnIndexes.Add(-1);
                spec.RowIndexes.Add(distribution);
                spec.RowIndexes.Add(distribution);
                spec.ExtraParameters.Add(parameter);
                spec.ExtraParameters.Add(parameter);
                parameter.MaxLevel = column + 1;
            }
            else
            {
                spec.ColumnIndexes.Add(-1);
                spec.RowIndexes.Add(distribution);
                spec.ExtraParameters.Add(parameter);
                spec.Matrices.Add(null);
            }
            // The first level entry is recorded before the parameter is registered with the spec.
            parameter.AddLevelEntry(position, interactions);
            spec.AddParameter(parameter);
            parameters.Add(name.ToLower(), parameter);
        }
        return isFixed;
    }

    /// <summary>
    /// The alg option is mandatory and must name, after trimming and with its case kept, a data set
    /// that Context.FindData returns; that set becomes Basis, whose distinct values later size the
    /// parameter blocks.
    /// </summary>
    public virtual void ParseSourceDesign(ModelSpec spec, Dictionary<string, string> options)
    {
        if (!options.ContainsKey("alg"))
        {
            this.Messages.Add(new ParseMessage(StringResources.x, StringResources.w));
            throw new ParseException(StringResources.w);
        }
        string text = options["alg"];
        text = text.Trim();
        if (text == "")
        {
            this.Messages.Add(new ParseMessage(StringResources.aa, StringResources.y));
            throw new ParseException(StringResources.y);
        }
        SampleSet source = this.Context.FindData(text);
        if (source == null)
        {
            string message = StringResources.ac + " Known value: " + text + ".";
            this.Messages.Add(new ParseMessage(StringResources.ad, message));
            throw new ParseException(message);
        }
        spec.Basis = source;
    }

    /// <summary>
    /// Each comma-separated pop entry is lowercased and passed to a new RestrictionRule through
    /// a(). ek() and AddBasisTerm run inside the try, so an EvaluationException from either is
    /// logged and rethrown with ex.a as the text. A comma cannot appear inside one rule, since the
    /// split takes every comma.
    /// </summary>
    public virtual void ParseRestrictionList(ModelSpec spec, Dictionary<string, string> options)
    {
        if (options.ContainsKey("pop"))
        {
            string[] entries = options["pop"].Split(new char[]{','});
            for (int index = 0; index < entries.Length; index++)
            {
                string text = entries[index];
                RestrictionRule rule = new RestrictionRule();
                rule.a(text.Trim().ToLower());
                try
                {
                    rule.ek();
                    spec.AddBasisTerm(rule);
                }
                catch (EvaluationException ex)
                {
                    this.Messages.Add(new ParseMessage(ParseMessage.Error, ex.a));
                    throw new ParseException(ex.a);
                }
            }
        }
    }

    /// <summary>
    /// Same handling as ParseRestrictionList, for col entries, which go to AddEffect instead.
    /// </summary>
    public virtual void ParseExclusionList(ModelSpec spec, Dictionary<string, string> options)
    {
        if (options.ContainsKey("col"))
        {
            string[] entries = options["col"].Split(new char[]{','});
            for (int index = 0; index < entries.Length; index++)
            {
                string text = entries[index];
                RestrictionRule rule = new RestrictionRule();
                rule.a(text.Trim().ToLower());
                try
                {
                    rule.ek();
                    spec.AddEffect(rule);
                }
                catch (EvaluationException ex)
                {
                    this.Messages.Add(new ParseMessage(ParseMessage.Error, ex.a));
                    throw new ParseException(ex.a);
                }
            }
        }
    }

    /// <summary>
    /// Each comma-separated weight entry is either one integer n, added as ProcessingOptions(n, n,
    /// true), or "from-to", added as (from, to, false): "3,5-8" adds (3, 3, true) and (5, 8,
    /// false). Because '-' splits, "-3" gives an empty first part and fails conversion.
    /// </summary>
    public virtual void ParseRangeList(ModelSpec spec, Dictionary<string, string> options)
    {
        if (options.ContainsKey("weight"))
        {
            string[] entries = options["weight"].Split(new char[]{','});
            for (int index = 0; index < entries.Length; index++)
            {
                string[] bounds = entries[index].Split(new char[]{'-'});
                try
                {
                    if (bounds.Length == 1)
                    {
                        int single = Convert.ToInt32(bounds[0].Trim());
                        ProcessingOptions range = new ProcessingOptions(single, single, true);
                        spec.AddLevel(range);
                    }
                    else
                    {
                        if (bounds.Length != 2)
                        {
                            // Thrown inside the try but not caught by the handlers below, so this
                            // message reaches the caller unchanged.
                            this.Messages.Add(new ParseMessage(ParseMessage.Error, "Unknown zone specification in 'weight'."));
                            throw new ParseException("Unknown zone specification in 'weight'.");
                        }
                        int from = Convert.ToInt32(bounds[0].Trim());
                        int to = Convert.ToInt32(bounds[1].Trim());
                        ProcessingOptions range2 = new ProcessingOptions(from, to, false);
                        spec.AddLevel(range2);
                    }
                }
                catch (FormatException ex)
                {
                    this.Messages.Add(new ParseMessage(ParseMessage.Error, "Wrong specification for weights in weight parameter."));
                    throw new ParseException("Wrong specification for weights in weight parameter.");
                }
                catch (OverflowException ex2)
                {
                    this.Messages.Add(new ParseMessage(ParseMessage.Error, "Wrong specification for weights in weight parameter."));
                    throw new ParseException("Wrong specification for weights in weight parameter.");
                }
            }
        }
    }

    /// <summary>
    /// rc, when present, must be non-empty after trimming and is stored with its case kept as
    /// DefaultName.
    /// </summary>
    public virtual void ParseLabel(ModelSpec spec, Dictionary<string, string> options)
    {
        if (options.ContainsKey("rc"))
        {
            string text = options["rc"].Trim();
            if (text == "")
            {
                this.Messages.Add(new ParseMessage(StringResources.af, StringResources.ae));
                throw new ParseException(StringResources.ae);
            }
            spec.DefaultName = text;
        }
    }

    /// <summary>
    /// Stores threads as an Int32 in Dimension with no range check; the exception filter covers the
    /// same two conversion failures as the other integer options.
    /// </summary>
    public bool ParseSeedOption(ModelSpec spec, Dictionary<string, string> options)
    {
        if (options.ContainsKey("threads"))
        {
            string text = options["threads"];
            int dimension;
            try
            {
                dimension = Convert.ToInt32(text);
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException)
            {
                this.Messages.Add(new ParseMessage(StringResources.ah, StringResources.ag));
                throw new ParseException(StringResources.ag);
            }
            spec.Dimension = dimension;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reads d as an integer from 0 to 12 into Precision; "13" or "-1" converts but is then
    /// rejected with a different message from a non-number.
    /// </summary>
    public bool ParseStageOption(ModelSpec spec, Dictionary<string, string> options)
    {
        if (options.ContainsKey("d"))
        {
            string text = options["d"];
            int precision;
            try
            {
                precision = Convert.ToInt32(text);
            }
            catch (FormatException ex)
            {
                this.Messages.Add(new ParseMessage(StringResources.ah, StringResources.ag));
                throw new ParseException(StringResources.ag);
            }
            catch (OverflowException ex2)
            {
                this.Messages.Add(new ParseMessage(StringResources.ah, StringResources.ag));
                throw new ParseException(StringResources.ag);
            }
            if (precision < 0 || precision > 12)
            {
                this.Messages.Add(new ParseMessage(StringResources.aj, StringResources.ai));
                throw new ParseException(StringResources.ai);
            }
            spec.Precision = precision;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reads r as a real that must be strictly positive, stored in Precision3: "0" and "-0.5" are
    /// rejected, "0.001" is accepted.
    /// </summary>
    public bool ParsePositiveReal(ModelSpec spec, Dictionary<string, string> options)
    {
        if (options.ContainsKey("r"))
        {
            string text = options["r"];
            double value;
            try
            {
                value = Convert.ToDouble(text);
            }
            catch (FormatException ex)
            {
                this.Messages.Add(new ParseMessage(StringResources.cz, StringResources.cy));
                throw new ParseException(StringResources.cy);
            }
            catch (OverflowException ex2)
            {
                this.Messages.Add(new ParseMessage(StringResources.cz, StringResources.cy));
                throw new ParseException(StringResources.cy);
            }
            if (value <= 0.0)
            {
                this.Messages.Add(new ParseMessage(StringResources.br, StringResources.bq));
                throw new ParseException(StringResources.bq);
            }
            spec.Precision3 = value;
            return true;
        }
        return false;
    }

    /// <summary>
    /// As with the other presence flags, only the key matters: cw sets IsSymmetric even with an
    /// empty value.
    /// </summary>
    public bool ApplyRequiredFlag(ModelSpec spec, Dictionary<string, string> options)
    {
        if (options.ContainsKey("cw"))
        {
            spec.IsSymmetric = true;
            return true;
        }
        return false;
    }

    /// <summary>
    /// rp, like cw, is read only for its presence; any value is ignored.
    /// </summary>
    public bool ApplyOptionalFlag(ModelSpec spec, Dictionary<string, string> options)
    {
        if (options.ContainsKey("rp"))
        {
            spec.IsDirty = true;
            return true;
        }
        return false;
    }

    /// <summary>
    /// grouping is read only for its presence; any value is ignored.
    /// </summary>
    public bool ApplyExclusiveFlag(ModelSpec spec, Dictionary<string, string> options)
    {
        if (options.ContainsKey("grouping"))
        {
            spec.UseSymmetry = true;
            return true;
        }
        return false;
    }

    /// <summary>
    /// generators is read only for its presence; any value is ignored.
    /// </summary>
    public bool ApplyLimitFlag(ModelSpec spec, Dictionary<string, string> options)
    {
        if (options.ContainsKey("generators"))
        {
            spec.IsWeighted = true;
            return true;
        }
        return false;
    }

    /// <summary>
    /// optimalitygroup must be non-empty after trimming and becomes Description; BuildLookup splits
    /// this key on '=' even on a line containing "&lt;-".
    /// </summary>
    public virtual void ParseTitle(ModelSpec spec, Dictionary<string, string> options)
    {
        if (options.ContainsKey("optimalitygroup"))
        {
            string text = options["optimalitygroup"];
            text = text.Trim();
            if (text == "")
            {
                this.Messages.Add(new ParseMessage(StringResources.ab, StringResources.z));
                throw new ParseException(StringResources.z);
            }
            spec.Description = text;
        }
    }

    /// <summary>
    /// Converts each comma part of major to an Int32, in order, into a new list that replaces
    /// IndexList. Parts are not trimmed, which Convert.ToInt32 tolerates; an empty part, as in
    /// "1,,2", fails and stops parsing.
    /// </summary>
    public void ParseIntegerList(ModelSpec spec, Dictionary<string, string> options)
    {
        if (options.ContainsKey("major"))
        {
            string[] entries = options["major"].Split(new char[]{','});
            List<int> list = new List<int>();
            for (int index = 0; index < entries.Length; index++)
            {
                try
                {
                    int value = Convert.ToInt32(entries[index]);
                    list.Add(value);
                }
                catch (FormatException ex)
                {
                    this.Messages.Add(new ParseMessage(StringResources.bt, StringResources.bs));
                    throw new ParseException(StringResources.bs);
                }
                catch (OverflowException ex2)
                {
                    this.Messages.Add(new ParseMessage(StringResources.bt, StringResources.bs));
                    throw new ParseException(StringResources.bs);
                }
            }
            spec.IndexList = list;
        }
    }

    /// <summary>
    /// Turns each line into a key and a value. The key is the trimmed text before the first
    /// separator; the value is the trimmed rest, or empty when nothing follows or no separator
    /// exists. Lines whose key begins with "utility" go to blocks; every other key must be a
    /// registered token and may appear only once.
    /// </summary>
    public override Dictionary<string, string> BuildLookup(List<string> lines, Dictionary<string, List<ParsedPair>> blocks)
    {
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        foreach (string line in lines)
        {
            bool isKeyA = false;
            bool isAll = false;
            bool isKeyB = false;
            bool isAlg = false;
            bool isDisplay = false;
            bool isKeyC = false;
            bool isDesign = false;
            bool isKeyD = false;
            bool isKeyE = false;
            bool isOptimalityGroup = false;

            // Flags lines starting with certain option names, some taken from the string table;
            // those lines split on '=' even when they hold "<-". The test is on the raw line and
            // is case-sensitive.
            if (line.StartsWith(StringTable.a(61975)))
            {
                isKeyA = true;
            }
            else if (line.StartsWith("all"))
            {
                isAll = true;
            }
            else if (line.StartsWith(StringTable.a(62057)))
            {
                isKeyB = true;
            }
            else if (line.StartsWith("alg"))
            {
                isAlg = true;
            }
            else if (line.StartsWith("display"))
            {
                isDisplay = true;
            }
            else if (line.StartsWith(StringTable.a(3748)))
            {
                isKeyC = true;
            }
            else if (line.StartsWith("design"))
            {
                isDesign = true;
            }
            else if (line.StartsWith(StringTable.a(3155)))
            {
                isKeyD = true;
            }
            else if (line.StartsWith(StringTable.a(3160)))
            {
                isKeyE = true;
            }
            else if (line.StartsWith("optimalitygroup"))
            {
                isOptimalityGroup = true;
            }
            char separator;
            // Separator choice: '=' when the line has no "<-" or starts with a flagged name,
            // otherwise ':'. So "alg = x <- y" splits at '=', while an unflagged line containing
            // "<-" splits at its first ':'.
            if (line.IndexOf("<-") == -1 || isKeyA || isAll || isKeyB || isAlg || isDisplay || isKeyC || isDesign || isKeyD || isKeyE || isOptimalityGroup)
            {
                separator = '=';
            }
            else
            {
                separator = ':';
            }
            int index = line.IndexOf(separator);
            string key = "";
            string value = "";
            // A line with no separator is all key with an empty value, which suits the presence
            // flags such as HW or cw.
            if (index == -1)
            {
                key = line.Trim();
            }
            else
            {
                key = line.Substring(0, index).Trim();
                if (line.Length > index + 1)
                {
                    value = line.Substring(index + 1).Trim();
                }
            }
            // Keys match the registered tokens whatever their case; the registered spelling is
            // kept, because the Apply methods look the mixed-case tokens up under that spelling.
            string lowerKey = this.Tokens.Find(token => token.ToLower() == key.ToLower()) ?? key.ToLower();

            string lowerLine = line.ToLower();
            // A utility key sends the lowercased line, with its first five characters removed, to
            // ParsedPair.ParsePair with ':' as the separator; the pairs build up in order under
            // blocks["utility"].
            if (lowerKey.StartsWith("utility"))
            {
                string content = lowerLine.Remove(0, 5);
                ParsedPair pair = new ParsedPair();
                pair.ParsePair(content, this.Messages, ':');
                if (!blocks.ContainsKey("utility"))
                {
                    blocks.Add("utility", new List<ParsedPair>());
                }
                blocks["utility"].Add(pair);
            }
            else
            {
                // An unknown key stops parsing; the message quotes the key as written.
                if (!this.IsKnownToken(lowerKey))
                {
                    string message = StringResources.dh + " Known value: " + key + ".";
                    this.Messages.Add(new ParseMessage(StringResources.di, message));
                    throw new ParseException(message);
                }
                // A second line for the same option, in any case, is rejected, since both map to
                // one registered spelling.
                if (dictionary.ContainsKey(lowerKey))
                {
                    string message = StringResources.dj + " Known value: " + key + ".";
                    this.Messages.Add(new ParseMessage(StringResources.dk, message));
                    throw new ParseException(message);
                }
                // The dictionary is keyed by the registered token, and every lookup elsewhere
                // indexes it with that exact string.
                dictionary.Add(lowerKey, value);
            }
        }
        return dictionary;
    }

    /// <summary>
    /// Registers the option names BuildLookup accepts. Each token is stored with the spelling the
    /// option methods use as a dictionary key, so mixed-case entries such as RemoteSeed and HWtype
    /// must match those methods exactly. "utility" is listed too, although BuildLookup routes its
    /// lines to blocks before any token check.
    /// </summary>
    protected override void Initialize()
    {
        this.Tokens.Add("supppush");
        this.Tokens.Add("alternatives");
        this.Tokens.Add("wtp");
        this.Tokens.Add("utility");
        this.Tokens.Add("model");
        this.Tokens.Add("alg");
        this.Tokens.Add("rc");
        this.Tokens.Add("dummycov");
        this.Tokens.Add("display");
        this.Tokens.Add("initialgrid");
        this.Tokens.Add("ps");
        this.Tokens.Add("generators");
        this.Tokens.Add("initialsample");
        this.Tokens.Add("optimalitygroup");
        // Users may write these names in any case; BuildLookup maps them back to the spelling
        // given here.
        this.Tokens.Add("RemoteSeed");
        this.Tokens.Add("Randomization");
        this.Tokens.Add("FWImprovedSeed");
        this.Tokens.Add("DiagSample");
        this.Tokens.Add("design");
        this.Tokens.Add("HWTol");
        this.Tokens.Add("HWMaxIter");
        this.Tokens.Add("rp");
        this.Tokens.Add("grouping");
        this.Tokens.Add("cw");
        this.Tokens.Add("major");
        this.Tokens.Add("HWCores");
        this.Tokens.Add("suppseed");
        this.Tokens.Add("r");
        this.Tokens.Add("pop");
        this.Tokens.Add("col");
        this.Tokens.Add("weight");
        this.Tokens.Add("HWIterative");
        this.Tokens.Add("HW");
        this.Tokens.Add("d");
        this.Tokens.Add("threads");
        this.Tokens.Add("HWtype");
        this.Tokens.Add("HWIntervalSize");
    }
}
