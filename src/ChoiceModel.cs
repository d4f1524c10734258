using System;
using System.Collections.Generic;
using MathNet.Numerics.LinearAlgebra;
using Ngene;

/// <summary>
/// Multinomial logit model fitted by maximum likelihood, one object per iteration. Fit evaluates
/// the log-likelihood, gradient and covariance at Coefficients and works out the step to the next
/// iterate; CreateNext makes that iterate; IsStalled tells when the step no longer improves the
/// log-likelihood. Rows are alternatives, grouped into choice sets by Data.RunLengths, which is
/// read at the first row of each set; the utility of a row is the sum over parameters of
/// coefficient times Data.Responses. ProbabilityModel and LogProbabilityModel replace the
/// probability and gradient parts for random parameters.
/// </summary>
public class ChoiceModel
{
    /// <summary>
    /// Entry of Levels for one coefficient: Index is the first coefficient of the parameter that
    /// owns it, so a coefficient that starts a parameter has Index equal to its own position.
    /// </summary>
    public class Level
    {
        public int Index;

        public Level(int index)
        {
            this.Index = index;
        }
    }

    /// <summary>
    /// Iterations after which IsStalled reports true whatever the step.
    /// </summary>
    public const int MaxIterations = 1000;

    /// <summary>
    /// Step halvings tried before the step is given up as not improving.
    /// </summary>
    protected const int MaxHalvings = 40;

    public ModelSpec Design;
    public int rowCount;
    public int parameterCount;
    public double[] Coefficients;
    public double[,] Covariance;
    public List<Level> Levels;
    public ChoiceModel Parent;
    public int Iteration;
    /// <summary>
    /// Method of the last Fit: 1 Newton-Raphson, 2 BHHH, 3 BFGS, 4 DFP.
    /// </summary>
    public int Method;
    /// <summary>
    /// Number of draws the last Fit used (Design.MaxIndex at that time).
    /// </summary>
    public int Selection;
    /// <summary>
    /// Set by Fit when the step had to be shortened to improve the log-likelihood.
    /// </summary>
    public bool IsBounded;
    public double LogLikelihood;
    public double ReferenceLogLikelihood;
    public double LowerLogLikelihood;
    public double UpperLogLikelihood;
    public string TimestampText = "";

    // Workspace of one evaluation, filled by Compute and ComputeLogLikelihood.
    protected double[] probabilities;
    protected double[] expValues;
    /// <summary>
    /// Score contribution of each row to each coefficient, unweighted.
    /// </summary>
    protected double[,] residualDesign;
    protected Matrix<double> gradientVector;
    /// <summary>
    /// Analytic Hessian, left null by models that have none.
    /// </summary>
    protected double[,] hessian;
    protected double logLikelihoodValue;

    // Results of Fit.
    protected double[] gradient;
    protected double[] step;
    protected double nextLogLikelihood;
    /// <summary>
    /// Quasi-Newton approximation of the inverse of minus the Hessian (methods 3 and 4).
    /// </summary>
    protected double[,] inverseApproximation;

    public DesignMatrix2 Data
    {
        get
        {
            return this.Design.Assembler;
        }
    }

    public List<Parameter> Parameters
    {
        get
        {
            return this.Design.Parameters;
        }
    }

    public int RoundingDigits
    {
        get
        {
            return this.Design.Precision;
        }
    }

    public virtual string Title
    {
        get
        {
            return StringTable.Get(26733);
        }
    }

    /// <summary>
    /// The display keyword that selects the method (see DesignFileParser.ParseDisplayOption).
    /// </summary>
    public string MethodName
    {
        get
        {
            switch (this.Method)
            {
                case 1:
                    return StringTable.a(83695);
                case 2:
                    return "efficiency";
                case 3:
                    return "estimate";
                case 4:
                    return "initial";
                default:
                    return "";
            }
        }
    }

