using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace Ngene
{
    /// <summary>
    /// The layout of the printed/HTML choice sets of a design: title, header and footer texts, the
    /// style sheet, the choice names and a table of cells. A cell holds text in which
    /// PlaceholderStart + name + PlaceholderEnd stands for the value of an attribute (or for a
    /// choice) in the choice set being shown; the value is shown with the attribute's level
    /// format and legend colour when there is one.
    /// </summary>
    public class DesignFormat : ICloneable
    {
        public const string PlaceholderStart = "<1:|:|>";
        public const string PlaceholderEnd = "<:|:|:1>";

        /// <summary>
        /// The choice sets of the design: c gives the name shown for a choice set.
        /// </summary>
        public class ChoiceSetData
        {
            private readonly Candidate design;

            public ChoiceSetData(Candidate design)
            {
                this.design = design;
            }

            public Candidate Design
            {
                get { return design; }
            }

            /// <summary>
            /// Choice sets are named by their 1-based number, as in the design table.
            /// </summary>
            public string c(int choiceSet)
            {
                return (choiceSet + 1).ToString();
            }
        }

        public string TitleText = "";
        public string HeaderText = "";
        public string FooterText = "";
        public string StyleSheet = "";
        public List<string> Choices = new List<string>();
        public DataTable Table = new DataTable();
        public string TableCellStyle = "";
        public int NumTableRows;
        public int NumTableCols;
        public bool useDefaultTable = true;
        public int numSegments;
        public int numChoiceSets;
        public ChoiceSetData Data = new ChoiceSetData(null);
        /// <summary>The design the format belongs to.</summary>
        public Candidate ecq;
        public List<DesignFormatAttribute> attributes = new List<DesignFormatAttribute>();
        public Dictionary<string, DesignFormatAttribute> attributesHT = new Dictionary<string, DesignFormatAttribute>();

        private Dictionary<string, string> labels = new Dictionary<string, string>();
        private Dictionary<string, List<KeyValuePair<double, string>>> legends = new Dictionary<string, List<KeyValuePair<double, string>>>();

        public DesignFormat()
        {
        }

        #region Design

        /// <summary>
        /// Binds the format to a design: its choice sets (rows) and segments (one per design
        /// matrix).
        /// </summary>
        public void a(Candidate design)
        {
            this.ecq = design;
            this.Data = new ChoiceSetData(design);
            this.numSegments = 0;
            this.numChoiceSets = 0;
            if (design != null && design.Nodes != null)
            {
                this.numSegments = design.Nodes.Count;
                foreach (DesignMatrix matrix in design.Nodes)
                {
                    this.numChoiceSets = Math.Max(this.numChoiceSets, matrix.Space.Depth);
                }
            }
        }

        /// <summary>
        /// Reads the format settings from design syntax. Syntax that cannot be read leaves the
        /// settings read so far; the format keeps its defaults for the rest.
        /// </summary>
        public void c(string syntax)
        {
            try
            {
                new DesignFormatLoader(this).Apply(syntax == null ? "" : syntax);
            }
            catch (Exception ex) when (ex is ParseException || ex is FormatException || ex is OverflowException || ex is ArgumentException)
            {
            }
        }

        /// <summary>
        /// Adds the attributes of the design (with their levels) that have no format yet, and lays
        /// out the default table when no table size was given.
        /// </summary>
        public void x(Candidate design)
        {
            if (design == null || design.Nodes == null)
            {
                return;
            }
            foreach (Attribute attribute in DesignAttributes(design))
            {
                if (attributesHT.ContainsKey(attribute.FullName))
                {
                    continue;
                }
                DesignFormatAttribute format = new DesignFormatAttribute(attribute.FullName);
                if (attribute.Values != null)
                {
                    foreach (double level in attribute.Values)
                    {
                        format.levels.Add(new DesignFormatAttributeLevel(level.ToString(), ""));
                    }
                }
                attributes.Add(format);
                attributesHT.Add(attribute.FullName, format);
            }
            if (useDefaultTable)
            {
                BuildDefaultTable(design);
            }
        }

        /// <summary>
        /// One column per alternative, one row per attribute of that alternative.
        /// </summary>
        private void BuildDefaultTable(Candidate design)
        {
            List<string> alternatives = new List<string>();
            Dictionary<string, List<string>> names = new Dictionary<string, List<string>>();
            foreach (Attribute attribute in DesignAttributes(design))
            {
                string alternative = attribute.Option != null ? attribute.Option.e : "";
                if (!names.ContainsKey(alternative))
                {
                    alternatives.Add(alternative);
                    names.Add(alternative, new List<string>());
                }
                names[alternative].Add(attribute.FullName);
            }
            int rows = 0;
            foreach (string alternative in alternatives)
            {
                rows = Math.Max(rows, names[alternative].Count);
            }
            Table = new DataTable();
            NumTableCols = 0;
            NumTableRows = 0;
            labels.Clear();
            g(Math.Max(alternatives.Count, 1), Math.Max(rows, 1));
            for (int col = 0; col < alternatives.Count; col++)
            {
                List<string> column = names[alternatives[col]];
                for (int row = 0; row < column.Count; row++)
                {
                    l(col, row, PlaceholderStart + column[row] + PlaceholderEnd);
                }
            }
        }

        private static List<Attribute> DesignAttributes(Candidate design)
        {
            List<Attribute> list = new List<Attribute>();
            List<string> seen = new List<string>();
            foreach (DesignMatrix matrix in design.Nodes)
            {
                foreach (Attribute attribute in matrix.Space.OrderedAttributes)
                {
                    if (!seen.Contains(attribute.FullName))
                    {
                        seen.Add(attribute.FullName);
                        list.Add(attribute);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Writes the format into the syntax and returns the new syntax.
        /// </summary>
        public string e(string syntax)
        {
            TemplateFiller filler = new TemplateFiller(this);
            filler.BuildEntries();
            return filler.Fill(syntax);
        }

        #endregion

        #region Attributes

        public List<string> getAttributes()
        {
            List<string> names = new List<string>();
            foreach (DesignFormatAttribute attribute in attributes)
            {
                names.Add(attribute.fullName);
            }
            return names;
        }

        public DesignFormatAttribute getItemAttribute(string name)
        {
            DesignFormatAttribute attribute;
            if (name != null && attributesHT.TryGetValue(name, out attribute))
            {
                return attribute;
            }
            return null;
        }

        /// <summary>
        /// The names that can be looked up in a cell (the attribute names).
        /// </summary>
        public List<string> h()
        {
            return getAttributes();
        }

        /// <summary>
        /// Ready-made cell texts: a placeholder for every attribute and every choice.
        /// </summary>
        public List<string> z()
        {
            List<string> items = new List<string>();
            foreach (string name in h())
            {
                items.Add(PlaceholderStart + name + PlaceholderEnd);
            }
            foreach (string choice in Choices)
            {
                items.Add(PlaceholderStart + choice + PlaceholderEnd);
            }
            return items;
        }

        /// <summary>
        /// Sets the colours of an attribute's values: a value gets the colour of the highest
        /// threshold it reaches.
        /// </summary>
        public void ab(string name, List<KeyValuePair<double, string>> colours)
        {
            List<KeyValuePair<double, string>> sorted = new List<KeyValuePair<double, string>>(colours);
            sorted.Sort((first, second) => second.Key.CompareTo(first.Key));
            legends[name] = sorted;
        }

        /// <summary>
        /// Replaces the choices by one entry (keeping the same list object).
        /// </summary>
        public void w(string choice)
        {
            Choices.Clear();
            Choices.Add(choice);
            if (useDefaultTable && ecq != null)
            {
                BuildDefaultTable(ecq);
            }
        }

        #endregion

        #region Table

        /// <summary>
        /// Sets the table size to cols columns and rows rows, keeping the cells that stay inside.
        /// </summary>
        public void g(int cols, int rows)
        {
            cols = Math.Max(cols, 0);
            rows = Math.Max(rows, 0);
            while (Table.Columns.Count < cols)
            {
                DataColumn column = Table.Columns.Add(ColumnName(Table.Columns.Count), typeof(string));
                column.DefaultValue = "";
                foreach (DataRow existing in Table.Rows)
                {
                    existing[column] = "";
                }
            }
            while (Table.Columns.Count > cols)
            {
                Table.Columns.RemoveAt(Table.Columns.Count - 1);
            }
            while (Table.Rows.Count < rows)
            {
                Table.Rows.Add(NewRow());
            }
            while (Table.Rows.Count > rows)
            {
                Table.Rows.RemoveAt(Table.Rows.Count - 1);
            }
            NumTableCols = cols;
            NumTableRows = rows;
        }

        /// <summary>
        /// The text of a cell (with its placeholders), "" outside the table.
        /// </summary>
        public string k(int col, int row)
        {
            if (col < 0 || row < 0 || col >= Table.Columns.Count || row >= Table.Rows.Count)
            {
                return "";
            }
            object value = Table.Rows[row][col];
            return value == null || value == DBNull.Value ? "" : value.ToString();
        }

        /// <summary>
        /// Sets the text of a cell; the table grows when the cell lies outside it.
        /// </summary>
        public void l(int col, int row, string text)
        {
            if (col < 0 || row < 0)
            {
                return;
            }
            if (col >= NumTableCols || row >= NumTableRows)
            {
                g(Math.Max(col + 1, NumTableCols), Math.Max(row + 1, NumTableRows));
                useDefaultTable = false;
            }
            Table.Rows[row][col] = text == null ? "" : text;
        }

        /// <summary>
        /// Sets the label of a cell, shown instead of its value.
        /// </summary>
        public void j(int col, int row, string label)
        {
            if (col < 0 || row < 0)
            {
                return;
            }
            labels[col + "," + row] = label == null ? "" : label;
        }

        /// <summary>
        /// What a cell shows: its label when it has one, otherwise its text filled in for the first
        /// choice set.
        /// </summary>
        public string m(int col, int row)
        {
            string label;
            if (labels.TryGetValue(col + "," + row, out label) && label != "")
            {
                return label;
            }
            return aa(k(col, row), 0, 1);
        }

        /// <summary>
        /// Empties every cell and label; the size stays.
        /// </summary>
        public void n()
        {
            foreach (DataRow row in Table.Rows)
            {
                for (int col = 0; col < Table.Columns.Count; col++)
                {
                    row[col] = "";
                }
            }
            labels.Clear();
        }

        /// <summary>
        /// Removes the column with the given name.
        /// </summary>
        public void o(string columnName)
        {
            int index = Table.Columns.IndexOf(columnName);
            if (index < 0)
            {
                return;
            }
            Table.Columns.RemoveAt(index);
            ShiftLabels(index, -1, true);
            NumTableCols = Table.Columns.Count;
            RenameColumns();
        }

        /// <summary>
        /// Removes a row.
        /// </summary>
        public void s(int row)
        {
            if (row < 0 || row >= Table.Rows.Count)
            {
                return;
            }
            Table.Rows.RemoveAt(row);
            ShiftLabels(row, -1, false);
            NumTableRows = Table.Rows.Count;
        }

        /// <summary>
        /// Inserts an empty row before a row.
        /// </summary>
        public void t(int row)
        {
            row = Math.Max(0, Math.Min(row, Table.Rows.Count));
            Table.Rows.InsertAt(NewRow(), row);
            ShiftLabels(row, 1, false);
            NumTableRows = Table.Rows.Count;
        }

        /// <summary>
        /// Inserts an empty row after a row.
        /// </summary>
        public void u(int row)
        {
            t(row + 1);
        }

        /// <summary>
        /// Inserts count empty columns at position col.
        /// </summary>
        public void v(int col, int count)
        {
            col = Math.Max(0, Math.Min(col, Table.Columns.Count));
            for (int i = 0; i < count; i++)
            {
                DataColumn column = Table.Columns.Add("new" + Guid.NewGuid().ToString("N"), typeof(string));
                column.DefaultValue = "";
                foreach (DataRow existing in Table.Rows)
                {
                    existing[column] = "";
                }
                column.SetOrdinal(col + i);
                ShiftLabels(col + i, 1, true);
            }
            NumTableCols = Table.Columns.Count;
            RenameColumns();
        }

        private DataRow NewRow()
        {
            DataRow row = Table.NewRow();
            for (int col = 0; col < Table.Columns.Count; col++)
            {
                row[col] = "";
            }
            return row;
        }

        private static string ColumnName(int index)
        {
            return (index + 1).ToString();
        }

        private void RenameColumns()
        {
            // Two passes, so a new name never clashes with an old one.
            for (int i = 0; i < Table.Columns.Count; i++)
            {
                Table.Columns[i].ColumnName = "tmp" + i;
            }
            for (int i = 0; i < Table.Columns.Count; i++)
            {
                Table.Columns[i].ColumnName = ColumnName(i);
            }
        }

        /// <summary>
        /// Moves the labels at or after position (a column when columns is true, else a row) by
        /// delta; labels of a removed line are dropped.
        /// </summary>
        private void ShiftLabels(int position, int delta, bool columns)
        {
            Dictionary<string, string> moved = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> entry in labels)
            {
                string[] parts = entry.Key.Split(',');
                int col = int.Parse(parts[0]);
                int row = int.Parse(parts[1]);
                int line = columns ? col : row;
                if (delta < 0 && line == position)
                {
                    continue;
                }
                if (line >= position)
                {
                    line += delta;
                }
                moved[(columns ? line : col) + "," + (columns ? row : line)] = entry.Value;
            }
            labels = moved;
        }

        #endregion

        #region Rolling out

        /// <summary>
        /// Fills in a cell text for one choice set of one segment (1-based): every placeholder of an
        /// attribute becomes the attribute's (formatted) value, every placeholder of a choice a
        /// radio button. Without a design, a placeholder shows its name.
        /// </summary>
        public string aa(string text, int choiceSet, int segment)
        {
            if (string.IsNullOrEmpty(text))
            {
                return "";
            }
            StringBuilder result = new StringBuilder();
            int position = 0;
            while (position < text.Length)
            {
                int start = text.IndexOf(PlaceholderStart, position, StringComparison.Ordinal);
                if (start < 0)
                {
                    break;
                }
                int end = text.IndexOf(PlaceholderEnd, start + PlaceholderStart.Length, StringComparison.Ordinal);
                if (end < 0)
                {
                    break;
                }
                result.Append(text, position, start - position);
                string name = text.Substring(start + PlaceholderStart.Length, end - start - PlaceholderStart.Length);
                result.Append(RollOut(name, choiceSet, segment));
                position = end + PlaceholderEnd.Length;
            }
            result.Append(text.Substring(position));
            return result.ToString();
        }

        private string RollOut(string name, int choiceSet, int segment)
        {
            if (Choices.Contains(name))
            {
                return "<input type=\"radio\" name=\"cs" + (choiceSet + 1) + "\" value=\"" + HtmlEscaper.changeXMLReserved(name) + "\"/>" + name;
            }
            if (ecq == null || ecq.Nodes == null || segment < 1 || segment > ecq.Nodes.Count)
            {
                return name;
            }
            DesignMatrix matrix = ecq.Nodes[segment - 1];
            if (choiceSet < 0 || choiceSet >= matrix.Space.Depth)
            {
                return "";
            }
            foreach (Attribute attribute in matrix.Space.OrderedAttributes)
            {
                if (attribute.FullName != name)
                {
                    continue;
                }
                // The demo version does not show design values (as in the design table).
                if (AppContext.IsDemo)
                {
                    return StringTable.Get(18468);
                }
                double value = attribute.ReadValue(matrix, choiceSet);
                string text = value.ToString();
                DesignFormatAttribute format = getItemAttribute(name);
                if (format != null && format.FormatOf(text) != null)
                {
                    text = format.FormatOf(text);
                }
                List<KeyValuePair<double, string>> legend;
                if (legends.TryGetValue(name, out legend))
                {
                    foreach (KeyValuePair<double, string> entry in legend)
                    {
                        if (value >= entry.Key)
                        {
                            return "<span style=\"background-color:" + entry.Value + "\">" + text + "</span>";
                        }
                    }
                }
                return text;
            }
            return name;
        }

        #endregion

        /// <summary>
        /// A copy whose table, choices, attribute formats, labels and legends can be changed
        /// without touching this format. The design (Data, ecq) is shared.
        /// </summary>
        public object Clone()
        {
            DesignFormat copy = (DesignFormat)this.MemberwiseClone();
            copy.Table = this.Table.Copy();
            copy.Choices = new List<string>(this.Choices);
            copy.attributes = new List<DesignFormatAttribute>();
            copy.attributesHT = new Dictionary<string, DesignFormatAttribute>();
            foreach (DesignFormatAttribute attribute in this.attributes)
            {
                DesignFormatAttribute attributeCopy = attribute.Clone();
                copy.attributes.Add(attributeCopy);
                if (!copy.attributesHT.ContainsKey(attributeCopy.fullName))
                {
                    copy.attributesHT.Add(attributeCopy.fullName, attributeCopy);
                }
            }
            copy.labels = new Dictionary<string, string>(this.labels);
            copy.legends = new Dictionary<string, List<KeyValuePair<double, string>>>(this.legends);
            return copy;
        }
    }
}
