using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Whole-home and single-part load flags, the bits of CSLoadHomeFlags.
  /// </summary>
  [ProtoContract(Name=@"ELoadHomeFlagExtension")]
  public enum ELoadHomeFlagExtension
  {
    [ProtoEnum(Name=@"LHF_ResourceInfo", Value=2)]
    LHF_ResourceInfo = 2,
    [ProtoEnum(Name=@"LHF_All", Value=16777215)]
    LHF_All = 16777215
  }
}
