using System;
using System.Collections.Generic;

/// <summary>
/// A set of conditional rules (ConditionalRule) that share attributes. The rules are enforced together: after
/// each random draw of a design, Apply gives every row one joint combination of levels of the
/// step's attributes that satisfies all its rules, spreading the allowed combinations evenly over
/// the rows.
/// </summary>
public class SearchStep
{
    /// <summary>Above this many level combinations the allowed ones are not listed but sampled.</summary>
    private const int MaxListed = 1000000;
    /// <summary>Draws tried per row when sampling before the step gives up.</summary>
    private const int MaxTries = 100000;

    private List<ConditionalRule> groups = new List<ConditionalRule>();
    private List<Ngene.Attribute> attributes = new List<Ngene.Attribute>();
    private DesignGenerator generator;
    private List<List<double>> allowed;

    public SearchStep()
    {
    }

    /// <summary>The rules of the step.</summary>
    public List<ConditionalRule> br_
    {
        get { return this.groups; }
    }

    /// <summary>The attributes the rules name, each once, in order of first use.</summary>
    public List<Ngene.Attribute> bs_
    {
        get { return this.attributes; }
    }

    /// <summary>The generator whose design the step works on (set by f).</summary>
    public DesignGenerator h
    {
        get { return this.generator; }
    }

    /// <summary>True when the step already uses the attribute.</summary>
    public bool a(Ngene.Attribute attribute)
    {
        return this.attributes.Contains(attribute);
    }

    /// <summary>Adds a rule and its attributes.</summary>
    public void b(ConditionalRule group)
    {
        this.groups.Add(group);
        foreach (Ngene.Attribute attribute in group.i)
        {
            if (!this.attributes.Contains(attribute))
            {
                this.attributes.Add(attribute);
            }
        }
    }

    /// <summary>Takes over the rules (and so the attributes) of another step.</summary>
    public void c(SearchStep other)
    {
        foreach (ConditionalRule group in other.groups)
        {
            this.b(group);
        }
    }

    /// <summary>
    /// Lists the combinations of levels that satisfy every rule and returns how many there are:
    /// the number of rows the design needs to show each of them once. A step whose rules allow no
    /// combination at all is an error. The rows take the combinations in turn (see Apply), which
    /// keeps their counts within one of each other whatever the tolerance.
    /// </summary>
    public int d(double tolerance, List<ParseMessage> messages)
    {
        this.allowed = null;
        double total = 1d;
        foreach (Ngene.Attribute attribute in this.attributes)
        {
            total *= Math.Max(1, attribute.Values.Count);
        }
        if (total > MaxListed)
        {
            return (int)Math.Min(int.MaxValue, total);
        }
        Dictionary<string, int> indexByName = this.IndexByName();
        var found = new List<List<double>>();
        var current = new List<double>();
        this.Enumerate(0, current, found, indexByName);
        if (found.Count == 0)
        {
            string text = "";
            foreach (ConditionalRule group in this.groups)
            {
                text += (text == "" ? "" : StringTable.a(2841)) + group.f;
            }
            string message = StringTable.a(4705) + text + StringTable.a(26256);
            messages.Add(new ParseMessage(ParseMessage.Error, message));
            throw new ParseException(message);
        }
        this.allowed = found;
        return found.Count;
    }

    /// <summary>
    /// Registers the step with the generator that holds its attributes (that of the first one).
    /// </summary>
    public void f(ReportOptions options, List<ParseMessage> messages)
    {
        foreach (DesignGenerator candidate in options.Sections)
        {
            if (this.attributes.Count > 0 && candidate.Attributes.Contains(this.attributes[0]))
            {
                this.generator = candidate;
                break;
            }
        }
        if (this.generator == null && options.Sections.Count > 0)
        {
            this.generator = options.Sections[0];
        }
        if (this.generator != null && !this.generator.Subgroups.Contains(this))
        {
            this.generator.Subgroups.Add(this);
        }
    }

    /// <summary>
    /// Sets the step's attributes in every row of the design to allowed combinations. With the
    /// allowed combinations listed, rows get them in turn (shuffled), so each appears equally often
    /// within one; otherwise each row gets a sampled combination. status is set when no allowed
    /// combination can be found.
    /// </summary>
    public void Apply(DesignMatrix matrix, Random random, ref string status)
    {
        int rows = matrix.Space.Depth;
        if (this.attributes.Count == 0 || rows <= 0)
        {
            return;
        }
        if (this.allowed != null && this.allowed.Count > 0)
        {
            var order = new List<int>();
            while (order.Count < rows)
            {
                var round = new List<int>();
                for (int index = 0; index < this.allowed.Count; index++)
                {
                    round.Insert(random.Next(round.Count + 1), index);
                }
                order.AddRange(round);
            }
            var rowOrder = new List<int>();
            for (int row = 0; row < rows; row++)
            {
                rowOrder.Insert(random.Next(rowOrder.Count + 1), row);
            }
            for (int position = 0; position < rows; position++)
            {
                this.SetRow(matrix, rowOrder[position], this.allowed[order[position]]);
            }
            return;
        }
        Dictionary<string, int> indexByName = this.IndexByName();
        for (int row = 0; row < rows; row++)
        {
            bool done = false;
            for (int attempt = 0; attempt < MaxTries && !done; attempt++)
            {
                var values = new List<double>();
                foreach (Ngene.Attribute attribute in this.attributes)
                {
                    values.Add(attribute.Values[random.Next(attribute.Values.Count)]);
                }
                if (this.Allows(values, indexByName))
                {
                    this.SetRow(matrix, row, values);
                    done = true;
                }
            }
            if (!done)
            {
                status = StringTable.Get(18109);
                return;
            }
        }
    }

    private void SetRow(DesignMatrix matrix, int row, List<double> values)
    {
        for (int index = 0; index < this.attributes.Count; index++)
        {
            matrix.SetValue(values[index], row, this.attributes[index].Locus);
        }
    }

    private Dictionary<string, int> IndexByName()
    {
        var indexByName = new Dictionary<string, int>();
        for (int index = 0; index < this.attributes.Count; index++)
        {
            string name = this.attributes[index].FullName;
            if (!indexByName.ContainsKey(name))
            {
                indexByName.Add(name, index);
            }
        }
        return indexByName;
    }

    private bool Allows(List<double> values, Dictionary<string, int> indexByName)
    {
        foreach (ConditionalRule group in this.groups)
        {
            if (!group.Allows(values, indexByName))
            {
                return false;
            }
        }
        return true;
    }

    private void Enumerate(int position, List<double> current, List<List<double>> found, Dictionary<string, int> indexByName)
    {
        if (position == this.attributes.Count)
        {
            if (this.Allows(current, indexByName))
            {
                found.Add(new List<double>(current));
            }
            return;
        }
        foreach (double value in this.attributes[position].Values)
        {
            current.Add(value);
            this.Enumerate(position + 1, current, found, indexByName);
            current.RemoveAt(current.Count - 1);
        }
    }
}
