/*
 * Improves a design by pairwise row swaps, with a short-term memory of visited layouts and
 * restarts when progress stalls. Execute first runs OuterIterations passes of RunWithProgress on
 * every visible matrix, then records dmf as ChampionSolution and continues from a copy of it. The
 * main loop picks a random visible matrix and tries swaps attribute by attribute. A swap is kept
 * only when dme beats dmf without violations, and each try is followed by AdjustPairingCounts,
 * which nudges pairing counts one unit at a time under the same acceptance rule. When callCount
 * passes StallLimit, the picked matrix is rebuilt and the limit grows by StallIncrement.
 */
using System;
using System.Collections.Generic;
using Ngene;

internal class TabuSearchStage : DesignNode {
    /// <summary>
    /// Number of RunWithProgress passes in the seeding phase and, counting the first rebuild, in
    /// each stall restart.
    /// </summary>
    protected int OuterIterations = 10;

    /// <summary>
    /// Null until the seeding phase completes; from then on it only changes to a design that beats
    /// it.
    /// </summary>
    protected Candidate ChampionSolution;

    /// <summary>
    /// Score stored alongside ChampionSolution and restored into dmh by OnFinished.
    /// </summary>
    protected double BestValue;

    // Algorithm tuning parameters
    protected int InnerLoopCount = 1;

    /// <summary>
    /// A successful swap resets the attempts left on the current attribute to this value;
    /// InnerLoopCount is the starting number of attempts.
    /// </summary>
    protected int InnerLoopReset = 50;

    /// <summary>
    /// callCount must exceed this after an attribute sweep to trigger a restart; it grows by
    /// StallIncrement at each restart, e.g. 2000, 2500, 3000 with the defaults.
    /// </summary>
    protected int StallLimit = 2000;

    protected int StallIncrement = 500;

    protected int RestartCount;

    protected bool HasImproved;

    public TabuSearchStage() {
    }

    public TabuSearchStage(ReportOptions options) : base(options) {
    }

    public override string Description => StringTable.a(29482);

    public override bool IsRunnable => true;

    protected override void Initialize() {
    }

    protected override void OnStarted() {
    }

    /// <summary>
    /// A restart uses dmf as its own reference, so on leaving the step hands on the champion
    /// unless the current design beats it.
    /// </summary>
    protected override void OnFinished() {
        // ChampionSolution is first assigned after the seeding phase, so a run stopped earlier
        // leaves dmf and dmh untouched.
        if (ChampionSolution != null && !dmf.IsBetterThan(ChampionSolution, null)) {
            dmf = ChampionSolution;
            dmh = BestValue;
        }
    }

