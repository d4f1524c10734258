/*
 * Summarises one response column over the rows assigned to one level, for display as a single
 * table row. The constructor stores its arguments and calls LoadValues straight away. LoadValues
 * caches the matching non-missing values and counts the missing ones. The statistic and row
 * methods work only from that cache, so later changes to the model's data are not seen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MathNet.Numerics.Statistics;
using Ngene;

class ColumnStatistics
{
    protected int parameterIndex;
    protected int columnIndex;
    protected int filterMode;

    protected ChoiceModel source;

    /// <summary>
    /// Filter modes for LoadValues: PositiveOnly keeps rows whose Choice is above zero and ZeroOnly
    /// keeps rows whose Choice is exactly zero. AllRows, or any other value, keeps every row of the
    /// level because RightClass starts true.
    /// </summary>
    public const int AllRows = 1, PositiveOnly = 2, ZeroOnly = 3;

    public const int MeanStatistic = 1, StdDevStatistic = 2, MedianStatistic = 3, MinStatistic = 4, MaxStatistic = 5;

    protected double[] values;
    protected double sumValue;
    protected double spreadValue;
    /// <summary>
    /// Filtered rows whose value was -999, the missing marker; they are kept out of values.
    /// </summary>
    protected int missingCount;

    public ColumnStatistics(int _parId, int _resId, int _calcMethod, ChoiceModel _DataBox)
    {
        this.parameterIndex = _parId;
        this.columnIndex = _resId;
        this.filterMode = _calcMethod;

        this.source = _DataBox;

        this.LoadValues();
    }

    protected void LoadValues()
    {
        missingCount = 0;
        List<double> resData = new List<double>();

        // A row counts only when its level equals parameterIndex and it passes the Choice filter.
        // For example, with parameterIndex 2 and PositiveOnly, level-2 rows with Choice 1, 0, 1
        // and values 4, 5, -999 give values {4} and missingCount 1.
        for (int i = 0; i < source.rowCount; i++)
        {
            if (source.Data.LevelAssignments[i] == parameterIndex)
            {
                bool RightClass = true;
                if (filterMode == PositiveOnly)
                {
                    RightClass = source.Data.Choice[i] > 0;
                }
                else if (filterMode == ZeroOnly)
                {
                    RightClass = source.Data.Choice[i] == 0;
                }

                if (RightClass)
                {
                    double val;

                    val = source.Data.Responses[i, columnIndex];
                    if (val == -999d)
                        missingCount++;
                    else
                        resData.Add(val);
                }
            }
        }
        values = resData.ToArray();
    }


    public string FormatStatistic(int statistic)
    {
        return Math.Round(ComputeStatistic(statistic), source.RoundingDigits).ToString();
    }

    /// <summary>
    /// An unrecognised statistic code returns 0 instead of throwing.
    /// </summary>
    public double ComputeStatistic(int statistic)
    {

        if (statistic == MeanStatistic)
            return values.Mean();
        else if (statistic == StdDevStatistic)
            return values.StandardDeviation();
        else if (statistic == MedianStatistic)
            return values.Median();
        else if (statistic == MinStatistic)
            return values.Minimum();
        else if (statistic == MaxStatistic)
            return values.Maximum();
        else
            return 0;
    }


    public object[] GetRowValues()
    {
        object[] row = {null, null, null, null, null, null, null, null, null, null, null};
        row[0] = source.Design.GetName(parameterIndex);
        row[1] = source.Parameters[columnIndex].Label;
        row[2] = Math.Round(source.Coefficients[columnIndex], source.RoundingDigits).ToString();
        row[3] = LevelText();
        row[4] = FormatStatistic(MeanStatistic);
        row[5] = FormatStatistic(StdDevStatistic);
        row[6] = FormatStatistic(MedianStatistic);
        row[7] = FormatStatistic(MinStatistic);
        row[8] = FormatStatistic(MaxStatistic);
        row[9] = values.Length.ToString();
        row[10] = missingCount.ToString();

        return row;
    }

    /// <summary>
    /// Entries are separated by "; " and names within one entry by ", ", so [[a, b], [c]] becomes
    /// "a, b; c"; no entries gives "".
    /// </summary>
    protected string LevelText()
    {
        Parameter param = source.Parameters[columnIndex];
        StringBuilder levels = new StringBuilder();

        bool first = true;

        List<List<string>> plevels = param.GetLevelEntries(parameterIndex);

        for (int i = 0; i < plevels.Count; i++)
        {
            if (first)
                first = false;
            else
                levels.Append("; ");

            List<string> cell = plevels[i];
            bool first2 = true;
            foreach (string w in cell)
            {
                if (first2)
                    first2 = false;
                else
                    levels.Append(", ");

                levels.Append(w);
            }
        }

        return levels.ToString();
    }
}
