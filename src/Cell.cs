/// <summary>
/// Holds one table entry: a key, a label, actual and expected integer counts, an optional parent
/// cell, and the design spec it is tied to together with that spec's index. The properties are
/// plain field accessors, and LinkDimension fills Dimension and Position by scanning the report
/// rules for a spec whose Name equals Key.
/// </summary>
public class Cell
{
    private string label = "";
    private int actual;
    private int expected;
    private string key;
    private Cell parent;
    private DesignSpec dimension;
    private int position;
    public int Actual
    {
        get
        {
            return actual;
        }
        set
        {
            actual = value;
        }
    }
    public int Expected
    {
        get
        {
            return this.expected;
        }
        set
        {
            this.expected = value;
        }
    }
    public string Key
    {
        get
        {
            return this.key;
        }
        set
        {
            this.key = value;
        }
    }
    public string Label
    {
        get
        {
            return this.label;
        }
        set
        {
            this.label = value;
        }
    }
    public Cell Parent
    {
        get
        {
            return this.parent;
        }
        set
        {
            this.parent = value;
        }
    }
    public DesignSpec Dimension
    {
        get
        {
            return this.dimension;
        }
        set
        {
            this.dimension = value;
        }
    }
    public int Position
    {
        get
        {
            return this.position;
        }
        set
        {
            this.position = value;
        }
    }
    /// <summary>
    /// Takes the first rule whose Name equals Key, so later duplicates are ignored, and Position is
    /// that rule's zero-based index in options.Rules. With no match, Dimension and Position keep
    /// their earlier values, and Position defaults to 0.
    /// </summary>
    public void LinkDimension(ReportOptions options)
    {
        int index = 0;
        foreach (DesignSpec spec in options.Rules)
        {
            if (spec.Name == this.Key)
            {
                this.Position = index;
                this.Dimension = spec;
                return;
            }
            index++;
        }
    }
}
