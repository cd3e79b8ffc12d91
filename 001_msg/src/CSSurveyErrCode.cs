using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Result codes of the survey requests; zero is success, as in FeedbackErrCode.
  /// </summary>
  [ProtoContract(Name=@"CSSurveyErrCode")]
  public enum CSSurveyErrCode
  {
    [ProtoEnum(Name=@"CS_RESULT_OK", Value=0)]
    CS_RESULT_OK = 0
  }
}
