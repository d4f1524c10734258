/*
 * Pairs a Prior with two integers, Start and End, as a small value type. Because it is a struct,
 * copies are independent, so setting Start or End on a copy taken from a list or property leaves
 * the stored value unchanged.
 */
using Ngene;

internal struct PriorSpan
{
    private Prior prior;
    private int start;
    private int end;
    public Prior Prior
    {
        get
        {
            return this.prior;
        }
        set
        {
            this.prior = value;
        }
    }
    public int Start
    {
        get
        {
            return this.start;
        }
        set
        {
            this.start = value;
        }
    }
    public int End
    {
        get
        {
            return this.end;
        }
        set
        {
            this.end = value;
        }
    }
    public PriorSpan(Prior prior, int start, int end)
    {
        this.prior = prior;
        this.start = start;
        this.end = end;
    }
}
