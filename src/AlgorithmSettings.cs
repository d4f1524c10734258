/// <summary>
/// Tuning values of the search algorithms for one model type: swap search (seed designs, attempts
/// per column, stall limit before a restart and its growth), candidate-set row exchange, greedy
/// step and simplex search. The settings store reads and writes the fields; the options window
/// edits them through the properties. A fresh object holds the same values as a reset to defaults.
/// </summary>
public class AlgorithmSettings
{
    public int swapNumIterationsForSeed = 500;
    public int swapNumIterationsPerColumnStart = 1;
    public int swapNumIterationsPerColumnWhenImprovement = 40;
    public int swapNumIterationsBeforeReset = 10000;
    public int swapNumIterationsBeforeResetIncrement = 5000;
    public int federovCandidateSetSize = 20000;
    public int federovMaxIterations = 200;
    public double greedyStepSize = 0.001;
    public double nelderMeadConvergence = 0.001;
    public int nelderMeadMaxRuns = 2;
    public bool nelderMeadPostInterimDesigns = true;

    public int SwapNumIterationsForSeed { get { return swapNumIterationsForSeed; } set { swapNumIterationsForSeed = value; } }
    public int SwapNumIterationsPerColumnStart { get { return swapNumIterationsPerColumnStart; } set { swapNumIterationsPerColumnStart = value; } }
    public int SwapNumIterationsPerColumnWhenImprovement { get { return swapNumIterationsPerColumnWhenImprovement; } set { swapNumIterationsPerColumnWhenImprovement = value; } }
    public int SwapNumIterationsBeforeReset { get { return swapNumIterationsBeforeReset; } set { swapNumIterationsBeforeReset = value; } }
    public int SwapNumIterationsBeforeResetIncrement { get { return swapNumIterationsBeforeResetIncrement; } set { swapNumIterationsBeforeResetIncrement = value; } }
    public int FederovCandidateSetSize { get { return federovCandidateSetSize; } set { federovCandidateSetSize = value; } }
    public int FederovMaxIterations { get { return federovMaxIterations; } set { federovMaxIterations = value; } }
    public double GreedyStepSize { get { return greedyStepSize; } set { greedyStepSize = value; } }
    public double NelderMeadConvergence { get { return nelderMeadConvergence; } set { nelderMeadConvergence = value; } }
    public int NelderMeadMaxRuns { get { return nelderMeadMaxRuns; } set { nelderMeadMaxRuns = value; } }
    public bool NelderMeadPostInterimDesigns { get { return nelderMeadPostInterimDesigns; } set { nelderMeadPostInterimDesigns = value; } }
}
