/*
 * Scores a choice design with a normalised determinant of an information matrix and reports it as
 * tables. Prepare reads the first alternative's attributes once to size the problem, and
 * BuildContrastMatrix fills a parameter-by-profile matrix from the fixed integer table the
 * constructor sets up. TryEvaluate builds a cell-by-cell pair-count matrix from the design's
 * choice situations and forms InformationMatrix by pre- and post-multiplying it with the contrast
 * matrix. TryComputeStatistic turns that matrix into dError, which the table builders format, and
 * ReleaseMatrices drops the large matrices afterwards. The two report classes only compose names
 * from the scenario and return no data yet.
 */
using Ngene;
using System.Configuration;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using MathNet.Numerics.LinearAlgebra;

/// <summary>
/// A report model whose only behaviour here is its description text and cloning onto another
/// scenario.
/// </summary>
public class DetailReport : ChoiceModelBase
{
    public override string Description => StringTable.a(21898);

    public DetailReport(Scenario scenario) : base(scenario) { }

    public DetailReport(Layer layer, List<ChoiceModelBase> models)
    : base(layer, models)
    { }

    /// <summary>
    /// Shallow copy: every field, including bk_, is shared with the original, and only Scenario is
    /// replaced.
    /// </summary>
    public DetailReport WithOwner(Scenario scenario)
    {
        DetailReport o = this.MemberwiseClone() as DetailReport;
        o.Scenario = scenario;

        return o;
    }

    public override string DetailDescription
    {
        get
        {
            StringBuilder sb = new StringBuilder();
            // Concatenates fixed text, the scenario dimension's name and bk_'s label, so Scenario,
            // its Dimension and bk_ must all be set.
            sb.Append(StringTable.a(23136)); sb.Append(Scenario.Dimension.Name); sb.Append(StringTable.a(21892)); sb.Append(this.bk_.Label); sb.Append(StringTable.a(23161));
            return sb.ToString();
        }
    }
}
/// <summary>
/// A report model shaped like DetailReport that also names three tables; it differs from
/// DetailReport only in the middle text of DetailDescription.
/// </summary>
public class SummaryReport : ChoiceModelBase
{
    public override string Description => StringTable.a(23096);
    public SummaryReport(Scenario scenario) : base(scenario) { }

    public SummaryReport(Layer layer, List<ChoiceModelBase> models)
    : base(layer, models)
    { }

    /// <summary>
    /// Same shallow clone as DetailReport.WithOwner: only Scenario differs from the source object.
    /// </summary>
    public SummaryReport WithOwner(Scenario scenario)
    {
        SummaryReport o = this.MemberwiseClone() as SummaryReport;
        o.Scenario = scenario;

        return o;
    }

    public override string DetailDescription
    {
        get
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(StringTable.a(23136)); sb.Append(Scenario.Dimension.Name); sb.Append(StringTable.a(21916)); sb.Append(this.bk_.Label); sb.Append(StringTable.a(23161));
            return sb.ToString();
        }
    }

    public DataTable BuildFirstTable()
    {
        return null;
    }

    /// <summary>
    /// Each Get...TableName below appends its own fixed suffix to DetailDescription, so the names
    /// share the same prefix.
    /// </summary>
    public string GetFirstTableName()
    {
        return this.DetailDescription + StringTable.a(21910);
    }

    public DataTable BuildSecondTable()
    {
        return null;
    }

    public string GetSecondTableName()
    {
        return this.DetailDescription + StringTable.a(22014);
    }

    public DataTable BuildThirdTable()
    {
        return null;
    }

    public string GetThirdTableName()
    {
        return this.DetailDescription + StringTable.a(21953);
    }

}
/// <summary>
/// Computes a determinant-based score from the first alternative's attribute levels and the pairing
/// of alternatives within each choice situation.
/// </summary>
public class InteractionCalculator : ChoiceModelBase
{
    /// <summary>
    /// Cell-by-cell matrix, CellCount square, rebuilt on every TryEvaluate and cleared by
    /// ReleaseMatrices.
    /// </summary>
    protected Matrix<double> Laplacian;
    protected Matrix<double> NormalizedLaplacian;
    /// <summary>
    /// ParameterCount rows by CellCount columns, rows scaled to unit length; built once in Prepare
    /// and kept by ReleaseMatrices.
    /// </summary>
    protected Matrix<double> ContrastMatrix;
    protected Matrix<double> ContrastMatrixTransposed;
    /// <summary>
    /// ParameterCount square product of the contrast matrix with the scaled pair-count matrix; its
    /// determinant drives dError.
    /// </summary>
    protected Matrix<double> InformationMatrix;
    /// <summary>
    /// Indexed as [value count - 2, contrast, level] by GetCoefficient, so only tables for 2 to 6
    /// values exist.
    /// </summary>
    protected int[,,] PolynomialCoefficients;
    /// <summary>
    /// Product of all attribute value counts of the first alternative; starts at 1 so an
    /// attribute-free case stays a single cell.
    /// </summary>
    protected int CellCount = 1;
    /// <summary>
    /// Sum over attributes of value count minus one, which is both the contrast row count and the
    /// root used in TryComputeStatistic.
    /// </summary>
    protected int ParameterCount;
    protected int LevelCount;
    /// <summary>
    /// Set by Prepare; the memberwise clone copies it, so a clone of a prepared calculator skips
    /// Prepare too.
    /// </summary>
    protected bool isPrepared;
    /// <summary>
    /// Bytes assumed per matrix element in BuildLaplacian's memory estimate.
    /// </summary>
    protected int ElementSize = 16;

