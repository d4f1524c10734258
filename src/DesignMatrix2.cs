/*
 * Builds a filtered, compacted design matrix from a SampleSet of named numeric columns, guided by
 * the ModelSpec's column names and parameters. Build fixes the order: check reserved names, read
 * run lengths, levels and choices over all rows, build rowMask, then re-read those columns for
 * kept rows only. After that it reads weights and groups, computes responses and validates runs.
 * rowMask, RowCount and RunLengths are shared state between these steps, so their order matters.
 * Errors are appended to messages and raised as ParseException, while duplicate-name and
 * dropped-row notices are only appended. The Build*Table methods summarise the finished Responses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Ngene;

public class DesignMatrix2
{
    /// <summary>
    /// Reference to the parameters box with the column headings.
    /// </summary>
    public ModelSpec Spec;

    /// <summary>
    /// Only stores the spec; every array stays null until Build runs.
    /// </summary>
    public DesignMatrix2(ModelSpec spec) { this.Spec = spec; }

    /// <summary>
    /// One flag per source row (samples.MinLength long), set by FilterRows. Later steps use it to
    /// map source rows to compacted rows.
    /// </summary>
    protected bool[] rowMask;

    /// <summary>
    /// Gets the number of parameters.
    /// </summary>
    public int FactorCount
    {
        get
        {
            // This count is also the width of Responses.
            return this.Spec.Parameters.Count;
        }
    }

    private int rowCount;
    /// <summary>
    /// Gets or sets the number of rows.
    /// </summary>
    public int RowCount { get { return rowCount; } set { rowCount = value; } }

    private int[] runLengths;
    /// <summary>
    /// Per row, the length of the run that row belongs to; each run's length is read from its first
    /// row.
    /// </summary>
    public int[] RunLengths { get { return runLengths; } set { runLengths = value; } }

    private int[] levelAssignments;
    /// <summary>
    /// Gets or sets the alternatives column
    /// </summary>
    public int[] PrimaryLevels { get { return levelAssignments; } set { levelAssignments = value; } }

    public int[] LevelAssignments { get { return levelAssignments; } set { levelAssignments = value; } }

    private double[,] responses;
    /// <summary>
    /// Gets or sets the design data column
    /// </summary>
    public double[,] Responses { get { return responses; } set { responses = value; } }

    private double[] choices;
    /// <summary>
    /// Gets or sets the choice outcome (y/n, selected/not selected etc.) column
    /// </summary>
    public double[] ChoiceColumn { get { return choices; } set { choices = value; } }

    public double[] Choice { get { return choices; } set { choices = value; } }

    private double[] weights;
    /// <summary>
    /// Gets or sets the weights column
    /// </summary>
    public double[] Weight { get { return weights; } set { weights = value; } }

    private int[] includedColumns;
    public int[] IncludedColumns { get { return includedColumns; } set { includedColumns = value; } }

    private int completeRuns;
    public int CompleteRuns { get { return completeRuns; } set { completeRuns = value; } }

    private int groupCount;
    public int GroupCount { get { return groupCount; } set { groupCount = value; } }

    private int runCount;
    public int RunCount { get { return runCount; } set { runCount = value; } }

    /// <summary>
    /// With 10 runs and LevelIndex 3 this gives 30; RunCount includes runs that FilterRows dropped.
    /// </summary>
    public int ExpandedRunCount
    {
        get
        {
            return this.RunCount * this.Spec.LevelIndex;
        }
    }

    private int[] groupSizes;
    public int[] GroupSizes { get { return this.groupSizes; } set { this.groupSizes = value; } }

    private int[] repeatCounts;
    public int[] RepeatCounts { get { return this.repeatCounts; } set { this.repeatCounts = value; } }

    /// <summary>
    /// Number of consecutive blocks of equal ids in the Prefix column, set by ReadGroups.
    /// </summary>
    public int DistinctLevels;

    private int[] levelOffsets;
    public int[] LevelOffsets { get { return this.levelOffsets; } set { this.levelOffsets = value; } }

    private int processedRuns;
    public int ProcessedRuns { get { return this.processedRuns; } set { this.processedRuns = value; } }

    /// <summary>
    /// The first three reads pass allRows true because rowMask does not exist yet, and FilterRows
    /// needs those full-length arrays. Setting RowCount to MinLength first lets FilterRows'
    /// missing-value pass cover every source row.
    /// </summary>
    public void Build(ref List<ParseMessage> messages, SampleSet samples, List<Condition2> excludeConditions, List<Condition2> includeConditions, List<ProcessingOptions> ranges) {
        this.CheckReservedNames(messages, samples);
        this.RowCount = samples.MinLength;
        this.ReadRunLengths(messages, samples, true);
        this.ReadLevelAssignments(messages, samples, true);
        this.ReadChoices(messages, samples, true);
        this.FilterRows(messages, samples, excludeConditions, includeConditions, ranges);
        this.FillIncludedColumns(messages, samples);
        // Now that rowMask exists, these calls replace the full-length arrays with ones compacted
        // to the kept rows. They must precede ReadGroups and FillResponses, which index the
        // compacted arrays.
        this.ReadRunLengths(messages, samples, false);
        this.ReadLevelAssignments(messages, samples, false);
        this.ReadChoices(messages, samples, false);
        this.ReadWeights(messages, samples);
        this.ReadGroups(messages, samples);
        this.FillResponses(messages, samples);
        this.ValidateRuns(messages);
    }

    /// <summary>
    /// Maps each kept row to its source index plus two, so a mask of [true, false, true] gives [2,
    /// 4]; ValidateRuns quotes these numbers in its messages. This relies on RowCount matching the
    /// number of true flags, which FilterRows ensures.
    /// </summary>
    private void FillIncludedColumns(List<ParseMessage> messages, SampleSet samples) {
        this.IncludedColumns = new int[this.RowCount];
        int i = 0;
        for (int j = 0; j < samples.MinLength; j++) {
            if (this.rowMask[j]) {
                this.IncludedColumns[i] = j + 2;
                i++;
            }
        }
    }

    /// <summary>
    /// Walks compacted rows run by run, taking each run's length from its first row and counting
    /// runs in processedRuns. Each row's level must lie in 1..LevelIndex and not repeat within the
    /// run. Each row's own run length must also lie in 1..LevelIndex. The first failure adds a
    /// message and throws.
    /// </summary>
    private void ValidateRuns(List<ParseMessage> messages) {
        int i = 0;
        this.processedRuns = 0;
        while (i < this.RowCount) {
            this.processedRuns++;
            int runLength = this.RunLengths[i];
            int runEnd = i + runLength;
            int levelCount = this.Spec.LevelIndex;
            // Reset for each run, so level 2 may appear once in every run but not twice in one.
            bool[] seen = new bool[levelCount];
            for (int k = 0; k < levelCount; k++) {
                seen[k] = false;
            }
            double choiceSum = 0;
            bool allInactive = true;
            for (int row = i; row < runEnd; row++) {
                int level = this.LevelAssignments[row];
                if (level < 1 || level > this.Spec.LevelIndex) {
                    string text = StringResources.cm + " §" + this.LevelAssignments[row].ToString() + StringTable.a(39993) + StringResources.da + StringTable.a(19753) + this.IncludedColumns[row].ToString() + StringTable.a(2841) + StringResources.db + " §" + this.Spec.Title + "§.";
                    messages.Add(new ParseMessage(StringResources.cn, text));
                    throw new ParseException(text);
                }
                if (seen[level - 1]) {
                    string text2 = StringResources.co + StringTable.a(19753) + StringResources.da + StringTable.a(19753) + this.IncludedColumns[row].ToString() + StringTable.a(2841) + StringResources.db + " §" + this.Spec.Title + "§.";
                    messages.Add(new ParseMessage(StringResources.cp, text2));
                    throw new ParseException(text2);
                }
                seen[level - 1] = true;
                // allInactive stays true only while every level seen in the run has its
                // ActiveFlags entry set.
                if (!this.Spec.ActiveFlags[level - 1]) {
                    allInactive = false;
                }
                if (this.RunLengths[row] < 1 || this.RunLengths[row] > this.Spec.LevelIndex) {
                    string text3 = StringResources.cq + " §" + this.RunLengths[row].ToString() + StringTable.a(39993) + StringResources.da + StringTable.a(19753) + this.IncludedColumns[row].ToString() + StringTable.a(2841) + StringResources.db + " §" + this.Spec.Label2 + "§.";
                    messages.Add(new ParseMessage(StringResources.cr, text3));
                    throw new ParseException(text3);
                }
                choiceSum += Choice[row];
            }
            // Choices must sum to 1 within 0.001: 0, 1, 0 passes; 1, 1, 0 or all zeros fails. If
            // the first row's run length is below 1, no row is visited and the sum 0 fails here,
            // so the outer loop always advances or throws.
            if (Math.Abs(choiceSum - 1) > 0.001) {
                string text4 = StringResources.cs + StringTable.a(19753) + StringResources.da + StringTable.a(19753) + this.IncludedColumns[i].ToString();
                messages.Add(new ParseMessage(StringResources.ct, text4));
                throw new ParseException(text4);
            }
            // A run whose levels all have ActiveFlags set is rejected.
            if (allInactive) {
                string text5 = StringResources.cu + StringTable.a(19753) + StringResources.da + StringTable.a(19753) + this.IncludedColumns[i].ToString();
                messages.Add(new ParseMessage(StringResources.cv, text5));
                throw new ParseException(text5);
            }
            i += runLength;
        }
    }

    /// <summary>
    /// Checks the run-length, level, choice and weight column names, and every attribute name used
    /// by unlocked parameters, with samples.HasDuplicate. Each hit only adds a notice and does not
    /// stop the build.
    /// </summary>
    private void CheckReservedNames(List<ParseMessage> messages, SampleSet samples) {
        string runName = this.Spec.Label2.ToLower();
        if (samples.HasDuplicate(runName)) {
            string text = StringResources.ce + " §" + this.Spec.Label2 + "§.";
            messages.Add(new ParseMessage(StringResources.cf, text));
        }
        string levelName = this.Spec.Title.ToLower();
        if (samples.HasDuplicate(levelName)) {
            string text2 = StringResources.ce + " §" + this.Spec.Title + "§.";
            messages.Add(new ParseMessage(StringResources.cf, text2));
        }
        string choiceName = this.Spec.Caption.ToLower();
        if (samples.HasDuplicate(choiceName)) {
            string text3 = StringResources.ce + " §" + this.Spec.Caption + "§.";
            messages.Add(new ParseMessage(StringResources.cf, text3));
        }
        string weightName = this.Spec.DefaultName.ToLower();
        if (samples.HasDuplicate(weightName)) {
            string text4 = StringResources.ce + " §" + this.Spec.DefaultName + "§.";
            messages.Add(new ParseMessage(StringResources.cf, text4));
        }
        // Lowercased names already reported, so an attribute shared by several parameters or
        // levels is reported once.
        Dictionary<string, int> reported = new Dictionary<string, int>();
        for (int i = 0; i < this.FactorCount; i++) {
            Parameter parameter = this.Spec.Parameters[i];
            for (int j = 1; j <= this.Spec.LevelIndex; j++) {
                if (parameter.HasLevel(j)) {
                    if (!parameter.Locked) {
                        foreach (List<string> entry in parameter.GetLevelEntries(j)) {
                            foreach (string name in entry) {
                                string lowerOne = name.ToLower();
                                if (samples.HasDuplicate(lowerOne) && !reported.ContainsKey(lowerOne)) {
                                    string text5 = StringResources.ce + " §" + name + "§.";
                                    messages.Add(new ParseMessage(StringResources.cf, text5));
                                    reported.Add(lowerOne, 0);
                                }
                            }
                        }
                    }
                }
                else {
                    // For a level the parameter lacks, rows assigned that level get 0 in that
                    // parameter's column.
                    for (int k = 0; k < this.RowCount; k++) {
                        if (this.LevelAssignments[k] == j) {
                            this.Responses[k, i] = 0d;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts with every source row kept and removes rows outside all ranges, rows matching an
    /// exclude condition, rows failing an include condition, and rows with -999 in a used
    /// attribute. Whole runs that lost any row are then dropped, and RowCount is set to what
    /// remains. Each pass that removed rows adds an Info message with its count.
    /// </summary>
    private void FilterRows(List<ParseMessage> messages, SampleSet samples, List<Condition2> excludeConditions, List<Condition2> includeConditions, List<ProcessingOptions> ranges) {
        this.rowMask = new bool[samples.MinLength];
        for (int i = 0; i < samples.MinLength; i++) {
            this.rowMask[i] = true;
        }
        bool[] inRange = new bool[samples.MinLength];
        for (int i = 0; i < inRange.Length; i++) {
            inRange[i] = false;
        }
        // Ranges apply only when the list is non-empty; a row then stays only if some range covers
        // it. A range covers 1-based rows Index through Step, so Index 3 and Step 5 mark
        // zero-based rows 2, 3 and 4.
        if (ranges.Count > 0) {
            foreach (ProcessingOptions range in ranges) {
                if (range.IsActive) {
                    // Index and Step must each lie in 1..MinLength; otherwise an Error message is
                    // added and the build throws.
                    if (range.Index < 1 || range.Index > samples.MinLength) {
                        messages.Add(new ParseMessage(ParseMessage.Error, StringTable.a(39989) + range.Index.ToString()));
                        throw new ParseException(StringTable.a(39989) + range.Index.ToString());
                    }
                }
                if (range.Index < 1 || range.Index > samples.MinLength) {
                    messages.Add(new ParseMessage(ParseMessage.Error, StringTable.a(40001) + range.Index.ToString()));
                    throw new ParseException(StringTable.a(40001) + range.Index.ToString());
                }
                if (range.Step < 1 || range.Step > samples.MinLength) {
                    messages.Add(new ParseMessage(ParseMessage.Error, StringTable.a(40172) + range.Step.ToString()));
                    throw new ParseException(StringTable.a(40172) + range.Step.ToString());
                }
                for (int row = range.Index - 1; row <= range.Step - 1; row++) {
                    inRange[row] = true;
                }
            }
            int outsideCount = 0;
            for (int i = 0; i < inRange.Length; i++) {
                if (!inRange[i]) {
                    this.rowMask[i] = false;
                    outsideCount++;
                }
            }
            if (outsideCount > 0) {
                messages.Add(new ParseMessage(ParseMessage.Info, outsideCount.ToString() + StringTable.a(39734)));
            }
        }

        // The counter rises once per matching condition, so a row hit by two exclude conditions
        // adds 2, and already-removed rows still count. The include pass below counts the same
        // way.
        int excludedCount = 0;
        for (int i = 0; i < samples.MinLength; i++) {
            for (int j = 0; j < excludeConditions.Count; j++) {
                if (excludeConditions[j].en(samples, i)) {
                    this.rowMask[i] = false;
                    excludedCount++;
                }
            }
        }
        if (excludedCount > 0) {
            messages.Add(new ParseMessage(ParseMessage.Info, excludedCount.ToString() + StringTable.a(39791)));
        }

        int filteredCount = 0;
        for (int i = 0; i < samples.MinLength; i++) {
            for (int j = 0; j < includeConditions.Count; j++) {
                if (!includeConditions[j].en(samples, i)) {
                    this.rowMask[i] = false;
                    filteredCount++;
                }
            }
        }
        if (filteredCount > 0) {
            messages.Add(new ParseMessage(ParseMessage.Info, filteredCount.ToString() + StringTable.a(39752)));
        }

        // Uses the full-length LevelAssignments from the first read, bounded by RowCount, which
        // still equals MinLength. If level 2 of a parameter uses [[price, size]], a level-2 row
        // with size -999 is removed. A -999 in a column used only at other levels leaves the row
        // in.
        int missingCount = 0;
        for (int i = 0; i < this.FactorCount; i++) {
            Parameter parameter = this.Spec.Parameters[i];
            for (int j = 1; j <= this.Spec.LevelIndex; j++) {
                if (parameter.HasLevel(j) && !parameter.Locked) {
                    List<List<string>> entries = parameter.GetLevelEntries(j);
                    List<List<double[]>> entrySeries = new List<List<double[]>>();
                    foreach (List<string> entry in entries) {
                        List<double[]> series = new List<double[]>();
                        foreach (string name in entry) {
                            series.Add(samples.GetSeries(name.ToLower()));
                        }
                        entrySeries.Add(series);
                    }
                    for (int k = 0; k < this.RowCount; k++) {
                        if (this.LevelAssignments[k] == j) {
                            for (int entry = 0; entry < entries.Count; entry++) {
                                List<double[]> series = entrySeries[entry];
                                for (int s = 0; s < series.Count; s++) {
                                    if (series[s][k] == -999d) {
                                        this.rowMask[k] = false;
                                        missingCount++;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        if (missingCount > 0) {
            messages.Add(new ParseMessage(ParseMessage.Info, missingCount.ToString() + StringTable.a(39840)));
        }

        // Walks the full-length RunLengths from each run's first row; a length below 1 or a run
        // past the last row throws. If any row of a run was removed, all its rows are removed, and
        // the ones still kept add to droppedCount. So a 3-row run with one excluded row adds 2;
        // CompleteRuns counts only whole runs.
        this.RunCount = 0;
        this.CompleteRuns = 0;
        int droppedCount = 0;
        int start = 0;
        int keptRows = 0;
        while (start < samples.MinLength) {
            int runLength = this.runLengths[start];
            int runEnd = start + runLength;
            if (runLength < 1) {
                // The quoted row number is start + 2, matching the numbering used by
                // IncludedColumns.
                string text = StringResources.cq + " §" + runLength.ToString() + StringTable.a(39993) + StringResources.da + StringTable.a(19753) + (start + 2).ToString() + StringTable.a(2841) + StringResources.db + " §" + this.Spec.Label2 + "§.";
                messages.Add(new ParseMessage(StringResources.cr, text));
                throw new ParseException(text);
            }
            if (runEnd > samples.MinLength) {
                messages.Add(new ParseMessage(StringResources.cl, StringResources.ck));
                throw new ParseException(StringResources.ck);
            }
            bool incomplete = false;
            for (int k = start; k < runEnd; k++) {
                if (!this.rowMask[k]) {
                    incomplete = true;
                }
            }
            if (incomplete) {
                for (int k = start; k < runEnd; k++) {
                    if (this.rowMask[k]) {
                        droppedCount++;
                    }
                    this.rowMask[k] = false;
                }
            }
            else {
                keptRows += runLength;
                this.CompleteRuns++;
            }
            this.RunCount++;
            start += runLength;
        }
        if (droppedCount > 0) {
            messages.Add(new ParseMessage(ParseMessage.Info, droppedCount.ToString() + StringTable.a(39835)));
        }
        // keptRows equals the number of true flags left in rowMask, which the compacting reads and
        // FillIncludedColumns depend on.
        this.RowCount = keptRows;
    }

    /// <summary>
    /// Fills one column per parameter and one row per kept row. For each level j the parameter has,
    /// locked or hidden parameters get 1 on rows with level j. Otherwise each entry's attributes
    /// are multiplied and the products summed, so [[price, qty], [fee]] gives price*qty + fee.
    /// Levels the parameter lacks give 0.
    /// </summary>
    private void FillResponses(List<ParseMessage> messages, SampleSet samples) {
        this.Responses = new double[this.RowCount, this.FactorCount];
        for (int i = 0; i < this.FactorCount; i++) {
            Parameter pars = this.Spec.Parameters[i];
            for (int j = 1; j <= this.Spec.LevelIndex; j++) {
                if (pars.HasLevel(j)) {
                    if (pars.Locked || pars.Hidden) {
                        for (int k = 0; k < this.RowCount; k++) {
                            if (this.LevelAssignments[k] == j) {
                                this.Responses[k, i] = 1d;
                            }
                        }
                    }
                    else {
                        List<List<string>> entries = pars.GetLevelEntries(j);
                        List<List<double[]>> entrySeries = new List<List<double[]>>();

                        foreach (List<string> entry in entries) {
                            List<double[]> series = new List<double[]>();
                            foreach (string subLevel in entry) {
                                series.Add(samples.GetSeries(subLevel.ToLower()));
                            }
                            entrySeries.Add(series);
                        }

                        // colLoop counts kept rows only: k indexes the full-length series and
                        // colLoop indexes the compacted LevelAssignments and Responses. It must
                        // advance on every kept row, whether or not the level matches.
                        int colLoop = 0;
                        for (int k = 0; k < this.rowMask.Length; k++) {
                            if (this.rowMask[k]) {
                                if (this.LevelAssignments[colLoop] == j) {
                                    double sum = 0;
                                    for (int l = 0; l < entries.Count; l++) {
                                        List<double[]> series = entrySeries[l];
                                        double product = 1;
                                        for (int m = 0; m < series.Count; m++) {
                                             double[] values = series[m];
                                             product *= values[k];
                                        }
                                        sum += product;
                                    }

                                    this.Responses[colLoop, i] = sum;
                                }
                                colLoop++;
                            }
                        }
                    }
                }
                else {
                    for (int k = 0; k < this.RowCount; k++) {
                        if (this.LevelAssignments[k] == j) {
                            this.Responses[k, i] = 0d;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// With allRows true the array has one entry per series value; otherwise masked rows are copied
    /// in order into an array of RowCount. Convert.ToInt32 rounds to nearest with halves to even
    /// (2.5 becomes 2) and throws OverflowException outside int range. That exception, like a
    /// missing column, becomes a message plus ParseException.
    /// </summary>
    private void ReadRunLengths(List<ParseMessage> messages, SampleSet samples, bool allRows) {
        string name = this.Spec.Label2.ToLower();
        if (samples.HasSeries(name)) {
            double[] series = samples.GetSeries(name);
            if (allRows) {
                this.RunLengths = new int[series.Length];
            }
            else {
                this.RunLengths = new int[this.RowCount];
            }
            try {
                int k = 0;
                for (int i = 0; i < series.Length; i++) {
                    if (allRows || this.rowMask[i]) {
                        this.RunLengths[k] = Convert.ToInt32(series[i]);
                        k++;
                    }
                }
            }
            catch (FormatException) {
                string text = StringResources.cg + " §" + this.Spec.Label2 + "§.";
                messages.Add(new ParseMessage(StringResources.ch, text));
                throw new ParseException(text);
            }
            catch (OverflowException) {
                string text2 = StringResources.cg + " §" + this.Spec.Label2 + "§.";
                messages.Add(new ParseMessage(StringResources.ch, text2));
                throw new ParseException(text2);
            }
            return;
        }
        string text3 = StringResources.ci + " §" + this.Spec.Label2 + "§.";
        messages.Add(new ParseMessage(StringResources.cj, text3));
        throw new ParseException(text3);
    }

    /// <summary>
    /// Same pattern for the column named by Title, giving each row's level; ValidateRuns later
    /// checks the range 1..LevelIndex.
    /// </summary>
    private void ReadLevelAssignments(List<ParseMessage> messages, SampleSet samples, bool allRows) {
        string name = this.Spec.Title.ToLower();
        if (samples.HasSeries(name)) {
            double[] series = samples.GetSeries(name);
            if (allRows) {
                this.LevelAssignments = new int[series.Length];
            }
            else {
                this.LevelAssignments = new int[this.RowCount];
            }
            try {
                int k = 0;
                for (int i = 0; i < series.Length; i++) {
                    if (allRows || this.rowMask[i]) {
                        this.LevelAssignments[k] = Convert.ToInt32(series[i]);
                        k++;
                    }
                }
            }
            catch (FormatException) {
                string text = StringResources.cg + " §" + this.Spec.Title + "§.";
                messages.Add(new ParseMessage(StringResources.ch, text));
                throw new ParseException(text);
            }
            catch (OverflowException) {
                string text2 = StringResources.cg + " §" + this.Spec.Title + "§.";
                messages.Add(new ParseMessage(StringResources.ch, text2));
                throw new ParseException(text2);
            }
            return;
        }
        string text3 = StringResources.ci + " §" + this.Spec.Title + "§.";
        messages.Add(new ParseMessage(StringResources.cj, text3));
        throw new ParseException(text3);
    }

    /// <summary>
    /// Same pattern for the Caption column, kept as doubles; the values are only checked later as
    /// per-run sums.
    /// </summary>
    private void ReadChoices(List<ParseMessage> messages, SampleSet samples, bool allRows) {
        string name = this.Spec.Caption.ToLower();
        if (samples.HasSeries(name)) {
            double[] series = samples.GetSeries(name);
            if (allRows) {
                this.Choice = new double[series.Length];
            }
            else {
                this.Choice = new double[this.RowCount];
            }
            try {
                int k = 0;
                for (int i = 0; i < series.Length; i++) {
                    if (allRows || this.rowMask[i]) {
                        this.Choice[k] = Convert.ToDouble(series[i]);
                        k++;
                    }
                }
            }
            catch (FormatException) {
                string text = StringResources.cg + " §" + this.Spec.Caption + "§.";
                messages.Add(new ParseMessage(StringResources.ch, text));
                throw new ParseException(text);
            }
            catch (OverflowException) {
                string text2 = StringResources.cg + " §" + this.Spec.Caption + "§.";
                messages.Add(new ParseMessage(StringResources.ch, text2));
                throw new ParseException(text2);
            }
            return;
        }
        string text3 = StringResources.ci + " §" + this.Spec.Caption + "§.";
        messages.Add(new ParseMessage(StringResources.cj, text3));
        throw new ParseException(text3);
    }

    /// <summary>
    /// When IsLabelSet holds, weights come from the DefaultName column for masked rows, and a
    /// missing column throws; otherwise each kept row weighs 1. Both paths size the array by
    /// RowCount, so this must run after FilterRows.
    /// </summary>
    private void ReadWeights(List<ParseMessage> messages, SampleSet samples) {
        if (this.Spec.IsLabelSet) {
            string name = this.Spec.DefaultName.ToLower();
            if (samples.HasSeries(name)) {
                double[] series = samples.GetSeries(name);
                this.Weight = new double[this.RowCount];
                try {
                    int k = 0;
                    for (int i = 0; i < series.Length; i++) {
                        if (this.rowMask[i]) {
                            this.Weight[k] = Convert.ToDouble(series[i]);
                            k++;
                        }
                    }
                }
                catch (FormatException) {
                    string text = StringResources.cg + " §" + this.Spec.DefaultName + "§.";
                    messages.Add(new ParseMessage(StringResources.ch, text));
                    throw new ParseException(text);
                }
                catch (OverflowException) {
                    string text2 = StringResources.cg + " §" + this.Spec.DefaultName + "§.";
                    messages.Add(new ParseMessage(StringResources.ch, text2));
                    throw new ParseException(text2);
                }
                return;
            }
            string text3 = StringResources.ci + " §" + this.Spec.DefaultName + "§.";
            messages.Add(new ParseMessage(StringResources.cj, text3));
            throw new ParseException(text3);
        }
        else {
            this.Weight = new double[this.RowCount];
            for (int i = 0; i < this.RowCount; i++) {
                this.Weight[i] = 1d;
            }
        }
    }

    /// <summary>
    /// Prefix and Suffix name optional group columns: an empty name skips that column, otherwise it
    /// must exist. Ids are read for kept rows only.
    /// </summary>
    private void ReadGroups(List<ParseMessage> messages, SampleSet samples) {
        if (this.Spec.Prefix != "") {
            string name = this.Spec.Prefix.ToLower();
            if (samples.HasSeries(name)) {
                double[] series = samples.GetSeries(name);
                int[] groupIds = new int[this.RowCount];
                try {
                    int k = 0;
                    for (int i = 0; i < series.Length; i++) {
                        if (this.rowMask[i]) {
                            groupIds[k] = Convert.ToInt32(series[i]);
                            k++;
                        }
                    }
                }
                catch (FormatException) {
                    string text = StringResources.cg + " §" + this.Spec.Prefix + "§.";
                    messages.Add(new ParseMessage(StringResources.ch, text));
                    throw new ParseException(text);
                }
                catch (OverflowException) {
                    string text2 = StringResources.cg + " §" + this.Spec.Prefix + "§.";
                    messages.Add(new ParseMessage(StringResources.ch, text2));
                    throw new ParseException(text2);
                }
                // Scans run by run, jumping pos by each first row's run length, and groups
                // consecutive runs with equal ids; only the id on a run's first row is compared.
                // Every row in a block gets that block's number of runs. With 2-row runs and ids
                // 7,7,7,7,9,9, rows 0-3 get 2 and rows 4-5 get 1, and DistinctLevels becomes 2.
                this.RepeatCounts = new int[this.RowCount];
                int current = groupIds[0];
                int start = 0;
                int pos = 0;
                this.DistinctLevels = 0;
                while (pos < groupIds.Length) {
                    start = pos;
                    current = groupIds[pos];
                    this.DistinctLevels++;
                    int count = 0;
                    while (pos < groupIds.Length && groupIds[pos] == current) {
                        int runLength = this.RunLengths[pos];
                        pos += runLength;
                        count++;
                    }
                    for (int i = start; i < pos; i++) {
                        this.RepeatCounts[i] = count;
                    }
                }
            }
            else {
                string text3 = StringResources.ci + " §" + this.Spec.Prefix + "§.";
                messages.Add(new ParseMessage(StringResources.cj, text3));
                throw new ParseException(text3);
            }
        }
        if (this.Spec.Suffix != "") {
            string name = this.Spec.Suffix.ToLower();
            if (samples.HasSeries(name)) {
                double[] series = samples.GetSeries(name);
                int[] groupIds = new int[this.RowCount];
                try {
                    int k = 0;
                    for (int i = 0; i < series.Length; i++) {
                        if (this.rowMask[i]) {
                            groupIds[k] = Convert.ToInt32(series[i]);
                            k++;
                        }
                    }
                }
                catch (FormatException) {
                    string text = StringResources.cg + " §" + this.Spec.Suffix + "§.";
                    messages.Add(new ParseMessage(StringResources.ch, text));
                    throw new ParseException(text);
                }
                catch (OverflowException) {
                    string text2 = StringResources.cg + " §" + this.Spec.Suffix + "§.";
                    messages.Add(new ParseMessage(StringResources.ch, text2));
                    throw new ParseException(text2);
                }

                // Same block scan as the Prefix column, storing runs per block in GroupSizes and
                // the block count in GroupCount.
                this.GroupSizes = new int[this.RowCount];
                int current = groupIds[0];
                int start = 0;
                int pos = 0;
                this.GroupCount = 0;
                while (pos < groupIds.Length) {
                    start = pos;
                    current = groupIds[pos];
                    int count = 0;
                    while (pos < groupIds.Length && groupIds[pos] == current) {
                        int runLength = this.RunLengths[pos];
                        pos += runLength;
                        count++;
                    }
                    for (int i = start; i < pos; i++) {
                        this.GroupSizes[i] = count;
                    }
                    this.GroupCount++;
                }
                return;
            }

            string text3 = StringResources.ci + " §" + this.Spec.Suffix + "§.";
            messages.Add(new ParseMessage(StringResources.cj, text3));
            throw new ParseException(text3);
        }
    }

    /// <summary>
    /// Adds one row per parameter index below Spec.RowCount, with eight columns. Responses equal to
    /// -999 are counted as missing and skipped: the first pass sizes the array and the second
    /// copies the values. Mean, standard deviation and median are rounded to Spec.Precision;
    /// minimum and maximum are not.
    /// </summary>
    public System.Data.DataTable BuildStatisticsTable() {
        System.Data.DataTable table = new System.Data.DataTable(StringTable.a(33435));
        table.Columns.Add(new System.Data.DataColumn(StringTable.a(33535), System.Type.GetType("System.String")));
        table.Columns.Add(new System.Data.DataColumn(StringTable.a(23047), System.Type.GetType("System.String")));
        table.Columns.Add(new System.Data.DataColumn(StringTable.a(23059), System.Type.GetType("System.String")));
        table.Columns.Add(new System.Data.DataColumn(StringTable.a(23042), System.Type.GetType("System.String")));
        table.Columns.Add(new System.Data.DataColumn(StringTable.a(23067), System.Type.GetType("System.String")));
        table.Columns.Add(new System.Data.DataColumn(StringTable.a(23055), System.Type.GetType("System.String")));
        table.Columns.Add(new System.Data.DataColumn(StringTable.a(33526), System.Type.GetType("System.String")));
        table.Columns.Add(new System.Data.DataColumn(StringTable.a(33520), System.Type.GetType("System.String")));
        for (int i = 0; i < this.Spec.RowCount; i++) {
            int validCount = 0;
            int missingCount = 0;
            for (int k = 0; k < this.RowCount; k++) {
                if (this.Responses[k, i] != -999d) {
                    validCount++;
                }
                else {
                    missingCount++;
                }
            }
            double[] values = new double[validCount];
            int l = 0;
            for (int m = 0; m < this.RowCount; m++) {
                double value = this.Responses[m, i];
                if (value != -999d) {
                    values[l] = value;
                    l++;
                }
            }
            object[] objs = new object[8];
            objs[0] = this.Spec.Parameters[i].Label;
            objs[1] = Math.Round(MathNet.Numerics.Statistics.Statistics.Mean(values), this.Spec.Precision);
            objs[2] = Math.Round(MathNet.Numerics.Statistics.Statistics.StandardDeviation(values), this.Spec.Precision);
            objs[3] = Math.Round(MathNet.Numerics.Statistics.Statistics.Median(values), this.Spec.Precision);
            objs[4] = MathNet.Numerics.Statistics.Statistics.Minimum(values);
            objs[5] = MathNet.Numerics.Statistics.Statistics.Maximum(values);
            objs[6] = validCount;
            objs[7] = missingCount;
            table.Rows.Add(objs);
        }
        return table;
    }

    /// <summary>
    /// Tries each unordered pair i &lt; j of unlocked parameters once, passing true and level 0 to
    /// PairCorrelation. A row is added only when ComputeCorrelation returns true, in pair order.
    /// </summary>
    public System.Data.DataTable BuildPairTable() {
        System.Data.DataTable table = new System.Data.DataTable(StringTable.a(40500));
        table.Columns.Add(new System.Data.DataColumn(StringTable.a(40477), System.Type.GetType("System.String")));
        table.Columns.Add(new System.Data.DataColumn(StringTable.a(40519), System.Type.GetType("System.String")));
        table.Columns.Add(new System.Data.DataColumn(StringTable.a(39886), System.Type.GetType("System.String")));
        table.Columns.Add(new System.Data.DataColumn(StringTable.a(33044), System.Type.GetType("System.String")));
        table.Columns.Add(new System.Data.DataColumn(StringTable.a(33526), System.Type.GetType("System.String")));

        List<PairCorrelation> pairs = new List<PairCorrelation>();
        for (int i = 0; i < this.Spec.RowCount; i++) {
            if (!this.Spec.Parameters[i].Locked) {
                for (int j = i + 1; j < this.Spec.RowCount; j++) {
                    if (!this.Spec.Parameters[j].Locked) {
                        PairCorrelation pair = new PairCorrelation(i, j, true, 0, this.Spec, this);
                        if (pair.ComputeCorrelation()) {
                            pairs.Add(pair);
                        }
                    }
                }
            }
        }
        foreach (PairCorrelation pair in pairs) {
            object[] row = pair.BuildOutputRow();
            table.Rows.Add(row);
        }
        return table;
    }

    /// <summary>
    /// Repeats the pairing for each level j from 1 to LevelIndex, limited to parameters that are
    /// unlocked and have level j, passing false and j. It has one more leading column than
    /// BuildPairTable, and rows are ordered by level, then i, then k.
    /// </summary>
    public System.Data.DataTable BuildTwoWayPairTable() {
        System.Data.DataTable table = new System.Data.DataTable(StringTable.a(40500));

        table.Columns.Add(new System.Data.DataColumn(StringTable.a(40648), System.Type.GetType("System.String")));
        table.Columns.Add(new System.Data.DataColumn(StringTable.a(40477), System.Type.GetType("System.String")));
        table.Columns.Add(new System.Data.DataColumn(StringTable.a(40519), System.Type.GetType("System.String")));
        table.Columns.Add(new System.Data.DataColumn(StringTable.a(39886), System.Type.GetType("System.String")));
        table.Columns.Add(new System.Data.DataColumn(StringTable.a(33044), System.Type.GetType("System.String")));
        table.Columns.Add(new System.Data.DataColumn(StringTable.a(33526), System.Type.GetType("System.String")));

        List<PairCorrelation> pairs = new List<PairCorrelation>();

        for (int j = 1; j <= this.Spec.LevelIndex; j++) {
            for (int i = 0; i < this.Spec.RowCount; i++) {
                Parameter pp = this.Spec.Parameters[i];
                if (!pp.Locked && pp.HasLevel(j)) {
                    for (int k = i + 1; k < this.Spec.RowCount; k++) {
                        Parameter pp2 = this.Spec.Parameters[k];
                        if (!pp2.Locked && pp2.HasLevel(j)) {
                            PairCorrelation pair = new PairCorrelation(i, k, false, j, this.Spec, this);
                            if (pair.ComputeCorrelation()) {
                                pairs.Add(pair);
                            }
                        }
                    }
                }
            }
        }
        foreach (PairCorrelation pair in pairs) {
            object[] row = pair.BuildOutputRow();
            table.Rows.Add(row);
        }
        return table;
    }
}
