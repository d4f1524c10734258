/*
 * Splits input text into clauses at matches of the regular expression StringTable.a(12814) and
 * runs each clause through a DesignParser or DesignFileParser handler. It then parses the text
 * again through a Parent handler, which IsComplete, GetSpec, GetNode and GetMessages forward to
 * once it exists. The handler type follows flags that ExtractSegment and ExtractName set when they
 * find one of two marker strings. Clause progress lives in the static CurrentIndex and
 * SegmentCount, which every instance shares and ParseMessage.Describe reads, so a concurrent parse
 * would overwrite them.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Configuration;

internal class PatternParser
{
    /// <summary>
    /// Handlers created in Parse are constructed with this list, and GetMessages on the root
    /// filters or sorts it in place.
    /// </summary>
    protected List<ParseMessage> Messages = new List<ParseMessage>();
    /// <summary>
    /// Only IsKnownToken reads it; nothing in this class adds to it, so it stays empty unless a
    /// subclass fills it.
    /// </summary>
    protected List<string> Tokens = new List<string>();
    /// <summary>
    /// Assigned near the end of Parse, after every clause has been handled.
    /// </summary>
    protected PatternParser Parent;
    protected PatternParser Handler;
    protected AppContext Context;
    /// <summary>
    /// Static, so shared by all instances; Parse writes them, while ExtractSegment, ExtractName and
    /// ParseMessage.Describe read them. CurrentIndex is 1-based.
    /// </summary>
    public static int CurrentIndex = 0;
    public static int SegmentCount = 0;
    /// <summary>
    /// Set by ExtractSegment and ExtractName and never reset, so they stay set across clauses and
    /// later calls; Parse tests the first before the second.
    /// </summary>
    protected bool UsesFirstPattern = false;
    protected bool UsesSecondPattern = false;
    protected SampleSet Rules = null;
    private bool isStrict = false;
    public const int KindSix = 6;
    public const int KindSeven = 7;
    public const int KindEight = 8;

    /// <summary>
    /// Parse copies it to Parent but not to the clause handlers.
    /// </summary>
    internal bool IsStrict
    {
        get
        {
            return this.isStrict;
        }
        set
        {
            this.isStrict = value;
        }
    }

    /// <summary>
    /// Initialize is virtual, so an override runs before the subclass constructor body, though
    /// after the subclass field initializers.
    /// </summary>
    public PatternParser()
    {
        this.Initialize();
    }

    /// <summary>
    /// When any message has the Error level name, every other message is removed from Messages
    /// itself; otherwise Messages is sorted by level. The live list is returned, e.g. [Warning,
    /// Error, Info] leaves [Error] and [Info, Warning] becomes [Warning, Info].
    /// </summary>
    public List<ParseMessage> GetMessages()
    {
        if (this.Parent != null)
            return this.Parent.GetMessages();

        bool flag = false;

        foreach (ParseMessage message in this.Messages)
        {
            if (message.GetLevelName() == StringTable.a(19759))
            {
                flag = true;
                break;
            }
        }

        if (!flag)
        {
            this.Messages.Sort();
        }
        else
        {
            List<ParseMessage> messagesToRemove = new List<ParseMessage>();

            foreach (ParseMessage info in this.Messages)
            {
                if (info.GetLevelName() != StringTable.a(19759))
                    messagesToRemove.Add(info);
            }

            foreach (ParseMessage info in messagesToRemove)
                this.Messages.Remove(info);
        }

        return this.Messages;
    }

    /// <summary>
    /// Each base getter forwards to Parent; on a root without Parent it throws
    /// ConfigurationException.
    /// </summary>
    public virtual bool IsComplete()
    {
        if (this.Parent != null)
            return this.Parent.IsComplete();

        throw new ConfigurationException(StringTable.a(13125));
    }

    public virtual OutputSettings GetSpec()
    {
        if (this.Parent != null)
            return this.Parent.GetSpec();

        throw new ConfigurationException(StringTable.a(13189));
    }

    public virtual DesignModel GetNode()
    {
        if (this.Parent != null)
            return this.Parent.GetNode();

        throw new ConfigurationException(StringTable.a(13260));
    }

    public virtual SampleSet GetRules()
    {
        return this.Rules;
    }

    /// <summary>
    /// Each clause found between connector matches is parsed by a fresh handler so that its errors
    /// are recorded. The first clause's messages are then dropped and the whole text is parsed once more by
    /// Parent, which is what the getters forward to.
    /// </summary>
    public void Parse(string text, SampleSet rules, AppContext context, bool raw, bool strict)
    {
        // A null rules argument keeps the Rules from an earlier call.
        if (rules != null)
            this.Rules = rules;

        this.isStrict = strict;
        Regex regex = new Regex(StringTable.a(12814), RegexOptions.IgnoreCase);
        // Bracketed spans are stripped first, so matches inside them do not count.
        text = PatternParser.RemoveBracketed(text).Trim();
        int num1 = -1;
        Match match = regex.Match(text);

        if (match.Success)
            num1 = match.Index;

        if (num1 == -1)
        {
            this.Messages.Add(new ParseMessage(StringResources.dg, StringResources.df));
            throw new ParseException(StringResources.df);
        }
        else
        {
            string[] strArray = regex.Split(text.Trim());
            int num2;
            // A match at the very end leaves an empty last element, which is not counted; e.g.
            // pieces "a", "b", "" give SegmentCount 2.
            if (strArray[strArray.Length - 1] == "")
                num2 = strArray.Length - 1;
            else
                num2 = strArray.Length;

            PatternParser.SegmentCount = num2;
            string str1;
            string estr = text;
            string str2;

            string str3;
            // Starts at the count before any clause, so with a single clause the RemoveRange below
            // clears only messages that existed before this call. With several clauses it is
            // raised after clause 0.
            int firstClauseCount = this.Messages.Count;

            if (num2 > 1)
            {

                for (int index1 = 0; index1 < num2; ++index1)
                {
                    PatternParser.CurrentIndex = index1 + 1;

                    if (index1 > 0)
                    {
                        int index = -1;
                        match = regex.Match(estr);
                        if (match.Success)
                            index = match.Index;

                        if (index == -1)
                        {
                            this.Messages.Add(new ParseMessage(StringResources.dg, StringResources.df));
                            throw new ParseException(StringResources.df);
                        }
                        else
                        {
                            // estr drops everything up to and including the first character of the
                            // next match, e.g. a match at index 3 removes the first 4 characters.
                            int startIndex = index + 1;
                            estr = estr.Substring(startIndex);
                        }
                    }

                    // In raw mode the clause is all remaining text; otherwise ExtractSegment cuts
                    // it from a marker up to the next match.
                    if (raw)
                        str1 = estr;
                    else
                        str1 = this.ExtractSegment(estr);

                    // ExtractName runs in both modes, so in raw mode it alone sets the flags that
                    // choose the handler type below.
                    string Loperator = this.ExtractName(str1);

                    if (this.UsesFirstPattern)
                        this.Handler = new DesignParser(this.Messages, this.Rules);
                    else if (this.UsesSecondPattern)
                        this.Handler = new DesignFileParser(this.Messages, this.Rules);
                    else
                        throw new ConfigurationException(StringTable.a(12805));

                    this.Handler.Context = context;
                    this.Handler.Process(Loperator, str1);
                    if (index1 == 0)
                        firstClauseCount = this.Messages.Count;
                }
            }

            // Messages from the first clause are dropped here, since the Parent parses that clause
            // again and reports them itself.
            this.Messages.RemoveRange(0, firstClauseCount);
            text = PatternParser.RemoveBracketed(text);

            // Outside raw mode, ExtractSegment takes the first marker in the whole text, so Parent
            // parses the first clause; in raw mode Parent gets the whole text.
            if (raw)
                str2 = text;
            else
                str2 = this.ExtractSegment(text);

            str3 = this.ExtractName(str2);

            if (this.UsesFirstPattern)
                this.Parent = new DesignParser(this.Messages, this.Rules);
            else if (this.UsesSecondPattern)
                this.Parent = new DesignFileParser(this.Messages, this.Rules);
            else
                throw new ConfigurationException(StringTable.a(12805));

            this.Parent.Context = context;
            this.Parent.IsStrict = this.IsStrict;
            this.Parent.Process(str3, str2);
        }
    }

    /// <summary>
    /// Parse calls this on each clause handler and on Parent with the extracted name and segment;
    /// the base does nothing.
    /// </summary>
    public virtual void Process(string name, string expression)
    {
    }

    /// <summary>
    /// The text, after leading whitespace, must start with StringTable.a(17141) or else
    /// StringTable.a(12891), searched case-insensitively with the first preferred. The clause runs
    /// from that marker through the first character of the next match of StringTable.a(12814), and
    /// finding a marker sets its flag.
    /// </summary>
    public string ExtractSegment(string text)
    {
        string lower = text.ToLower();
        int num1 = lower.IndexOf(StringTable.a(17141));
        int num2 = lower.IndexOf(StringTable.a(12891));
        int num3 = lower.Trim().IndexOf(StringTable.a(17141));
        int num4 = lower.Trim().IndexOf(StringTable.a(12891));
        // Appending StringTable.a(12882) guarantees a hit, so num5 is its first offset after
        // leading whitespace, or the end when absent; the text before it is quoted in errors.
        int num5 = (text + StringTable.a(12882)).TrimStart().IndexOf(StringTable.a(12882));
        int startIndex = 0;
        if (num1 >= 0)
        {
            string str1 = text.Trim().Substring(0, num5);
            startIndex = num1;
            this.UsesFirstPattern = true;
            // A marker present but not at the start of the trimmed text is rejected, e.g. trimmed
            // offset 4 gives num3 4 and an error.
            if (num3 > 0)
            {
                this.Messages.Add(new ParseMessage(StringResources.dc, StringResources.Enclose(str1)));
                throw new ParseException(StringResources.Enclose(str1));
            }
        }
        else if (num2 >= 0)
        {
            string str1 = text.Trim().Substring(0, num5);
            startIndex = num2;
            this.UsesSecondPattern = true;
            if (num4 > 0)
            {
                this.Messages.Add(new ParseMessage(StringResources.dc, StringResources.Enclose(str1)));
                throw new ParseException(StringResources.Enclose(str1));
            }
        }
        else
        {
            string str1 = text.Trim().Substring(0, num5);

            // With no marker, the last of several clauses is reported with its leading text
            // quoted; any other case gets a message without that text.
            if (PatternParser.CurrentIndex == PatternParser.SegmentCount && PatternParser.SegmentCount > 1)
            {
                this.Messages.Add(new ParseMessage(StringResources.dc, StringResources.Enclose(str1)));
                throw new ParseException(StringResources.Enclose(str1));
            }
            else
            {
                this.Messages.Add(new ParseMessage(StringResources.de, StringResources.dd));
                throw new ParseException(StringResources.dd);
            }
        }
        int num6 = -1;
        string input = text.Substring(startIndex);
        Regex regex = new Regex(StringTable.a(12814), RegexOptions.IgnoreCase);
        Match match = regex.Match(input);
        if (match.Success)
            num6 = match.Index;

        if (num6 == -1)
        {
            this.Messages.Add(new ParseMessage(StringResources.dg, StringResources.df));
            throw new ParseException(StringResources.df);
        }
        else
        {
            // Length num6 + 1 keeps the match's first character, e.g. a marker at 2 and a match 10
            // characters into the rest returns text.Substring(2, 11).
            int num7 = num6 + 1;
            return text.Substring(startIndex, num7);
        }
    }

    /// <summary>
    /// Strips bracketed spans, then returns 8 when StringTable.a(17141) occurs anywhere, else 6 for
    /// StringTable.a(12891), else 7. Unlike ExtractSegment, it does not require the marker to lead
    /// the text and records no messages.
    /// </summary>
    public static int GetKind(string text)
    {
        string lower = PatternParser.RemoveBracketed(text).ToLower();
        int num1 = lower.IndexOf(StringTable.a(17141));
        int num2 = lower.IndexOf(StringTable.a(12891));
        if (num1 >= 0)
            return 8;
        if (num2 >= 0)
            return 6;
        return 7;
    }

    /// <summary>
    /// Runs the same marker checks and flag setting as ExtractSegment. It then returns the text
    /// between marker and next match, skipping 6 characters after the first marker or 8 after the
    /// second, deleting every StringTable.a(12882) and StringTable.a(12880), and trimming.
    /// </summary>
    public string ExtractName(string text)
    {
        string lower = text.ToLower();
        int num1 = lower.IndexOf(StringTable.a(17141));
        int num2 = lower.IndexOf(StringTable.a(12891));
        int num3 = lower.Trim().IndexOf(StringTable.a(17141));
        int num4 = lower.Trim().IndexOf(StringTable.a(12891));
        int num5 = (text + StringTable.a(12882)).TrimStart().IndexOf(StringTable.a(12882));
        int startIndex1 = 0;
        int num6 = 0;
        if (num1 >= 0)
        {
            string str1 = text.Trim().Substring(0, num5);
            startIndex1 = num1;
            num6 = 6;
            this.UsesFirstPattern = true;
            if (num3 > 0)
            {
                this.Messages.Add(new ParseMessage(StringResources.dc, StringResources.Enclose(str1)));
                throw new ParseException(StringResources.Enclose(str1));
            }
        }
        else if (num2 >= 0)
        {
            string str1 = lower.Trim().Substring(0, num5);
            startIndex1 = num2;
            this.UsesSecondPattern = true;
            num6 = 8;
            if (num4 > 0)
            {
                this.Messages.Add(new ParseMessage(StringResources.dc, StringResources.Enclose(str1)));
                throw new ParseException(StringResources.Enclose(str1));
            }
        }
        else
        {
            string str1 = text.Trim().Substring(0, num5);

            if (PatternParser.CurrentIndex == PatternParser.SegmentCount && PatternParser.SegmentCount > 1)
            {
                this.Messages.Add(new ParseMessage(StringResources.dc, StringResources.Enclose(str1)));
                throw new ParseException(StringResources.Enclose(str1));
            }
            else
            {
                this.Messages.Add(new ParseMessage(StringResources.de, StringResources.dd));
                throw new ParseException(StringResources.dd);
            }
        }

        string input = text.Substring(startIndex1);
        Regex regex = new Regex(StringTable.a(12814), RegexOptions.IgnoreCase);
        Match match = regex.Match(input);
        int num7 = -1;
        if (match.Success)
            num7 = match.Index;

        if (num7 == -1)
        {
            this.Messages.Add(new ParseMessage(StringResources.dg, StringResources.df));
            throw new ParseException(StringResources.df);
        }
        else
        {
            // E.g. the first marker at 0 with a match at 15 takes 9 characters from offset 6; a
            // match closer than the skip makes the length negative and Substring throws
            // ArgumentOutOfRangeException.
            int length = num7 - num6;
            return text.Substring(startIndex1).Substring(num6, length).Replace(StringTable.a(12882), "").Replace(StringTable.a(12880), "").Trim();
        }
    }

    /// <summary>
    /// Repeatedly deletes from the first match of StringTable.a(12974) through the next
    /// StringTable.a(12882) after it, or to the end when none follows. Each pass removes at least
    /// one character, so the loop ends; e.g. a match at 3 with the closer at 9 removes 7
    /// characters.
    /// </summary>
    public static string RemoveBracketed(string text)
    {
        Regex regex = new Regex(StringTable.a(12974), RegexOptions.IgnoreCase);
        int num = -1;

        while (true)
        {
            Match match = regex.Match(text);

            if (match.Success)
                num = match.Index;
            else
                num = -1;

            if (num != -1)
            {
                int startIndex = text.IndexOf(StringTable.a(12882), num);
                if (startIndex == -1)
                    startIndex = text.Length - 1;
                text = text.Remove(num, startIndex - num + 1);
            }
            else
                break;

        }
        return text;
    }

    public List<string> SplitTrimmed(string text)
    {
        Regex regex = new Regex(StringTable.a(12965), RegexOptions.IgnoreCase);
        List<string> list = new List<string>(regex.Split(text));
        int count = list.Count;
        for (int index = 0; index < count; ++index)
        {
            string str = list[index].Trim();
            list[index] = str;
        }
        // List.Remove deletes one occurrence per call, so running it count times covers every
        // piece being empty.
        for (int index = 0; index < count; ++index)
            list.Remove("");
        return list;
    }

    /// <summary>
    /// Ignores both arguments and returns an empty dictionary; being virtual, a subclass may supply
    /// its own.
    /// </summary>
    public virtual Dictionary<string, string> BuildLookup(List<string> tokens, Dictionary<string, List<ParsedPair>> pairs)
    {
        return new Dictionary<string, string>();
    }

    /// <summary>
    /// Drops the first and last characters then trims, e.g. "( a b )" gives "a b"; text shorter
    /// than two characters throws ArgumentOutOfRangeException.
    /// </summary>
    protected string Unwrap(string text)
    {
        string str = text.Remove(0, 1);
        return str.Remove(str.Length - 1, 1).Trim();
    }

    /// <summary>
    /// Splits on commas outside open/close groups. Each outermost group, left to right, is swapped
    /// for a numbered placeholder built from StringTable.a(12989), the rest is split on ',', and
    /// placeholders are restored. E.g. with '(' and ')', "a(b,c),d" gives "a(b,c)" and "d".
    /// </summary>
    protected List<string> SplitBalanced(string text, char open, char close, string error)
    {
        string str = text;
        int name = 1;
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        bool flag = false;
        while (!flag)
        {
            int num1 = str.IndexOf(open);
            if (num1 == -1)
            {
                flag = true;
            }
            else
            {
                int num2 = 0;
                int num3 = 0;
                for (int index = num1; index < str.Length; ++index)
                {
                    if (str[index] == open)
                        ++num2;
                    else if (str[index] == close)
                        --num2;

                    if (num2 <= 0)
                    {
                        num3 = index;
                        break;
                    }
                }

                // Depth above 0 means the group never closed; the caller's error text is recorded
                // and thrown.
                if (num2 > 0)
                {
                    this.Messages.Add(new ParseMessage(ParseMessage.Error, error));
                    throw new ParseException(error);
                }

                string key = StringTable.a(12989) + name.ToString() + StringTable.a(12989);
                ++name;
                string str1 = str.Substring(num1, num3 - num1 + 1);
                str = str.Remove(num1, num3 - num1 + 1);
                str = str.Insert(num1, key);
                dictionary.Add(key, str1);
            }
        }

        string[] strArray = str.Split(',');

        for (int index1 = 0; index1 < strArray.Length; ++index1)
        {
            foreach (KeyValuePair<string, string> keyValuePair in dictionary)
            {
                if (strArray[index1].Contains(keyValuePair.Key))
                    strArray[index1] = strArray[index1].Replace(keyValuePair.Key, keyValuePair.Value);
            }
        }

        return new List<string>(strArray);
    }

    public bool IsKnownToken(string token)
    {
        return this.Tokens.Contains(token);
    }

    /// <summary>
    /// Needs at least one character, a letter first by char.IsLetter so any Unicode letter passes,
    /// and none of the characters of StringTable.a(12982).
    /// </summary>
    public static bool IsValidIdentifier(string name)
    {
        if (name.Length < 1)
            return false;
        if (!char.IsLetter(name, 0))
            return false;
        char[] chArray = StringTable.a(12982).ToCharArray();
        if (name.IndexOfAny(chArray) != -1)
            return false;

        return true;
    }

    protected virtual void Initialize()
    {
    }

    /// <summary>
    /// Returns an empty list when separator is absent, else the text before its first occurrence
    /// and everything after, e.g. "k=v=w" with '=' gives "k" and "v=w".
    /// </summary>
    public static List<string> SplitOnce(string text, char separator)
    {
        List<string> list = new List<string>();
        int num = text.IndexOf(separator);
        if (num == -1)
            return list;

        list.Add(text.Substring(0, num));
        string str = text.Substring(num, text.Length - num);
        str = str.Remove(0, 1);
        list.Add(str);
        return list;
    }
}
