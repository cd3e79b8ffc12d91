using System.Text;

/// <summary>
/// Conversions between strings and the UTF-8 byte arrays the protocol carries (open ids, nicknames,
/// messages).
/// </summary>
public static class WIStringUtility
{
    /// <summary>
    /// Decodes up to the first zero byte, as the protocol's fixed-size buffers are zero padded. A
    /// null array gives an empty string.
    /// </summary>
    public static string Utf8BytesToString(ref byte[] bytes)
    {
        if (bytes == null)
        {
            return string.Empty;
        }
        int length = System.Array.IndexOf(bytes, (byte)0);
        if (length < 0)
        {
            length = bytes.Length;
        }
        return Encoding.UTF8.GetString(bytes, 0, length);
    }

    /// <summary>
    /// A null string gives an empty array.
    /// </summary>
    public static byte[] StringToUtf8Bytes(string text)
    {
        if (text == null)
        {
            return new byte[0];
        }
        return Encoding.UTF8.GetBytes(text);
    }

    public static StringBuilder AppendInt(StringBuilder builder, int value)
    {
        return builder.Append(value);
    }
}
