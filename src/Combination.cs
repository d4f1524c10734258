using System;
using System.Collections.Generic;

/// <summary>
/// One k-of-n subset of the indices 0..n-1, kept in increasing order. Next gives the following
/// subset in lexicographic order, or null after the last one. The empty subset (k = 0) is a
/// single combination.
/// </summary>
public class Combination
{
    private readonly int n;

    private readonly int[] indices;

    public Combination(int n, int k)
    {
        if (n < 0 || k < 0 || k > n)
        {
            throw new ArgumentOutOfRangeException("k");
        }
        this.n = n;
        this.indices = new int[k];
        for (int i = 0; i < k; i++)
        {
            this.indices[i] = i;
        }
    }

    private Combination(int n, int[] indices)
    {
        this.n = n;
        this.indices = indices;
    }

    /// <summary>
    /// The next subset in lexicographic order, or null when this one is the last.
    /// </summary>
    public Combination Next()
    {
        int k = this.indices.Length;
        int i = k - 1;
        while (i >= 0 && this.indices[i] == this.n - k + i)
        {
            i--;
        }
        if (i < 0)
        {
            return null;
        }
        int[] next = (int[])this.indices.Clone();
        next[i]++;
        for (int j = i + 1; j < k; j++)
        {
            next[j] = next[j - 1] + 1;
        }
        return new Combination(this.n, next);
    }

    /// <summary>
    /// The elements of items at the chosen positions.
    /// </summary>
    public int[] Select(int[] items)
    {
        int[] selected = new int[this.indices.Length];
        for (int i = 0; i < this.indices.Length; i++)
        {
            selected[i] = items[this.indices[i]];
        }
        return selected;
    }

    /// <summary>
    /// The chosen rows first (in index order), followed by the rows not chosen.
    /// </summary>
    public List<List<double>> Arrange(List<List<double>> rows)
    {
        List<List<double>> arranged = new List<List<double>>(rows.Count);
        bool[] chosen = new bool[rows.Count];
        foreach (int index in this.indices)
        {
            arranged.Add(rows[index]);
            chosen[index] = true;
        }
        for (int index = 0; index < rows.Count; index++)
        {
            if (!chosen[index])
            {
                arranged.Add(rows[index]);
            }
        }
        return arranged;
    }

    /// <summary>
    /// n choose k; throws OverflowException when the count does not fit in a long.
    /// </summary>
    public static double CountCombinations(int n, int k)
    {
        if (k < 0 || k > n)
        {
            return 0d;
        }
        if (k > n - k)
        {
            k = n - k;
        }
        long count = 1L;
        for (int i = 1; i <= k; i++)
        {
            // count * (n - k + i) is divisible by i, since it is i times C(n - k + i, i).
            long g = Gcd(count, i);
            long factor = (n - k + i) / (i / g);
            count = checked((count / g) * factor);
        }
        return count;
    }

    private static long Gcd(long a, long b)
    {
        while (b != 0L)
        {
            long t = a % b;
            a = b;
            b = t;
        }
        return a;
    }
}
