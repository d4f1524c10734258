// Stand-in for the program's hidden string table (see README, "Hidden strings").
// It holds no texts: each key gives a short text made from the key alone,
// lowercase letters with one '|' in the middle, the same from a() and Get().
// Three keys get the form that their calling line fixes, still made from the key:
// - 17141 (design keyword): PatternParser.ExtractName skips 6 characters after it (num6 = 6),
//   so it is 6 lowercase letters;
// - 12891 (estimation keyword): the same line skips 8 (num6 = 8), so it is 8 lowercase letters;
//   both spell the key's digits with the letters from 'k' on, padded with 'y', which no other
//   text holds, so IndexOf finds only the keyword;
// - 12814 (clause end): PatternParser.Parse and ExtractSegment keep one character of its match
//   (index + 1), so it is a pattern of one character, '~', which no other text and no operator
//   of a script holds.
public static class StringTable
{
    public static string a(int key)
    {
        if (key == 17141 || key == 12891)
            return Spell(key, 'k').PadRight(key == 17141 ? 6 : 8, 'y');
        if (key == 12814)
            return "~";
        string word = "z" + Spell(key, 'a') + "z";
        return word + "|" + word;
    }

    public static string Get(int key)
    {
        return a(key);
    }

    private static string Spell(int key, char zero)
    {
        string word = "";
        for (int k = key; k > 0; k /= 10)
            word = (char)(zero + k % 10) + word;
        return word;
    }
}
