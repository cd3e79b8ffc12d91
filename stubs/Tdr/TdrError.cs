// Replacement for the tsf4g_tdr_csharp library (TDR): the error codes that its buffers and the
// generated CSPKG classes return.
namespace tsf4g_tdr_csharp
{
    public class TdrError
    {
        public enum ErrorType
        {
            TDR_NO_ERROR = 0,
            TDR_ERR_SHORT_BUF_FOR_WRITE = -1,
            TDR_ERR_SHORT_BUF_FOR_READ = -2,
            TDR_ERR_STR_LEN_TOO_BIG = -3,
            TDR_ERR_STR_LEN_TOO_SMALL = -4,
            TDR_ERR_STR_LEN_CONFLICT = -5,
            TDR_ERR_REFER_SURPASS_COUNT = -6,
            TDR_ERR_CUTVER_TOO_SMALL = -7,
            TDR_ERR_HAVE_NOT_SET_SIZEINFO = -8,
            TDR_ERR_INVALID_BUFFER_PARAMETER = -9,
            TDR_ERR_ARG_IS_NULL = -10,
        }
    }
}
