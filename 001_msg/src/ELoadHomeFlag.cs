using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Parts of a home load, the bits of CSLoadHomeFlags.
  /// </summary>
  [ProtoContract(Name=@"ELoadHomeFlag")]
  public enum ELoadHomeFlag
  {
    [ProtoEnum(Name=@"LHF_UserInfo", Value=1)]
    LHF_UserInfo = 1,
    [ProtoEnum(Name=@"LHF_ResourceInfo", Value=2)]
    LHF_ResourceInfo = 2,
    [ProtoEnum(Name=@"LHF_Building", Value=4)]
    LHF_Building = 4,
    [ProtoEnum(Name=@"LHF_Troop", Value=64)]
    LHF_Troop = 64,
    [ProtoEnum(Name=@"LHF_TroopResearch", Value=128)]
    LHF_TroopResearch = 128
  }
}
