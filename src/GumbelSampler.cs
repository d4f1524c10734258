using System;

/// <summary>
/// Extreme value type 1 (Gumbel) errors for simulated choices: values[alternative, choice set,
/// respondent]. Kind 6 (Sampler.KindSix) is the Gumbel kind; the seed makes the errors repeat, so
/// every evaluator that shares the sampler sees the same simulated respondents.
/// </summary>
public class GumbelSampler
{
    public double[,,] values;
    private readonly int alternatives;
    private readonly int choiceSets;
    private readonly int respondents;
    private readonly int blocks;
    private readonly int kind;
    private readonly int seed;

    public GumbelSampler(DesignSpec spec, int respondents, int choiceSets, int blocks, int kind, int seed)
    {
        this.alternatives = spec.AlternativeCount;
        this.choiceSets = choiceSets;
        this.respondents = respondents;
        this.blocks = blocks;
        this.kind = kind;
        this.seed = seed;
    }

    public int Kind
    {
        get { return kind; }
    }

    public int BlockCount
    {
        get { return blocks; }
    }

    public void Generate()
    {
        values = new double[alternatives, choiceSets, respondents];
        Random random = new Random(seed);
        for (int respondent = 0; respondent < respondents; respondent++)
        {
            for (int choiceSet = 0; choiceSet < choiceSets; choiceSet++)
            {
                for (int alternative = 0; alternative < alternatives; alternative++)
                {
                    values[alternative, choiceSet, respondent] = Draw(random);
                }
            }
        }
    }

    /// <summary>One standard Gumbel draw, -ln(-ln U) with U uniform on (0, 1).</summary>
    internal static double Draw(Random random)
    {
        double uniform = random.NextDouble();
        while (uniform <= 0)
        {
            uniform = random.NextDouble();
        }
        return -Math.Log(-Math.Log(uniform));
    }
}
