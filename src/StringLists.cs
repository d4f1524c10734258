/// <summary>
/// Holds two separate public string lists that start empty and can be read, changed or replaced by
/// any caller.
/// </summary>
internal class StringLists
{
    public System.Collections.Generic.List<string> Primary = new System.Collections.Generic.List<string>();
    public System.Collections.Generic.List<string> Secondary = new System.Collections.Generic.List<string>();

    public StringLists()
    {
    }
}
