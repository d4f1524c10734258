/// <summary>
/// An alternative declared in an estimation script, with a flag that records whether a utility
/// function was given for it.
/// </summary>
public class NamedAlternative
{
    private readonly string name;
    private readonly Ngene.Alternative alternative;
    private bool used;

    public NamedAlternative(string name)
    {
        this.name = name;
        this.alternative = new Ngene.Alternative();
        this.alternative.e = name;
    }

    /// <summary>The name as declared.</summary>
    public string evi
    {
        get { return this.name; }
    }

    /// <summary>The alternative object standing for this name.</summary>
    public Ngene.Alternative evj
    {
        get { return this.alternative; }
    }

    /// <summary>Records that a utility function uses the alternative.</summary>
    public void a()
    {
        this.used = true;
    }

    /// <summary>True once a utility function used the alternative.</summary>
    public bool b()
    {
        return this.used;
    }
}
