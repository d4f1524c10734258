using System.Collections.Generic;

/// <summary>
/// Two attributes whose product forms an interaction column (DesignMatrix.TotalAbsoluteCorrelation).
/// </summary>
public class PairDefinition
{
    public List<Ngene.Attribute> Members = new List<Ngene.Attribute>();

    public PairDefinition(Ngene.Attribute first, Ngene.Attribute second)
    {
        this.Members.Add(first);
        this.Members.Add(second);
    }
}