    protected override void Execute() {
        var iteration = 0;
        while (iteration < OuterIterations) {
            if (ShouldStop()) {
                return;
            }

            // A matrix whose RunWithProgress fails ends Execute at once, logging its Status only
            // when it is non-empty.
            foreach (DesignMatrix matrix in dme.VisibleNodes) {
                if (matrix.RunWithProgress(new CancelCheck(ShouldStop), new Build2(Log))) {
                    continue;
                }

                if (matrix.Status != "") {
                    Log(StringTable.a(32756) + matrix.Status);
                }

                return;
            }

            var score = dme.Evaluate(new CancelCheck(ShouldStop));
            d();
            // callCount is cleared whenever dme beats dmf, so stalls are counted from the last
            // improvement.
            if (dme.IsBetterThan(dmf, new CancelCheck(ShouldStop))) {
                dmh = score;
                b();
                c();
                callCount = 0;
            }

            iteration++;
        }

        ChampionSolution = dmf.Clone();
        dmh = dmf.Evaluate(new CancelCheck(ShouldStop));
        BestValue = dmh;
        // dme is replaced by a clone of the best seed, but its own RevisionCount and
        // ViolationCount are saved and put back so those counters keep running.
        var revisionCount = dme.RevisionCount;
        var violationCount = dme.ViolationCount;
        dme = dmf.Clone();
        dme.RevisionCount = revisionCount;
        dme.ViolationCount = violationCount;
        dme.Evaluate(new CancelCheck(ShouldStop));
        // The score is rounded to the model's precision only for the log line.
        var rounded = Math.Round(dmh, dme.Model.Precision);
        Log(StringTable.a(25029) + rounded + StringTable.a(24609));
        Log(StringTable.a(29477) + StallLimit + StringTable.a(29462));
        // Row keys of layouts already reached by a swap; reaching one again undoes the swap.
        var visitedKeys = new Dictionary<string, int>();
        // The loop has no exit condition of its own; it ends only through a stop request or a
        // failed RunWithProgress.
        for (; ;) {
            var matrix = dme.PickVisibleNode(random);
            var attributeIndex = 0;
            while (attributeIndex < matrix.Space.NamedAttributes.Count) {
                if (ShouldStop()) {
                    return;
                }

                int remaining;
                for (remaining = InnerLoopCount; remaining > 0; remaining--) {
                    if (ShouldStop()) {
                        return;
                    }

                    var firstRow = -1;
                    var secondRow = -1;
                    // The key is taken after the swap attempt, so it identifies the layout the
                    // swap produced.
                    var swapped = matrix.Space.NamedAttributes[attributeIndex].SearchBySwaps(out firstRow, out secondRow, matrix, random);
                    var key = matrix.GetRowKey();
                    if (!visitedKeys.ContainsKey(key)) {
                        // The map is emptied once it holds more than 20000 keys, after which old
                        // layouts can be revisited.
                        if (visitedKeys.Count > 20000) //To prevent it from using too much memory.
                        {
                            visitedKeys.Clear();
                        }

                        visitedKeys.Add(key, 0);
                    } else {
                        // A repeated layout is reverted by swapping the same two rows back and
                        // counts as a failed attempt.
                        matrix.Space.NamedAttributes[attributeIndex].SwapAt(firstRow, secondRow, matrix);
                        matrix.SelectPair(firstRow, secondRow);
                        swapped = false;
                    }

                    // Setting remaining to 0 makes the loop decrement end the loop, so one failed
                    // swap ends the attempts on this attribute.
                    if (!swapped) {
                        callCount++;
                        remaining = 0;
                        continue;
                    }

                    matrix.SelectPair(firstRow, secondRow);
                    var newScore = dme
                        .Evaluate(new CancelCheck(ShouldStop));
                    d();
                    var hasViolations = dme.HasViolations();
                    // The swap is undone unless dme beats dmf and has no violations; each
                    // rejection adds to callCount.
                    if (!dme.IsBetterThan(dmf, new CancelCheck(ShouldStop)) || hasViolations) {
                        matrix.Space.NamedAttributes[attributeIndex].SwapAt(firstRow, secondRow, matrix);
                        matrix.SelectPair(firstRow, secondRow);
                        callCount++;
                        ReportProgress();
                    } else {
                        dmh = newScore;
                        dmf = dme.Clone();
                        dmf.Touch();
                        // remaining is set to InnerLoopReset before the loop decrement, so with
                        // the default 50 a success leaves 49 further attempts on this attribute.
                        remaining = InnerLoopReset;
                        callCount = 0;
                        // The champion is only replaced by a design that also beats it; the stall
                        // timer and revision count are stamped only when their flags are on.
                        if (dme.IsBetterThan(ChampionSolution, new CancelCheck(ShouldStop))) {
                            BestValue = newScore;
                            ChampionSolution = dme.Clone();
                            c();
                            if (StallLimitEnabled) {
                                lastImprovementTime = DateTime.Now;
                            }

                            if (TrackBestState) {
                                storedEvaluations = dme.RevisionCount;
                            }
                        }

                        AdjustPairingCounts();
                        if (ShouldStop()) {
                            return;
                        }
                    }

                    // This call runs after every swap attempt that got past the visited-layout
                    // check, including accepted ones, which already ran it once above.
                    AdjustPairingCounts();
                    if (ShouldStop()) {
                        return;
                    }
                }

                attributeIndex++;
            }

            // The stall check runs only after a full sweep over the attributes of the picked
            // matrix.
            if (callCount > StallLimit) {
                // A restart forgets all visited layouts and rebuilds only the picked matrix.
                visitedKeys = new Dictionary<string, int>();
                Log(StringTable.a(29564));
                if (!matrix.RunWithProgress(new CancelCheck(ShouldStop), new Build2(Log))) {
                    if (matrix.Status != "") {
                        Log(StringTable.a(32756) + matrix.Status);
                    }

                    return;
                }

                var restartScore = dme.Evaluate(new CancelCheck(ShouldStop));
                d();
                dmh = restartScore;
                // dmf is reset to the rebuilt design even if it is worse, which is why the
                // champion is tracked separately.
                dmf = dme.Clone();
                dmf.Touch();
                var restartIteration = 1;
                // Starting at 1 counts the rebuild above, so a restart makes OuterIterations
                // RunWithProgress passes in total.
                while (restartIteration < OuterIterations) {
                    if (ShouldStop()) {
                        return;
                    }

                    if (!matrix.RunWithProgress(new CancelCheck(ShouldStop), new Build2(Log))) {
                        if (matrix.Status != "") {
                            Log(StringTable.a(32756) + matrix.Status);
                        }

                        return;
                    }

                    var iterationScore = dme.Evaluate(new CancelCheck(ShouldStop));
                    d();
                    if (dme.IsBetterThan(dmf, new CancelCheck(ShouldStop))) {
                        dmh = iterationScore;
                        dmf = dme.Clone();
                        dmf.Touch();
                        callCount = 0;
                    }

                    restartIteration++;
                }

                StallLimit += StallIncrement;
                if (dmf.IsBetterThan(ChampionSolution, new CancelCheck(ShouldStop))) {
                    BestValue = dmh;
                    ChampionSolution = dmf.Clone();
                    c();
                    if (StallLimitEnabled) {
                        lastImprovementTime = DateTime.Now;
                    }

                    if (TrackBestState) {
                        storedEvaluations = dme.RevisionCount;
                    }
                }

                var roundedScore = Math.Round(dmh, dme.Model.Precision);
                Log(StringTable.a(24668) + roundedScore + StringTable.a(24609));
                Log(StringTable.a(29606) + StallLimit + StringTable.a(29462));
            }
        }
    }