    public override string Description => StringTable.a(28863);

    public InteractionCalculator(Scenario scenario) : base(scenario)
    {
        int maxLevels = 6;
        // Dimensions 5 x 5 x 6; for k values only the first k - 1 contrasts and k levels are
        // filled, the rest stay zero.
        this.PolynomialCoefficients = new int[maxLevels - 1, maxLevels - 1, maxLevels];
        // Every contrast row set below sums to zero, so each contrast row cancels out on a
        // constant profile.
        this.PolynomialCoefficients[0, 0, 0] = -1;
        this.PolynomialCoefficients[0, 0, 1] = 1;
        this.PolynomialCoefficients[1, 0, 0] = -1;
        this.PolynomialCoefficients[1, 0, 1] = 0;
        this.PolynomialCoefficients[1, 0, 2] = 1;
        this.PolynomialCoefficients[1, 1, 0] = 1;
        this.PolynomialCoefficients[1, 1, 1] = -2;
        this.PolynomialCoefficients[1, 1, 2] = 1;
        this.PolynomialCoefficients[2, 0, 0] = -3;
        this.PolynomialCoefficients[2, 0, 1] = -1;
        this.PolynomialCoefficients[2, 0, 2] = 1;
        this.PolynomialCoefficients[2, 0, 3] = 3;
        this.PolynomialCoefficients[2, 1, 0] = 1;
        this.PolynomialCoefficients[2, 1, 1] = -1;
        this.PolynomialCoefficients[2, 1, 2] = -1;
        this.PolynomialCoefficients[2, 1, 3] = 1;
        this.PolynomialCoefficients[2, 2, 0] = -1;
        this.PolynomialCoefficients[2, 2, 1] = 3;
        this.PolynomialCoefficients[2, 2, 2] = -3;
        this.PolynomialCoefficients[2, 2, 3] = 1;
        this.PolynomialCoefficients[3, 0, 0] = -2;
        this.PolynomialCoefficients[3, 0, 1] = -1;
        this.PolynomialCoefficients[3, 0, 2] = 0;
        this.PolynomialCoefficients[3, 0, 3] = 1;
        this.PolynomialCoefficients[3, 0, 4] = 2;
        this.PolynomialCoefficients[3, 1, 0] = 2;
        this.PolynomialCoefficients[3, 1, 1] = -1;
        this.PolynomialCoefficients[3, 1, 2] = -2;
        this.PolynomialCoefficients[3, 1, 3] = -1;
        this.PolynomialCoefficients[3, 1, 4] = 2;
        this.PolynomialCoefficients[3, 2, 0] = -1;
        this.PolynomialCoefficients[3, 2, 1] = 2;
        this.PolynomialCoefficients[3, 2, 2] = 0;
        this.PolynomialCoefficients[3, 2, 3] = -2;
        this.PolynomialCoefficients[3, 2, 4] = 1;
        this.PolynomialCoefficients[3, 3, 0] = 1;
        this.PolynomialCoefficients[3, 3, 1] = -4;
        this.PolynomialCoefficients[3, 3, 2] = 6;
        this.PolynomialCoefficients[3, 3, 3] = -4;
        this.PolynomialCoefficients[3, 3, 4] = 1;
        this.PolynomialCoefficients[4, 0, 0] = -5;
        this.PolynomialCoefficients[4, 0, 1] = -3;
        this.PolynomialCoefficients[4, 0, 2] = -1;
        this.PolynomialCoefficients[4, 0, 3] = 1;
        this.PolynomialCoefficients[4, 0, 4] = 3;
        this.PolynomialCoefficients[4, 0, 5] = 5;
        this.PolynomialCoefficients[4, 1, 0] = 5;
        this.PolynomialCoefficients[4, 1, 1] = -1;
        this.PolynomialCoefficients[4, 1, 2] = -4;
        this.PolynomialCoefficients[4, 1, 3] = -4;
        this.PolynomialCoefficients[4, 1, 4] = -1;
        this.PolynomialCoefficients[4, 1, 5] = 5;
        this.PolynomialCoefficients[4, 2, 0] = -5;
        this.PolynomialCoefficients[4, 2, 1] = 7;
        this.PolynomialCoefficients[4, 2, 2] = 4;
        this.PolynomialCoefficients[4, 2, 3] = -4;
        this.PolynomialCoefficients[4, 2, 4] = -7;
        this.PolynomialCoefficients[4, 2, 5] = 5;
        this.PolynomialCoefficients[4, 3, 0] = 1;
        this.PolynomialCoefficients[4, 3, 1] = -3;
        this.PolynomialCoefficients[4, 3, 2] = 2;
        this.PolynomialCoefficients[4, 3, 3] = 2;
        this.PolynomialCoefficients[4, 3, 4] = -3;
        this.PolynomialCoefficients[4, 3, 5] = 1;
        this.PolynomialCoefficients[4, 4, 0] = -1;
        this.PolynomialCoefficients[4, 4, 1] = 5;
        this.PolynomialCoefficients[4, 4, 2] = -10;
        this.PolynomialCoefficients[4, 4, 3] = 10;
        this.PolynomialCoefficients[4, 4, 4] = -5;
        this.PolynomialCoefficients[4, 4, 5] = 1;
    }

