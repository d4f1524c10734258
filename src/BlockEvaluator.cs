using System;

/// <summary>
/// Gumbel error terms for re-simulated choices, one per draw, alternative and row: b(draw,
/// alternative, row). a(options) seeds and fills the table.
/// </summary>
public class BlockEvaluator
{
    private readonly int draws;
    private readonly int alternatives;
    private readonly int rows;
    private double[,,] errors;

    public BlockEvaluator(int draws, int alternatives, int rows)
    {
        this.draws = Math.Max(1, draws);
        this.alternatives = alternatives;
        this.rows = rows;
    }

    /// <summary>
    /// Fills the table, seeded like the simulated-choice errors (GumbelSampler), so the same
    /// options give the same error terms.
    /// </summary>
    public void a(ReportOptions options)
    {
        Fill(options.LineSpacing);
    }

    private void Fill(int seed)
    {
        errors = new double[draws, alternatives, rows];
        Random random = new Random(seed);
        for (int draw = 0; draw < draws; draw++)
        {
            for (int row = 0; row < rows; row++)
            {
                for (int alternative = 0; alternative < alternatives; alternative++)
                {
                    errors[draw, alternative, row] = GumbelSampler.Draw(random);
                }
            }
        }
    }

    public double b(int draw, int alternative, int row)
    {
        if (errors == null)
        {
            Fill(0);
        }
        return errors[draw % draws, alternative, row];
    }
}
