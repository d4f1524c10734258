using System;
using System.Collections.Generic;
using System.Reflection;
using Xunit;

public class ParserTests
{
    // The parsers are internal to the program, so they are reached by name. Script keywords are
    // the hidden strings, so the scripts are built from StringTable.a(key).
    private static readonly Assembly App = typeof(ReportOptions).Assembly;

    private static string K(int key)
    {
        return StringTable.a(key);
    }

    private static string Resource(string name)
    {
        return (string)App.GetType("StringResources", true).GetProperty(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
    }

    private static object NewDesignParser(List<ParseMessage> messages)
    {
        return Activator.CreateInstance(App.GetType("DesignParser", true), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { messages, null }, null);
    }

    private static object Call(object target, string method, params object[] args)
    {
        MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        try
        {
            return info.Invoke(target, args);
        }
        catch (TargetInvocationException ex)
        {
            throw ex.InnerException;
        }
    }

    /// <summary>Setting lines joined by the line separator of design scripts.</summary>
    private static string Script(params string[] lines)
    {
        return string.Join(" " + K(12965) + " ", lines);
    }

    /// <summary>"name" in the script's round brackets, "levels" in its square ones.</summary>
    private static string Round(string text)
    {
        return K(23905) + text + K(24609);
    }

    private static string Square(string text)
    {
        return K(12401) + text + K(12367);
    }

    private static string Utility(string alternative, bool withValues)
    {
        // b1 * x1[1,2,3] + b2 * x2[...] + b3 * x3[...]; the priors get their values once.
        var terms = new List<string>();
        for (int i = 1; i <= 3; i++)
        {
            string prior = "b" + i + (withValues ? Square("0." + i) : "");
            terms.Add(prior + " * x" + i + Square("1,2,3"));
        }
        return K(1388) + Round(alternative) + " = " + string.Join(" + ", terms);
    }

    [Fact]
    public void DesignScriptGivesSpecAndPipeline()
    {
        var messages = new List<ParseMessage>();
        object parser = NewDesignParser(messages);
        string text = Script(
            K(12575),
            K(2647) + " = 12",
            K(2024) + Round("s") + " = alt1, alt2",
            K(2019) + Round("s") + " : " + Utility("alt1", true) + " / " + Utility("alt2", false));

        Call(parser, "Process", text, "title");

        var options = (ReportOptions)Call(parser, "GetSpec");
        Assert.Single(options.Rules);
        DesignSpec spec = options.Rules[0];
        Assert.Equal("s", spec.u);
        Assert.Equal(new List<string> { "alt1", "alt2" }, spec.y);
        // Three generic priors, each used by both alternatives.
        Assert.Equal(3, spec.aa.Count);
        Assert.Equal(0.2, spec.aa[1].Mean, 10);
        Assert.Equal(2, spec.ac.Count);
        Assert.All(spec.ac, row => Assert.DoesNotContain(null, row));
        Assert.Equal(2, options.Sections[0].Alternatives.Count);
        Assert.All(options.Sections[0].Alternatives, alternative => Assert.Equal(3, alternative.dnt.Count));
        Assert.DoesNotContain(messages, m => m.GetLevelName() == K(19759));

        var model = (DesignModel)Call(parser, "GetNode");
        Assert.NotNull(model);
    }

    [Fact]
    public void MistakeGivesErrorMessageAndException()
    {
        // A precision outside 0 to 12 is refused with an error message.
        var messages = new List<ParseMessage>();
        object parser = NewDesignParser(messages);
        string text = Script(K(12552) + " = 13", K(12575));

        Exception ex = Assert.ThrowsAny<Exception>(() => Call(parser, "Process", text, "title"));
        Assert.Equal("ParseException", ex.GetType().Name);
        ParseMessage message = Assert.Single(messages);
        Assert.Equal(K(19759), message.GetLevelName());
        Assert.Equal(Resource("ds"), message.GetText());

        // A text without the clause connector is refused before any clause is read.
        object root = Activator.CreateInstance(App.GetType("PatternParser", true), true);
        Assert.ThrowsAny<Exception>(() => Call(root, "Parse", "no clause here", null, null, true, true));
        var rootMessages = (List<ParseMessage>)Call(root, "GetMessages");
        Assert.Equal(Resource("df"), Assert.Single(rootMessages).GetText());
    }

    [Fact]
    public void TokenFindsDelimitedGroups()
    {
        Type type = App.GetType("ParsedToken", true);
        object token = Activator.CreateInstance(type, "name(a, (b)) rest", "(", ")");
        Assert.Equal(1, (int)Call(token, "a"));
        Assert.Equal("a, (b)", (string)type.GetField("n").GetValue(token));
        Assert.Equal("name rest", (string)type.GetField("o").GetValue(token));
        Assert.Equal(4, (int)type.GetField("p").GetValue(token));

        Assert.Equal(7, (int)Call(Activator.CreateInstance(type, "plain", "(", ")"), "a"));
        Assert.Equal(5, (int)Call(Activator.CreateInstance(type, "a)b(", "(", ")"), "a"));
        Assert.Equal(6, (int)Call(Activator.CreateInstance(type, "name()", "(", ")"), "a"));
    }
}
