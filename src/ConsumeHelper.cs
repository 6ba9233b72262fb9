using System.Collections.Generic;

/// <summary>
/// Parses cost strings of the form "id,count;id,count". Empty groups and groups that are not a
/// pair are skipped; a repeated ID adds up.
/// </summary>
public static class ConsumeHelper
{
    public static void Parse_capital_str(string text, out Dictionary<int, int> capitals)
    {
        capitals = ParsePairs(text);
    }

    public static void Parse_item_str(string text, out Dictionary<int, int> items)
    {
        items = ParsePairs(text);
    }

    private static Dictionary<int, int> ParsePairs(string text)
    {
        Dictionary<int, int> result = new Dictionary<int, int>();
        if (string.IsNullOrEmpty(text))
        {
            return result;
        }
        string[] groups = text.Split(';');
        for (int i = 0; i < groups.Length; i++)
        {
            string[] pair = groups[i].Split(',');
            if (pair.Length != 2)
            {
                continue;
            }
            int id = GameConvert.IntConvert(pair[0]);
            int count = GameConvert.IntConvert(pair[1]);
            int old;
            result.TryGetValue(id, out old);
            result[id] = old + count;
        }
        return result;
    }
}
