/*
 * Request naming the activity and the level whose stamina reward is claimed. Its layout is the
 * same as GetAwardReq's, so the bytes alone do not tell the two requests apart.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Claims the stamina reward of one activity level.
  /// </summary>
  [Serializable, ProtoContract(Name=@"GetStaminaAwardReq")]
  public class GetStaminaAwardReq : IExtensible
  {
    public GetStaminaAwardReq() {}

    /// <summary>
    /// Both ids are optional varints, and an id of 0 is not written.
    /// </summary>
    private int _ActivityId;
    [ProtoMember(1, IsRequired = false, Name=@"ActivityId", DataFormat = DataFormat.TwosComplement)]
    public int ActivityId
    {
      get { return _ActivityId; }
      set { _ActivityId = value; }
    }
    private int _Level;
    [ProtoMember(2, IsRequired = false, Name=@"Level", DataFormat = DataFormat.TwosComplement)]
    public int Level
    {
      get { return _Level; }
      set { _Level = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