    public InteractionCalculator(Layer layer, List<ChoiceModelBase> models)
    : base(layer, models)
    { }

    /// <summary>
    /// Deep-copies the three per-evaluation matrices so the clone owns its own instances; the
    /// contrast matrices and coefficient table stay shared through MemberwiseClone.
    /// </summary>
    public InteractionCalculator WithOwner(Scenario scenario)
    {
        InteractionCalculator o = this.MemberwiseClone() as InteractionCalculator;
        o.Scenario = scenario;
        this.e(o);

        if (this.Laplacian == null)
        {
            o.Laplacian = null;
        }
        else
        {
            o.Laplacian = Matrix<double>.Build.DenseOfMatrix(this.Laplacian);
        }

        if (this.NormalizedLaplacian == null)
        {
            o.NormalizedLaplacian = null;
        }
        else
        {
            o.NormalizedLaplacian = Matrix<double>.Build.DenseOfMatrix(this.NormalizedLaplacian);
        }

        if (this.InformationMatrix == null)
        {
            o.InformationMatrix = null;
        }
        else
        {
            o.InformationMatrix = Matrix<double>.Build.DenseOfMatrix(this.InformationMatrix);
        }
        return o;
    }
    protected override int AlternativeCount
    {
        get
        {
            // Zero when no scenario is attached, which makes the pair loops in BuildLaplacian do
            // nothing.
            return Scenario != null ? Scenario.Model.Space.Alternatives.Count : 0;
        }
    }
    public override int Code => 4;

