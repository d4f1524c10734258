using System;
using System.Collections.Generic;
using System.Text;
using Ngene;


// This class uses the DesignFormat class, parses the sections and then
// converts it back to a single string that can be saved in the workspace
class TemplateFiller
{
    // The DesignFormat that we are storing data about
    protected DesignFormat Format;

    // The key is the workspace modification word for the name of the section
    // the value is the string data for that section
    protected List<KeyValuePair<string, string>> Entries
        = new List<KeyValuePair<string, string>>();

    // The character with with to split lines
    protected string LineBreak = "\r\n";

    // Constructor takes the DesignFormat
    public TemplateFiller(DesignFormat df)
    {
        Format = df;
    }

    // This method takes the dformat and parses it into the data we need
    // so that we only keep the essential quary related parts
    public void BuildEntries()
    {
        // Write title if there is one
        if (Format.TitleText != "")
        {
            // Entries is never cleared, so each call appends another full set and Fill would
            // insert each one again.
            string writetTitle = "title=\"" + HtmlEscaper.changeXMLReserved(Format.TitleText) + "\"";
            Entries.Add(new KeyValuePair<string, string>("<TITLE>", writetTitle));
        }

        // Write Header if there is one
        if (Format.HeaderText != "")
        {
            string writeHeader = "header=\"" + HtmlEscaper.changeXMLReserved(Format.HeaderText) + "\"";
            Entries.Add(new KeyValuePair<string, string>("<H3>", writeHeader));
        }

        // Write footer if there is one
        if (Format.FooterText != "")
        {
            string writeFooter = "footer=\"" + HtmlEscaper.changeXMLReserved(Format.FooterText) + "\"";
            Entries.Add(new KeyValuePair<string, string>("<BR>", writeFooter));
        }

        // Number of rows and cols are always added
        string writeDims = "dims=\"" + HtmlEscaper.changeXMLReserved(Format.NumTableCols.ToString()) 
            + "," + HtmlEscaper.changeXMLReserved(Format.NumTableRows.ToString());
        // Columns come before rows, so 3 columns and 4 rows give dims="3,4.
        Entries.Add(new KeyValuePair<string, string>("<table", writeDims));

        // Add choices if there are any
        if (Format.Choices.Count > 0)
        {
            // Choices are escaped and joined by commas, so a and b give options="a,b.
            string chioces = "options=\"";
            bool first = true;
            foreach (string s in Format.Choices)
            {
                if (!first)
                {
                    chioces = chioces + ",";
                }
                else
                {
                    first = false;
                }

                chioces = chioces + HtmlEscaper.changeXMLReserved(s);
            }
            Entries.Add(new KeyValuePair<string, string>("<table bfab=0 bordercolor=gray", chioces));
        }

        // Add the middle text for the table
        this.middleTextToPair();

        // Add the Expression text for table
        this.expTextToPair();

        // Add style sheet
        string style = System.IO.Path.GetFileName(Format.StyleSheet);
        // Only the style sheet's file name is stored, not its folder.
        string writeStyle = "css=\"" + HtmlEscaper.changeXMLReserved(style);
        Entries.Add(new KeyValuePair<string, string>("<link", writeStyle));

        // Add attributes
        this.addAttributesFormats();
        
    }

    // Adds the code for the middle text of the table to the pair
    // that we will write to the workspace
    private void middleTextToPair()
    {
        // Create new code
        StringBuilder header = new StringBuilder();
        // There is one line per cell in the form "col;row;text;", 1-based and column by column.
        // For example, 2 columns by 1 row give lines starting "1;1;" and "2;1;". The text here
        // comes from k, and expTextToPair writes m.
        header.Append("<td id=\"");
        header.Append(LineBreak);

        // For every table cell, add middle text
        for (int col = 0; col < Format.NumTableCols; col++)
        {
            for (int row = 0; row < Format.NumTableRows; row++)
            {
                header.Append((col + 1).ToString()
                    + ";"
                    + (row + 1).ToString()
                    + ";"
                    );

                header.Append(HtmlEscaper.changeXMLReserved(Format.k(col, row)));

                header.Append(";");
                header.Append(LineBreak);
            }
        }

        // Remove trailing chars
        header = header.Remove(header.Length - LineBreak.Length, LineBreak.Length);

        // Add to pair
        Entries.Add(new KeyValuePair<string, string>("\"</td>", header.ToString()));
    }

    // Adds the code for the exp text of the table to the pair
    // that we will write to the workspace
    private void expTextToPair()
    {
        // Create new code 
        StringBuilder header = new StringBuilder();
        // Same layout as middleTextToPair, but the text comes from m.
        header.Append("<td nowrap=\"1\">");
        header.Append(LineBreak);

        // For each cell, add middle text
        for (int col = 0; col < Format.NumTableCols; col++)
        {
            for (int row = 0; row < Format.NumTableRows; row++)
            {
                header.Append((col + 1).ToString()
                    + ";"
                    + (row + 1).ToString()
                    + ";"
                    );


                header.Append(HtmlEscaper.changeXMLReserved(Format.m(col, row)));

                header.Append(";");
                header.Append(LineBreak);
            }
        }

        // Remove trailing texts
        header = header.Remove(header.Length - LineBreak.Length, LineBreak.Length);

        // Add new pair
        Entries.Add(new KeyValuePair<string, string>("</td>", header.ToString()));
    }