    /// <summary>
    /// Sizes the coefficient arrays from parameterCount. Call after Design and parameterCount are set.
    /// </summary>
    public void Allocate()
    {
        this.Coefficients = new double[this.parameterCount];
        this.Covariance = new double[this.parameterCount, this.parameterCount];
        this.step = new double[this.parameterCount];
        this.gradient = new double[this.parameterCount];
        this.Levels = new List<Level>();
        for (int k = 0; k < this.parameterCount; k++)
        {
            int index = k;
            // The second coefficient of a random or coded parameter is the one its partner points at.
            if (this.Design.GroupKind != 1 && k > 0 && k - 1 < this.Design.ColumnIndexes.Count && this.Design.ColumnIndexes[k - 1] == k)
            {
                index = k - 1;
            }
            this.Levels.Add(new Level(index));
        }
    }

    public void ResetCoefficients()
    {
        for (int k = 0; k < this.parameterCount; k++)
        {
            this.Coefficients[k] = 0.0;
        }
    }

    public virtual void SetCoefficients(ChoiceModel source)
    {
        int count = Math.Min(this.parameterCount, source.Coefficients.Length);
        for (int k = 0; k < count; k++)
        {
            this.Coefficients[k] = source.Coefficients[k];
        }
    }

    public void SetCoefficients(double[] values)
    {
        int count = Math.Min(this.parameterCount, values.Length);
        for (int k = 0; k < count; k++)
        {
            this.Coefficients[k] = values[k];
        }
    }

    public string GetParameterName(int index)
    {
        if (this.Design.GroupKind != 1 && index < this.Design.ExtraParameters.Count)
        {
            return this.Design.ExtraParameters[index].Label;
        }
        if (index < this.Design.Parameters.Count)
        {
            return this.Design.Parameters[index].Label;
        }
        return (index + 1).ToString();
    }

    /// <summary>
    /// Whether Fit estimates the coefficient. Categorical coefficients of the random-parameter
    /// models get no gradient and stay where they were set.
    /// </summary>
    protected bool IsFree(int index)
    {
        if (this.Design.GroupKind == 1 || index >= this.Design.RowIndexes.Count)
        {
            return true;
        }
        return !this.Design.IsCategorical(index);
    }

    public void Fit(int stage)
    {
        this.Fit(stage, false);
    }

    /// <summary>
    /// Evaluates the model at Coefficients. With onlyEvaluate the log-likelihood is all that is
    /// computed and the model counts as stalled. Otherwise it also gets the gradient, the
    /// covariance and the step of the chosen method, shortened until it improves the
    /// log-likelihood. Throws ComputeException when the log-likelihood is not finite or the
    /// curvature matrix the method needs is not negative definite.
    /// </summary>
    public void Fit(int stage, bool onlyEvaluate)
    {
        this.Method = stage;
        this.AllocateWorkspace();
        this.Selection = this.Design.MaxIndex;
        this.Compute();
        this.ComputeLogLikelihood();
        this.LogLikelihood = this.logLikelihoodValue;
        this.step = new double[this.parameterCount];
        this.nextLogLikelihood = this.LogLikelihood;
        this.IsBounded = false;
        if (double.IsNaN(this.LogLikelihood) || double.IsInfinity(this.LogLikelihood))
        {
            this.ReleaseWorkspace();
            throw new ComputeException();
        }
        if (onlyEvaluate)
        {
            this.ReleaseWorkspace();
            return;
        }
        List<int> free = new List<int>();
        for (int k = 0; k < this.parameterCount; k++)
        {
            if (this.IsFree(k))
            {
                free.Add(k);
            }
        }
        int m = free.Count;
        this.gradient = new double[this.parameterCount];
        Vector<double> g = Vector<double>.Build.Dense(m);
        for (int i = 0; i < m; i++)
        {
            this.gradient[free[i]] = this.gradientVector[free[i], 0];
            g[i] = this.gradient[free[i]];
        }
        Matrix<double> outer = this.ScoreOuterProduct(free);
        Matrix<double> negativeHessian = null;
        if (stage == 1)
        {
            negativeHessian = this.NegativeHessian(free);
        }
        this.ReleaseWorkspace();

        Matrix<double> inverse;
        if (stage == 1)
        {
            inverse = InvertPositiveDefinite(negativeHessian);
        }
        else
        {
            inverse = InvertPositiveDefinite(outer);
        }
        this.Covariance = new double[this.parameterCount, this.parameterCount];
        for (int i = 0; i < m; i++)
        {
            for (int j = 0; j < m; j++)
            {
                this.Covariance[free[i], free[j]] = inverse[i, j];
            }
        }
        Matrix<double> direction = inverse;
        if (stage == 3 || stage == 4)
        {
            direction = this.UpdateApproximation(free, inverse);
            this.inverseApproximation = direction.ToArray();
        }
        else
        {
            this.inverseApproximation = null;
        }
        Vector<double> d = direction * g;
        this.SearchStep(free, d);
    }

