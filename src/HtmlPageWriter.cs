/*
 * Turns a DesignFormat into html, one block per choice set in each segment. Every page is made of
 * WriteHead or WriteHeadWithStyle, then WriteSegment, then WriteFoot; WriteSegment adds the title,
 * the optional header, the cell table and the optional footer. Render puts all segments and sets
 * on one page, while RenderCell and RenderWithStyle give a page for a single set. Export writes
 * one file per segment and set into the directory of the given path and copies the style sheet
 * there. It then writes an index page at the path itself, linking each file. Choice-set indices
 * are zero-based and segments one-based throughout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Ngene;

// Tool for converting Ngene DesignFormat to HTML
class HtmlPageWriter
{
    protected DesignFormat Format;

    // The file seperator we currently support (will only work on windows)
    protected string LineBreak = "\r\n";

    // Seperator written after each table cell value
    protected string CellEnd = ", ";

    // Constructor taking design format
    public HtmlPageWriter(DesignFormat df)
    {
        Format = df;
    }

    // Returns the html for all segments and choice sets
    internal string Render()
    {
        StringBuilder sb = new StringBuilder();
        this.WriteHead(sb);

        // Segments run from 1 to numSegments and choice sets from 0, matching WriteTitle, which
        // prints cs + 1 and seg unchanged.
        for(int i = 1; i <= Format.numSegments; i++)
        {
            sb.Append(LineBreak);
            for (int cs = 0; cs < Format.numChoiceSets; cs++)
            {
                this.WriteSegment(cs, i, sb);
                sb.Append("<br>");
                sb.Append(LineBreak);

                // The check runs after a set is written, so at most 2000 sets per segment appear.
                // With 2500 sets, indices 0 to 1999 are written, then the note, and the loop moves
                // on to the next segment.
                if (cs >= 1999) {
                    sb.Append("More than " + Format.numChoiceSets.ToString() + " choicesets, low quality HTML used<br>");
                    break;
                }
            }
        }

        this.WriteFoot(sb);
        return sb.ToString();
    }

    // returns a string given choice set and segment number
    public string RenderCell(int cs, int seg)
    {
        StringBuilder sb = new StringBuilder();
        this.WriteHead(sb);
        // Gives a page for one choice set whose head links Format.StyleSheet; cs is zero-based and
        // seg one-based.
        this.WriteSegment(cs, seg, sb);
        this.WriteFoot(sb);
        return sb.ToString();
    }

    // returns string given cs, seg and styleSheet
    public string RenderWithStyle(int cs, int seg, string styleSheet)
    {
        StringBuilder sb = new StringBuilder();
        // Same page as RenderCell, but the link uses the given location; Export passes the path of
        // the copied style sheet here.
        this.WriteHeadWithStyle(sb, styleSheet);
        this.WriteSegment(cs, seg, sb);
        this.WriteFoot(sb);
        return sb.ToString();
    }

    // The first part that will be added to all html output
    protected void WriteHead(StringBuilder sb)
    {
        sb.Append("<html>");
        sb.Append(LineBreak);
        sb.Append("<head>");
        sb.Append(LineBreak);
        sb.Append("<link rel=\"stylesheet\" type=\"text/css\" href=\"" + Format.StyleSheet + "\"/>");
        sb.Append(LineBreak);
        sb.Append("<title>Design</title>");
        sb.Append(LineBreak);
        sb.Append("</head>");
    }

    // First part of html but with temporary style sheet location
    protected void WriteHeadWithStyle(StringBuilder sb, string temporaryStyleLocation)
    {
        sb.Append("<html>");
        sb.Append(LineBreak);
        sb.Append("<head>");
        sb.Append(LineBreak);
        sb.Append("<link rel=\"stylesheet\" type=\"text/css\" href=\"" + temporaryStyleLocation + "\"/>");
        sb.Append(LineBreak);
        sb.Append("<title>Design</title>");
        sb.Append(LineBreak);
        sb.Append("</head>");
    }

    // Last part of the html, that is added to all output
    protected void WriteFoot(StringBuilder sb)
    {
        sb.Append(LineBreak);
        sb.Append("</body>");
        sb.Append(LineBreak);
        sb.Append("</html>");
    }

    // Writes code for one choiceset
    protected void WriteSegment(int cs, int seg, StringBuilder sb) 
    {
        sb.Append("<p>");
        sb.Append(LineBreak);
        this.WriteTitle(cs, seg, sb);
        sb.Append(LineBreak);
        // Header and footer are skipped when their text is empty; when present, each is followed
        // by two line breaks.
        if (Format.HeaderText != "")
        {
            sb.Append(Format.HeaderText);
            sb.Append("<br>");
            sb.Append("<br>");
            sb.Append(LineBreak);
        }
        this.writeTable(cs , seg, sb);
        sb.Append("<br>");
        if (Format.FooterText != "")
        {
            sb.Append(Format.FooterText);
            sb.Append("<br>");
            sb.Append("<br>");
            sb.Append(LineBreak);
        }
        sb.Append("</p>");
        sb.Append(LineBreak);
    }

    // Writes the code for the table part of the table including the tags
    private void writeTable(int cs, int seg, StringBuilder sb) 
    {
        sb.Append(LineBreak);
        sb.Append("<table>");
        // Cells are written row by row, so with 2 rows and 3 columns the (col,row) order is (0,0),
        // (1,0), (2,0), then (0,1), (1,1), (2,1).
        for (int row = 0; row < Format.NumTableRows; row++)
        {
            sb.Append(LineBreak);
            sb.Append("<tr>");
            for (int col = 0; col < Format.NumTableCols; col++)
            {
                // Get text and id for this position
                string middleText = Format.m(col, row);
                // The value from m becomes the cell id, while the value from k is passed through
                // aa with this cs and seg to give the cell content, followed by CellEnd.
                string exp = Format.k(col, row);

                // Roll out if necessary
                string rolledOutExp = Format.aa(exp, cs, seg);
                // Write new HTML
                sb.Append("<td id=\"" + middleText + "\">");
                sb.Append(rolledOutExp);
                sb.Append(CellEnd);
                sb.Append("</td>");
            }
            sb.Append("</tr>");
        }
        sb.Append(LineBreak);
        sb.Append("</table>");
    }

    // Write the title part, containing the ChoiceSetTitle pattern and the tags
    protected void WriteTitle(int cs, int seg, StringBuilder sb)
    {
        // Placeholders are replaced one after another. With cs 0, 12 sets and seg 2, "Set <CS> of
        // <#CS>, segment <SEG>" becomes "Set 1 of 12, segment 2"; <NAME> gets the value of
        // Format.Data.c for this cs.
        string newTitle = Format.TitleText.Replace("<CS>", (cs + 1).ToString());
        newTitle = newTitle.Replace("<#CS>", Format.numChoiceSets.ToString());
        newTitle = newTitle.Replace("<NAME>", Format.Data.c(cs));
        newTitle = newTitle.Replace("<SEG>", seg.ToString());
        sb.Append("<h3>");
        sb.Append(newTitle);
        sb.Append("</h3>");
    }

    // Given a directory and a html file name path writes all the files
    // containing the html code
    internal void Export(string path)
    {
        // Get file name
        string fileNameWithEnding = "";
        try
        {
            // If GetFileName throws, the error is reported and the name stays an empty string for
            // the steps below.
            fileNameWithEnding = Path.GetFileName(path);
        }
        catch (ArgumentException)
        {
            Error.callError("htmlExport.cs F1: Filepath is not valid, must be in <name>.html format");
        }
        // Everything from the first period on is dropped: "design.v2.html" gives "design", which
        // becomes the prefix of every choice-set file name.
        int periodIndex = fileNameWithEnding.IndexOf('.');
        string fileNameNoEnding = fileNameWithEnding;
        if (periodIndex != -1)
        {
            fileNameNoEnding = fileNameWithEnding.Substring(0, periodIndex);
        }

        // Get Directory
        string directoryPath = "";
        // Choice-set pages and the style sheet copy go to the parent directory of path, the same
        // directory the index is written to, so the bare file names used as links in the index
        // resolve there.
        try { directoryPath = Directory.GetParent(path).FullName; }
        catch (UnauthorizedAccessException) { Error.callError("htmlExport.cs F2: Failed to retrieve directory of path"); }
        catch (ArgumentException) { Error.callError("htmlExport.cs F2: Failed to retrieve directory of path"); }
        catch (PathTooLongException) { Error.callError("htmlExport.cs F2: Failed to retrieve directory of path"); }
        catch (DirectoryNotFoundException) { Error.callError("htmlExport.cs F2: Failed to retrieve directory of path"); }
        catch (FileNotFoundException) { Error.callError("htmlExport.cs F2: Failed to retrieve directory of path"); }
        catch (IOException) { Error.callError("htmlExport.cs F2: Failed to retrieve directory of path"); }
        catch (NotSupportedException) { Error.callError("htmlExport.cs F2: Failed to retrieve directory of path"); }


        // Get style sheet file name
        string stylSheetFileName = "";
        try
        {
            stylSheetFileName = Path.GetFileName(Format.StyleSheet);
        }
        catch (ArgumentException)
        {
            Error.callError("htmlExport.cs faf: Wrong style sheet file path");
        }

        // Create new style sheet path, if it doesn't exist then copy
        string newSylePath = directoryPath + Path.DirectorySeparatorChar + stylSheetFileName;
        // The copy is made only when no file of that name exists in the target directory; an
        // existing file there is kept as is, even if it differs from Format.StyleSheet.
        if (!System.IO.File.Exists(newSylePath))
        {
            try
            {
                System.IO.File.Copy(Format.StyleSheet, newSylePath);
            }
            catch (UnauthorizedAccessException)
            {
                Error.callError("htmlExport.cs F3: Unable to create new style sheet");
            }
            catch (ArgumentException)
            {
                Error.callError("htmlExport.cs F3: Unable to create new style sheet");
            }
            catch (PathTooLongException)
            {
                Error.callError("htmlExport.cs F3: Unable to create new style sheet");
            }
            catch (DirectoryNotFoundException)
            {
                Error.callError("htmlExport.cs F3: Unable to create new style sheet");
            }
            catch (FileNotFoundException)
            {
                Error.callError("htmlExport.cs F3: Unable to create new style sheet");
            }
            catch (IOException)
            {
                Error.callError("htmlExport.cs F3: Unable to create new style sheet");
            }
            catch (NotSupportedException)
            {
                Error.callError("htmlExport.cs F3: Unable to create new style sheet");
            }
        }

        // Holds one list per segment in segment order, each with one file name per set in set
        // order; writeFirstHtmlFile reads it by seg - 1 and cs, so this order has to match its
        // loops.
        List<List<string>> locations = new List<List<string>>();

        bool moreThanOneSegment = Format.numSegments > 1;
        // Write Different choice sets 
        for (int seg = 1; seg <= Format.numSegments; seg++)
        {
            List<string> startFileNames = new List<string>();
            for (int cs = 0; cs < Format.numChoiceSets; cs++)
            {
                string fileName = this.writeOneChoiceSetFile(cs, seg, moreThanOneSegment, fileNameNoEnding, directoryPath, newSylePath);
                startFileNames.Add(fileName);
            }
            locations.Add(startFileNames);
        }

        // Write name to first part
        this.writeFirstHtmlFile(path, locations, newSylePath);
    }

    // Writes the start html file, given file name html files and path
    // where they are to the file that is passed in
    private void writeFirstHtmlFile(string fileName, List<List<string>> allFileLocations, string styleSheetPath) 
    {
        StringBuilder sb = new StringBuilder();
        this.WriteHeadWithStyle(sb, styleSheetPath);

        bool moreThanOneSegment = Format.numSegments > 1;
        // Write Different choice sets 
        for (int seg = 1; seg <= Format.numSegments; seg++)
        {
            List<string> choiceSets = allFileLocations[seg - 1];
            if (moreThanOneSegment)
            {
                // With a single segment no segment label is written, just as the file names then
                // carry no segment number.
                sb.Append("SEGMENT " + seg + "</h3>");
            }

            for (int cs = 0; cs < Format.numChoiceSets; cs++)
            {
                // Links use the bare file names returned by writeOneChoiceSetFile, relative to the
                // index page's directory.
                sb.Append("<a href=\"");
                sb.Append(choiceSets[cs]);
                sb.Append("\">Choice Set " + (cs+1) + "</a> <br>");
            }
        }
        this.WriteFoot(sb);
        String final = sb.ToString();
        
        try
        {
            StreamWriter file = null;
            // Both branches give a writer that replaces the whole file: the StreamWriter
            // constructor overwrites an existing file and CreateText creates a new one.
            if (System.IO.File.Exists(fileName))
            {
                file = new StreamWriter(fileName);
            }
            else
            {
                file = System.IO.File.CreateText(fileName);
            }

            file.Write(final);
            file.Close();
        }
        catch (UnauthorizedAccessException)
        {
            Error.callError("htmlExport.cs F3: Failed to write to html file " + fileName + ".");
        }
        catch (ArgumentException)
        {
            Error.callError("htmlExport.cs F3: Failed to write to html file " + fileName + ".");
        }
        catch (DirectoryNotFoundException)
        {
            Error.callError("htmlExport.cs F3: Failed to write to html file " + fileName + ".");
        }
        catch (PathTooLongException)
        {
            Error.callError("htmlExport.cs F3: Failed to write to html file " + fileName + ".");
        }
        catch (IOException)
        {
            Error.callError("htmlExport.cs F3: Failed to write to html file " + fileName + ".");
        }
        catch (System.Security.SecurityException)
        {
            Error.callError("htmlExport.cs F3: Failed to write to html file " + fileName + ".");
        }
        catch (NotSupportedException)
        {
            Error.callError("htmlExport.cs F3: Failed to write to html file " + fileName + ".");
        }
        catch (ObjectDisposedException)
        {
            Error.callError("htmlExport.cs F3: Failed to write to html file " + fileName + ".");
        }
    }

    // Write one choice set file given all the info
    private string writeOneChoiceSetFile(int cs, int segNum, bool moreThanOneSegment, string name, string dir, string stylePath)
    {
        // Figure out name and path 
        string fileName = name;
        // Names follow name, optional segment, set, all 1-based. Prefix "design" with several
        // segments, seg 2 and cs 0 gives "design_2_1.html"; with one segment, cs 0 gives
        // "design_1.html".
        if (moreThanOneSegment)
        {
            fileName = fileName + "_" + segNum.ToString();
        }
        fileName = fileName + "_" + (cs + 1).ToString();
        fileName += ".html";

        // Write to file
        string path = dir + Path.DirectorySeparatorChar + fileName;
        // Each page links the copied style sheet through its full path rather than the location
        // stored in Format.StyleSheet.
        string html = this.RenderWithStyle(cs, segNum, stylePath);

        try
        {
            StreamWriter file = null;
            if (System.IO.File.Exists(path))
            {
                file = new StreamWriter(path);
            }
            else
            {
                file = System.IO.File.CreateText(path);
            }

            file.Write(html);
            file.Close();
        }
        catch (UnauthorizedAccessException)
        {
            Error.callError("htmlExport.cs F3: Failed to write to html file " + path + ".");
        }
        catch (ArgumentException)
        {
            Error.callError("htmlExport.cs F3: Failed to write to html file " + path + ".");
        }
        catch (DirectoryNotFoundException)
        {
            Error.callError("htmlExport.cs F3: Failed to write to html file " + path + ".");
        }
        catch (PathTooLongException)
        {
            Error.callError("htmlExport.cs F3: Failed to write to html file " + path + ".");
        }
        catch (IOException)
        {
            Error.callError("htmlExport.cs F3: Failed to write to html file " + path + ".");
        }
        catch (System.Security.SecurityException)
        {
            Error.callError("htmlExport.cs F3: Failed to write to html file " + path + ".");
        }
        catch (NotSupportedException)
        {
            Error.callError("htmlExport.cs F3: Failed to write to html file " + path + ".");
        }
        catch (ObjectDisposedException)
        {
            Error.callError("htmlExport.cs F3: Failed to write to html file " + path + ".");
        }
        // Only the file name is returned, because the index links are relative; it is returned
        // even when writing the file failed and the error was reported.
        return fileName;
    }
}
