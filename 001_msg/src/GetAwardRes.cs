/*
 * Reply to a reward claim: the result code, the activity id, NowLevel, AwardNum and the resource
 * updates granted, read and written by protobuf-net.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Result of a reward claim, the new levels and the resources granted.
  /// </summary>
  [Serializable, ProtoContract(Name=@"GetAwardRes")]
  public class GetAwardRes : IExtensible
  {
    public GetAwardRes() {}

    private int _result;
    [ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    private int _ActivityId;
    [ProtoMember(2, IsRequired = false, Name=@"ActivityId", DataFormat = DataFormat.TwosComplement)]
    public int ActivityId
    {
      get { return _ActivityId; }
      set { _ActivityId = value; }
    }
    /// <summary>
    /// NowLevel and AwardNum use fields 3 and 4, the same numbers as in GetStaminaAwardRes, so the
    /// first four fields of the two replies share one layout.
    /// </summary>
    private int _NowLevel;
    [ProtoMember(3, IsRequired = false, Name=@"NowLevel", DataFormat = DataFormat.TwosComplement)]
    public int NowLevel
    {
      get { return _NowLevel; }
      set { _NowLevel = value; }
    }
    private int _AwardNum;
    [ProtoMember(4, IsRequired = false, Name=@"AwardNum", DataFormat = DataFormat.TwosComplement)]
    public int AwardNum
    {
      get { return _AwardNum; }
      set { _AwardNum = value; }
    }
    /// <summary>
    /// Field 5 exists here but not in GetStaminaAwardRes. The list is never null and is appended to
    /// on read.
    /// </summary>
    private readonly List<CSTxResUpdate> _resource_update = new List<CSTxResUpdate>();
    [ProtoMember(5, Name=@"resource_update", DataFormat = DataFormat.Default)]
    public List<CSTxResUpdate> resource_update
    {
      get { return _resource_update; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
