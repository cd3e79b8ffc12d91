using System.Globalization;
using System.Text;

/// <summary>
/// StringBuilder helpers for the debug overlays.
/// </summary>
public static class StringBuilderExtension
{
    /// <summary>
    /// Appends the value with two decimals, e.g. 29.5 as "29.50".
    /// </summary>
    public static StringBuilder AppendFloat2(this StringBuilder sb, float value)
    {
        return sb.Append(value.ToString("F2", CultureInfo.InvariantCulture));
    }
}