    // Adds the attributes as text, that way we can always rebuild them
    // in the attributebuilder
    private void addAttributesFormats()
    {
        // Create builder
        StringBuilder attributeFormats = new StringBuilder();
        attributeFormats.Append("attrs=\"");
        attributeFormats.Append(LineBreak);
        
        // Foreach attribute in design format
        for (int i = 0; i < Format.attributes.Count; i++)
        {
            DesignFormatAttribute dfa = Format.attributes[i];

            // Format is: FullName  ^  Level1$Formatstring1; ....
            attributeFormats.Append(dfa.fullName);
            // Each attribute gives one line: the name, "  ^  ", then level$format pairs joined by
            // ';', closed by a quote. For example: price  ^  1$a;2$b".
            attributeFormats.Append("  ^  ");

            // Foreach ot the levels
            bool first = true;
            foreach (DesignFormatAttributeLevel dal in dfa.levels)
            {
                if (!first)
                {
                    attributeFormats.Append(";");
                }
                else
                {
                    first = false;
                }

                // Write the level and format string seperated by $
                attributeFormats.Append(HtmlEscaper.changeXMLReserved(dal.OriginalLevel));
                attributeFormats.Append("$");
                attributeFormats.Append(HtmlEscaper.changeXMLReserved(dal.FormatString));
            }

            attributeFormats.Append("\"");
            attributeFormats.Append(LineBreak);
        }

        // Remove trailing split chars
        attributeFormats = attributeFormats.Remove(attributeFormats.Length - LineBreak.Length, LineBreak.Length);

        // Add pair containing format data
        Entries.Add(new KeyValuePair<string, string>("attrs=", attributeFormats.ToString()));
    }

    internal string Fill(string s)
    {
        // Sections from an earlier save are cut out before the new ones are inserted.
        this.deleteExisting(ref s); // Remove all that exists at first

        // add all the pairs
        foreach (KeyValuePair<string, string> k in Entries)
        {
            // Each value goes directly before <BODY>, so the sections end up in Entries order.
            s = this.delete(s, k);
        }

        s = s + LineBreak; // Add new line at end
        return s;
    }

    // Method that takes a pair and inserts its value in front of the
    // body tag of the string
    private string delete(string s, KeyValuePair<string, string> p)
    {
        // The key is not used. The value plus a line break is inserted before the first <BODY> in
        // any letter case, and without <BODY> s comes back unchanged.
        string t = p.Value; // Values should be a string, 
        // so we will only add this since the key isn't needed now
        
        t = t + LineBreak;

        // Create regex match that matches + indeces where the string occurs
        System.Text.RegularExpressions.Regex re
            = new System.Text.RegularExpressions.Regex("<BODY>",
                System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        System.Text.RegularExpressions.Match m = re.Match(s);

        // if we found index
        if (m.Success)
        {
            int index = m.Index;
            s = s.Insert(index, t);
        }

        return s;
    }


    // Delete the previously written sections from string s
    private void deleteExisting(ref string s)
    {
        // Create a list with all words that we will look for
        List<string> words = new List<string>();
        words.Add("title=");
        words.Add("header=");
        words.Add("footer=");
        words.Add("dims=");
        words.Add("options=");
        words.Add("<td id=\"");
        words.Add("<td nowrap=\"1\">");
        words.Add("css=");
        words.Add("attrs=");
        words.Add("\"</td>");

        // Patterns that end a section, either its own end or the body tag
        System.Text.RegularExpressions.Regex endPattern
            = new System.Text.RegularExpressions.Regex(StringTable.Get(12965),
                System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        System.Text.RegularExpressions.Regex bodyPattern
            = new System.Text.RegularExpressions.Regex("<BODY>",
                System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        
        // Create word to lowr sting
        string lowerString = s.ToLower();
        int indexSectionEnd = -1;
        int indexBody = -1;

        // Search for each word in string
        foreach (string w in words)
        {
            // Create lower version
            string lw = w.ToLower();

            // The search runs on a lowercased copy so it ignores case. The same range is cut from
            // both strings so their indices stay aligned, and only the first occurrence of each
            // word is removed.
            if (lowerString.Contains(lw))
            {
                // Get end index first
                int w1 = lowerString.IndexOf(lw);
                // The end search starts after the word. With no end match, the cut runs up to the
                // next <BODY>, and the end match itself is kept.
                System.Text.RegularExpressions.Match m = endPattern.Match(lowerString, w1 + lw.Length);
                if (m.Success)
                {
                    indexSectionEnd = m.Index;
                }
                else
                {
                    indexSectionEnd = -1;
                }
                indexBody = bodyPattern.Match(lowerString, w1 + lw.Length).Index;

                // Cut up to the section end, or the body if there is none
                int indexEnd = 0;
                if (indexSectionEnd == -1)
                {
                    indexEnd = indexBody;
                }
                else
                {
                    indexEnd = indexSectionEnd;
                }

                // Copy from original (non lower) and lower copy
                lowerString = lowerString.Remove(w1, indexEnd - w1);
                s = s.Remove(w1, indexEnd - w1);
            }
        }
    }

}
