/*
 * Stamina state sent with a common reply: the current stamina and how many stamina purchases were
 * made today.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Stamina state pushed with a common reply.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSStaminaUpdate")]
  public class CSStaminaUpdate : IExtensible
  {
    public CSStaminaUpdate() {}

    private int _stamina;
    [ProtoMember(1, IsRequired = false, Name=@"stamina", DataFormat = DataFormat.TwosComplement)]
    public int stamina
    {
      get { return _stamina; }
      set { _stamina = value; }
    }
    /// <summary>
    /// TwosComplement writes a plain varint, so a negative count would take ten bytes, and a zero
    /// count is omitted from the stream.
    /// </summary>
    private int _buy_times_cur_day;
    [ProtoMember(2, IsRequired = false, Name=@"buy_times_cur_day", DataFormat = DataFormat.TwosComplement)]
    public int buy_times_cur_day
    {
      get { return _buy_times_cur_day; }
      set { _buy_times_cur_day = value; }
    }
    /// <summary>
    /// Keeps fields the reader did not recognize so they survive being written again; it is created
    /// only when createIfMissing is true.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
