using MathNet.Numerics.Distributions;

/// <summary>
/// The quantile function (inverse cumulative distribution) of the standard normal distribution,
/// used to turn uniform draws into normal draws.
/// </summary>
internal static class NormalQuantile
{
    /// <summary>
    /// The z with P(Z &lt;= z) = p. p = 0 and p = 1 give minus and plus infinity; p outside [0, 1]
    /// gives NaN.
    /// </summary>
    public static double InverseNormal(double p)
    {
        if (double.IsNaN(p) || p < 0d || p > 1d)
        {
            return double.NaN;
        }
        if (p == 0d)
        {
            return double.NegativeInfinity;
        }
        if (p == 1d)
        {
            return double.PositiveInfinity;
        }
        return Normal.InvCDF(0d, 1d, p);
    }
}
