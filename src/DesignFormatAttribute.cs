using System.Collections.Generic;
using DevExpress.XtraGrid;

/// <summary>
/// The display formats of one design attribute: one entry per level.
/// </summary>
public class DesignFormatAttribute
{
    public string fullName;
    public List<DesignFormatAttributeLevel> levels = new List<DesignFormatAttributeLevel>();

    public DesignFormatAttribute(string fullName)
    {
        this.fullName = fullName;
    }

    /// <summary>
    /// The format of a level value, or null when the level has none.
    /// </summary>
    public string FormatOf(string level)
    {
        foreach (DesignFormatAttributeLevel entry in levels)
        {
            if (entry.OriginalLevel == level && !string.IsNullOrEmpty(entry.FormatString))
            {
                return entry.FormatString;
            }
        }
        return null;
    }

    public DesignFormatAttribute Clone()
    {
        DesignFormatAttribute copy = new DesignFormatAttribute(fullName);
        foreach (DesignFormatAttributeLevel level in levels)
        {
            copy.levels.Add(new DesignFormatAttributeLevel(level.OriginalLevel, level.FormatString));
        }
        return copy;
    }
}

/// <summary>
/// One level of an attribute and the text shown for it (the level itself when FormatString is
/// empty). A master entry (see setMaster) passes a new FormatString on to a list of levels.
/// </summary>
public class DesignFormatAttributeLevel
{
    private string originalLevel;
    private string formatString;
    private List<DesignFormatAttributeLevel> followers;
    private GridControl grid;

    public DesignFormatAttributeLevel(string originalLevel, string formatString)
    {
        this.originalLevel = originalLevel;
        this.formatString = formatString == null ? "" : formatString;
    }

    public string OriginalLevel
    {
        get { return originalLevel; }
        set { originalLevel = value; }
    }

    public string FormatString
    {
        get { return formatString; }
        set
        {
            formatString = value == null ? "" : value;
            if (followers != null)
            {
                foreach (DesignFormatAttributeLevel level in followers)
                {
                    level.FormatString = formatString;
                }
                if (grid != null)
                {
                    grid.RefreshDataSource();
                }
            }
        }
    }

    /// <summary>
    /// Makes this entry the master of levels: a FormatString set on it is copied to every entry of
    /// levels, and grid is refreshed to show the change.
    /// </summary>
    public void setMaster(List<DesignFormatAttributeLevel> levels, GridControl grid)
    {
        this.followers = levels;
        this.grid = grid;
    }
}
