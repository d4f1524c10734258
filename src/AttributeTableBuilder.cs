/*
 * Builds one html page from the first design matrix of a Candidate. The head links the style sheet
 * set through SetTitle, so SetTitle must be called before BuildTable for the link to have a
 * target. For each block the page gets a heading and a table. The table has a header row with one
 * column per alternative and one row per distinct non-permutable attribute name. Each cell holds
 * that alternative's level read for the block. Without any nodes the result is an empty string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Ngene;

// Builds an html table with the attribute levels of every alternative
// for each block of the design
class AttributeTableBuilder
{
    // The candidate holding the design
    protected Candidate Project;

    // Style sheet location used in the html head
    protected string Title = "";

    // The line separator
    protected string LineBreak = "\r\n";

    // Text written around each cell value
    protected string CellEnd = ", ";

    public AttributeTableBuilder(Candidate candidate)
    {
        Project = candidate;
    }

    // Sets the style sheet location
    public void SetTitle(string title)
    {
        Title = title;
    }

    // Returns the html for all blocks, or an empty string without a design
    public string BuildTable()
    {
        if (Project.Nodes.Count == 0)
        {
            return "";
        }

        // Only the first node is rendered; its Space supplies the alternatives, the attributes and
        // the block count.
        DesignMatrix matrix = Project.Nodes[0];
        DesignGenerator generator = matrix.Space;
        StringBuilder sb = new StringBuilder();

        sb.Append("<html>");
        sb.Append(this.LineBreak);
        sb.Append("<head>");
        sb.Append(this.LineBreak);
        sb.Append("<link rel=\"stylesheet\" type=\"text/css\" href=\"" + Title + "\"/>");
        sb.Append(this.LineBreak);
        sb.Append("<title>Design</title>");
        sb.Append(this.LineBreak);
        sb.Append("</head>");

        // Blocks are numbered from 1 for display, while ReadValue below takes the zero-based
        // index, so block 1 reads index 0; with Depth 3 this loop writes three tables.
        for (int block = 1; block <= generator.Depth; block++)
        {
            // Block title
            sb.Append(this.LineBreak);
            sb.Append(StringTable.Get(50269));
            sb.Append(block);
            sb.Append(StringTable.Get(50344));
            sb.Append(generator.Depth);
            sb.Append("</h3>");
            sb.Append(this.LineBreak);
            sb.Append("<table>");
            sb.Append(this.LineBreak);

            // Header row with one column per alternative
            sb.Append(StringTable.Get(50339));
            // Header columns are numbered from 1, in the order of generator.Alternatives, so
            // column 2 is the second alternative in that list.
            int column = 1;
            Dictionary<string, int> written;
            foreach (Alternative alternative in generator.Alternatives)
            {
                sb.Append(StringTable.Get(50326) + column.ToString() + StringTable.Get(50416));
                sb.Append(this.CellEnd);
                sb.Append(alternative.e);
                sb.Append(this.CellEnd);
                sb.Append(StringTable.Get(50374));
                column++;
            }
            sb.Append("</tr>");

            // One row per attribute name
            written = new Dictionary<string, int>();
            foreach (Ngene.Attribute attribute in generator.Attributes)
            {
                // A name is recorded before the permutable check, so each name gives at most one
                // row even when several alternatives share it. If the first attribute seen with a
                // name is permutable, no row is written for that name at all.
                if (!written.ContainsKey(attribute.Name))
                {
                    written.Add(attribute.Name, 0);
                    if (!attribute.IsPermutable)
                    {
                        sb.Append(this.LineBreak);
                        sb.Append("<tr>");
                        sb.Append(StringTable.Get(50368));
                        sb.Append(attribute.Name);
                        sb.Append(this.CellEnd);
                        sb.Append("</td>");
                        foreach (Alternative alternative in generator.Alternatives)
                        {
                            // Each alternative is looked up by the row's attribute name; when the
                            // lookup gives null, the other cell text is written instead, so every
                            // row still has one cell per header column.
                            Ngene.Attribute own = alternative.d(attribute.Name);
                            if (own != null)
                            {
                                sb.Append(StringTable.Get(49973));
                                sb.Append(this.CellEnd);
                                sb.Append(own.ReadValue(matrix, block - 1));
                                sb.Append(this.CellEnd);
                                sb.Append("</td>");
                            }
                            else
                            {
                                sb.Append(StringTable.Get(49921));
                            }
                        }
                        sb.Append("</tr>");
                    }
                }
            }

            sb.Append(this.LineBreak);
            sb.Append("</table>");
            sb.Append("<br>");
            sb.Append("<br>");
        }

        sb.Append(this.LineBreak);
        sb.Append("</body>");
        sb.Append(this.LineBreak);
        sb.Append("</html>");
        return sb.ToString();
    }
}
