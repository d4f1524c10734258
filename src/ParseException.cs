/*
 * Exception that carries a parse error's text in its public Detail field.
 */
using System;

internal class ParseException : Exception
{
    public string Detail;

    public ParseException(string detail)
    {
        this.Detail = detail;
    }
}
