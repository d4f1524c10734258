using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Design scripts are built from the texts of their keys (StringTable.a), so no test holds a token
/// text. Where the parser reads a key as a regex (the line separator, the clause end), the script
/// holds the text the pattern matches. Whole scripts are parsed with PatternParser.Parse, as
/// AppContext.ParseScript does.
/// </summary>
public class ParserTests
{
    private static string K(int key)
    {
        return StringTable.a(key);
    }

    internal static string Matched(int key)
    {
        return Regex.Match(K(key), K(key), RegexOptions.IgnoreCase).Value;
    }

    private static string Round(string text)
    {
        return K(23905) + text + K(24609);
    }

    private static string Square(string text)
    {
        return K(12401) + text + K(12367);
    }

    /// <summary>
    /// The README's example: simple mode, 12 rows, design "s" with alternatives alt1 and alt2, each
    /// with the priors b1..b3 (values given once) on the attributes x1..x3 with levels 1, 2, 3.
    /// </summary>
    internal static string ExampleScript(params string[] extraLines)
    {
        var blocks = new List<string>();
        foreach (string alternative in new[] { "alt1", "alt2" })
        {
            var terms = new List<string>();
            for (int i = 1; i <= 3; i++)
                terms.Add("b" + i + (alternative == "alt1" ? Square("0." + i) : "") + " * x" + i + Square("1,2,3"));
            blocks.Add(K(1388) + Round(alternative) + " = " + string.Join(" + ", terms));
        }
        var lines = new List<string> { K(12575), K(2647) + " = 12", K(2024) + Round("s") + " = alt1, alt2" };
        lines.AddRange(extraLines);
        lines.Add(K(2019) + Round("s") + " : " + string.Join(" / ", blocks));
        return string.Join(" " + Matched(12965) + " ", lines);
    }

    /// <summary>The whole script: the design keyword, the example's body and the clause end.</summary>
    internal static string WholeScript(params string[] extraLines)
    {
        return K(17141) + " " + ExampleScript(extraLines) + " " + Matched(12814);
    }

    private static PatternParser Parse(string script)
    {
        var parser = new PatternParser();
        parser.Parse(script, null, null, false, false);
        return parser;
    }

    [Fact]
    public void DesignScriptGivesSpecAndPipeline()
    {
        PatternParser parser = Parse(WholeScript());

        var options = (ReportOptions)parser.GetSpec();
        DesignSpec spec = Assert.Single(options.Rules);
        Assert.Equal("s", spec.Name);
        Assert.Equal(new List<string> { "alt1", "alt2" }, spec.Alternatives);
        // Three generic priors, each used by both alternatives.
        Assert.Equal(3, spec.Priors.Count);
        Assert.Equal(0.2, spec.Priors[1].Mean, 10);
        Assert.Equal(2, spec.Columns.Count);
        Assert.All(spec.Columns, row => Assert.DoesNotContain(null, row));
        Assert.Equal(12, options.Sections[0].Depth);
        Assert.All(options.Sections[0].Alternatives, alternative => Assert.Equal(3, alternative.dnt.Count));
        Assert.DoesNotContain(parser.GetMessages(), m => m.GetLevelName() == K(19759));
        // Simple mode runs one setup task over the options.
        Assert.IsType<SetupTask>(parser.GetNode().b(0));
    }

    [Fact]
    public void RestrictionIsBoundToTheBlock()
    {
        string name = "alt1" + K(32743) + "x1";
        PatternParser parser = Parse(WholeScript(K(5655) + " = " + name + " > 2"));

        Condition2 rule = Assert.Single(((ReportOptions)parser.GetSpec()).Sections[0].Requirements);
        Assert.Equal(new List<string> { name }, rule.ep(new List<string>()));

        // A restriction on an attribute no block has is refused.
        var root = new PatternParser();
        var ex = Assert.Throws<ParseException>(() => root.Parse(WholeScript(K(5655) + " = alt1" + K(32743) + "x9 > 2"), null, null, false, false));
        Assert.Equal(ex.Detail, Assert.Single(root.GetMessages()).GetText());
    }

    [Fact]
    public void MistakeGivesErrorMessageAndException()
    {
        // An unknown property stops the parse with an error naming it.
        var root = new PatternParser();
        var ex = Assert.Throws<ParseException>(() => root.Parse(WholeScript("nosuchproperty = 1"), null, null, false, false));
        ParseMessage message = Assert.Single(root.GetMessages());
        Assert.Equal(K(19759), message.GetLevelName());
        Assert.Equal(ex.Detail, message.GetText());
        Assert.StartsWith(StringResources.dh, ex.Detail);
        Assert.Contains("nosuchproperty", ex.Detail);

        // A script whose clause is never ended is refused before any clause is read.
        root = new PatternParser();
        ex = Assert.Throws<ParseException>(() => root.Parse(K(17141) + " " + ExampleScript(), null, null, false, true));
        Assert.Equal(StringResources.df, ex.Detail);
        Assert.Equal(StringResources.df, Assert.Single(root.GetMessages()).GetText());
    }

    [Fact]
    public void TokenFindsDelimitedGroups()
    {
        var token = new ParsedToken("name(a, (b)) rest", "(", ")");
        Assert.Equal(ParsedToken.Found, token.FindFirst());
        Assert.Equal("a, (b)", token.Inner);
        Assert.Equal("name rest", token.Outside);
        Assert.Equal(4, token.Position);
        // The codes the callers turn into messages: no group, closed before opened, empty group.
        Assert.Equal(ParsedToken.None, new ParsedToken("plain", "(", ")").FindFirst());
        Assert.Equal(ParsedToken.Unopened, new ParsedToken("a)b(", "(", ")").FindFirst());
        Assert.Equal(ParsedToken.Empty, new ParsedToken("name()", "(", ")").FindFirst());
    }
}
