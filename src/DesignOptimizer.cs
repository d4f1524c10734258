/*
 * Estimates choice models by fitting an evaluator, replacing it with CreateNext until IsStalled,
 * and recording a clone of each stage. Execute picks one of five estimation modes. The resampling
 * and k-fold modes first flag rows in Selection, and PrepareDesignData then copies only those rows
 * from a SampleSet into a DesignMatrix2. An optional reduced model supplies starting coefficients,
 * and ExploreNeighbours refines Current. State is shared across calls through Current, Selection,
 * stage and BestValue. PrepareRun writes BestValue, and ExploreNeighbours later copies it into
 * UpperLogLikelihood.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;

/// <summary>
/// Derives from OptimizerBase and overrides Description, PrepareRun and Execute; the remaining
/// members are helpers those overrides call.
/// </summary>
internal class DesignOptimizer : OptimizerBase
{
    /// <summary>
    /// Model specification that the estimation steps read. PrepareDesignData also writes into it
    /// through Spec.Assembler, and the estimation branches set Spec.StageIndex. It is null after
    /// the parameterless constructor.
    /// </summary>
    protected ModelSpec Spec;
    /// <summary>
    /// Evaluator that ExploreNeighbours refines. Execute replaces it for each sample, fold, order
    /// or restart, and the resampling and order branches set it back to null after writing their
    /// results.
    /// </summary>
    public ChoiceModel Current;
    /// <summary>
    /// Stage passed to Fit in ExploreNeighbours. It starts at 0 unless set through Stage.
    /// ExploreNeighbours switches it to 3 when the first fit at stage 1 fails, and that value then
    /// holds for every later call on this instance.
    /// </summary>
    private int stage;
    /// <summary>
    /// Log-likelihood of the last sub-model fitted by PrepareRun, or -1 when the sub-model could
    /// not be parsed. ExploreNeighbours stores it as UpperLogLikelihood on the Current it starts
    /// from.
    /// </summary>
    protected double BestValue;
    /// <summary>
    /// Holds one flag per source row, marking the rows of the current sample or fold. The Load
    /// methods index it by source row and pack the flagged rows into arrays of length count, so
    /// count must equal the number of true flags.
    /// </summary>
    protected bool[] Selection;

    #region accessors

    /// <summary>
    /// Lets a caller choose the stage ExploreNeighbours fits at before it runs, and read back the
    /// stage after a switch to 3.
    /// </summary>
    public int Stage {
        get { return stage; }
        set { stage = value; }
    }

    #endregion

    /// <summary>
    /// Gets a ParseMessage for each load failure in LoadLevelAssignments, LoadChoices, LoadWeights
    /// and LoadRepeatCounts before the matching ParseException is thrown. It is also passed by
    /// reference to BuildContrastMatrix.
    /// </summary>
    protected List<ParseMessage> Errors = new List<ParseMessage>();


    /// <summary>
    /// Leaves Spec null. A spec has to be supplied before PrepareRun or Execute runs, because both
    /// dereference it.
    /// </summary>
    public DesignOptimizer()
    {
        Spec = null;
    }

    public DesignOptimizer(ModelSpec spec)
    {
        Spec = spec;
    }

    #region OptimizerBase interface

    public override string Description { get { return StringTable.a(26733); } }

    /// <summary>
    /// Fits the sub-model from CreateSubModel until it stalls, and keeps its final log-likelihood
    /// in BestValue. Each stage is fitted at stage 1, stamped and recorded before the stall test,
    /// so the first stage is recorded even when it is already stalled. Returns true on every path.
    /// A parse failure sets BestValue to -1, and a ShouldStop interruption leaves BestValue at its
    /// earlier value.
    /// </summary>
    public override bool PrepareRun(bool force)
    {
        ModelSpec subModel = null;
        ChoiceModel model;
        try {
            subModel = Spec.CreateSubModel();
        } catch (ParseException ex) {
            // The parse failure is logged with its detail and not rethrown; callers learn of it
            // only through BestValue.
            this.Log(StringTable.a(26750) + ex.Detail);
            this.BestValue = -1;
            return true;
        }
        this.HasUnchosenLevel();
        this.host.ag(this, StringTable.a(26713));
        model = subModel.CreateEvaluator();
        // Coefficients are reset only on the first evaluator. Later stages come from CreateNext
        // and are not reset here.
        model.ResetCoefficients();
        model.Fit(1);
        model.Stamp();
        this.RecordState(model);
        if (ShouldStop())
            return true;
        // Each pass replaces model with its successor. A ShouldStop after any recorded stage
        // returns before BestValue is updated.
        while (!model.IsStalled()) {
            model = model.CreateNext();
            model.Fit(1);
            model.Stamp();
            this.RecordState(model);
            if (ShouldStop())
                return true;
        }
        // Only a run that reaches a stalled model updates BestValue.
        BestValue = model.LogLikelihood;
     
        return true;
    }

    #endregion

    /// <summary>
    /// Runs the same fit-until-stalled loop as PrepareRun, but on CreateReduced. Returns the last,
    /// stalled model, or null when the reduced spec fails to parse or ShouldStop interrupts. The
    /// single-fit branch of Execute uses the returned model's coefficients and log-likelihood as
    /// starting values.
    /// </summary>
    protected ChoiceModel Run()
    {
        ModelSpec reducedSpec = null;
        ChoiceModel model;
        try {
            reducedSpec = this.Spec.CreateReduced();
        } catch (ParseException ex) {
            this.Log(StringTable.a(26709) + ex.Detail);
            return null;
        }
        this.host.ag(this, StringTable.a(26763));
        model = reducedSpec.CreateEvaluator();
        model.ResetCoefficients();
        model.Fit(1);
        model.Stamp();
        this.RecordState(model);
        if (ShouldStop())
            return null;
        while (!model.IsStalled()) {
            model = model.CreateNext();
            model.Fit(1);
            model.Stamp();
            this.RecordState(model);
            if (ShouldStop())
                return null;
        }
        return model;
    }

    /// <summary>
    /// Fits Current at the current stage, then walks CreateNext successors until one stalls,
    /// recording each successful stage through RecordCurrent. ComputeException never leaves this
    /// method. Each failure is logged, some are also passed to host.j, and the method returns. A
    /// first fit at a stage other than 1 is retried at stage 1. A first fit at stage 1 is retried
    /// at stage 3. Inside the loop, a failed successor either falls back to a refit at stage 1 or
    /// ends the walk.
    /// </summary>
    protected void ExploreNeighbours()
    {
        try {
            Current.Fit(stage);
            // IsBounded is cleared only when this fit succeeds; the stage-3 fallback below leaves
            // it unchanged.
            Current.IsBounded = false;
        }
        catch (ComputeException)
        {
            // With stage 2, for example, a failure here is retried once at stage 1, and the walk
            // then continues with stage still 2.
            if (stage != 1) {
                try {
                    Current.Fit(1);
                    Current.IsBounded = false;
                }
                catch (ComputeException) {
                    this.Log(StringTable.a(26759));
                    this.host.j(StringTable.a(26759));
                    return;
                }
            }
            else if (stage == 1) {
                // After a failure at stage 1, stage is switched to 3 for this fit and every later
                // Fit(stage) on this instance, because the field is not restored.
                this.Log(StringTable.a(26828) + Current.Iteration + StringTable.a(26817));
                stage = 3;
                try {
                    Current.Fit(stage);
                }
                catch (ComputeException) {
                    this.Log(StringTable.a(26401));
                    this.host.j(StringTable.a(26401));
                    return;
                }
            }
            else {
                this.Log(StringTable.a(26759));
                this.host.j(StringTable.a(26759));
                return;
            }
        }
        Current.Stamp();
        // The starting model gets BestValue from PrepareRun as its upper bound. That value is 0 if
        // PrepareRun never ran and -1 after its parse failure.
        Current.UpperLogLikelihood = this.BestValue;
        this.RecordCurrent();
        if (ShouldStop()) {
            return;
        }
        // ShouldStop is checked before each successor is created, so a stop request leaves Current
        // at the last recorded stage.
        while (!Current.IsStalled()) {
            if (ShouldStop()) {
                return;
            }
            // A positive Spec.Dimension caps the iterations, and 0 or less means no cap. With
            // Dimension 5 the walk ends once Current.Iteration reaches 5.
            if (Spec.Dimension > 0 && Current.Iteration >= Spec.Dimension) {
                this.Log(StringTable.a(26473));
                return;
            }
            // Current is replaced before fitting, so after a failed fit Current is the unfitted
            // successor unless the fallback below moves it back to the parent.
            Current = Current.CreateNext();
            try {
                Current.Fit(stage);
            }
            catch (ComputeException)
            {
                if (stage != 1) {
                    this.Log(StringTable.a(26828) + Current.Iteration + StringTable.a(26454));
                    // The parent is reused only when its Method is not 1. Otherwise the failed
                    // successor itself is refitted at stage 1.
                    if (Current.Parent.Method != 1)
                        Current = Current.Parent;
                    // Iteration is increased on whichever model is kept, so the Dimension cap
                    // still advances after a fallback.
                    ++Current.Iteration;
                    try {
                        Current.Fit(1);
                    }
                    catch (ComputeException) {                     
                        // When Method is 1 the walk ends with only a log entry; any other method
                        // also goes to host.j.
                        if (Current.Method == 1) {
                            this.Log(StringTable.a(26501));
                            return;
                        } else {
                            this.Log(StringTable.a(26572));
                            this.host.j(StringTable.a(26572));
                            return;
                        }
                    }
                }
                else if (stage == 1) {
                    // At stage 1 a failed successor ends the walk without a retry.
                    this.Log(StringTable.a(26119));
                    return;
                }
                else {
                    this.Log(StringTable.a(26234));
                    this.host.j(StringTable.a(26234));
                    return;
                }
            }
            Current.Stamp();
            this.RecordCurrent();
        }
        // After the walk, one more CreateNext step is fitted at stage 1 with Design.MaxIndex set
        // to AnchorIndex. This happens only when Current.Selection is below AnchorIndex or the
        // walk ran at a stage other than 1. A failure in that step is logged and otherwise
        // ignored.
        if (Current.Selection < Current.Design.AnchorIndex || stage != 1) {
            Current.Design.MaxIndex = Current.Design.AnchorIndex;
            Current = Current.CreateNext();
            try {
                Current.Fit(1);
                Current.Stamp();
                this.RecordCurrent();
            }
            catch (ComputeException) {
                this.Log(StringTable.a(26303));
            }
        }
    }

    /// <summary>
    /// Fills matrix.IncludedColumns with each flagged position below samples.MinLength, stored plus
    /// 2. With flags true at 0 and 3 the array becomes {2, 5}. Entries past the number of flags
    /// stay 0, and count must be at least that number for the writes to stay in range.
    /// </summary>
    private void SelectIncludedColumns(int count, DesignMatrix2 matrix, SampleSet samples)
    {
        matrix.IncludedColumns = new int[count];
        int n = 0;
        for (int column = 0; column < samples.MinLength; ++column) {
            if (Selection[column]) {
                matrix.IncludedColumns[n] = column + 2;
                ++n;
            }
        }
    }

    /// <summary>
    /// Copies the series named by Spec.Label2, matched in lower case, into matrix.RunLengths. It
    /// takes every row when includeAll is true, or only the flagged rows, packed in order.
    /// Convert.ToInt32 rounds each value to the nearest integer, ties to even. Values outside the
    /// int range, NaN included, throw OverflowException, which is rethrown as ParseException. A
    /// missing series also throws. Unlike the other loaders, this one adds nothing to Errors.
    /// </summary>
    private void LoadRunLengths(int count, DesignMatrix2 matrix, SampleSet samples, bool includeAll)
    {
        String text = Spec.Label2.ToLower();
        if (samples.HasSeries(text)) {
            double[] series = samples.GetSeries(text);
            if (includeAll) {
                matrix.RunLengths = new int[series.Length];
            }
            else {
                matrix.RunLengths = new int[count];
            }
            try {
                int n = 0;
                for (int row = 0; row < series.Length; ++row) {
                    if (includeAll || Selection[row]) {
                        matrix.RunLengths[n] = Convert.ToInt32(series[row]);
                        ++n;
                    }
                }
                // ProcessedRuns on Spec.Assembler is set to the number of values copied, whatever
                // matrix was passed. Execute and HasEmptyFoldCells read their set count from it.
                Spec.Assembler.ProcessedRuns = n;
            }
            catch (FormatException) {
                throw new ParseException(StringResources.cg + StringTable.a(26259) + Spec.Label2 + StringTable.a(26256));
            }
            catch (OverflowException) {
                throw new ParseException(StringResources.cg + StringTable.a(26259) + Spec.Label2 + StringTable.a(26256));
            }
        } else {
            throw new ParseException(StringResources.ci + StringTable.a(26259) + Spec.Label2 + StringTable.a(26256));
        }
    }

    /// <summary>
    /// Uses the same row selection and int conversion as LoadRunLengths, for the series named by
    /// Spec.Title, into matrix.LevelAssignments. These values are later used as 1-based level
    /// numbers, so HasUnchosenLevel and LoadResponses need them in 1..Spec.LevelIndex. Each failure
    /// is added to Errors before the ParseException is thrown, with one message kind for bad values
    /// and another for a missing series.
    /// </summary>
    private void LoadLevelAssignments(int count, DesignMatrix2 matrix, SampleSet samples, bool includeAll)
    {
        String text = Spec.Title.ToLower();
        if (samples.HasSeries(text)) {
            double[] series = samples.GetSeries(text);
            if (includeAll) {
                matrix.LevelAssignments = new int[series.Length];
            }
            else {
                matrix.LevelAssignments = new int[count];
            }
            try {
                int n = 0;
                for (int row = 0; row < series.Length; ++row) {
                    if (includeAll || Selection[row]) {
                        matrix.LevelAssignments[n] = Convert.ToInt32(series[row]);
                        ++n;
                    }
                }
            }
            catch (FormatException) {
                String message = StringResources.cg + StringTable.a(26259) + Spec.Title + StringTable.a(26256);
                this.Errors.Add(new ParseMessage(StringResources.ch, message));
                throw new ParseException(message);
            }
            catch (OverflowException) {
                String message = StringResources.cg + StringTable.a(26259) + Spec.Title + StringTable.a(26256);
                this.Errors.Add(new ParseMessage(StringResources.ch, message));
                throw new ParseException(message);
            }
        } else {
            String message = StringResources.ci + StringTable.a(26259) + Spec.Title + StringTable.a(26256);
            this.Errors.Add(new ParseMessage(StringResources.cj, message));
            throw new ParseException(message);
        }
    }

    /// <summary>
    /// Loads the series named by Spec.Caption into matrix.Choice as doubles, selecting rows as
    /// LoadRunLengths does. HasUnchosenLevel and HasEmptyFoldCells later round each value with
    /// Convert.ToInt16 and sum the results per level. Failures are recorded in Errors and thrown as
    /// ParseException.
    /// </summary>
    private void LoadChoices(int count, DesignMatrix2 matrix, SampleSet samples, bool includeAll)
    {
        String text = Spec.Caption.ToLower();
        if (samples.HasSeries(text)) {
            double[] series = samples.GetSeries(text);
            if (includeAll) {
                matrix.Choice = new double[series.Length];
            }
            else {
                matrix.Choice = new double[count];
            }
            try {
                int n = 0;
                for (int row = 0; row < series.Length; ++row) {
                    if (includeAll || Selection[row]) {
                        matrix.Choice[n] = Convert.ToDouble(series[row]);
                        ++n;
                    }
                }
            }
            catch (FormatException) {
                String message = StringResources.cg + StringTable.a(26259) + Spec.Caption + StringTable.a(26256);
                this.Errors.Add(new ParseMessage(StringResources.ch, message));
                throw new ParseException(message);
            }
            catch (OverflowException) {
                String message = StringResources.cg + StringTable.a(26259) + Spec.Caption + StringTable.a(26256);
                this.Errors.Add(new ParseMessage(StringResources.ch, message));
                throw new ParseException(message);
            }
        } else {
            String message = StringResources.ci + StringTable.a(26259) + Spec.Caption + StringTable.a(26256);
            this.Errors.Add(new ParseMessage(StringResources.cj, message));
            throw new ParseException(message);
        }
    }

    /// <summary>
    /// When Spec.IsLabelSet, copies the flagged rows of the series named by Spec.DefaultName into
    /// matrix.Weight. There is no includeAll option, so Selection must cover the whole series.
    /// Otherwise each of the count rows gets weight 1.0; count 3 gives {1, 1, 1}.
    /// </summary>
    private void LoadWeights(int count, DesignMatrix2 matrix, SampleSet samples)
    {
        if (Spec.IsLabelSet) {
            String text = Spec.DefaultName.ToLower();
            if (samples.HasSeries(text)) {
                double[] series = samples.GetSeries(text);
                matrix.Weight = new double[count];
                try {
                    int n = 0;
                    for (int row = 0; row < series.Length; ++row) {
                        if (Selection[row]) {
                            matrix.Weight[n] = Convert.ToDouble(series[row]);
                            ++n;
                        }
                    }
                }
                catch (FormatException) {
                    String message = StringResources.cg + StringTable.a(26259) + Spec.DefaultName + StringTable.a(26256);
                    this.Errors.Add(new ParseMessage(StringResources.ch, message));
                    throw new ParseException(message);
                }
                catch (OverflowException) {
                    String message = StringResources.cg + StringTable.a(26259) + Spec.DefaultName + StringTable.a(26256);
                    this.Errors.Add(new ParseMessage(StringResources.ch, message));
                    throw new ParseException(message);
                }
            } else {
                String message = StringResources.ci + StringTable.a(26259) + Spec.DefaultName + StringTable.a(26256);
                this.Errors.Add(new ParseMessage(StringResources.cj, message));
                throw new ParseException(message);
            }
        } else {
            matrix.Weight = new double[count];
            for (int row = 0; row < count; ++row) {
                matrix.Weight[row] = 1.0;
            }
        }
    }

    /// <summary>
    /// Runs only when Spec.Prefix is non-empty; otherwise it leaves RepeatCounts and DistinctLevels
    /// untouched. It loads group ids for the flagged rows, then walks them in blocks of consecutive
    /// equal ids. Each block is stepped through one run at a time using RunLengths, so
    /// LoadRunLengths must have run first.
    /// </summary>
    private void LoadRepeatCounts(int count, DesignMatrix2 matrix, SampleSet samples)
    {
        if (Spec.Prefix != "") {
            string text = Spec.Prefix.ToLower();
            if (samples.HasSeries(text)) {
                double[] series = samples.GetSeries(text);
                int[] groupIds = new int[count];
                try {
                    int n = 0;
                    for (int row = 0; row < series.Length; ++row) {
                        if (Selection[row]) {
                            groupIds[n] = Convert.ToInt32(series[row]);
                            ++n;
                        }
                    }
                }
                catch (FormatException) {
                    String message = StringResources.cg + StringTable.a(26259) + Spec.Prefix + StringTable.a(26256);
                    this.Errors.Add(new ParseMessage(StringResources.ch, message));
                    throw new ParseException(message);
                }
                catch (OverflowException) {
                    String message = StringResources.cg + StringTable.a(26259) + Spec.Prefix + StringTable.a(26256);
                    this.Errors.Add(new ParseMessage(StringResources.ch, message));
                    throw new ParseException(message);
                }
                matrix.RepeatCounts = new int[count];
                int currentGroup = groupIds[0];
                int groupStart = 0;
                int position = 0;
                matrix.DistinctLevels = 0;
                // Each block adds one to DistinctLevels and writes its run count to all its rows.
                // Take ids {7, 7, 7, 7, 9, 9} with every RunLengths entry 2. The first block spans
                // two runs, so rows 0 to 3 get 2. The second spans one run, so rows 4 and 5 get 1,
                // and DistinctLevels ends at 2.
                while (position < groupIds.Length) {
                    groupStart = position;
                    currentGroup = groupIds[position];
                    ++matrix.DistinctLevels;
                    int repeats = 0;
                    while (position < groupIds.Length && groupIds[position] == currentGroup) {
                        // Ids are compared only at the first row of each run, so the id of a run's
                        // first row decides whether the block continues.
                        int runLength = matrix.RunLengths[position];
                        position += runLength;
                        ++repeats;
                    }
                    for (int row = groupStart; row < position; ++row) {
                        matrix.RepeatCounts[row] = repeats;
                    }
                }
            } else {
                String message = StringResources.ci + StringTable.a(26259) + Spec.Prefix + StringTable.a(26256);
                this.Errors.Add(new ParseMessage(StringResources.cj, message));
                throw new ParseException(message);
            }
        }
    }

    /// <summary>
    /// Builds the count-by-parameter Responses matrix from LevelAssignments, which must already be
    /// loaded. Each parameter is paired with each level in 1..Spec.LevelIndex, and rows assigned
    /// that level are filled. Locked or Hidden parameters give 1.0, parameters without the level
    /// give 0.0, and the rest give a sum of products of sample series.
    /// </summary>
    private void LoadResponses(int count, DesignMatrix2 matrix, SampleSet samples)
    {
        matrix.Responses = new double[count, Spec.Parameters.Count];
        for (int column = 0; column < Spec.Parameters.Count; ++column) {
            Ngene.Parameter parameter = Spec.Parameters[column];
            for (int level = 1; level <= Spec.LevelIndex; ++level) {
                if (parameter.HasLevel(level)) {
                    if (parameter.Locked || parameter.Hidden) {
                        for (int row = 0; row < count; ++row) {
                            if (matrix.LevelAssignments[row] == level) {
                                matrix.Responses[row, column] = 1.0;
                            }
                        }
                    } else {
                        // Each level entry is a list of terms, and each term a list of series
                        // keys. The value is the sum over terms of the product of their series at
                        // the row. For terms {{x}, {y, z}} and a row where x = 2, y = 3 and z = 4,
                        // the response is 2 + 3 * 4 = 14.
                        List<List<string>> terms = parameter.GetLevelEntries(level);
                        List<List<double[]>> termSeries = new List<List<double[]>>();
                        foreach (List<string> term in terms) {
                            List<double[]> factors = new List<double[]>();
                            foreach (string key in term) {
                                factors.Add(samples.GetSeries(key.ToLower()));
                            }
                            termSeries.Add(factors);
                        }
                        // The series are indexed by source row, while LevelAssignments and
                        // Responses use the packed index n, which advances only on flagged rows.
                        int n = 0;
                        for (int row = 0; row < this.Selection.Length; ++row) {
                            if (this.Selection[row]) {
                                if (matrix.LevelAssignments[n] == level) {
                                    double sum = 0.0;
                                    for (int term = 0; term < terms.Count; ++term) {
                                        List<double[]> factors = termSeries[term];
                                        double product = 1.0;
                                        for (int factor = 0; factor < factors.Count; ++factor) {
                                            double[] series = factors[factor];
                                            product *= series[row];
                                        }
                                        sum += product;
                                    }
                                    matrix.Responses[n, column] = sum;
                                }
                                ++n;
                            }
                        }
                    }
                } else {
                    for (int row = 0; row < count; ++row) {
                        if (matrix.LevelAssignments[row] == level) {
                            matrix.Responses[row, column] = 0.0;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Loads the flagged rows into matrix in a fixed order. Run lengths come before repeat counts
    /// because LoadRepeatCounts walks RunLengths. Level assignments come before responses because
    /// LoadResponses looks them up. Callers pass count equal to the number of true entries in
    /// Selection. A ParseException from any loader leaves matrix partly filled.
    /// </summary>
    protected void PrepareDesignData(int count, DesignMatrix2 matrix, SampleSet samples)
    {
        matrix.RowCount = count;
        this.SelectIncludedColumns(count, matrix, samples);
        this.LoadRunLengths(count, matrix, samples, false);
        this.LoadLevelAssignments(count, matrix, samples, false);
        this.LoadChoices(count, matrix, samples, false);
        this.LoadWeights(count, matrix, samples);
        this.LoadRepeatCounts(count, matrix, samples);
        this.LoadResponses(count, matrix, samples);
    }

    /// <summary>
    /// Builds the same fold blocks as the k-fold branch of Execute, loads each fold's rows and
    /// counts choices per level in each fold. If some fold has a level with no choices, it writes a
    /// per-fold, per-level table to a file and returns true; otherwise it returns false. Selection
    /// must already hold Spec.Assembler.RowCount entries.
    /// </summary>
    private bool HasEmptyFoldCells()
    {
        int respondentCount = Spec.Assembler.DistinctLevels;
        int setCount = Spec.Assembler.ProcessedRuns;
        int rowCount = Spec.Assembler.RowCount;
        // Offsets are computed before the fold loop because PrepareDesignData replaces the
        // Spec.Assembler arrays and RowCount with each fold's subset. When this method returns,
        // Spec.Assembler holds the last fold's rows.
        int[] setStart = new int[setCount];
        int[] setLength = new int[setCount];
        int[] respondentOfRow = new int[rowCount];
        int offset = 0;
        // A set starts at offset and spans RunLengths[offset] rows. With RunLengths {3, 3, 3, 2,
        // 2}, the starts are 0 and 3 and the lengths 3 and 2.
        for (int set = 0; set < setCount; ++set) {
            setStart[set] = offset;
            setLength[set] = Spec.Assembler.RunLengths[offset];
            offset += Spec.Assembler.RunLengths[offset];
        }
        int[] respondentStart = new int[respondentCount];
        int position = 0;
        for (int respondent = 0; respondent < respondentCount; ++respondent) {
            respondentStart[respondent] = position;
            // A respondent spans RepeatCounts[position] consecutive sets from its first row, and
            // respondentOfRow maps every row in that span back to the respondent.
            for (int remaining = Spec.Assembler.RepeatCounts[position]; remaining > 0; --remaining) {
                position += Spec.Assembler.RunLengths[position];
            }
            for (int row = respondentStart[respondent]; row < position; ++row) {
                respondentOfRow[row] = respondent;
            }
        }
        // The fold count is the reciprocal of Tolerance, rounded down. The added 0.001 absorbs
        // floating-point error, so Tolerance 0.2 gives 5 folds even if 1 / 0.2 comes out slightly
        // below 5.
        int foldCount = (int)Math.Floor(1.0 / Spec.Tolerance + 0.001);
        int[,] choiceCounts = new int[foldCount, Spec.LevelIndex];
        int[] foldRespondents = new int[foldCount];
        int[] foldSets = new int[foldCount];
        for (int fold = 0; fold < foldCount; ++fold) {
            int selected = 0;
            for (int row = 0; row < rowCount; ++row) {
                Selection[row] = false;
            }
            int first;
            int end;
            if (!Spec.IsLocked) {
                // Fold boundaries fall at set floor(fold * Tolerance * setCount), or at that
                // respondent when IsLocked. With 10 sets and Tolerance 0.2, fold 1 covers sets 2
                // and 3. The last fold always runs to the final row.
                int startIndex = (int)Math.Floor(fold * Spec.Tolerance * setCount + 0.001);
                first = setStart[startIndex];
                if (fold == foldCount - 1) {
                    end = rowCount;
                } else {
                    end = setStart[(int)Math.Floor((fold + 1) * Spec.Tolerance * setCount + 0.001)];
                }
            } else {
                int startIndex = (int)Math.Floor(fold * Spec.Tolerance * respondentCount + 0.001);
                first = respondentStart[startIndex];
                if (fold == foldCount - 1) {
                    end = rowCount;
                } else {
                    end = respondentStart[(int)Math.Floor((fold + 1) * Spec.Tolerance * respondentCount + 0.001)];
                }
            }
            int firstRespondent = respondentOfRow[first];
            int lastRespondent = respondentOfRow[end - 1];
            foldRespondents[fold] = lastRespondent - firstRespondent + 1;
            for (int row = first; row < end; ++row) {
                Selection[row] = true;
                ++selected;
            }
            // Sets per fold are the fold's rows divided by Spec.LevelIndex, using integer
            // division.
            foldSets[fold] = (end - first) / Spec.LevelIndex;
            // Current and Spec.StageIndex are overwritten for every fold, so their earlier values
            // are lost.
            ChoiceModel model = Spec.CreateEvaluator();
            Current = model;
            Spec.StageIndex = selected;
            Current.rowCount = Spec.StageIndex;
            this.PrepareDesignData(selected, Spec.Assembler, Spec.Basis);
            for (int row = 0; row < Spec.StageIndex; ++row) {
                int level = Spec.Assembler.LevelAssignments[row] - 1;
                // Level numbers are 1-based, so level 1 goes to index 0. Each choice is rounded
                // with Convert.ToInt16 before summing.
                choiceCounts[fold, level] += Convert.ToInt16(Spec.Assembler.Choice[row]);
            }
        }
        bool hasEmpty = false;
        for (int fold = 0; fold < foldCount; ++fold) {
            for (int level = 0; level < Spec.LevelIndex; ++level) {
                if (choiceCounts[fold, level] == 0) {
                    hasEmpty = true;
                }
            }
        }
        if (hasEmpty) {
            // The file is created anew at a fixed path. Each record holds the fold number, the
            // respondents and sets in the fold, the level number, and the level's choice count
            // divided by the fold's sets.
            StreamWriter streamWriter = File.CreateText(StringTable.a(26350));
            streamWriter.Write(StringTable.a(26361));
            for (int fold = 0; fold < foldCount; ++fold) {
                for (int level = 0; level < Spec.LevelIndex; ++level) {
                    streamWriter.Write(Convert.ToString(fold + 1) + StringTable.a(25895));
                    streamWriter.Write(foldRespondents[fold].ToString() + StringTable.a(25895));
                    streamWriter.Write(foldSets[fold].ToString() + StringTable.a(25895));
                    streamWriter.Write(Convert.ToString(level + 1) + StringTable.a(25895));
                    // A fold with zero sets makes this a floating-point division by zero, which
                    // writes infinity or NaN instead of throwing.
                    streamWriter.Write(Convert.ToString(choiceCounts[fold, level] / (double)foldSets[fold]) + StringTable.a(25893));
                }
            }
            streamWriter.Flush();
            streamWriter.Close();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true when some level in 1..Spec.LevelIndex has no choices among the
    /// Spec.Assembler.RowCount rows, as with 3 levels and choices only on levels 1 and 2. The
    /// resampling branches call it after PrepareDesignData, so it sees only the drawn rows, and
    /// they redraw the sample when it returns true.
    /// </summary>
    private bool HasUnchosenLevel()
    {
        int[] choiceCounts = new int[Spec.LevelIndex];
        for (int row = 0; row < Spec.Assembler.RowCount; ++row) {
            int level = Spec.Assembler.LevelAssignments[row] - 1;
            choiceCounts[level] += Convert.ToInt16(Spec.Assembler.Choice[row]);
        }
        for (int level = 0; level < Spec.LevelIndex; ++level) {
            if (choiceCounts[level] == 0) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Appends one result row to the file at path, preceded by a header when run is 0. A row holds
    /// the run number plus one, every coefficient, and the square roots of the covariance diagonal.
    /// It then gives the log-likelihood and the covariance of each pair whose ExtraParameters are
    /// both unlocked. The header uses the same pair filter, so its columns line up with the rows.
    /// Any exception is logged and rethrown.
    /// </summary>
    private void WriteResults(int run, String path)
    {
        try {
            StreamWriter streamWriter = File.AppendText(path);
            if (run == 0) {
                streamWriter.Write(StringTable.a(25890));
                for (int i = 0; i < Current.Levels.Count; ++i) {
                    streamWriter.Write(Current.GetParameterName(i) + StringTable.a(25895));
                }
                for (int i = 0; i < Current.Levels.Count; ++i) {
                    streamWriter.Write(StringTable.a(25915) + Current.GetParameterName(i) + StringTable.a(25905));
                }
                streamWriter.Write(StringTable.a(25870));
                // Pairs are taken with i below k, so each unordered pair appears once. With 3
                // unlocked parameters the pairs are (0,1), (0,2) and (1,2).
                for (int i = 0; i < Current.Levels.Count - 1; ++i) {
                    for (int k = i + 1; k < Current.Levels.Count; ++k) {
                        if (!Spec.ExtraParameters[i].Locked && !Spec.ExtraParameters[k].Locked) {
                            streamWriter.Write(StringTable.a(25866) + Current.GetParameterName(i) + StringTable.a(25858) + Current.GetParameterName(k) + StringTable.a(25905));
                        }
                    }
                }
                streamWriter.Write(StringTable.a(25893));
            }
            streamWriter.Write(Convert.ToString(run + 1) + StringTable.a(25895));
            for (int i = 0; i < Current.Levels.Count; ++i) {
                streamWriter.Write(Convert.ToString(Current.Coefficients[i]) + StringTable.a(25895));
            }
            for (int i = 0; i < Current.Levels.Count; ++i) {
                // A negative variance on the diagonal gives NaN in the output rather than an
                // exception.
                streamWriter.Write(Convert.ToString(Math.Sqrt(Current.Covariance[i, i])) + StringTable.a(25895));
            }
            streamWriter.Write(Convert.ToString(Current.LogLikelihood) + StringTable.a(25895));
            for (int i = 0; i < Current.Levels.Count - 1; ++i) {
                for (int k = i + 1; k < Current.Levels.Count; ++k) {
                    if (!Spec.ExtraParameters[i].Locked && !Spec.ExtraParameters[k].Locked) {
                        streamWriter.Write(Convert.ToString(Current.Covariance[i, k]) + StringTable.a(25895));
                    }
                }
            }
            streamWriter.Write(StringTable.a(25893));
            streamWriter.Flush();
            streamWriter.Close();
        }
        catch (Exception ex) {
            this.Log(StringTable.a(25856));
            throw ex;
        }
    }

    /// <summary>
    /// Runs one estimation mode, chosen in this order: Defaults (stratified resampling), IsBalanced
    /// (plain resampling), IsSealed (k-fold), IsWeighted (order sweep), or a single fit. After
    /// that, optional perturbed restarts and a saturation sweep run on whatever Current is left;
    /// the resampling modes and the order sweep leave none, so they skip both.
    /// </summary>
    protected override void Execute()
    {
        // WriteResults uses Spec.Description as its output path, so an empty one is replaced by a
        // default that depends on whether a resampling mode is active.
        if (this.Spec.Description.Length == 0) {
            if (this.Spec.Defaults || this.Spec.IsBalanced) {
                this.Spec.Description = StringTable.a(25929);
            }
            else {
                this.Spec.Description = StringTable.a(25940);
            }
        }
        // Stratified resampling also requires IsBalanced. Each sample is drawn per segment, taking
        // Values[segment] * PartCount sets, or respondents when IsOrthogonal, from that segment.
        if (this.Spec.Defaults) {
            if (!this.Spec.IsBalanced) {
                throw new ParseException(StringTable.a(26047));
            }
            ModelSpec spec = this.Spec;
            int respondentCount = spec.Assembler.DistinctLevels;
            int setCount = this.Spec.Assembler.ProcessedRuns;
            int rowCount = this.Spec.Assembler.RowCount;
            int segmentCount = this.Spec.Assembler.GroupCount;
            int[] setStart = new int[setCount];
            int[] setLength = new int[setCount];
            int offset = 0;
            // Set and respondent offsets are built as in HasEmptyFoldCells, from Spec.Assembler as
            // it stands before the first sample replaces it.
            for (int set = 0; set < setCount; ++set) {
                setStart[set] = offset;
                setLength[set] = this.Spec.Assembler.RunLengths[offset];
                offset += this.Spec.Assembler.RunLengths[offset];
            }
            int[] respondentStart = new int[respondentCount];
            offset = 0;
            for (int respondent = 0; respondent < respondentCount; ++respondent) {
                respondentStart[respondent] = offset;
                for (int remaining = this.Spec.Assembler.RepeatCounts[offset]; remaining > 0; --remaining) {
                    offset += this.Spec.Assembler.RunLengths[offset];
                }
            }
            // GroupSizes is read at the first row of each segment and gives the number of sets in
            // that segment. The walk skips that many sets to find the next segment's first row.
            int[] segmentStart = new int[segmentCount];
            int[] segmentSets = new int[segmentCount];
            segmentStart[0] = 0;
            segmentSets[0] = this.Spec.Assembler.GroupSizes[0];
            offset = 0;
            for (int segment = 1; segment < segmentCount; ++segment) {
                for (int set = 0; set < segmentSets[segment - 1]; ++set) {
                    offset += this.Spec.Assembler.RunLengths[offset];
                }
                segmentStart[segment] = offset;
                segmentSets[segment] = this.Spec.Assembler.GroupSizes[offset];
            }
            int[] segmentRespondents = new int[segmentCount];
            // Respondents are assigned to segments by walking backwards: each uncounted respondent
            // whose first row is at or after a segment's start joins that segment. With respondent
            // starts {0, 4, 8, 12} and segment starts {0, 8}, segment 1 gets 2 and segment 0 gets
            // 2.
            int respondentIndex = respondentCount - 1;
            for (int segment = segmentCount - 1; segment >= 0; --segment) {
                int counted = 0;
                while (respondentStart[respondentIndex] >= segmentStart[segment]) {
                    ++counted;
                    respondentIndex--;
                    if (respondentIndex < 0) {
                        break;
                    }
                }
                segmentRespondents[segment] = counted;
            }
            this.Selection = new bool[rowCount];
            // Seeding with Spec.PartOffset makes the draws repeatable for the same seed and data.
            Random random = new Random(this.Spec.PartOffset);
            for (int sample = 0; sample < this.Spec.PartSize; ++sample) {
                int selected = 0;
                for (int row = 0; row < rowCount; ++row) {
                    this.Selection[row] = false;
                }
                if (!this.Spec.IsOrthogonal) {
                    int setOffset = 0;
                    for (int segment = 0; segment < this.Spec.Values.Length; ++segment) {
                        // The draw count is truncated to an int. A count larger than the segment's
                        // sets is rejected, so the probe loop below always finds a free set. With
                        // Values {0.6, 0.4} and PartCount 10, 6 and 4 sets are drawn.
                        int drawCount = (int)(this.Spec.Values[segment] * this.Spec.PartCount);
                        if (drawCount > segmentSets[segment]) {
                            throw new ParseException(StringTable.a(26005) + Convert.ToString(segment + 1));
                        }
                        for (int draw = 0; draw < drawCount; ++draw) {
                            // Draws are made without replacement: a taken set is skipped by
                            // stepping to the next set, wrapping within the segment. setOffset
                            // turns the pick within the segment into a global set index.
                            int pick = random.Next() % segmentSets[segment];
                            while (this.Selection[setStart[pick + setOffset]]) {
                                pick = (pick + 1) % segmentSets[segment];
                            }
                            for (int row = setStart[pick + setOffset]; row < setStart[pick + setOffset] + setLength[pick + setOffset]; ++row) {
                                this.Selection[row] = true;
                                ++selected;
                            }
                        }
                        setOffset += segmentSets[segment];
                    }
                }
                else {
                    int respondentOffset = 0;
                    for (int segment = 0; segment < this.Spec.Values.Length; ++segment) {
                        int drawCount = (int)(this.Spec.Values[segment] * this.Spec.PartCount);
                        if (drawCount > segmentRespondents[segment]) {
                            throw new ParseException(StringTable.a(26053) + Convert.ToString(segment + 1));
                        }
                        for (int draw = 0; draw < drawCount; ++draw) {
                            int pick = random.Next() % segmentRespondents[segment];
                            while (this.Selection[respondentStart[pick + respondentOffset]]) {
                                pick = (pick + 1) % segmentRespondents[segment];
                            }
                            int end;
                            // The last respondent ends at rowCount because it has no following
                            // start.
                            if (pick + respondentOffset == respondentCount - 1) {
                                end = rowCount;
                            }
                            else {
                                end = respondentStart[pick + respondentOffset + 1];
                            }
                            for (int row = respondentStart[pick + respondentOffset]; row < end; ++row) {
                                this.Selection[row] = true;
                                ++selected;
                            }
                        }
                        respondentOffset += segmentRespondents[segment];
                    }
                }
                // Each sample gets a new evaluator as Current, and Spec.Assembler is overwritten
                // with only the drawn rows.
                ChoiceModel model = this.Spec.CreateEvaluator();
                this.Current = model;
                this.Spec.StageIndex = selected;
                this.Current.rowCount = this.Spec.StageIndex;
                this.PrepareDesignData(selected, this.Spec.Assembler, this.Spec.Basis);
                // A sample that leaves some level unchosen is discarded and redrawn by
                // decrementing sample. The random sequence continues, so the next draw differs.
                if (!this.HasUnchosenLevel()) {
                    if (this.Spec.GroupKind == 5 || this.Spec.GroupKind == 6) {
                        this.Spec.SyncColumnCount();
                        this.Spec.BuildContrastMatrix(ref Errors);
                    }
                    this.host.ag(this, StringTable.a(25654) + Convert.ToString(sample + 1));
                    bool fitted = true;
                    // For GroupKind 5 or 6, a reduced model is fitted on the same rows to seed
                    // Current's coefficients and LowerLogLikelihood. A ComputeException discards
                    // the sample and redraws it; a ParseException ends Execute.
                    if (this.Spec.GroupKind == 5 || this.Spec.GroupKind == 6) {
                        try {
                            ChoiceModel reduced = this.Spec.CreateReduced().CreateEvaluator();
                            reduced.rowCount = this.Spec.StageIndex;
                            this.PrepareDesignData(selected, reduced.Data, this.Spec.Basis);
                            // The reduced model's assembler gets the same row count and StageIndex
                            // as the sample just prepared into Spec.Assembler.
                            reduced.Design.Assembler.RowCount = this.Spec.Assembler.RowCount;
                            reduced.Design.StageIndex = this.Spec.StageIndex;
                            reduced.rowCount = this.Spec.StageIndex;
                            reduced.ResetCoefficients();
                            reduced.Fit(1);
                            reduced.Stamp();
                            this.RecordState(reduced);
                            if (ShouldStop()) {
                                return;
                            }
                            while (!reduced.IsStalled()) {
                                reduced = reduced.CreateNext();
                                reduced.Fit(1);
                                reduced.Stamp();
                                this.RecordState(reduced);
                                if (ShouldStop())
                                    return;
                            }
                            if (ShouldStop()) {
                                return;
                            }
                            Current.SetCoefficients(reduced);
                            Current.LowerLogLikelihood = reduced.LogLikelihood;
                        }
                        catch (ParseException ex) {
                            this.Log(StringTable.a(26709) + ex.Detail);
                            return;
                        }
                        catch (ComputeException) {
                            this.Log(StringTable.a(25609));
                            fitted = false;
                            --sample;
                        }
                    }
                    if (fitted) {
                        this.ExploreNeighbours();
                        // The sample index also serves as the run number, so the header is written
                        // with sample 0.
                        this.WriteResults(sample, Spec.Description);
                    }
                    Current = null;
                    if (ShouldStop()) {
                        return;
                    }
                }
                else {
                    --sample;
                }
            }
        }
        else if (Spec.IsBalanced) {
            // Plain resampling draws PartCount sets, or whole respondents when IsOrthogonal,
            // without replacement from all rows. The limits checked here keep the probe loop from
            // running forever once every unit is taken.
            ModelSpec spec = Spec;
            int respondentCount = spec.Assembler.DistinctLevels;
            int setCount = Spec.Assembler.ProcessedRuns;
            int rowCount = Spec.Assembler.RowCount;
            if (!Spec.IsOrthogonal && Spec.PartCount > setCount) {
                throw new ParseException(StringTable.a(25674));
            }
            if (Spec.IsOrthogonal && Spec.PartCount > respondentCount) {
                throw new ParseException(StringTable.a(25788));
            }
            int[] setStart = new int[setCount];
            int[] setLength = new int[setCount];
            int offset = 0;
            for (int set = 0; set < setCount; ++set) {
                setStart[set] = offset;
                setLength[set] = Spec.Assembler.RunLengths[offset];
                offset += Spec.Assembler.RunLengths[offset];
            }
            int[] respondentStart = new int[respondentCount];
            offset = 0;
            for (int respondent = 0; respondent < respondentCount; ++respondent) {
                respondentStart[respondent] = offset;
                for (int remaining = Spec.Assembler.RepeatCounts[offset]; remaining > 0; --remaining) {
                    offset += Spec.Assembler.RunLengths[offset];
                }
            }
            this.Selection = new bool[rowCount];
            Random random = new Random(this.Spec.PartOffset);
            for (int sample = 0; sample < this.Spec.PartSize; ++sample) {
                int selected = 0;
                for (int row = 0; row < rowCount; ++row) {
                    this.Selection[row] = false;
                }
                if (!Spec.IsOrthogonal) {
                    for (int draw = 0; draw < Spec.PartCount; ++draw) {
                        // With setCount 5 and set 3 taken, a pick of 3 moves on to 4. A pick of 4,
                        // when 4 is taken, wraps to 0.
                        int pick = random.Next() % setCount;
                        while (this.Selection[setStart[pick]]) {
                            pick = (pick + 1) % setCount;
                        }
                        for (int row = setStart[pick]; row < setStart[pick] + setLength[pick]; ++row) {
                            this.Selection[row] = true;
                            ++selected;
                        }
                    }
                }
                else {
                    for (int draw = 0; draw < Spec.PartCount; ++draw) {
                        int pick = random.Next() % respondentCount;
                        while (this.Selection[respondentStart[pick]]) {
                            pick = (pick + 1) % respondentCount;
                        }
                        int end;
                        if (pick == respondentCount - 1) {
                            end = rowCount;
                        }
                        else {
                            end = respondentStart[pick + 1];
                        }
                        for (int row = respondentStart[pick]; row < end; ++row) {
                            this.Selection[row] = true;
                            ++selected;
                        }
                    }
                }
                // Preparation, redrawing and reduced-model seeding then work as in the stratified
                // branch.
                ChoiceModel model = Spec.CreateEvaluator();
                this.Current = model;
                this.Spec.StageIndex = selected;
                this.Current.rowCount = this.Spec.StageIndex;
                this.PrepareDesignData(selected, Spec.Assembler, Spec.Basis);
                if (!this.HasUnchosenLevel()) {
                    if (this.Spec.GroupKind == 5 || this.Spec.GroupKind == 6) {
                        this.Spec.SyncColumnCount();
                        this.Spec.BuildContrastMatrix(ref this.Errors);
                    }
                    this.host.ag(this, StringTable.a(25839) + Convert.ToString(sample + 1));
                    bool fitted = true;
                    if (this.Spec.GroupKind == 5 || this.Spec.GroupKind == 6) {
                        try {
                            ChoiceModel reduced = this.Spec.CreateReduced().CreateEvaluator();
                            reduced.rowCount = this.Spec.StageIndex;
                            this.PrepareDesignData(selected, reduced.Data, this.Spec.Basis);
                            reduced.Design.Assembler.RowCount = this.Spec.Assembler.RowCount;
                            reduced.Design.StageIndex = this.Spec.StageIndex;
                            reduced.rowCount = this.Spec.StageIndex;
                            reduced.ResetCoefficients();
                            reduced.Fit(1);
                            reduced.Stamp();
                            this.RecordState(reduced);
                            if (ShouldStop()) {
                                return;
                            }
                            while (!reduced.IsStalled()) {
                                reduced = reduced.CreateNext();
                                reduced.Fit(1);
                                reduced.Stamp();
                                this.RecordState(reduced);
                                if (ShouldStop()) {
                                    return;
                                }
                            }
                            if (ShouldStop()) {
                                return;
                            }
                            Current.SetCoefficients(reduced);
                            Current.LowerLogLikelihood = reduced.LogLikelihood;
                        }
                        catch (ParseException ex) {
                            this.Log(StringTable.a(26709) + ex.Detail);
                            return;
                        }
                        catch (ComputeException) {
                            this.Log(StringTable.a(25609));
                            fitted = false;
                            --sample;
                        }
                    }
                    if (fitted) {
                        this.ExploreNeighbours();
                        this.WriteResults(sample, this.Spec.Description);
                    }
                    this.Current = null;
                    if (ShouldStop()) {
                        return;
                    }
                }
                else {
                    --sample;
                }
            }
        }
        else if (this.Spec.IsSealed) {
            // In k-fold mode, folds are contiguous blocks of sets, or of respondents when
            // IsLocked, and each fold's rows are fitted alone. The total must divide evenly by
            // floor(Tolerance * total). For example, 12 sets with Tolerance 0.25 give 3 and pass,
            // while 10 sets with Tolerance 0.3 give 10 % 3 = 1 and fail. A result of 0 makes the
            // modulo NaN, which also fails.
            ModelSpec spec = this.Spec;
            int respondentCount = spec.Assembler.DistinctLevels;
            int setCount = Spec.Assembler.ProcessedRuns;
            int rowCount = Spec.Assembler.RowCount;
            if (!Spec.IsLocked && setCount % Math.Floor(Spec.Tolerance * setCount) != 0.0) {
                throw new ParseException(StringTable.a(25824));
            }
            if (Spec.IsLocked && respondentCount % Math.Floor(Spec.Tolerance * respondentCount) != 0.0) {
                throw new ParseException(StringTable.a(25406));
            }
            int[] setStart = new int[setCount];
            int[] setLength = new int[setCount];
            int offset = 0;
            for (int set = 0; set < setCount; ++set) {
                setStart[set] = offset;
                setLength[set] = this.Spec.Assembler.RunLengths[offset];
                offset += this.Spec.Assembler.RunLengths[offset];
            }
            int[] respondentStart = new int[respondentCount];
            offset = 0;
            for (int respondent = 0; respondent < respondentCount; ++respondent) {
                respondentStart[respondent] = offset;
                for (int remaining = this.Spec.Assembler.RepeatCounts[offset]; remaining > 0; --remaining) {
                    offset += this.Spec.Assembler.RunLengths[offset];
                }
            }
            this.Selection = new bool[rowCount];
            // If any fold has a level that is never chosen, the whole run fails here, after the
            // table file has been written.
            if (HasEmptyFoldCells()) {
                throw new ParseException(StringTable.a(25469));
            }
            int foldCount = (int)Math.Floor(1.0 / Spec.Tolerance + 0.001);
            for (int fold = 0; fold < foldCount; ++fold) {
                int selected = 0;
                for (int row = 0; row < rowCount; ++row) {
                    this.Selection[row] = false;
                }
                int first;
                int end;
                if (!Spec.IsLocked) {
                    // Fold boundaries follow the same rule as in HasEmptyFoldCells, so the folds
                    // checked there are the ones fitted here.
                    int startIndex = (int)Math.Floor(fold * Spec.Tolerance * setCount + 0.001);
                    first = setStart[startIndex];
                    if (fold == foldCount - 1) {
                        end = rowCount;
                    }
                    else {
                        end = setStart[(int)Math.Floor((fold + 1) * Spec.Tolerance * setCount + 0.001)];
                    }
                }
                else {
                    int startIndex = (int)Math.Floor(fold * Spec.Tolerance * respondentCount + 0.001);
                    first = respondentStart[startIndex];
                    if (fold == foldCount - 1) {
                        end = rowCount;
                    }
                    else {
                        end = respondentStart[(int)Math.Floor((fold + 1) * Spec.Tolerance * respondentCount + 0.001)];
                    }
                }
                for (int row = first; row < end; ++row) {
                    this.Selection[row] = true;
                    ++selected;
                }
                ChoiceModel model = Spec.CreateEvaluator();
                this.Current = model;
                this.Spec.StageIndex = selected;
                this.Current.rowCount = this.Spec.StageIndex;
                this.PrepareDesignData(selected, Spec.Assembler, Spec.Basis);
                if (this.Spec.GroupKind == 5 || this.Spec.GroupKind == 6) {
                    this.Spec.SyncColumnCount();
                    this.Spec.BuildContrastMatrix(ref this.Errors);
                }
                this.host.ag(this, StringTable.a(25499) + Convert.ToString(fold + 1));
                bool fitted = true;
                if (this.Spec.GroupKind == 5 || this.Spec.GroupKind == 6) {
                    try {
                        ChoiceModel reduced = this.Spec.CreateReduced().CreateEvaluator();
                        reduced.rowCount = this.Spec.StageIndex;
                        this.PrepareDesignData(selected, reduced.Data, this.Spec.Basis);
                        reduced.Design.Assembler.RowCount = this.Spec.Assembler.RowCount;
                        reduced.Design.StageIndex = this.Spec.StageIndex;
                        reduced.rowCount = this.Spec.StageIndex;
                        reduced.ResetCoefficients();
                        reduced.Fit(1);
                        reduced.Stamp();
                        this.RecordState(reduced);
                        if (ShouldStop()) {
                            return;
                        }
                        while (!reduced.IsStalled()) {
                            reduced = reduced.CreateNext();
                            reduced.Fit(1);
                            reduced.Stamp();
                            this.RecordState(reduced);
                            if (ShouldStop()) {
                                return;
                            }
                        }
                        if (ShouldStop()) {
                            return;
                        }
                        Current.SetCoefficients(reduced);
                        Current.LowerLogLikelihood = reduced.LogLikelihood;
                        // Unlike the resampling branches, this branch zeroes the reference and
                        // upper log-likelihoods for each fold.
                        Current.ReferenceLogLikelihood = 0.0;
                        Current.UpperLogLikelihood = 0.0;
                    }
                    catch (ParseException ex) {
                        this.Log(StringTable.a(26709) + ex.Detail);
                        return;
                    }
                    catch (ComputeException) {
                        this.Log(StringTable.a(25609));
                        // A failed reduced fit skips this fold without a retry, so no row is
                        // written for it.
                        fitted = false;
                    }
                    if (ShouldStop()) {
                        return;
                    }
                }
                if (fitted) {
                    this.ExploreNeighbours();
                    // Current is kept after the loop, so the restart and saturation steps below
                    // can run on the last fold's model.
                    this.WriteResults(fold, Spec.Description);
                }
                if (ShouldStop()) {
                    return;
                }
            }
        }
        else if (Spec.IsWeighted) {
            // In the order sweep, each combination from EnumerateCombinations(CountActive()) gets
            // a new Current that starts from the reduced model's coefficients. Spec.ApplyOrder
            // applies the combination, and the result is written with the combination index as the
            // run number.
            List<int[]> orders = Spec.EnumerateCombinations(Spec.CountActive());
            bool fitted = true;
            ChoiceModel reduced = Spec.CreateReduced().CreateEvaluator();
            if (Spec.GroupKind == 5 || Spec.GroupKind == 6) {
                try {
                    reduced.ResetCoefficients();
                    reduced.Fit(1);
                    reduced.Stamp();
                    this.RecordState(reduced);
                    if (ShouldStop()) {
                        return;
                    }
                    while (!reduced.IsStalled()) {
                        reduced = reduced.CreateNext();
                        reduced.Fit(1);
                        reduced.Stamp();
                        this.RecordState(reduced);
                        if (ShouldStop()) {
                            return;
                        }
                    }
                    if (ShouldStop())
                        return;
                }
                catch (ParseException ex) {
                    this.Log(StringTable.a(26709) + ex.Detail);
                    return;
                }
                catch (ComputeException) {
                    this.Log(StringTable.a(25609));
                    fitted = false;
                }
            }
            // A reduced fit that throws ComputeException abandons the whole sweep.
            if (!fitted) {
                return;
            }
            for (int index = 0; index < orders.Count; ++index) {
                ChoiceModel model = Spec.CreateEvaluator();
                this.Current = model;
                this.Current.SetCoefficients(reduced);
                this.Current.LowerLogLikelihood = reduced.LogLikelihood;
                if (Spec.GroupKind == 5 || Spec.GroupKind == 6) {
                    Spec.SyncColumnCount();
                    Spec.BuildContrastMatrix(ref Errors);
                }
                Spec.ApplyOrder(orders[index]);
                this.host.ag(this, StringTable.a(25580) + Convert.ToString(index + 1));
                if (fitted) {
                    this.ExploreNeighbours();
                    this.WriteResults(index, Spec.Description);
                }
                Current = null;
                if (ShouldStop()) {
                    return;
                }
            }
        }
        else {
            // For a single fit with GroupKind 5 or 6, Current is first fitted with Fit(1, true) to
            // set ReferenceLogLikelihood. Run then fits the reduced spec to seed Current's
            // coefficients and LowerLogLikelihood before ExploreNeighbours runs.
            this.Current = Spec.CreateEvaluator();
            this.Current.ResetCoefficients();
            if (Spec.GroupKind == 5 || Spec.GroupKind == 6) {
                this.Current.ResetCoefficients();
                try {
                    this.Current.Fit(1, true);
                }
                catch (ComputeException) {
                    this.Log(StringTable.a(25599));
                    this.host.j(StringTable.a(25599));
                    return;
                }
                this.Current.ReferenceLogLikelihood = this.Current.LogLikelihood;
            }
            if (Spec.GroupKind == 5 || Spec.GroupKind == 6) {
                // Run returns null on a parse failure or a stop request, and either case ends
                // Execute here.
                ChoiceModel reduced = this.Run();
                if (reduced == null || ShouldStop()) {
                    return;
                }
                this.Current.SetCoefficients(reduced);
                this.Current.LowerLogLikelihood = reduced.LogLikelihood;
            }
            this.host.ag(this, Current.Title);
            this.ExploreNeighbours();
        }
        if (ShouldStop()) {
            return;
        }
        // Perturbed restarts depend on EndIndex. With 0 they repeat until ShouldStop, a positive
        // value sets the number of attempts, and a negative one skips them. The clock-based seed
        // makes restarts differ between runs. Spec.ColumnCount must not exceed
        // Current.parameterCount, because start is sized by one and filled by the other.
        if (Spec.EndIndex >= 0 && Current != null) {
            int attempt = 0;
            Random random = new Random((int)DateTime.Now.Ticks);
            double[] start = new double[Current.parameterCount];
            for (int i = 0; i < Spec.ColumnCount; ++i) {
                start[i] = Current.Coefficients[i];
            }
            if ((Spec.EndIndex == 0 || attempt < Spec.EndIndex) && Spec.IsActive) {
                this.Log(StringTable.a(25543));
            }
            while (Spec.EndIndex == 0 || attempt < Spec.EndIndex) {
                double[] values = new double[Current.parameterCount];
                for (int i = 0; i < Spec.ColumnCount; ++i) {
                    // With IsActive, every attempt perturbs the first coefficients. Otherwise each
                    // attempt perturbs the previous attempt's result, so the changes accumulate.
                    if (Spec.IsActive) {
                        values[i] = start[i];
                    }
                    else {
                        values[i] = Current.Coefficients[i];
                    }
                    // The factor is (100 + r / 5 - a) / 100, where a = attempt * StartIndex and r
                    // is a random integer in 0..10(a + 1). Attempt 0 gives 1.00 to 1.02, and a =
                    // 10 gives 0.90 to 1.12, so later attempts spread wider.
                    values[i] *= (100.0 + random.Next(10 * (attempt * Spec.StartIndex + 1) + 1) / 5.0 - attempt * Spec.StartIndex) / 100.0;
                    // Coefficients that are not continuous are kept at 0.0001 or above.
                    if (!Spec.IsContinuous(i)) {
                        values[i] = Math.Max(values[i], 0.0001);
                    }
                }
                ChoiceModel model = Spec.CreateEvaluator();
                Current = model;
                // Each attempt is a new evaluator whose Selection is set to Spec.MinIndex before
                // its coefficients are set.
                this.Current.Selection = Spec.MinIndex;
                this.Current.SetCoefficients(values);
                this.host.ag(this, Current.Title);
                this.ExploreNeighbours();
                if (ShouldStop()) {
                    break;
                }
                ++attempt;
            }
        }
        // The saturation sweep scales each coefficient in turn by 1 + step * 0.05, for steps -8..8
        // except 0, with all others held at baseline. That covers 0.60 to 1.40 times the baseline,
        // and ExploreNeighbours refines each setting, giving 16 refits per coefficient. The
        // baseline comes from the Current left by the earlier steps.
        if (Spec.IsSaturated && Current != null) {
            double stepSize = 0.05;
            int maxSteps = 8;
            // baseline is filled for ColumnCount entries and values for parameterCount entries, so
            // the two counts must be equal.
            double[] values = new double[Spec.ColumnCount];
            double[] baseline = new double[Current.parameterCount];
            for (int i = 0; i < Spec.ColumnCount; ++i) {
                baseline[i] = Current.Coefficients[i];
            }
            for (int i = 0; i < Current.parameterCount; ++i) {
                values[i] = baseline[i];
            }
            for (int i = 0; i < Spec.ColumnCount; ++i) {
                int step = -maxSteps;
                while (step <= maxSteps) {
                    // Skipping step 0 avoids refitting the baseline itself, so -1 is followed by
                    // +1.
                    if (step == 0) {
                        ++step;
                    }
                    values[i] = (1.0 + step * stepSize) * baseline[i];
                    if (!Spec.IsContinuous(i)) {
                        values[i] = Math.Max(values[i], 0.0001);
                    }
                    ChoiceModel model = Spec.CreateEvaluator();
                    Current = model;
                    Current.Selection = Spec.MinIndex;
                    Current.SetCoefficients(values);
                    host.ag(this, Current.Title);
                    ExploreNeighbours();
                    if (ShouldStop()) {
                        break;
                    }
                    else {
                        ++step;
                    }
                }
                if (ShouldStop()) {
                    break;
                }
                // Restoring the coefficient ensures that each coefficient is scaled alone while
                // all others stay at baseline.
                values[i] = baseline[i];
            }
        }
    }

    /// <summary>
    /// Passes the result of Current.Clone to Host.af unless Current's design has UseScaling set, in
    /// which case nothing is recorded. A null Current throws ConfigurationException.
    /// </summary>
    protected void RecordCurrent()
    {
        if (Current == null) {
            throw new ConfigurationException(StringTable.a(25125));
        }
        if (Current.Design.UseScaling) {
            return;
        }
        ChoiceModel copy = Current.Clone();
        this.Host.af(this, copy);
    }

    /// <summary>
    /// Works like RecordCurrent, but for an explicit model. It is used for stages that are not
    /// Current, such as sub-models and reduced models.
    /// </summary>
    protected void RecordState(ChoiceModel model)
    {
        if (model == null) {
            throw new ConfigurationException(StringTable.a(25195));
        }
        if (model.Design.UseScaling) {
            return;
        }
        ChoiceModel copy = model.Clone();
        this.Host.af(this, copy);
    }
}
