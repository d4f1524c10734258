/// <summary>
/// One item of a DescribedItemCollection: a fixed text that the property grid shows as both the
/// row's name and its description.
/// </summary>
internal class Choice
{
    private readonly string text;

    public Choice(string text)
    {
        this.text = text;
    }

    /// <summary>
    /// The display text of the item.
    /// </summary>
    public string b()
    {
        return this.text;
    }

    public override string ToString()
    {
        return this.text;
    }
}