    /// <summary>
    /// Halves the step along d until the log-likelihood improves. When no step improves it, step
    /// stays zero and the model is stalled.
    /// </summary>
    protected void SearchStep(List<int> free, Vector<double> d)
    {
        double length = 1.0;
        for (int attempt = 0; attempt < MaxHalvings; attempt++)
        {
            double[] trial = (double[])this.Coefficients.Clone();
            for (int i = 0; i < free.Count; i++)
            {
                trial[free[i]] += length * d[i];
            }
            double value = this.LogLikelihoodAt(trial);
            if (!double.IsNaN(value) && !double.IsInfinity(value) && value > this.LogLikelihood)
            {
                for (int i = 0; i < free.Count; i++)
                {
                    this.step[free[i]] = length * d[i];
                }
                this.nextLogLikelihood = value;
                this.IsBounded = attempt > 0;
                return;
            }
            length /= 2.0;
        }
    }

    /// <summary>
    /// BFGS (method 3) or DFP (method 4) update of the parent's inverse approximation with the
    /// change of coefficients and gradient since the parent. Without a parent of the same kind
    /// it starts from start.
    /// </summary>
    protected Matrix<double> UpdateApproximation(List<int> free, Matrix<double> start)
    {
        int m = free.Count;
        ChoiceModel parent = this.Parent;
        if (parent == null || parent.inverseApproximation == null || parent.inverseApproximation.GetLength(0) != m || parent.Method != this.Method)
        {
            return start;
        }
        Matrix<double> b = Matrix<double>.Build.DenseOfArray(parent.inverseApproximation);
        Vector<double> s = Vector<double>.Build.Dense(m);
        Vector<double> y = Vector<double>.Build.Dense(m);
        for (int i = 0; i < m; i++)
        {
            s[i] = this.Coefficients[free[i]] - parent.Coefficients[free[i]];
            // The gradient of minus the log-likelihood changes by y.
            y[i] = parent.gradient[free[i]] - this.gradient[free[i]];
        }
        double sy = s.DotProduct(y);
        if (sy <= 1E-12 * s.L2Norm() * y.L2Norm() || sy <= 0.0)
        {
            return b;
        }
        if (this.Method == 3)
        {
            double rho = 1.0 / sy;
            Matrix<double> identity = Matrix<double>.Build.DenseIdentity(m);
            Matrix<double> left = identity - rho * s.OuterProduct(y);
            Matrix<double> right = identity - rho * y.OuterProduct(s);
            return left * b * right + rho * s.OuterProduct(s);
        }
        Vector<double> by = b * y;
        double yby = y.DotProduct(by);
        if (yby <= 0.0)
        {
            return b;
        }
        return b + s.OuterProduct(s) / sy - by.OuterProduct(by) / yby;
    }

