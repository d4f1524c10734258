using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Common base of the parsed specifications (ReportOptions for design scripts, ModelSpec for
/// estimation scripts): the script text, the number of decimals used when results are shown, the
/// number format used to read numbers from the script, and the display label of the result.
/// </summary>
public class OutputSettings
{
    private string text = "";
    private int precision = 4;
    private IFormatProvider numberFormat = CultureInfo.InvariantCulture.NumberFormat;
    private string label;
    private bool isEnabled;

    /// <summary>
    /// The script text the specification was parsed from.
    /// </summary>
    public string Text
    {
        get { return text; }
        set { text = value; }
    }

    /// <summary>
    /// Decimals used when values are rounded for display. Must stay between 0 and 15.
    /// </summary>
    public int Precision
    {
        get { return precision; }
        set { precision = value; }
    }

    /// <summary>
    /// Numbers in a script are always read with '.' as the decimal mark, whatever the culture of
    /// the machine.
    /// </summary>
    public IFormatProvider NumberFormat
    {
        get { return numberFormat; }
    }

    /// <summary>
    /// Display label of the result; null when none was given.
    /// </summary>
    public string Label
    {
        get { return label; }
        protected set { label = value; }
    }

    /// <summary>
    /// True while the labelled result is still being worked on (the title then gets a marker).
    /// </summary>
    public bool IsEnabled
    {
        get { return isEnabled; }
        protected set { isEnabled = value; }
    }

    /// <summary>
    /// Called by the parser after every setting has been read. Subclasses finish their own set-up
    /// here and add any problem to messages.
    /// </summary>
    public virtual void Configure(List<ParseMessage> messages)
    {
    }
}
