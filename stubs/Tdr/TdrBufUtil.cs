// Replacement for the tsf4g_tdr_csharp library (TDR): the helpers that print one field of a TDR
// type into a visual buffer, indented by one space per level (none for a negative indent).
namespace tsf4g_tdr_csharp
{
    public class TdrBufUtil
    {
        private static TdrError.ErrorType printIndent(ref TdrVisualBuf buf, int indent)
        {
            return buf.sprintf("{0}", new string(' ', indent > 0 ? indent : 0));
        }

        /// <summary>Prints the name, then the separator when withSep is set.</summary>
        public static TdrError.ErrorType printVariable(ref TdrVisualBuf buf, int indent, char separator, string name, bool withSep)
        {
            printIndent(ref buf, indent);
            buf.sprintf("{0}", name);
            if (withSep)
            {
                buf.sprintf("{0}", separator);
            }
            return TdrError.ErrorType.TDR_NO_ERROR;
        }

        /// <summary>Prints "name: value" with the value formatted, then the separator.</summary>
        public static TdrError.ErrorType printVariable(ref TdrVisualBuf buf, int indent, char separator, string name, string format, params object[] args)
        {
            printIndent(ref buf, indent);
            buf.sprintf("{0}: ", name);
            buf.sprintf(format, args);
            return buf.sprintf("{0}", separator);
        }

        /// <summary>Prints "name[count]: " before the elements, which the caller prints.</summary>
        public static TdrError.ErrorType printArray(ref TdrVisualBuf buf, int indent, char separator, string name, long count)
        {
            printIndent(ref buf, indent);
            return buf.sprintf("{0}[{1}]: ", name, count);
        }

        /// <summary>Prints "name: text" with the bytes up to the first zero as UTF-8, then the separator.</summary>
        public static TdrError.ErrorType printString(ref TdrVisualBuf buf, int indent, char separator, string name, byte[] value)
        {
            int count = TdrTypeUtil.cstrlen(value);
            string text = count > 0 ? System.Text.Encoding.UTF8.GetString(value, 0, count) : string.Empty;
            printIndent(ref buf, indent);
            buf.sprintf("{0}: {1}", name, text);
            return buf.sprintf("{0}", separator);
        }
    }
}
