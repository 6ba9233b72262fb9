using System.Text;

/// <summary>
/// Helpers for the shared string builders: Clear empties one for reuse.
/// </summary>
public static class StringBuilderCache
{
    public static void Clear(StringBuilder builder)
    {
        if (builder != null)
        {
            builder.Length = 0;
        }
    }
}
