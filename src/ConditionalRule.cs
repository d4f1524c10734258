using System.Collections.Generic;

/// <summary>
/// One conditional rule of a design script: when the condition holds for a row, the target must
/// hold too. It knows the attributes both expressions name.
/// </summary>
public class ConditionalRule
{
    private string text = "";
    private RestrictionRule condition;
    private RestrictionRule target;
    private List<Ngene.Attribute> attributes = new List<Ngene.Attribute>();

    public ConditionalRule()
    {
    }

    /// <summary>The rule as written in the script.</summary>
    public string f
    {
        get { return this.text; }
        set { this.text = value; }
    }

    /// <summary>The condition (if-part).</summary>
    public RestrictionRule g
    {
        get { return this.condition; }
        set { this.condition = value; }
    }

    /// <summary>The target (then-part).</summary>
    public RestrictionRule h
    {
        get { return this.target; }
        set { this.target = value; }
    }

    /// <summary>The attributes the condition and the target name, each once.</summary>
    public List<Ngene.Attribute> i
    {
        get { return this.attributes; }
    }

    /// <summary>
    /// Looks up the attributes both expressions name; a name that is no attribute is an error.
    /// </summary>
    public void a(ReportOptions options, List<ParseMessage> messages)
    {
        this.attributes.Clear();
        try
        {
            this.condition.ep(options, messages, this.attributes, true);
            this.target.ep(options, messages, this.attributes, true);
        }
        catch (EvaluationException ex)
        {
            throw new ParseException(ex.a);
        }
    }

    /// <summary>
    /// True when the row satisfies the rule: the condition is false, or the target is true.
    /// </summary>
    public bool Allows(List<double> values, Dictionary<string, int> indexByName)
    {
        return !this.condition.Matches(values, indexByName) || this.target.Matches(values, indexByName);
    }
}
