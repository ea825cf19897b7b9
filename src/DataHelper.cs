using System.Collections.Generic;

/// <summary>Collection helpers.</summary>
public static class DataHelper
{
    /// <summary>A new list of the items (empty for null), so callers may change it freely.</summary>
    public static List<T> ToList<T>(IEnumerable<T> items)
    {
        return items == null ? new List<T>() : new List<T>(items);
    }
}
