/*
 * Holds a report setup, a name and a list of cells, and answers whole-table questions about them.
 * ApplyAll links every cell to its spec in the setup's rules. That sets the Dimension that
 * AllDetermined reads and the Position that Build's Layer uses to pick each cell's scenario.
 */
using System.Collections.Generic;

public class Table
{
    private ReportOptions setup;
    private string name;
    private List<Cell> cells = new List<Cell>();
    protected bool flagged;
    public ReportOptions e
    {
        get
        {
            return setup;
        }
        set
        {
            setup = value;
        }
    }
    public string Name
    {
        get
        {
            return name;
        }
        set
        {
            name = value;
        }
    }
    /// <summary>
    /// Returns true as soon as one cell's Actual differs from its Expected; an empty table gives
    /// false.
    /// </summary>
    public bool HasDifference
    {
        get
        {
            foreach (Cell cell in this.Cells)
            {
                if (cell.Actual != cell.Expected)
                {
                    return true;
                }
            }
            return false;
        }
    }
    public List<Cell> Cells
    {
        get
        {
            return this.cells;
        }
        set
        {
            this.cells = value;
        }
    }

    public Table(ReportOptions setup)
    {
        this.e = setup;
    }
    /// <summary>
    /// Returns false if any cell's spec has a BayesianPriorCount of 0, and an empty table gives
    /// true. A cell that was never linked still has a null Dimension, which makes this throw
    /// NullReferenceException.
    /// </summary>
    public bool AllDetermined
    {
        get
        {
            foreach (Cell cell in this.Cells)
            {
                if (cell.Dimension.BayesianPriorCount == 0)
                {
                    return false;
                }
            }
            return true;
        }
    }
    public Layer Build(Candidate candidate)
    {
        return new Layer(this, candidate);
    }
    public void ApplyAll()
    {
        foreach (Cell cell in this.Cells)
        {
            cell.LinkDimension(this.e);
        }
    }
}
