// Replacement for the tsf4g_tdr_csharp library (TDR): the text buffer that visualize() fills.
using System.Text;

namespace tsf4g_tdr_csharp
{
    public class TdrVisualBuf
    {
        private StringBuilder text = new StringBuilder();

        public string getVisualBuf()
        {
            return text.ToString();
        }

        public TdrError.ErrorType sprintf(string format, params object[] args)
        {
            text.AppendFormat(format, args);
            return TdrError.ErrorType.TDR_NO_ERROR;
        }
    }
}
