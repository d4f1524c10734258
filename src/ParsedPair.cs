/*
 * Holds a key and value split from one piece of text at its first separator. The left side is
 * checked through ParsedToken, and each failure is added to the caller's message list before a
 * ParseException is thrown.
 */
using System;
using System.Collections.Generic;

internal class ParsedPair
{
    private string key;
    private string value;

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

    public string Value
    {
        get
        {
            return this.value;
        }
        set
        {
            this.value = value;
        }
    }

    public void ParsePair(string text, List<ParseMessage> messages, char separator)
    {
        List<string> list = PatternParser.SplitOnce(text, separator);
        // Anything but two parts means the separator was absent; later separators stay in the
        // value, e.g. "a:b:c" gives value "b:c".
        if (list.Count == 2)
        {
            ParsedToken token = new ParsedToken(list[0].Trim(), StringTable.a(23905), StringTable.a(24609));
            int num = token.FindFirst();
            // Only FindFirst results 1 and 7 are accepted; any other result leaves Key and Value
            // unassigned.
            if (num == 1)
                this.Key = token.Inner.Trim();
            else if (num == 7)
            {
                this.Key = "";
            }
            else
            {
                string str = StringTable.a(13028) + text + StringTable.a(26256);
                messages.Add(new ParseMessage(ParseMessage.Error, str));
                throw new ParseException(str);
            }
            this.Value = list[1].Trim();
        }
        else
        {
            string str = StringTable.a(13014) + text + StringTable.a(26256);
            messages.Add(new ParseMessage(ParseMessage.Error, str));
            throw new ParseException(str);
        }
    }
}
