using System;

/// <summary>
/// Finds one delimited group in a piece of script text, e.g. "name(arguments)". The delimiters are
/// strings (of any length); the one-argument constructor uses the script's usual bracket pair.
/// After a search, Inner holds the text inside the group, Outside the text with the whole group
/// (delimiters included) cut out, and Position the index where the group started in the text (-1
/// if none).
/// Each search returns a result code:
///   1 a group was found (a group whose close delimiter is missing runs to the end of the text),
///   4 an open delimiter is never closed although close delimiters follow it (unbalanced),
///   5 a close delimiter comes before any open delimiter,
///   6 the group is empty,
///   7 the text holds no delimiter at all.
/// For codes other than 1 and 6, Inner is empty and Outside is the whole text.
/// </summary>
internal class ParsedToken
{
    public const int Found = 1;
    public const int Unclosed = 4;
    public const int Unopened = 5;
    public const int Empty = 6;
    public const int None = 7;

    private readonly string text;
    private readonly string open;
    private readonly string close;

    /// <summary>Text inside the group found by the last search.</summary>
    public string Inner = "";
    /// <summary>Text with the group found by the last search removed (head and tail kept).</summary>
    public string Outside;
    /// <summary>Start index of the group found by the last search, -1 if none.</summary>
    public int Position = -1;

    public ParsedToken(string text)
        : this(text, StringTable.a(23905), StringTable.a(24609))
    {
    }

    public ParsedToken(string text, string open, string close)
    {
        this.text = text ?? "";
        this.open = open;
        this.close = close;
        this.Outside = this.text;
    }

    /// <summary>
    /// The first group: the first open delimiter and the close delimiter that balances it. When the
    /// two delimiters are the same string there is no nesting and the next occurrence closes.
    /// </summary>
    public int FindFirst()
    {
        int start = this.text.IndexOf(this.open, StringComparison.Ordinal);
        int firstClose = this.text.IndexOf(this.close, StringComparison.Ordinal);
        int check = this.Check(start, firstClose);
        if (check != 0)
        {
            return check;
        }
        int depth = 1;
        int index = start + this.open.Length;
        int found = -1;
        bool closeSeen = false;
        while (index < this.text.Length)
        {
            if (string.CompareOrdinal(this.text, index, this.close, 0, this.close.Length) == 0)
            {
                closeSeen = true;
                depth--;
                if (depth == 0)
                {
                    found = index;
                    break;
                }
                index += this.close.Length;
            }
            else if (string.CompareOrdinal(this.text, index, this.open, 0, this.open.Length) == 0)
            {
                depth++;
                index += this.open.Length;
            }
            else
            {
                index++;
            }
        }
        if (found < 0 && closeSeen)
        {
            return this.Fail(ParsedToken.Unclosed);
        }
        return this.Take(start, found);
    }

    /// <summary>
    /// The outermost group: the first open delimiter and the last close delimiter after it, so that
    /// anything in between (brackets included) is the inner text.
    /// </summary>
    public int FindOutermost()
    {
        int start = this.text.IndexOf(this.open, StringComparison.Ordinal);
        int firstClose = this.text.IndexOf(this.close, StringComparison.Ordinal);
        int check = this.Check(start, firstClose);
        if (check != 0)
        {
            return check;
        }
        int end = this.text.LastIndexOf(this.close, StringComparison.Ordinal);
        if (end < start + this.open.Length)
        {
            end = -1;
        }
        return this.Take(start, end);
    }

    /// <summary>
    /// The last group: the last open delimiter and the first close delimiter after it, i.e. the
    /// innermost group at the end of the text.
    /// </summary>
    public int FindLast()
    {
        int start = this.text.LastIndexOf(this.open, StringComparison.Ordinal);
        int firstClose = this.text.IndexOf(this.close, StringComparison.Ordinal);
        if (start < 0)
        {
            return this.Check(start, firstClose);
        }
        if (this.open != this.close && firstClose >= 0 && firstClose < this.text.IndexOf(this.open, StringComparison.Ordinal))
        {
            return this.Fail(ParsedToken.Unopened);
        }
        int end = this.text.IndexOf(this.close, start + this.open.Length, StringComparison.Ordinal);
        if (end < 0 && this.open == this.close)
        {
            // With equal delimiters the last occurrence closes the one before it.
            int before = start > 0 ? this.text.LastIndexOf(this.open, start - 1, StringComparison.Ordinal) : -1;
            if (before >= 0)
            {
                end = start;
                start = before;
            }
        }
        return this.Take(start, end);
    }

    /// <summary>
    /// Common start of a search: 7 when the text has no delimiter, 5 when a close delimiter comes
    /// first, 0 to go on.
    /// </summary>
    private int Check(int start, int firstClose)
    {
        if (start < 0 && firstClose < 0)
        {
            return this.Fail(ParsedToken.None);
        }
        if (start < 0 || (this.open != this.close && firstClose >= 0 && firstClose < start))
        {
            return this.Fail(ParsedToken.Unopened);
        }
        return 0;
    }

    private int Fail(int code)
    {
        this.Inner = "";
        this.Outside = this.text;
        this.Position = -1;
        return code;
    }

    /// <summary>
    /// Stores the group from the open delimiter at start to the close delimiter at end (-1: the
    /// group runs to the end of the text).
    /// </summary>
    private int Take(int start, int end)
    {
        int inner = start + this.open.Length;
        int after = end < 0 ? this.text.Length : end + this.close.Length;
        this.Inner = (end < 0 ? this.text.Substring(inner) : this.text.Substring(inner, end - inner));
        this.Outside = this.text.Substring(0, start) + this.text.Substring(after);
        this.Position = start;
        if (this.Inner.Trim().Length == 0)
        {
            return ParsedToken.Empty;
        }
        return ParsedToken.Found;
    }
}
