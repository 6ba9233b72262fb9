using System.Collections.Generic;

/// <summary>
/// A parsed cost: currency type to amount, and item ID to count.
/// </summary>
public class ConsumeInfo
{
    public Dictionary<int, int> capitals;
    public Dictionary<int, int> items;
}
