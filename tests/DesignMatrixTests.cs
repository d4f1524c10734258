/*
 * Tests Combination: walking Next() from a new Combination(n, k) until it returns null must give
 * each k-of-n subset once, sorted and in ascending order, matching CountCombinations; Arrange
 * moves the chosen rows to the front; CountCombinations throws on overflow.
 */
using System.Collections.Generic;
using Xunit;

public class DesignMatrixTests
{
    [Theory]
    [InlineData(5, 0)]
    [InlineData(5, 3)]
    [InlineData(6, 6)]
    public void CombinationEnumeratesEveryKOfNSubsetOnce(int n, int k)
    {
        int[] items = new int[n];
        for (int i = 0; i < n; i++)
        {
            // Items 10 and up all have two digits, so the ordinal order of the joined keys matches
            // their numeric order.
            items[i] = 10 + i;
        }
        HashSet<string> seen = new HashSet<string>();
        string previous = null;
        for (Combination combination = new Combination(n, k); combination != null; combination = combination.Next())
        {
            int[] selected = combination.Select(items);
            Assert.Equal(k, selected.Length);
            for (int i = 1; i < selected.Length; i++)
            {
                Assert.True(selected[i - 1] < selected[i]);
            }
            string key = string.Join(",", selected);
            Assert.True(seen.Add(key));
            if (previous != null)
            {
                // Each subset must come after the one before it, as in "10,11,12" then "10,11,13".
                Assert.True(string.CompareOrdinal(previous, key) < 0);
            }
            previous = key;
        }
        // For example, 5 choose 3 gives 10 subsets.
        Assert.Equal(Combination.CountCombinations(n, k), (double)seen.Count);
    }

    [Fact]
    public void ArrangePutsChosenRowsFirstAndKeepsTheRest()
    {
        List<List<double>> rows = new List<List<double>>();
        for (int i = 0; i < 4; i++)
        {
            rows.Add(new List<double> { i });
        }
        // The step after the first subset of 4 choose 2 selects rows 0 and 2.
        Combination combination = new Combination(4, 2).Next();
        List<List<double>> arranged = combination.Arrange(rows);
        Assert.Equal(4, arranged.Count);
        Assert.Same(rows[0], arranged[0]);
        Assert.Same(rows[2], arranged[1]);
        Assert.Same(rows[1], arranged[2]);
        Assert.Same(rows[3], arranged[3]);
    }

    [Fact]
    public void CountCombinationsOverflowsInsteadOfReturningAWrongCount()
    {
        Assert.Equal(2598960d, Combination.CountCombinations(52, 5));
        // The test expects this huge count to throw instead of returning a value.
        Assert.Throws<System.OverflowException>(() => Combination.CountCombinations(531441, 12));
    }
}