    /// <summary>
    /// Sizes are read from alternative 0 only. Example: attributes with 2, 3 and 4 values give
    /// CellCount 24 and ParameterCount 1 + 2 + 3 = 6.
    /// </summary>
    public void Prepare()
    {
        if (!isPrepared)
        {
            Ngene.Alternative bf = Scenario.Model.Space.Alternatives[0];

            // LevelCount is later passed to BuildContrastMatrix and BuildLaplacian as the number
            // of attributes to walk.
            LevelCount = bf.h;
            CellCount = 1;
            ParameterCount = 0;
            foreach (Ngene.Attribute a in bf.dnt)
            {
                CellCount *= a.ValueCount;
                ParameterCount += a.ValueCount - 1;
            }
            BuildContrastMatrix(LevelCount, ParameterCount, bf);
            isPrepared = true;
        }
    }

    /// <summary>
    /// Fills the contrast block of each attribute in turn: row offset grows by value count minus
    /// one, and column p is the p-th full-factorial profile.
    /// </summary>
    private void BuildContrastMatrix(int levelCount, int parameterCount, Ngene.Alternative alternative)
    {
        List<int> valueCounts = new List<int>();
        foreach (Ngene.Attribute attribute in alternative.dnt)
        {
            valueCounts.Add(attribute.ValueCount);
        }

        // One list per attribute holding that attribute's level in every profile; an empty
        // attribute list gives no lists and combinations[0] throws.
        List<List<int>> combinations = EnumerateCombinations(valueCounts);
        int profileCount = combinations[0].Count;

        this.ContrastMatrix = Matrix<double>.Build.Dense(parameterCount, profileCount);
        Ngene.Alternative first = Scenario.Model.Space.Alternatives[0];
        int rowOffset = 0;
        for (int attributeIndex = 0; attributeIndex < LevelCount; attributeIndex++)
        {
            int contrastCount = 0;
            Ngene.Attribute attribute = first.dnt[attributeIndex];
            // An attribute with a single value gets zero contrasts, so GetCoefficient is never
            // called with value count 1.
            contrastCount = attribute.ValueCount - 1;
            List<int> levels = combinations[attributeIndex];
            for (int profile = 0; profile < profileCount; profile++)
            {
                int level = levels[profile];
                for (int contrast = 0; contrast < contrastCount; contrast++)
                {
                    int coefficient = this.GetCoefficient(level, attribute.ValueCount, contrast);
                    int row = rowOffset + contrast;
                    this.ContrastMatrix[row, profile] = coefficient;
                }
            }
            rowOffset += contrastCount;
        }
        // Scales every row to Euclidean length one; the transpose is cached for the product in
        // TryEvaluate.
        this.ContrastMatrix = ContrastMatrix.NormalizeRows(2.0);
        this.ContrastMatrixTransposed = ContrastMatrix.Transpose();
    }

    /// <summary>
    /// Lists all level combinations column by column, last column varying fastest. Example: counts
    /// [2, 3] give column 0 = 0,0,0,1,1,1 and column 1 = 0,1,2,0,1,2. A zero count gives zero rows.
    /// </summary>
    public static List<List<int>> EnumerateCombinations(List<int> valueCounts)
    {
        List<List<int>> result = new List<List<int>>();
        long combinationCount = 1;
        int columnCount = valueCounts.Count;
        foreach (int valueCount in valueCounts)
        {
            combinationCount *= valueCount;
        }

        int[,] table = new int[combinationCount, columnCount];
        int repeat;
        repeat = 1;
        // repeat is how many consecutive rows keep one value; it starts at 1 for the last column
        // and is multiplied by each count moving left.
        for (int column = columnCount - 1; column >= 0; column--)
        {
            int counter = 1;
            int valueCount = valueCounts[column];
            int value = 0;
            for (int row = 0; row < combinationCount; row++)
            {
                table[row, column] = value;
                counter += 1;
                // After repeat rows the value steps up, wrapping to zero past the count, which
                // produces the repeating blocks.
                if (counter > repeat)
                {
                    value += 1;
                    counter = 1;
                    if (value >= valueCount)
                    {
                        value = 0;
                    }
                }
            }

            repeat *= valueCount;
        }

        for (int column = 0; column < columnCount; column++)
        {
            List<int> values = new List<int>();
            for (int row = 0; row < combinationCount; row++)
            {
                values.Add(table[row, column]);
            }

            result.Add(values);
        }

        return result;
    }