    /// <summary>
    /// Sum over choice sets (over respondents for the panel model) of the weighted outer product
    /// of their scores: the BHHH estimate of the information.
    /// </summary>
    protected Matrix<double> ScoreOuterProduct(List<int> free)
    {
        int m = free.Count;
        Matrix<double> outer = Matrix<double>.Build.Dense(m, m);
        bool panel = this.Design.GroupKind == 6 && this.Data.RepeatCounts != null;
        double[] score = new double[m];
        int row = 0;
        while (row < this.rowCount)
        {
            int end = row;
            if (panel)
            {
                int sets = this.Data.RepeatCounts[row];
                for (int set = 0; set < sets; set++)
                {
                    end += this.Data.RunLengths[end];
                }
            }
            else
            {
                end += this.Data.RunLengths[row];
            }
            double weight = this.Data.Weight[row];
            for (int i = 0; i < m; i++)
            {
                score[i] = 0.0;
                for (int r = row; r < end; r++)
                {
                    score[i] += this.residualDesign[r, free[i]];
                }
            }
            for (int i = 0; i < m; i++)
            {
                for (int j = 0; j < m; j++)
                {
                    outer[i, j] += weight * score[i] * score[j];
                }
            }
            row = end;
        }
        return outer;
    }

    /// <summary>
    /// Minus the Hessian over the free coefficients: the analytic one when Compute made it,
    /// otherwise central differences of the gradient.
    /// </summary>
    protected Matrix<double> NegativeHessian(List<int> free)
    {
        int m = free.Count;
        Matrix<double> result = Matrix<double>.Build.Dense(m, m);
        if (this.hessian != null)
        {
            for (int i = 0; i < m; i++)
            {
                for (int j = 0; j < m; j++)
                {
                    result[i, j] = -this.hessian[free[i], free[j]];
                }
            }
            return result;
        }
        for (int j = 0; j < m; j++)
        {
            int k = free[j];
            double h = 1E-04 * Math.Max(1.0, Math.Abs(this.Coefficients[k]));
            double[] up = (double[])this.Coefficients.Clone();
            double[] down = (double[])this.Coefficients.Clone();
            up[k] += h;
            down[k] -= h;
            double[] gradientUp = this.GradientAt(up);
            double[] gradientDown = this.GradientAt(down);
            for (int i = 0; i < m; i++)
            {
                result[i, j] = -(gradientUp[free[i]] - gradientDown[free[i]]) / (2.0 * h);
            }
        }
        return (result + result.Transpose()) / 2.0;
    }

    /// <summary>
    /// Gradient at other coefficients, worked out on a copy so this model's state is untouched.
    /// </summary>
    protected double[] GradientAt(double[] coefficients)
    {
        ChoiceModel probe = (ChoiceModel)this.MemberwiseClone();
        probe.Coefficients = (double[])coefficients.Clone();
        probe.AllocateWorkspace();
        probe.Compute();
        double[] result = new double[this.parameterCount];
        for (int k = 0; k < this.parameterCount; k++)
        {
            result[k] = probe.gradientVector[k, 0];
        }
        probe.ReleaseWorkspace();
        return result;
    }

