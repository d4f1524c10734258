using System.Collections.Generic;
using System.Text.RegularExpressions;
using Ngene;
using Xunit;

public class SpecTests
{
    /// <summary>
    /// The program looks the script's data set up by name in its package window (AppContext.FindData);
    /// here the parser is handed the test's data set instead. Everything else is the parser's own.
    /// </summary>
    private class EstimationParser : DesignFileParser
    {
        private readonly SampleSet data;

        public EstimationParser(List<ParseMessage> messages, SampleSet data)
            : base(messages, null)
        {
            this.data = data;
        }

        public override void ParseSourceDesign(ModelSpec spec, Dictionary<string, string> options)
        {
            spec.Basis = this.data;
        }
    }

    /// <summary>Runs the loader's steps on a lookup, as Apply does once it has cut out the body.</summary>
    private class FormatLoader : DesignFormatLoader
    {
        public FormatLoader(DesignFormat format)
            : base(format)
        {
        }

        public void Load(Dictionary<string, string> settings)
        {
            this.ApplyTitle(settings);
            this.ApplyGridSize(settings);
            this.ApplyCellTexts(settings);
        }
    }

    [Fact]
    public void EstimationScriptGivesModelSpecAndOptimizer()
    {
        // Three choice sets of two alternatives; the second alternative is chosen in sets 1 and 3.
        var data = new SampleSet();
        data.AddSeries("choice", new double[] { 0, 1, 1, 0, 0, 1 });
        data.AddSeries("runs", new double[] { 2, 2, 2, 2, 2, 2 });
        data.AddSeries("alt", new double[] { 1, 2, 1, 2, 1, 2 });
        data.AddSeries("x1", new double[] { 1, 2, 3, 1, 2, 3 });
        string close = StringTable.a(24609);
        string script = string.Join(" " + Regex.Match(StringTable.a(12965), StringTable.a(12965)).Value + " ",
            "model = choice, runs, alt",
            "alternatives = alt1, alt2",
            "alg = data",
            "utility: u:alt1" + close + " = asc + b1 * x1 / u:alt2" + close + " = b1 * x1");
        var messages = new List<ParseMessage>();
        var parser = new EstimationParser(messages, data);

        parser.Process(script, "title");

        var spec = (ModelSpec)parser.GetSpec();
        Assert.Equal(new List<string> { "alt1", "alt2" }, spec.Names);
        Assert.Equal(2, spec.Parameters.Count);
        Assert.Equal(6, spec.StageIndex);
        Assert.Equal(new[] { true, false }, spec.ActiveFlags);
        Assert.DoesNotContain(messages, m => m.GetLevelName() == StringTable.a(19759));
        Assert.IsType<DesignOptimizer>(parser.GetNode().b(0));
    }

    [Fact]
    public void RestrictionAndFormulaAreEvaluatedOnLevels()
    {
        var index = new Dictionary<string, int> { { "price", 0 }, { "time", 1 } };

        var rule = new RestrictionRule();
        rule.a("price > 2 and time = [1, 3]");
        rule.ek();
        Assert.True(rule.Matches(new List<double> { 4, 3 }, index));
        Assert.False(rule.Matches(new List<double> { 4, 2 }, index));
        Assert.False(rule.Matches(new List<double> { 1, 1 }, index));

        var formula = new AttributeFormula();
        formula.a("2 * price + time");
        formula.ek();
        Assert.Equal(11d, formula.eo(new List<double> { 4, 3 }, index));

        var broken = new RestrictionRule();
        broken.a("price >");
        Assert.Throws<EvaluationException>(() => broken.ek());
    }

    [Fact]
    public void FormatIsLoadedFromSyntaxAndWrittenAsHtml()
    {
        string quote = StringTable.a(26256);
        string body = string.Join(" " + Regex.Match(StringTable.a(12965), StringTable.a(12965)).Value + " ",
            StringTable.a(62202) + " = 2,1",
            StringTable.a(62090) + " = " + quote + "Set <CS>" + quote,
            StringTable.a(62047) + " = 1,2 = " + quote + "cheap" + quote);
        // The loader's own tokenizer: a DesignParser's line split and lookup.
        var tokenizer = new DesignParser(new List<ParseMessage>(), null);
        var format = new DesignFormat();
        new FormatLoader(format).Load(tokenizer.BuildLookup(tokenizer.SplitTrimmed(body), new Dictionary<string, List<ParsedPair>>()));

        // Two columns, one row; the text of row 1, column 2 is in column index 1.
        Assert.Equal(2, format.NumTableCols);
        Assert.Equal(1, format.NumTableRows);
        Assert.Equal("cheap", format.k(1, 0));
        Assert.Equal("", format.k(0, 0));

        string html = new HtmlPageWriter(format).RenderCell(0, 1);
        Assert.Contains("<h3>Set 1</h3>", html);
        Assert.Contains(">cheap, </td>", html);

        // The filler writes the format back into the syntax; the last cell keeps its whole text.
        string syntax = format.e("<BODY>");
        Assert.Contains("title=\"Set &lt;CS&gt;\"", syntax);
        Assert.Contains("2;1;cheap;", syntax);
    }
}