    /// <summary>
    /// Reads the coefficient for a level within one contrast row; counts above 6 have no table and
    /// raise a configuration error.
    /// </summary>
    private int GetCoefficient(int level, int valueCount, int contrast)
    {
        if (valueCount > 6)
        {
            throw new ConfigurationException(StringTable.a(21542));
        }
        return this.PolynomialCoefficients[valueCount - 2, contrast, level];
    }

    /// <summary>
    /// Calls l, frees the large matrices, and returns dError as last written by
    /// TryComputeStatistic.
    /// </summary>
    public override double Calculate(Condition condition, double weight, CancelCheck cancelCheck)
    {
        this.l(cancelCheck);
        this.ReleaseMatrices();
        return this.dError;
    }

    /// <summary>
    /// Any failure other than low memory marks the model invalid and reports false; low memory is
    /// rethrown with a message. The specific catch must stay first or it would be unreachable.
    /// </summary>
    public override bool TryEvaluate(int first, int second, bool flag, int index, CancelCheck cancelCheck)
    {
        try
        {
            this.Prepare();
            this.BuildLaplacian(this.LevelCount, this.CellCount);
            // Result is ParameterCount square: contrast (p x n) times pair matrix (n x n) times
            // transpose (n x p).
            this.InformationMatrix = this.ContrastMatrix * this.NormalizedLaplacian * this.ContrastMatrixTransposed;
        }
        catch (System.InsufficientMemoryException)
        {
            throw new System.InsufficientMemoryException(StringTable.a(21675));
        }
        catch (Exception)
        {
            this.Invalidate();
            return false;
        }
        return true;
    }

    /// <summary>
    /// Counts, for each pair of alternatives in each choice situation, the pair of cells their
    /// level combinations fall in, then makes it a Laplacian with zero row sums.
    /// </summary>
    private void BuildLaplacian(int attributeCount, int size)
    {
        {
            // Estimate for three CellCount-square matrices. Example: 256 cells give 3 * 65536 * 16
            // bytes = 3 MB; at least 1 MB is always requested.
            int megabytes = Convert.ToInt32(Math.Ceiling((double)((3 * this.CellCount * this.CellCount * this.ElementSize) / 1048576)));
            if (megabytes < 1)
            {
                megabytes = 1;
            }
            // MemoryFailPoint checks the reservation up front so a shortage surfaces as
            // InsufficientMemoryException before the large allocation, which TryEvaluate then
            // rethrows.
            new System.Runtime.MemoryFailPoint(megabytes); // throws InsufficientMemoryException if not enough memory
        }

        this.Laplacian = Matrix<double>.Build.Dense(this.CellCount, this.CellCount);

        this.Laplacian.Clear();

        for (int task = 0; task < ChoiceSituationCount; task++)
        {
            for (int first = 0; first < this.AlternativeCount - 1; first++)
            {
                for (int second = first + 1; second < this.AlternativeCount; second++)
                {
                    // Both cells come from the same choice situation, so each off-diagonal entry
                    // is minus the number of times two cells were shown together.
                    int firstCell = this.GetCellIndex(first, task, attributeCount);
                    int secondCell = this.GetCellIndex(second, task, attributeCount);
                    this.Laplacian[firstCell, secondCell] -= 1.0;
                    this.Laplacian[secondCell, firstCell] -= 1.0;
                }
            }
        }

        for (int row = 0; row < size; row++)
        {
            int sum = 0;
            for (int column = 0; column < size; column++)
            {
                if (row != column)
                {
                    sum += (int)this.Laplacian[row, column];
                }
            }
            // The diagonal is overwritten with the negated off-diagonal sum, so pairs falling in
            // the same cell leave no trace and every row sums to zero.
            this.Laplacian[row, row] = sum * -1;
        }

        // Example: 3 alternatives in 12 choice situations divide every entry by 3 * 3 * 12 = 108.
        int divisor = this.AlternativeCount * this.AlternativeCount * ChoiceSituationCount;

        this.NormalizedLaplacian = this.Laplacian / divisor;
    }

