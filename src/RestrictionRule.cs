using System.Collections.Generic;

/// <summary>
/// A restriction of a script (required or excluded combinations, conditional targets, and the row
/// filters of an estimation script). The expression itself is handled by Condition2; this class
/// adds the look-up of the attributes the restriction refers to.
/// </summary>
public class RestrictionRule : Condition2
{
    /// <summary>
    /// Adds to attributes (once each) every attribute of the option's blocks whose full name the
    /// restriction refers to, and returns the referenced names. When mustExist is true, a name that
    /// matches no attribute is reported in messages and an EvaluationException is thrown.
    /// </summary>
    public List<string> ep(ReportOptions options, List<ParseMessage> messages, List<Ngene.Attribute> attributes, bool mustExist)
    {
        List<string> names = this.ep(new List<string>());
        foreach (string name in names)
        {
            bool found = false;
            foreach (DesignGenerator generator in options.Sections)
            {
                foreach (Ngene.Attribute attribute in generator.Attributes)
                {
                    if (attribute.FullName == name)
                    {
                        found = true;
                        if (!attributes.Contains(attribute))
                        {
                            attributes.Add(attribute);
                        }
                    }
                }
            }
            if (!found && mustExist)
            {
                string message = StringTable.a(5879) + name + StringTable.a(26256);
                if (messages != null)
                {
                    messages.Add(new ParseMessage(ParseMessage.Error, message));
                }
                throw new EvaluationException(message);
            }
        }
        return names;
    }
}
