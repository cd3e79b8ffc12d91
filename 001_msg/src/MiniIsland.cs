/*
 * Carries one island's training state under protobuf-net tags 1 to 3: the id, the attacks made
 * today and the last attack time, all written as varints. A field missing from the wire reads back
 * as zero because the backing fields start at zero.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// State of one training island: its id, attacks made today and the time of the last attack.
  /// </summary>
  [Serializable, ProtoContract(Name=@"MiniIsland")]
  public class MiniIsland : IExtensible
  {
    public MiniIsland() {}

    private int _island_id;
    [ProtoMember(1, IsRequired = false, Name=@"island_id", DataFormat = DataFormat.TwosComplement)]
    public int island_id
    {
      get { return _island_id; }
      set { _island_id = value; }
    }
    private int _attack_count_today;
    [ProtoMember(2, IsRequired = false, Name=@"attack_count_today", DataFormat = DataFormat.TwosComplement)]
    public int attack_count_today
    {
      get { return _attack_count_today; }
      set { _attack_count_today = value; }
    }
    private uint _last_attack_time;
    [ProtoMember(3, IsRequired = false, Name=@"last_attack_time", DataFormat = DataFormat.TwosComplement)]
    public uint last_attack_time
    {
      get { return _last_attack_time; }
      set { _last_attack_time = value; }
    }
    /// <summary>
    /// Keeps wire fields that this class has no member for, so they go back out unchanged when the
    /// object is written again; the store is made only when createIfMissing is true.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
