/// <summary>
/// One chart point: the position on the x axis and its value.
/// </summary>
public class GraphItem
{
    public int X;

    public double Y;

    public GraphItem(int x, double y)
    {
        this.X = x;
        this.Y = y;
    }
}

/// <summary>
/// A chart point that spans a range; Y is the low end.
/// </summary>
public class GraphItemRange : GraphItem
{
    public double Low;

    public double High;

    public GraphItemRange(int x, double low, double high) : base(x, low)
    {
        this.Low = low;
        this.High = high;
    }
}