    /// <summary>
    /// Inverse of a symmetric positive definite matrix; ComputeException when it is not one.
    /// </summary>
    protected static Matrix<double> InvertPositiveDefinite(Matrix<double> matrix)
    {
        Matrix<double> inverse;
        try
        {
            inverse = matrix.Cholesky().Solve(Matrix<double>.Build.DenseIdentity(matrix.RowCount));
        }
        catch (ArgumentException)
        {
            throw new ComputeException();
        }
        foreach (double value in inverse.Enumerate())
        {
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                throw new ComputeException();
            }
        }
        return inverse;
    }

    /// <summary>
    /// True once the step found by Fit no longer raises the log-likelihood by Design.Precision3,
    /// or after MaxIterations.
    /// </summary>
    public bool IsStalled()
    {
        if (this.Iteration >= MaxIterations)
        {
            return true;
        }
        return this.nextLogLikelihood - this.LogLikelihood < this.Design.Precision3;
    }

    /// <summary>
    /// The next iterate: a copy one iteration on, moved by the step of Fit when takeStep is set.
    /// </summary>
    public ChoiceModel CreateNext(bool takeStep)
    {
        ChoiceModel next = (ChoiceModel)this.MemberwiseClone();
        next.Parent = this;
        next.Iteration = this.Iteration + 1;
        next.Coefficients = new double[this.parameterCount];
        for (int k = 0; k < this.parameterCount; k++)
        {
            next.Coefficients[k] = this.Coefficients[k];
            if (takeStep)
            {
                next.Coefficients[k] += this.step[k];
            }
        }
        next.Covariance = new double[this.parameterCount, this.parameterCount];
        next.step = new double[this.parameterCount];
        next.gradient = new double[this.parameterCount];
        next.TimestampText = "";
        return next;
    }

    public ChoiceModel CreateNext()
    {
        return this.CreateNext(true);
    }

    /// <summary>
    /// A copy whose coefficients and results no longer change with this model.
    /// </summary>
    public ChoiceModel Clone()
    {
        ChoiceModel copy = (ChoiceModel)this.MemberwiseClone();
        copy.Coefficients = (double[])this.Coefficients.Clone();
        copy.Covariance = (double[,])this.Covariance.Clone();
        copy.step = (double[])this.step.Clone();
        copy.gradient = (double[])this.gradient.Clone();
        if (this.probabilities != null)
        {
            copy.probabilities = (double[])this.probabilities.Clone();
        }
        return copy;
    }

    public void Stamp()
    {
        this.TimestampText = DateTime.Now.ToLongTimeString();
    }

    /// <summary>
    /// Largest change of a coefficient in the step found by Fit.
    /// </summary>
    public double MaxStepMagnitude()
    {
        double result = 0.0;
        for (int k = 0; k < this.step.Length; k++)
        {
            result = Math.Max(result, Math.Abs(this.step[k]));
        }
        return result;
    }

    public double StandardError(int index)
    {
        return Math.Sqrt(this.Covariance[index, index]);
    }

    public static object[] CreateRow(int count)
    {
        return new object[count];
    }

    public static double NormalDensity(double x, double mean, double deviation)
    {
        return MathNet.Numerics.Distributions.Normal.PDF(mean, deviation, x);
    }

    protected virtual void AllocateWorkspace()
    {
        this.probabilities = new double[this.rowCount];
        this.expValues = new double[this.rowCount];
        this.residualDesign = new double[this.rowCount, this.parameterCount];
        this.gradientVector = null;
        this.hessian = null;
    }

    /// <summary>
    /// Drops the per-row buffers. The probabilities stay for whoever shows the fitted model.
    /// </summary>
    protected virtual void ReleaseWorkspace()
    {
        this.expValues = null;
        this.residualDesign = null;
    }

    /// <summary>
    /// Logit probabilities within each choice set, each row's score contribution
    /// choice * (x - probability-weighted mean of x), the gradient and the analytic Hessian
    /// -(weighted choice total) * covariance of x under the probabilities.
    /// </summary>
    protected virtual void Compute()
    {
        int k = this.parameterCount;
        double[] mean = new double[k];
        this.hessian = new double[k, k];
        this.gradientVector = Matrix<double>.Build.Dense(k, 1, 0.0);
        int row = 0;
        int group = 0;
        while (row < this.rowCount)
        {
            int end = row + this.Data.RunLengths[row];
            double largest = double.NegativeInfinity;
            for (int r = row; r < end; r++)
            {
                double utility = 0.0;
                for (int p = 0; p < k; p++)
                {
                    utility += this.GetVariableUtility(p, 0, group) * this.Data.Responses[r, p];
                }
                this.expValues[r] = utility;
                largest = Math.Max(largest, utility);
            }
            double total = 0.0;
            for (int r = row; r < end; r++)
            {
                // Shifting by the largest utility keeps exp from overflowing.
                this.expValues[r] = Math.Exp(this.expValues[r] - largest);
                total += this.expValues[r];
            }
            double chosen = 0.0;
            for (int p = 0; p < k; p++)
            {
                mean[p] = 0.0;
            }
            for (int r = row; r < end; r++)
            {
                this.probabilities[r] = this.expValues[r] / total;
                chosen += this.Data.Weight[r] * this.Data.ChoiceColumn[r];
                for (int p = 0; p < k; p++)
                {
                    mean[p] += this.probabilities[r] * this.Data.Responses[r, p];
                }
            }
            for (int r = row; r < end; r++)
            {
                for (int p = 0; p < k; p++)
                {
                    double deviation = this.Data.Responses[r, p] - mean[p];
                    this.residualDesign[r, p] = this.Data.ChoiceColumn[r] * deviation;
                    this.gradientVector[p, 0] += this.Data.Weight[r] * this.residualDesign[r, p];
                    for (int q = 0; q <= p; q++)
                    {
                        double term = chosen * this.probabilities[r] * deviation * (this.Data.Responses[r, q] - mean[q]);
                        this.hessian[p, q] -= term;
                        if (q != p)
                        {
                            this.hessian[q, p] -= term;
                        }
                    }
                }
            }
            row = end;
            group++;
        }
    }

    protected virtual void ComputeLogLikelihood()
    {
        this.logLikelihoodValue = 0.0;
        for (int r = 0; r < this.rowCount; r++)
        {
            // Rows with a negative choice value are left out, as in the other models.
            if (this.Data.ChoiceColumn[r] > 0.0)
            {
                this.logLikelihoodValue += Math.Log(this.probabilities[r]) * this.Data.Weight[r] * this.Data.ChoiceColumn[r];
            }
        }
    }

    /// <summary>
    /// Logit probabilities at other coefficients, without touching the model's state.
    /// </summary>
    protected virtual double[] ProbabilitiesAt(double[] coefficients)
    {
        double[] result = new double[this.rowCount];
        int row = 0;
        while (row < this.rowCount)
        {
            int end = row + this.Data.RunLengths[row];
            double largest = double.NegativeInfinity;
            for (int r = row; r < end; r++)
            {
                double utility = 0.0;
                for (int p = 0; p < this.parameterCount; p++)
                {
                    utility += coefficients[p] * this.Data.Responses[r, p];
                }
                result[r] = utility;
                largest = Math.Max(largest, utility);
            }
            double total = 0.0;
            for (int r = row; r < end; r++)
            {
                result[r] = Math.Exp(result[r] - largest);
                total += result[r];
            }
            for (int r = row; r < end; r++)
            {
                result[r] /= total;
            }
            row = end;
        }
        return result;
    }

    protected virtual double LogLikelihoodAt(double[] coefficients)
    {
        double[] p = this.ProbabilitiesAt(coefficients);
        double result = 0.0;
        for (int r = 0; r < this.rowCount; r++)
        {
            if (this.Data.ChoiceColumn[r] > 0.0)
            {
                result += Math.Log(p[r]) * this.Data.Weight[r] * this.Data.ChoiceColumn[r];
            }
        }
        return result;
    }

    /// <summary>
    /// Coefficient of a parameter for one draw and choice set; fixed in this model.
    /// </summary>
    protected virtual double GetVariableUtility(int index, int draw, int group)
    {
        return this.Coefficients[index];
    }

    /// <summary>
    /// Coefficient of a parameter for a choice set, averaged over draws; fixed in this model.
    /// </summary>
    protected virtual double GetUtility(int parameter, int group)
    {
        return this.Coefficients[parameter];
    }
}
