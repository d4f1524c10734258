/*
 * Holds named numeric series loaded from a file and exposes them by name, by position and as
 * tables. AddSeries is the only way data comes in. It records every series in insertion order in
 * values and originalNames, keeps the first series for each lower-cased, trimmed name in
 * seriesByName, and notes repeated names in duplicateSeries. Positional methods such as
 * ApplyValues and ToDataTable read values and cut each series to minLength, while name lookups go
 * through seriesByName. The summary methods turn series into a descriptive statistics table that
 * leaves out missing entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Configuration;

using MathNet.Numerics.Statistics;
using System.Data;

public class SampleSet
{



    /// <summary>
    /// Keyed by lower-cased, trimmed name; when a name repeats, only the first array added under it
    /// is kept here.
    /// </summary>
    protected Dictionary<string, double[]> seriesByName = new Dictionary<string, double[]>();
    /// <summary>
    /// Holds the second array seen for a repeated key; third and later repeats of the same key are
    /// not stored anywhere by name.
    /// </summary>
    protected Dictionary<string, double[]> duplicateSeries = new Dictionary<string, double[]>();

    /// <summary>
    /// Parallel to values: entry i is the name of series i exactly as it was passed in, repeats
    /// included.
    /// </summary>
    protected List<string> originalNames = new List<string>();

    /// <summary>
    /// Every added series in insertion order, repeats included; index 0 and index 1 have fixed
    /// roles in ApplyValues.
    /// </summary>
    protected List<double[]> values = new List<double[]>();

    /// <summary>
    /// Starts at Int32.MaxValue so the first AddSeries always lowers it; it keeps that value while
    /// no series has been added.
    /// </summary>
    private int minLength = Int32.MaxValue;

    public int MinLength
    {
        get { return minLength; }
        set { minLength = value; }
    }

    protected string filePath;
    public string FilePath
    {
        get { return filePath; }
        set { filePath = value; }
    }


    public string FileName
    {
        get
        {
            // A null FilePath yields null, and an ArgumentException from Path.GetFileName is
            // rethrown as a ConfigurationException without the inner exception.
            try
            {
                return Path.GetFileName(FilePath);
            }
            catch (ArgumentException e)
            {

                throw new ConfigurationException("Could not clean file name!");
            }
        }
    }



    public void AddSeries(string name, double[] data)
    {
        // Names are normalized, so " Price " becomes "price", and names that differ only in case
        // or outer spaces share one key.
        string key = name.ToLower().Trim();

        if (this.seriesByName.ContainsKey(key))
        {
            if(!duplicateSeries.ContainsKey(key))
                duplicateSeries.Add(key, data);
        } 
        else
        {
            this.seriesByName.Add(key, data);
        }



        
        // Runs for repeated names too, so SeriesCount counts every call rather than distinct
        // names.
        originalNames.Add(name);
        this.values.Add(data);
        if (data.Length < this.minLength)
        {
            this.minLength = data.Length;
        }
    }


    public bool HasSeries(string name)
    {
        // Looks up name as given, with no lower-casing or trimming, so callers must pass the
        // normalized key.
        if (this.seriesByName.ContainsKey(name))
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    public double[] GetSeries(string name)
    {
        if (this.seriesByName.ContainsKey(name))
        {
            return this.seriesByName[name];
        }
        else
        {
            return null;
        }
    }


    public double[] GetSeriesAt(int index)
    {
        // Out-of-range indexes, negative ones included, give null rather than an exception.
        if ((index >= 0) && (index < this.SeriesCount))
        {
            return this.values[index];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Get the level count of a specific attribute
    /// </summary>
    /// <param name="name">The name of the attribute you wnat the level count for.</param>
    /// <returns>The int level count.</returns>
    public int CountDistinctValues(string name)
    {
        // Counts distinct values only among the first ShortestSeriesLength entries, so the tail of
        // a longer series is never scanned; an unknown key, which must also be passed already
        // normalized, gives -1.
        if (this.seriesByName.ContainsKey(name))
        {
            List<double> distinct = new List<double>();
            for (int i = 0; i < this.ShortestSeriesLength; i++)
            {
                if (!(distinct.Contains(this.GetSeries(name)[i])))
                {
                    distinct.Add(this.GetSeries(name)[i]);
                }
            }
            return distinct.Count;
        }
        else
        {
            return -1;
        }
    }


    public int ShortestSeriesLength
    {
        get
        {
            // Scans only seriesByName, so it ignores the repeated-name arrays that minLength does
            // count; with no series it stays at -1.
            int shortest = -1;

            foreach (KeyValuePair<string, double[]> entry in this.seriesByName)
            {
                double[] series = entry.Value;
                if (shortest == -1)
                {
                    shortest = series.Length;
                }
                else if (series.Length < shortest)
                {
                    shortest = series.Length;
                }
            }
            return shortest;
        }
    }


    public int SeriesCount
    {
        get
        {
            return this.values.Count;
        }
    }


    public double GetValue(string name, int position)
    {
        // position counts from 1, so position 3 reads series[2], and any position above the series
        // length throws.
        string key = name.ToLower().Trim();
        if (this.seriesByName.ContainsKey(key))
        {
            double[] series = this.seriesByName[key];
            if (position > series.Length)
            {
                throw new ConfigurationException("Data not large enough for this operation!");
            }
            return series[position - 1];
        }
        else
        {
            throw new ConfigurationException("Column does not exist!");
        }
    }

    public double GetValueAt(int seriesIndex, int rowIndex)
    {
        // Indexes values directly with zero-based indexes and no range check.
        return this.values[seriesIndex][rowIndex];
    }



    /// <summary>
    /// Writes the loaded values into the candidate's matrices, using the first series
    /// as case IDs and the second as alternative numbers.
    /// </summary>
    /// <param name="candidate">The candidate whose matrices receive the values.</param>
    /// <param name="offsetByTargetSize">Whether to shift the alternative index by the matrix's target size.</param>
    /// <returns>An error message, or an empty string on success.</returns>
    public string ApplyValues(Candidate candidate, bool offsetByTargetSize)
    {
        if (candidate.Nodes.Count == 0)
        {
            return "No cases loaded";
        }

        if (this.values.Count < 2)
        {
            return "Case ID and alternative number columns are required!";
        }

        double[] caseIds = this.values[0];
        double[] alternativeIds = this.values[1];

        // Series 2 onward each map to attribute column seriesIndex - 2, and each of their rows up
        // to minLength is processed.
        for (int seriesIndex = 2; seriesIndex < this.values.Count; seriesIndex++)
        {
            double[] series = this.values[seriesIndex];
            for (int row = 0; row < this.minLength; row++)
            {
                // IDs are 1-based; for example, case ID 3 and alternative 2, with
                // offsetByTargetSize set and a TargetSize of 4, write to Nodes[2] at target 1 + 4
                // = 5.
                int caseIndex = Convert.ToInt32(caseIds[row]) - 1;


                // Each error returns at once, so values already written by earlier rows and series
                // stay in the matrices.
                if (caseIndex >= candidate.Nodes.Count)
                {
                    return "Case ID number greater than number of cases!";
                }
                else if (caseIndex < 0)
                {
                    return "Some case IDs number lower than 1!";
                }

                DesignMatrix matrix = candidate.Nodes[caseIndex];
                int alternative = Convert.ToInt32(alternativeIds[row]) - 1;
                double value = series[row];



                if (alternative >= matrix.Space.Depth)
                {
                    return "Alternative Number greater than the number of alternatives";
                }
                else if (alternative < 0)
                {
                    return "Some alternative numbers are lower than 1!";
                }

                int target = alternative;

                if (offsetByTargetSize  )
                    target = target + matrix.TargetSize;



                // Series past the matrix's AttributeCount are not written, but their rows are
                // still checked and can still return an error.
                if (seriesIndex - 2 < matrix.Space.AttributeCount)
                {
                    matrix.SetValue(value, target, seriesIndex - 2);
                }

                // Called after every row, whether or not SetValue ran for it.
                matrix.ClearDirty();
            }
        }
        return "";
    }


    public DataTable ToDataTable()
    {
        DataTable table = new DataTable(this.filePath);
        // Compares column names case-sensitively, unlike the series keys.
        Dictionary<string, int> usedNames = new Dictionary<string, int>();

        foreach (string name in this.originalNames)
        {

            bool added = false;

            int suffixCount = 0;

            while (!added)
            {

                string columnName = name;
                // Appends "1" suffixCount times, so a third "x" tries "x", then "x1", then "x11".
                for (int i = 0; i < suffixCount; i++)
                {

                    columnName = columnName + "1";
                }

                if (!usedNames.ContainsKey(columnName))
                {

                    table.Columns.Add(new DataColumn(columnName, Type.GetType("System.Double")));
                    usedNames.Add(columnName, 0);
                    added = true;
                }
                else
                {

                    suffixCount = suffixCount + 1;
                }
            }
        }

        // Every column is cut to minLength rows, with values in the same order as the column
        // names.
        for (int row = 0; row < this.minLength; row++)
        {
            object[] rowValues = new object[this.values.Count];
            int column = 0;
            foreach (double[] series in this.values)
            {
                rowValues[column] = series[row];
                column++;
            }
            table.Rows.Add(rowValues);
        }
        return table;
    }


    public DataTable Summarize(int decimals)
    {
        return this.BuildSummaryTable(decimals, this.originalNames, this.values);
    }

    public DataTable SummarizeSelected(int decimals, List<string> names)
    {
        List<double[]> selected = new List<double[]>();
        foreach (string name in names)
        {
            // Lower-cases but does not trim, and the dictionary indexer throws
            // KeyNotFoundException for an unknown name; the table rows show the names as passed.
            double[] series = this.seriesByName[name.ToLower()];
            selected.Add(series);
        }
        return this.BuildSummaryTable(decimals, names, selected);
    }

    protected DataTable BuildSummaryTable(int decimals, List<string> names, List<double[]> seriesList)
    {
        DataTable table = new DataTable("Descriptive Statistics");
        table.Columns.Add(new DataColumn("Variable", Type.GetType("System.String")));
        table.Columns.Add(new DataColumn("Mean", Type.GetType("System.Double")));
        table.Columns.Add(new DataColumn("Standard Deviation", Type.GetType("System.Double")));
        table.Columns.Add(new DataColumn("Median", Type.GetType("System.Double")));
        table.Columns.Add(new DataColumn("Minimum", Type.GetType("System.Double")));
        table.Columns.Add(new DataColumn("Maximum", Type.GetType("System.Double")));
        table.Columns.Add(new DataColumn("Observations", Type.GetType("System.Double")));
        table.Columns.Add(new DataColumn("Missing", Type.GetType("System.Double")));
      
        for (int index = 0; index < names.Count; index++)
        {
            double[] series = seriesList[index];
            int observed = 0;
            int missing = 0;
            // Entries equal to -999.0 count as missing; this first pass only counts them so that
            // present can be sized exactly.
            for (int i = 0; i < series.Length; i++)
            {
                if (series[i] != -999.0)
                {
                    observed++;

                }
                else
                {
                    missing++;
                }
            }


            double[] present = new double[observed];
            int position = 0;

            // If every entry is missing, these stay at Double.MaxValue and Double.MinValue and are
            // written to the table as they are.
            double minimum = Double.MaxValue;
            double maximum = Double.MinValue;


            foreach (double value in series)
            {
                if (value != -999.0)
                {
                    present[position] = value;
                    position++;

                    if (value < minimum)
                    {
                        minimum = value;
                    }

                    if (value > maximum)
                    {
                        maximum = value;
                    }

                }
            }


            object[] row = new object[8];
            row[0] = names[index];
            // Mean, standard deviation and median are computed by MathNet over present values only
            // and then rounded; minimum and maximum are not rounded.
            row[1] = Math.Round(present.Mean(), decimals);
            row[2] = Math.Round(present.StandardDeviation(), decimals);
            row[3] = Math.Round(present.Median(), decimals);
            row[4] = minimum;
            row[5] = maximum;
            row[6] = observed;
            row[7] = missing;
            table.Rows.Add(row);
        }
        return table;
    }

    /// <summary>
    /// A method to see if a certain column has double conflicting attributes.
    /// </summary>
    /// <param name="name">The column name to test.</param>
    public bool HasDuplicate(string name)
    {
        // Uses an exact key lookup, so name must already be lower-cased and trimmed to match.
        if (duplicateSeries.ContainsKey(name))
            return true;
        else
            return false;
    }
}
