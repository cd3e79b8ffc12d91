using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Mail lists asked for, numbered as MailType: system mail and security mail.
  /// </summary>
  [ProtoContract(Name=@"ECSMailType")]
  public enum ECSMailType
  {
    [ProtoEnum(Name=@"E_MAIL_SEG", Value=1)]
    E_MAIL_SEG = 1,
    [ProtoEnum(Name=@"E_MAIL_SECURTIY", Value=3)]
    E_MAIL_SECURTIY = 3
  }
}
