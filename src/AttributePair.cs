/// <summary>
/// Two attributes compared with each other: either the same-named attributes of two alternatives
/// (identical-alternative check, DesignGenerator.MatchesPairGroup) or a dominance pair scored over
/// coded ranges and weighted by a coefficient (DesignGenerator.HasOpposingPairs).
/// </summary>
public class AttributePair
{
    public Ngene.Attribute First;

    public Ngene.Attribute Second;

    // Coding and column passed to Attribute.Score for each side.
    public int FirstFrom;

    public int FirstTo;

    public int SecondFrom;

    public int SecondTo;

    public PairCoefficient Coefficient;

    public AttributePair(Ngene.Attribute first, Ngene.Attribute second)
    {
        this.First = first;
        this.Second = second;
    }

    /// <summary>
    /// The coefficient a dominance pair is weighted with; pairs with the same Key are summed.
    /// </summary>
    public class PairCoefficient
    {
        public string Key;

        public double Mean;

        public PairCoefficient(string key, double mean)
        {
            this.Key = key;
            this.Mean = mean;
        }
    }
}