    /// <summary>
    /// Mixed-radix index with the last attribute least significant, matching EnumerateCombinations.
    /// Example: counts 2 and 3 with levels 1 and 2 give 2 + 1 * 3 = 5, the profile (1, 2).
    /// </summary>
    private int GetCellIndex(int alternativeIndex, int row, int attributeCount)
    {
        Ngene.Alternative alternative = Scenario.Model.Space.Alternatives[alternativeIndex];
        int index = 0;
        int multiplier = 1;
        for (int attributeIndex = attributeCount - 1; attributeIndex >= 0; attributeIndex--)
        {
            Ngene.Attribute attribute = alternative.dnt[attributeIndex];
            int valueCount = attribute.ValueCount;
            int level = attribute.GetIndexAt(Scenario.Model, row);
            index += (level * multiplier);
            multiplier *= valueCount;
        }

        return index;
    }

    /// <summary>
    /// Divides the information determinant by a design-independent normaliser and takes the
    /// ParameterCount-th root. Example: determinant 0.008, normaliser 0.064, 3 parameters give
    /// 0.125^(1/3) = 0.5.
    /// </summary>
    protected override bool TryComputeStatistic(int index)
    {
        try
        {
            Ngene.Alternative alternative = Scenario.Model.Space.Alternatives[0];
            double determinant = this.InformationMatrix.Determinant();
            double normalizer = this.ComputeNormalizer(alternative);
            double ratio = determinant / normalizer;
            // A negative ratio is clamped to zero, since a fractional root of a negative value
            // would yield NaN.
            if (ratio < 0.0)
            {
                this.dError = 0.0;
            }
            else
            {
                dError = Math.Pow(ratio, 1.0 / this.ParameterCount);
            }
        }
        catch (Exception)
        {
            this.Invalidate();
            return false;
        }
        return true;
    }

    /// <summary>
    /// Multiplies one factor per attribute: 2 * CountTerms(values, alternatives) over alternatives
    /// squared times (values - 1) times the product of the other attributes' value counts, raised
    /// to values - 1.
    /// </summary>
    private double ComputeNormalizer(Ngene.Alternative alternative)
    {
        double normalizer = 1.0;
        foreach (Ngene.Attribute attribute in alternative.dnt)
        {
            int numerator = AttributeCombiner.CountTerms(attribute.ValueCount, this.AlternativeCount) * 2;
            int scale = this.AlternativeCount * this.AlternativeCount * (attribute.ValueCount - 1);
            int otherCells = 1;
            foreach (Ngene.Attribute other in alternative.dnt)
            {
                if (other != attribute)
                {
                    otherCells *= other.ValueCount;
                }
            }
            int denominator = scale * otherCells;
            // Casting to double keeps the quotient fractional; integer division would floor most
            // factors to zero.
            double factor = numerator / (double)denominator;
            factor = Math.Pow(factor, attribute.ValueCount - 1);
            normalizer *= factor;
        }
        return normalizer;
    }

    /// <summary>
    /// These four hooks have no effect for this calculator.
    /// </summary>
    protected override void OnCountChanged(int count)
    {
    }

    protected override void AccumulateVariance(int first, int second, int third, double value)
    {
    }

    protected override void OnIndexChanged(int index)
    {
    }

    protected override void OnValueUpdated(int first, int second, int third, double value)
    {
    }

    /// <summary>
    /// Drops the three matrices rebuilt on each evaluation but keeps the contrast matrices, then
    /// forces a garbage collection.
    /// </summary>
    protected void ReleaseMatrices()
    {
        this.NormalizedLaplacian = null;
        this.Laplacian = null;
        this.InformationMatrix = null;
        GC.Collect();
    }

    public override bool HasDetails()
    {
        return false;
    }

