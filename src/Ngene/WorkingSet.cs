using System;

namespace Ngene
{
    /// <summary>
    /// Accumulators for one willingness-to-pay definition (a ModelDefinition): per component the
    /// fixed-prior variance, t-ratio and sample size (Sums, SumSquares, Counts) and their averages
    /// over Bayesian draws (Totals, Accumulators, Tallies); per draw the summed, weighted-summed and
    /// largest values (PathValues, PathWeights, PathIndices).
    /// </summary>
    public class WorkingSet
    {
        private ModelDefinition definition;
        private int budget;

        public double[] Sums;
        public double[] SumSquares;
        public double[] Counts;
        public double[] Totals;
        public double[] Accumulators;
        public double[] Tallies;
        public double[] PathValues;
        public double[] PathWeights;
        public double[] PathIndices;
        public double Estimate;
        public double StdError;
        public double Variance;

        /// <summary>
        /// A budget of -1 means no sampler is configured, so the per-draw arrays stay empty.
        /// </summary>
        public WorkingSet(ModelDefinition definition, int budget)
        {
            this.definition = definition;
            this.budget = budget;
            int components = definition.Components.Count;
            int draws = Math.Max(0, budget);
            Sums = new double[components];
            SumSquares = new double[components];
            Counts = new double[components];
            Totals = new double[components];
            Accumulators = new double[components];
            Tallies = new double[components];
            PathValues = new double[draws];
            PathWeights = new double[draws];
            PathIndices = new double[draws];
            Estimate = double.MaxValue;
            StdError = double.MaxValue;
            Variance = double.MaxValue;
        }

        public ModelDefinition Definition
        {
            get { return definition; }
        }

        public int Budget
        {
            get { return budget; }
        }

        public WorkingSet Clone()
        {
            WorkingSet clone = (WorkingSet)MemberwiseClone();
            clone.Sums = (double[])Sums.Clone();
            clone.SumSquares = (double[])SumSquares.Clone();
            clone.Counts = (double[])Counts.Clone();
            clone.Totals = (double[])Totals.Clone();
            clone.Accumulators = (double[])Accumulators.Clone();
            clone.Tallies = (double[])Tallies.Clone();
            clone.PathValues = (double[])PathValues.Clone();
            clone.PathWeights = (double[])PathWeights.Clone();
            clone.PathIndices = (double[])PathIndices.Clone();
            return clone;
        }

        /// <summary>Clears the draw averages and per-draw values before a new pass over the draws.</summary>
        public void ResetAccumulators()
        {
            Array.Clear(Totals, 0, Totals.Length);
            Array.Clear(Accumulators, 0, Accumulators.Length);
            Array.Clear(Tallies, 0, Tallies.Length);
            Array.Clear(PathValues, 0, PathValues.Length);
            Array.Clear(PathWeights, 0, PathWeights.Length);
            Array.Clear(PathIndices, 0, PathIndices.Length);
        }
    }
}