    /// <summary>
    /// Tries up to 1000 random one-unit changes per pairing layer whose Source has a difference,
    /// keeping each change only when dme beats dmf without violations.
    /// </summary>
    private void AdjustPairingCounts() {
        foreach (Layer pairing in dme.Pairings) {
            if (!pairing.Source.HasDifference) {
                continue;
            }

            var count = pairing.Source.Cells.Count;
            for (var attempt = 0; attempt < 1000; attempt++) {
                if (ShouldStop()) {
                    return;
                }

                var index = random.Next(0, count);
                var oldValue = pairing.Counts[index];
                var maximum = pairing.Source.Cells[index].Expected;
                // A count already at or above its cell's Expected value is not raised.
                if (oldValue >= maximum) {
                    continue;
                }

                // When Total equals Scale, a unit is also taken from a second, different cell that
                // is above its Actual value, so the sum of the two counts stays fixed: [3, 2]
                // becomes [4, 1].
                var balanced = pairing.Total == pairing.Scale;
                var otherIndex = 0;
                var otherOldValue = 0;
                if (balanced) {
                    otherIndex = random.Next(0, count);
                    if (index == otherIndex) {
                        continue;
                    }

                    otherOldValue = pairing.Counts[otherIndex];
                    var minimum = pairing.Source.Cells[otherIndex].Actual;
                    if (otherOldValue <= minimum) {
                        continue;
                    }

                    pairing.Counts[otherIndex] = otherOldValue - 1;
                    // FinalizeComponents is called for each changed index before evaluating.
                    pairing.FinalizeComponents(otherIndex);
                }

                pairing.Counts[index] = oldValue + 1;
                pairing.FinalizeComponents(index);
                var score = dme.Evaluate(new CancelCheck(ShouldStop));
                d();
                var hasViolations = dme.HasViolations();
                if (dme.IsBetterThan(dmf, new CancelCheck(ShouldStop)) && !hasViolations) {
                    dmh = score;
                    b();
                    if (dme.IsBetterThan(ChampionSolution, new CancelCheck(ShouldStop))) {
                        BestValue = score;
                        ChampionSolution = dme.Clone();
                        c();
                    }
                } else {
                    // A rejected change restores the old counts of both cells.
                    pairing.Counts[index] = oldValue;
                    if (balanced) {
                        pairing.Counts[otherIndex] = otherOldValue;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Every key goes through ParseIntParameter, which throws on bad input before the key is
    /// removed, so a failed key and all later ones stay in options.
    /// </summary>
    public override void ApplyOptions(Dictionary<string, string> options, List<ParseMessage> messages, SampleSetLoader loader, bool strict) {
        if (options.ContainsKey(StringTable.a(24809))) {
            OuterIterations = ParseIntParameter(options[StringTable.a(24809)], StringTable.a(24809), messages);
            options.Remove(StringTable.a(24809));
        }

        if (options.ContainsKey(StringTable.a(29595))) {
            InnerLoopCount = ParseIntParameter(options[StringTable.a(29595)], StringTable.a(29595), messages);
            options.Remove(StringTable.a(29595));
        }

        if (options.ContainsKey(StringTable.a(29590))) {
            InnerLoopReset = ParseIntParameter(options[StringTable.a(29590)], StringTable.a(29590), messages);
            options.Remove(StringTable.a(29590));
        }

        if (options.ContainsKey(StringTable.a(29673))) {
            StallLimit = ParseIntParameter(options[StringTable.a(29673)], StringTable.a(29673), messages);
            options.Remove(StringTable.a(29673));
        }

        if (options.ContainsKey(StringTable.a(29667))) {
            StallIncrement = ParseIntParameter(options[StringTable.a(29667)], StringTable.a(29667), messages);
            options.Remove(StringTable.a(29667));
        }
    }

    /// <summary>
    /// Builds the error text from the parameter name, then on a format or overflow failure adds it
    /// to messages and throws ParseException.
    /// </summary>
    protected int ParseIntParameter(string value, string name, List<ParseMessage> messages) {
        var message = StringTable.a(29690) + name + StringTable.a(32586);
        try {
            return Convert.ToInt32(value);
        }
        catch (FormatException) {
            messages.Add(new ParseMessage(ParseMessage.Error, message));
            throw new ParseException(message);
        }
        catch (OverflowException) {
            messages.Add(new ParseMessage(ParseMessage.Error, message));
            throw new ParseException(message);
        }
    }

    /// <summary>
    /// Each case copies five tuning values from one cached settings group in SettingsStore; levels
    /// not listed leave the current values as they are.
    /// </summary>
    public override void ApplyLevel(int level) {
        switch (level) {
            case 1:
            case 14:
                OuterIterations = SettingsStore.CachedMnlSwapNumIterationsForSeed;
                InnerLoopCount = SettingsStore.CachedMnlSwapNumIterationsPerColumnStart;
                InnerLoopReset = SettingsStore.CachedMnlSwapNumIterationsPerColumnWhenImprovement;
                StallLimit = SettingsStore.CachedMnlSwapNumIterationsBeforeReset;
                StallIncrement = SettingsStore.CachedMnlSwapNumIterationsBeforeResetIncrement;
                break;
            case 7:
            case 15:
                OuterIterations = SettingsStore.CachedRpSwapNumIterationsForSeed;
                InnerLoopCount = SettingsStore.CachedRpSwapNumIterationsPerColumnStart;
                InnerLoopReset = SettingsStore.CachedRpSwapNumIterationsPerColumnWhenImprovement;
                StallLimit = SettingsStore.CachedRpSwapNumIterationsBeforeReset;
                StallIncrement = SettingsStore.CachedRpSwapNumIterationsBeforeResetIncrement;
                break;
            case 10:
            case 18:
                OuterIterations = SettingsStore.CachedRpPanelSwapNumIterationsForSeed;
                InnerLoopCount = SettingsStore.CachedRpPanelSwapNumIterationsPerColumnStart;
                InnerLoopReset = SettingsStore.CachedRpPanelSwapNumIterationsPerColumnWhenImprovement;
                StallLimit = SettingsStore.CachedRpPanelSwapNumIterationsBeforeReset;
                StallIncrement = SettingsStore.CachedRpPanelSwapNumIterationsBeforeResetIncrement;
                break;
            case 8:
            case 16:
                OuterIterations = SettingsStore.CachedEcSwapNumIterationsForSeed;
                InnerLoopCount = SettingsStore.CachedEcSwapNumIterationsPerColumnStart;
                InnerLoopReset = SettingsStore.CachedEcSwapNumIterationsPerColumnWhenImprovement;
                StallLimit = SettingsStore.CachedEcSwapNumIterationsBeforeReset;
                StallIncrement = SettingsStore.CachedEcSwapNumIterationsBeforeResetIncrement;
                break;
            case 11:
            case 19:
                OuterIterations = SettingsStore.CachedEcPanelSwapNumIterationsForSeed;
                InnerLoopCount = SettingsStore.CachedEcPanelSwapNumIterationsPerColumnStart;
                InnerLoopReset = SettingsStore.CachedEcPanelSwapNumIterationsPerColumnWhenImprovement;
                StallLimit = SettingsStore.CachedEcPanelSwapNumIterationsBeforeReset;
                StallIncrement = SettingsStore.CachedEcPanelSwapNumIterationsBeforeResetIncrement;
                break;
            case 9:
            case 17:
                OuterIterations = SettingsStore.CachedRpEcSwapNumIterationsForSeed;
                InnerLoopCount = SettingsStore.CachedRpEcSwapNumIterationsPerColumnStart;
                InnerLoopReset = SettingsStore.CachedRpEcSwapNumIterationsPerColumnWhenImprovement;
                StallLimit = SettingsStore.CachedRpEcSwapNumIterationsBeforeReset;
                StallIncrement = SettingsStore.CachedRpEcSwapNumIterationsBeforeResetIncrement;
                break;
            case 12:
            case 20:
                OuterIterations = SettingsStore.CachedRpEcPanelSwapNumIterationsForSeed;
                InnerLoopCount = SettingsStore.CachedRpEcPanelSwapNumIterationsPerColumnStart;
                InnerLoopReset = SettingsStore.CachedRpEcPanelSwapNumIterationsPerColumnWhenImprovement;
                StallLimit = SettingsStore.CachedRpEcPanelSwapNumIterationsBeforeReset;
                StallIncrement = SettingsStore.CachedRpEcPanelSwapNumIterationsBeforeResetIncrement;
                break;
            case 13:
                OuterIterations = SettingsStore.CachedModelAveragingSwapNumIterationsForSeed;
                InnerLoopCount = SettingsStore.CachedModelAveragingSwapNumIterationsPerColumnStart;
                InnerLoopReset = SettingsStore.CachedModelAveragingSwapNumIterationsPerColumnWhenImprovement;
                StallLimit = SettingsStore.CachedModelAveragingSwapNumIterationsBeforeReset;
                StallIncrement = SettingsStore.CachedModelAveragingSwapNumIterationsBeforeResetIncrement;
                break;
        }
    }
}
