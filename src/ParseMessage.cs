/*
 * Holds one parse diagnostic as a numeric level plus text. Sorting compares levels only, so Error
 * (1) comes before Warning, Info and Notice. Describe formats the message. For errors during a
 * multi-clause parse, it inserts the clause number taken from PatternParser's static counters.
 */
using System;

public class ParseMessage : IComparable
{
    /// <summary>
    /// Any level outside 1 to 4 gets an empty name from GetLevelName.
    /// </summary>
    public static int Error = 1;
    public static int Warning = 2;
    public static int Info = 3;
    public static int Notice = 4;
    private int level;
    protected string Text;

    protected int Level
    {
        get
        {
            return this.level;
        }
        set
        {
            this.level = value;
        }
    }

    public ParseMessage()
    {
        this.level = ParseMessage.Info;
        this.Text = StringTable.a(12937);
    }

    public ParseMessage(int level, string text)
    {
        this.level = level;
        this.Text = text;
    }

    /// <summary>
    /// Throws when obj is not a ParseMessage; equal levels return 0, and List.Sort does not keep
    /// their order.
    /// </summary>
    public int CompareTo(object obj)
    {
        ParseMessage message = (ParseMessage)obj;
        return this.Level.CompareTo(message.Level);
    }

    public void SetError()
    {
        this.level = ParseMessage.Error;
    }

    public void SetWarning()
    {
        this.level = ParseMessage.Warning;
    }

    public void SetInfo()
    {
        this.level = ParseMessage.Info;
    }

    public void SetText(string text)
    {
        this.Text = text;
    }

    public string Describe()
    {
        // The counters are read when Describe runs, not when the message was created.
        if (PatternParser.SegmentCount > 1)
        {
            if (this.GetLevelName() == StringTable.a(19759))
                return this.GetLevelName() + StringTable.a(12953) + PatternParser.CurrentIndex.ToString() + StringTable.a(13036) + this.Text;
            else
                return this.GetLevelName() + StringTable.a(13036) + this.Text;
        }
        else
            return this.GetLevelName() + StringTable.a(13036) + this.Text;
    }

    public string GetText()
    {
        return this.Text;
    }

    public string GetLevelName()
    {
        if (this.level == ParseMessage.Error)
            return StringTable.a(19759);
        if (this.level == ParseMessage.Warning)
            return StringTable.a(11444);
        if (this.level == ParseMessage.Info)
            return StringTable.a(13033);
        // Notice gets the same name as Info.
        if (this.level == ParseMessage.Notice)
            return StringTable.a(13033);

        return "";
    }
}
