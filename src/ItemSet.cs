/*
 * Groups a list of NodeBase items under a display label. Both start empty rather than null, and
 * the setters can replace the list or the label wholesale.
 */
using System.Collections.Generic;
using Ngene;

public class ItemSet
{
    private List<NodeBase> items = new List<NodeBase>();
    private string label = "";
    public List<NodeBase> Items
    {
        get
        {
            return this.items;
        }
        set
        {
            this.items = value;
        }
    }
    public string Label
    {
        get
        {
            return this.label;
        }
        set
        {
            this.label = value;
        }
    }

    public ItemSet()
    {
    }
}
