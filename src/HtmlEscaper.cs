using System.Text;

/// <summary>
/// Escapes the characters that are reserved in XML/HTML when format texts are written into a
/// script, and turns them back when the script is read.
/// </summary>
public static class HtmlEscaper
{
    /// <summary>
    /// Replaces &amp;, &lt;, &gt;, the double and the single quote by their entities.
    /// </summary>
    public static string changeXMLReserved(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return "";
        }
        StringBuilder builder = new StringBuilder(text.Length);
        foreach (char c in text)
        {
            switch (c)
            {
                case '&': builder.Append("&amp;"); break;
                case '<': builder.Append("&lt;"); break;
                case '>': builder.Append("&gt;"); break;
                case '"': builder.Append("&quot;"); break;
                case '\'': builder.Append("&apos;"); break;
                default: builder.Append(c); break;
            }
        }
        return builder.ToString();
    }

    /// <summary>
    /// The reverse of changeXMLReserved. &amp;amp; is turned back last, so an escaped entity text
    /// such as "&amp;amp;lt;" comes back as "&amp;lt;".
    /// </summary>
    public static string b(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return "";
        }
        return text.Replace("&lt;", "<")
            .Replace("&gt;", ">")
            .Replace("&quot;", "\"")
            .Replace("&apos;", "'")
            .Replace("&amp;", "&");
    }
}
