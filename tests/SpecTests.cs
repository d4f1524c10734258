using System;
using System.Collections.Generic;
using System.Reflection;
using Ngene;
using Xunit;

public class SpecTests
{
    // The parsers and the page writers are internal to the program, so they are reached by name.
    private static readonly Assembly App = typeof(ModelSpec).Assembly;

    private static object Create(string typeName, params object[] args)
    {
        return Activator.CreateInstance(App.GetType(typeName, true), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
    }

    private static object Call(object target, string method, params object[] args)
    {
        MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        return info.Invoke(target, args);
    }

    private static object NewBlocks()
    {
        Type pair = App.GetType("ParsedPair", true);
        Type blocks = typeof(Dictionary<,>).MakeGenericType(typeof(string), typeof(List<>).MakeGenericType(pair));
        return Activator.CreateInstance(blocks);
    }

    [Fact]
    public void EstimationScriptLinesFillTheModelSpec()
    {
        var messages = new List<ParseMessage>();
        object parser = Create("DesignFileParser", messages, null);
        // Keys are matched whatever their case, also the mixed-case ones.
        var lines = new List<string> { "threads = 3", "hwcores = 2" };
        var options = (Dictionary<string, string>)Call(parser, "BuildLookup", lines, NewBlocks());
        var spec = (ModelSpec)Call(parser, "GetSpec");

        Call(parser, "ParseSeedOption", spec, options);
        Call(parser, "ApplyMaxOption", spec, options);

        Assert.Equal(3, spec.Dimension);
        Assert.Equal(2, spec.MinimumWidth);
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
        Assert.Equal(new List<string> { "price", "time" }, rule.ep(new List<string>()));

        var list = new RestrictionRule();
        list.a("time = [1, 3]");
        list.ek();
        Assert.Equal(Condition2.FormValueList, list.b());
        Assert.Equal(new List<double> { 1, 3 }, list.er());

        var formula = new cj();
        formula.a("2 * price + time");
        formula.ek();
        Assert.Equal(11d, formula.eo(new List<double> { 4, 3 }, index));

        var broken = new RestrictionRule();
        broken.a("price >");
        Assert.Throws<EvaluationException>(() => broken.ek());
    }

    [Fact]
    public void FormatSettingsAreLoadedAndWrittenAsHtml()
    {
        string quote = StringTable.a(26256);
        var settings = new Dictionary<string, string>
        {
            { StringTable.a(62202), "2,1" },
            { StringTable.a(62090), quote + "Set <CS>" + quote },
            { StringTable.a(62047), "1,2 = " + quote + "cheap" + quote },
        };
        var format = new DesignFormat();
        object loader = Create("DesignFormatLoader", format);
        Call(loader, "ApplyGridSize", settings);
        Call(loader, "ApplyTitle", settings);
        Call(loader, "ApplyCellTexts", settings);

        // Two columns, one row; the text of row 1, column 2 is in column index 1.
        Assert.Equal(2, format.NumTableCols);
        Assert.Equal(1, format.NumTableRows);
        Assert.Equal("cheap", format.k(1, 0));
        Assert.Equal("", format.k(0, 0));

        object writer = Create("HtmlPageWriter", format);
        var html = (string)Call(writer, "RenderCell", 0, 1);
        Assert.Contains("<h3>Set 1</h3>", html);
        Assert.Contains(">cheap, </td>", html);

        string syntax = format.e("<BODY>");
        Assert.Contains("title=\"Set &lt;CS&gt;\"", syntax);
    }
}
