/*
 * Reads a block of settings text into the DesignFormat given at construction. Apply has a
 * DesignParser strip a leading name, split the rest into trimmed entries and build a key-to-value
 * lookup. Each Apply step then looks up one key and, when the key is present, writes the parsed
 * value into the format. Absent keys leave their settings untouched, and malformed cell or legend
 * entries are skipped one at a time.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Globalization;
using System.IO;
using Ngene;

class DesignFormatLoader
{
    private Ngene.DesignFormat format;
    public DesignFormatLoader(Ngene.DesignFormat format)
    {
        this.format = format;
    }

    public void Apply(string text)
    {
        DesignParser bohk = new DesignParser(new List<ParseMessage>(), null);
        string rem = bohk.ExtractName(text);
        List<string> keywords = bohk.SplitTrimmed(rem);
        Dictionary<string, List<ParsedPair>> blocks = new Dictionary<string, List<ParsedPair>>();
        Dictionary<string, string> usage = bohk.BuildLookup(keywords, blocks);
        this.ApplyTitle(usage);
        this.ApplyChoices(usage);
        this.ApplyStyleSheet(usage);
        this.ApplyHeader(usage);
        this.ApplyFooter(usage);
        // Grid size is set before the cell steps, so the format's g call has already run by the
        // time j and l write individual cells.
        this.ApplyGridSize(usage);
        this.ApplyCellLabels(usage);
        this.ApplyCellTexts(usage);
        this.ApplyLegend(usage);
    }

    protected void ApplyTitle(Dictionary<string, string> settings)
    {
        if (settings.ContainsKey(StringTable.a(62090)))
        {
            // The title is the Inner text of the outermost pair of the delimiter string. It is
            // stored whatever FindOutermost returns, whereas cell entries are used only on a
            // result of 1.
            ParsedToken html = new ParsedToken(settings[StringTable.a(62090)], StringTable.a(26256), StringTable.a(26256));
            html.FindOutermost();
            this.format.TitleText = html.Inner;
        }
    }

    protected void ApplyChoices(Dictionary<string, string> settings)
    {
        if (settings.ContainsKey(StringTable.a(62148)))
        {
            // Each comma-separated item is trimmed, so "a, b ,c" gives a, b and c. An empty value
            // still gives one empty choice, because splitting an empty string yields one element.
            string[] alt = settings[StringTable.a(62148)].Split(new char[] { ',' });
            List<string> choices = new List<string>();
            for (int i = 0; i < alt.Length; i++)
                choices.Add(alt[i].Trim());
            this.format.Choices = choices;
        }
    }

    protected void ApplyStyleSheet(Dictionary<string, string> settings)
    {
        if (settings.ContainsKey(StringTable.a(62057)))
        {
            string css = settings[StringTable.a(62057)];
            this.format.StyleSheet = css.Trim();
            // A relative name such as style.css is placed in a fixed subfolder of the
            // application's startup folder. Rooted paths are kept as given.
            if (!Path.IsPathRooted(this.format.StyleSheet))
            {
                this.format.StyleSheet = Application.StartupPath + Path.DirectorySeparatorChar + StringTable.a(50039) + Path.DirectorySeparatorChar + this.format.StyleSheet;
            }
        }
    }

    protected void ApplyHeader(Dictionary<string, string> settings)
    {
        if (settings.ContainsKey(StringTable.a(62110)))
        {
            ParsedToken header = new ParsedToken(settings[StringTable.a(62110)], StringTable.a(26256), StringTable.a(26256));
            header.FindOutermost();
            this.format.HeaderText = header.Inner;
        }
    }

    protected void ApplyFooter(Dictionary<string, string> settings)
    {
        if (settings.ContainsKey(StringTable.a(62188)))
        {
            ParsedToken footer = new ParsedToken(settings[StringTable.a(62188)], StringTable.a(26256), StringTable.a(26256));
            footer.FindOutermost();
            this.format.FooterText = footer.Inner;
        }
    }

    protected void ApplyGridSize(Dictionary<string, string> settings)
    {
        if (settings.ContainsKey(StringTable.a(62202)))
        {
            string[] totalrows = settings[StringTable.a(62202)].Split(new char[] { ',' });
            // The first two comma-separated fields become X and Y: "3, 4" gives 3 and 4, since
            // Convert.ToInt32 accepts surrounding spaces. Later fields are ignored and fewer than
            // two change nothing. A non-integer field throws FormatException out of Apply.
            if (totalrows.Length >= 2)
            {
                string x = totalrows[0];
                int X = 1;
                string y = totalrows[1];
                int Y = 1;
                X = Convert.ToInt32(x);
                Y = Convert.ToInt32(y);
                this.format.g(X, Y);
                this.format.useDefaultTable = false;
            }
        }
    }

    protected void ApplyCellTexts(Dictionary<string, string> settings)
    {
        if (settings.ContainsKey(StringTable.a(62047)))
        {
            string fixedcells = settings[StringTable.a(62047)];
            this.ApplyCellEntries(fixedcells, false);
        }
    }

    protected void ApplyCellLabels(Dictionary<string, string> settings)
    {
        if (settings.ContainsKey(StringTable.a(62027)))
        {
            string tp = settings[StringTable.a(62027)];
            this.ApplyCellEntries(tp, true);
        }
    }

    /// <summary>
    /// Parses entries of the form "row,col=value" and writes each value at zero-based (col, row),
    /// through j for labels or l for cell texts. An entry is skipped if either side of '=' is
    /// missing, if it lacks exactly two integer coordinates, or if its value has no single
    /// outermost delimiter pair.
    /// </summary>
    private void ApplyCellEntries(string text, bool asLabels)
    {
        Regex camma = new Regex(StringTable.a(37057), RegexOptions.IgnoreCase);
        string[] items = camma.Split(text);
        foreach (string x in items)
        {
            string trimmed = x.Trim();
            string no_comments = HtmlEscaper.b(trimmed);
            // Limit 2 splits at the first '=' only, so the value may itself contain '='.
            // RemoveEmptyEntries turns "=x" or "2,3=" into one element, which the length check
            // then skips.
            string[] s = no_comments.Split(new char[] { '=' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (s.Length == 2)
            {
                string coordinates = s[0].Trim();
                string output = s[1].Trim();
                // Coordinates are 1-based, so "2,3" means row 2, col 3 and reaches the format as
                // (2, 1), column first.
                int row = 1, col = 1;
                string[] coords = coordinates.Split(new char[] { ',' });
                if (coords.Length == 2)
                {
                    try
                    {
                        row = Convert.ToInt32(coords[0]);
                        col = Convert.ToInt32(coords[1]);
                    }
                    catch (FormatException)
                    {
                        continue;
                    }
                    catch (OverflowException)
                    {
                        continue;
                    }
                    string result = "";
                    ParsedToken html = new ParsedToken(output, StringTable.a(26256), StringTable.a(26256));
                    if (html.FindOutermost() == 1)
                    {
                        result = html.Inner;
                        if (asLabels)
                        {
                            this.format.j(col - 1, row - 1, result);
                        }
                        else
                        {
                            this.format.l(col - 1, row - 1, result);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Parses entries made of a name, the marker string and a delimited list of threshold=colour
    /// pairs. Each name is passed with its pairs, in text order, to the format's ab call.
    /// </summary>
    protected void ApplyLegend(Dictionary<string, string> settings)
    {
        if (settings.ContainsKey(StringTable.a(62126)))
        {
            string cof = settings[StringTable.a(62126)];
            Regex comma = new Regex(StringTable.a(37057), RegexOptions.IgnoreCase);
            string[] items = comma.Split(cof);

            foreach (string x in items)
            {
                string no_comments = HtmlEscaper.b(x.Trim());
                int col= no_comments.IndexOf(StringTable.a(23905));
                if (col != -1)
                {
                    string colname = no_comments.Substring(0, col);
                    colname = colname.Trim();
                    // Unlike the cell entries, the token here is built from the whole entry, name
                    // included, with the one-argument constructor.
                    ParsedToken html = new ParsedToken(no_comments);
                    System.Collections.Generic.List
                        <System.Collections.Generic.KeyValuePair<double, string>> output_colour = new System.Collections.Generic.List
                        <System.Collections.Generic.KeyValuePair<double, string>>();
                    if (html.FindOutermost() == 1)
                    {
                        string[] formats = (html.Inner).Split(new char[] { ',' });
                        bool colerror = false; //for catching some malformed outputs of the form col=.5=lightblue,.3=blue,.2
                        foreach (string format in formats)
                        {
                            // Splitting at every '=' requires exactly two parts: "0.5=blue"
                            // passes, while ".2" or "0.5=a=b" sets colerror. Only the whole pair
                            // is trimmed, so "0.5 = blue" parses 0.5 but keeps " blue" with its
                            // leading space.
                            string[] f = format.Trim().Split(new char[] { '=' });
                            if (f.Length != 2)
                                { colerror = true; break; }
                            string num = f[0];
                            string col2 = f[1];
                            double threshold = 0;
                            try
                            {
                                // Invariant culture reads ".5" as 0.5 whatever the machine's
                                // locale.
                                threshold = Convert.ToDouble(num, CultureInfo.InvariantCulture);
                            }
                            catch (FormatException) { colerror = true; break; }
                            catch (OverflowException) { colerror = true; break; }
                            
                            var prop = new KeyValuePair<double, string>(threshold, col2);
                            output_colour.Add(prop);
                        }
                        // One bad pair discards the whole entry, including any pairs parsed before
                        // it.
                        if (!colerror)
                        {
                            // The this. prefix is needed here because the loop variable above is
                            // also named format.
                            this.format.ab(colname, output_colour);
                        }
                    }
                }
            }
        }
    }
}
