using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Mail folders, numbered as MailType.
  /// </summary>
  [ProtoContract(Name=@"CSMailFolderType")]
  public enum CSMailFolderType
  {
    [ProtoEnum(Name=@"Security", Value=3)]
    Security = 3
  }
}
