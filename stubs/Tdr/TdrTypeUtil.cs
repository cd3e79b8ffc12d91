// Replacement for the tsf4g_tdr_csharp library (TDR): string helpers for zero-terminated byte arrays.
namespace tsf4g_tdr_csharp
{
    public class TdrTypeUtil
    {
        /// <summary>Number of bytes before the first zero, or the whole length when there is none.</summary>
        public static int cstrlen(byte[] str)
        {
            if (str == null)
            {
                return 0;
            }
            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] == 0)
                {
                    return i;
                }
            }
            return str.Length;
        }
    }
}
