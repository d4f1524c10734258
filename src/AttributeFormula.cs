/// <summary>
/// The formula of a calculated attribute: an expression over the levels of other attributes
/// (see Condition2), evaluated with eo for every row of a design.
/// </summary>
public class AttributeFormula : Condition2
{
}
