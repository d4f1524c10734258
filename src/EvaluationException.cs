using System;

/// <summary>
/// Thrown when an expression (a restriction or an attribute formula) cannot be read or evaluated.
/// a holds the message shown to the user. IsUndefined is true when the text was read but the value
/// could not be worked out for the given levels (an unknown name or a division by zero).
/// </summary>
public class EvaluationException : Exception
{
    private readonly bool isUndefined;

    public EvaluationException(string message)
        : this(message, false)
    {
    }

    public EvaluationException(string message, bool undefined)
        : base(message)
    {
        this.isUndefined = undefined;
    }

    public string a
    {
        get { return this.Message; }
    }

    public bool IsUndefined
    {
        get { return this.isUndefined; }
    }
}