    /// <summary>
    /// Runs l and frees the matrices, then shows dError as a percentage rounded to
    /// Options.Precision digits; 0.5 shows as 50. A dError of double.MaxValue gets a fixed text
    /// instead.
    /// </summary>
    public override DataTable BuildSummaryTable()
    {
        CancelCheck cancelCheck = null;
        List<List<string>> list = new List<List<string>>();
        this.l(cancelCheck);
        this.ReleaseMatrices();
        string text = "";
        if (this.dError == double.MaxValue)
        {
            text = StringTable.a(18539);
        }
        else
        {
            text = (Math.Round(this.dError * 100.0, this.Options.Precision)).ToString() + StringTable.a(17376);
        }
        List<string> list2 = new List<string>();
        list2.Add(StringTable.a(21653));
        list2.Add(text);
        list.Add(list2);
        return ChoiceModelBase.ToDataTable(list, this.bf(StringTable.a(21736)));
    }

    /// <summary>
    /// Writes the unscaled Laplacian as a square table with 1-based cell labels; Laplacian must be
    /// non-null after l, and it is released only once the rows are built.
    /// </summary>
    public DataTable BuildCellTable()
    {
        CancelCheck cancelCheck = null;
        this.l(cancelCheck);
        DataTable dataTable = new DataTable(StringTable.a(21748));
        dataTable.Columns.Add(StringTable.a(19753), Type.GetType(StringTable.a(18755)));
        for (int i = 1; i <= this.CellCount; i++)
        {
            dataTable.Columns.Add(i.ToString(), Type.GetType(StringTable.a(18755)));
        }
        for (int i = 1; i <= this.CellCount; i++)
        {
            object[] array = new object[this.CellCount + 1];
            array[0] = i.ToString();
            for (int j = 1; j <= this.CellCount; j++)
            {
                array[j] = Math.Round(this.Laplacian[i - 1, j - 1], this.Options.Precision).ToString();
            }
            dataTable.Rows.Add(array);
        }
        this.ReleaseMatrices();
        return dataTable;
    }

    public string GetCellTableName()
    {
        return this.DetailDescription + StringTable.a(21748);
    }

    /// <summary>
    /// Rows are cells and columns are parameters, so the contrast matrix is read transposed via [j
    /// - 1, i - 1].
    /// </summary>
    public DataTable BuildContrastTable()
    {
        CancelCheck cancelCheck = null;
        this.l(cancelCheck);
        DataTable dataTable = new DataTable(StringTable.a(24122));
        dataTable.Columns.Add(StringTable.a(19753), Type.GetType(StringTable.a(18755)));
        for (int i = 1; i <= this.ParameterCount; i++)
        {
            dataTable.Columns.Add(i.ToString(), Type.GetType(StringTable.a(18755)));
        }
        for (int i = 1; i <= this.CellCount; i++)
        {
            object[] array = new object[this.ParameterCount + 1];
            array[0] = i.ToString();
            for (int j = 1; j <= this.ParameterCount; j++)
            {
                array[j] = Math.Round(this.ContrastMatrix[j - 1, i - 1], this.Options.Precision).ToString();
            }
            dataTable.Rows.Add(array);
        }
        this.ReleaseMatrices();
        return dataTable;
    }

    public string GetContrastTableName()
    {
        return this.DetailDescription + StringTable.a(24122);
    }

    /// <summary>
    /// Writes InformationMatrix as a ParameterCount-square table before ReleaseMatrices clears it,
    /// so it must still be set when l returns.
    /// </summary>
    public DataTable BuildInformationTable()
    {
        CancelCheck cancelCheck = null;
        this.l(cancelCheck);
        DataTable dataTable = new DataTable(StringTable.a(24113));
        dataTable.Columns.Add(StringTable.a(19753), Type.GetType(StringTable.a(18755)));
        for (int i = 1; i <= this.ParameterCount; i++)
        {
            dataTable.Columns.Add(i.ToString(), Type.GetType(StringTable.a(18755)));
        }
        for (int i = 1; i <= this.ParameterCount; i++)
        {
            object[] array = new object[this.ParameterCount + 1];
            array[0] = i.ToString();
            for (int j = 1; j <= this.ParameterCount; j++)
            {
                array[j] = Math.Round(this.InformationMatrix[i - 1, j - 1], this.Options.Precision).ToString();
            }
            dataTable.Rows.Add(array);
        }
        this.ReleaseMatrices();
        return dataTable;
    }

    public string GetInformationTableName()
    {
        return this.DetailDescription + StringTable.a(24113);
    }
}
