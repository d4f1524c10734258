// Stand-in for the program's hidden string table (see README, "Hidden strings").
// It holds no texts: each key gives a short text made from the key alone,
// lowercase letters with one '|' in the middle, the same from a() and Get().
public static class StringTable
{
    public static string a(int key)
    {
        string word = "";
        for (int k = key; k > 0; k /= 10)
            word = (char)('a' + k % 10) + word;
        word = "z" + word + "z";
        return word + "|" + word;
    }

    public static string Get(int key)
    {
        return a(key);
    }
}
