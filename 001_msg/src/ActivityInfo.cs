/*
 * Carries one activity entry as a protobuf-net message: ids and ordering, a start and end time,
 * level counters, progress toward a target, a set of reward amounts, up to four item id and count
 * pairs, and an opaque reward text. Every field is optional and is matched on the wire by its tag
 * number. A field left at zero or null is not written, and it reads back as that same default.
 * Unknown tags from a peer with a wider schema are kept in the extension object and written back
 * out, so a message passed through this code keeps them.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// One activity with its time window, the player's progress and the rewards of its current level.
  /// </summary>
  [Serializable, ProtoContract(Name=@"ActivityInfo")]
  public class ActivityInfo : IExtensible
  {
    /// <summary>
    /// protobuf-net builds instances through this parameterless constructor before it sets members,
    /// so every field starts at its type default.
    /// </summary>
    public ActivityInfo() {}

    private int _ActivityId;
    /// <summary>
    /// The wire identifies fields by tag number, not by property name. Tag 1 and every tag below
    /// must keep their numbers, or the other side reads values into the wrong fields.
    /// </summary>
    [ProtoMember(1, IsRequired = false, Name=@"ActivityId", DataFormat = DataFormat.TwosComplement)]
    public int ActivityId
    {
      get { return _ActivityId; }
      set { _ActivityId = value; }
    }
    private int _ActivityGroupId;
    [ProtoMember(2, IsRequired = false, Name=@"ActivityGroupId", DataFormat = DataFormat.TwosComplement)]
    public int ActivityGroupId
    {
      get { return _ActivityGroupId; }
      set { _ActivityGroupId = value; }
    }
    private int _Type;
    [ProtoMember(3, IsRequired = false, Name=@"Type", DataFormat = DataFormat.TwosComplement)]
    public int Type
    {
      get { return _Type; }
      set { _Type = value; }
    }
    private int _Order;
    [ProtoMember(4, IsRequired = false, Name=@"Order", DataFormat = DataFormat.TwosComplement)]
    public int Order
    {
      get { return _Order; }
      set { _Order = value; }
    }
    private ulong _StartTime;
    /// <summary>
    /// The two times are the only unsigned 64-bit fields. TwosComplement on a ulong is a plain
    /// varint, so a value under 128 takes one byte and the full range fits in ten.
    /// </summary>
    [ProtoMember(5, IsRequired = false, Name=@"StartTime", DataFormat = DataFormat.TwosComplement)]
    public ulong StartTime
    {
      get { return _StartTime; }
      set { _StartTime = value; }
    }
    private ulong _EndTime;
    [ProtoMember(6, IsRequired = false, Name=@"EndTime", DataFormat = DataFormat.TwosComplement)]
    public ulong EndTime
    {
      get { return _EndTime; }
      set { _EndTime = value; }
    }
    private int _Level;
    /// <summary>
    /// Level and Nowlevel travel as separate tags, so a sender has to set both. Nothing in this
    /// class relates one to the other.
    /// </summary>
    [ProtoMember(7, IsRequired = false, Name=@"Level", DataFormat = DataFormat.TwosComplement)]
    public int Level
    {
      get { return _Level; }
      set { _Level = value; }
    }
    private int _Nowlevel;
    [ProtoMember(8, IsRequired = false, Name=@"Nowlevel", DataFormat = DataFormat.TwosComplement)]
    public int Nowlevel
    {
      get { return _Nowlevel; }
      set { _Nowlevel = value; }
    }
    private int _AwardNum;
    [ProtoMember(9, IsRequired = false, Name=@"AwardNum", DataFormat = DataFormat.TwosComplement)]
    public int AwardNum
    {
      get { return _AwardNum; }
      set { _AwardNum = value; }
    }
    private int _Progress;
    /// <summary>
    /// Progress and TargetValue are independent ints, and no completion check is made here. A
    /// TargetValue of zero is not sent at all.
    /// </summary>
    [ProtoMember(10, IsRequired = false, Name=@"Progress", DataFormat = DataFormat.TwosComplement)]
    public int Progress
    {
      get { return _Progress; }
      set { _Progress = value; }
    }
    private int _TargetValue;
    [ProtoMember(11, IsRequired = false, Name=@"TargetValue", DataFormat = DataFormat.TwosComplement)]
    public int TargetValue
    {
      get { return _TargetValue; }
      set { _TargetValue = value; }
    }
    private int _GoldNum;
    /// <summary>
    /// Tags 12 to 18 are separate reward amounts written as varints of a signed int. A negative
    /// amount costs ten bytes on the wire, while zero costs none because it is skipped.
    /// </summary>
    [ProtoMember(12, IsRequired = false, Name=@"GoldNum", DataFormat = DataFormat.TwosComplement)]
    public int GoldNum
    {
      get { return _GoldNum; }
      set { _GoldNum = value; }
    }
    private int _WoodNum;
    [ProtoMember(13, IsRequired = false, Name=@"WoodNum", DataFormat = DataFormat.TwosComplement)]
    public int WoodNum
    {
      get { return _WoodNum; }
      set { _WoodNum = value; }
    }
    private int _StoneNum;
    [ProtoMember(14, IsRequired = false, Name=@"StoneNum", DataFormat = DataFormat.TwosComplement)]
    public int StoneNum
    {
      get { return _StoneNum; }
      set { _StoneNum = value; }
    }
    private int _MetalNum;
    [ProtoMember(15, IsRequired = false, Name=@"MetalNum", DataFormat = DataFormat.TwosComplement)]
    public int MetalNum
    {
      get { return _MetalNum; }
      set { _MetalNum = value; }
    }
    private int _DiamondNum;
    [ProtoMember(16, IsRequired = false, Name=@"DiamondNum", DataFormat = DataFormat.TwosComplement)]
    public int DiamondNum
    {
      get { return _DiamondNum; }
      set { _DiamondNum = value; }
    }
    private int _CurrencyNum;
    [ProtoMember(17, IsRequired = false, Name=@"CurrencyNum", DataFormat = DataFormat.TwosComplement)]
    public int CurrencyNum
    {
      get { return _CurrencyNum; }
      set { _CurrencyNum = value; }
    }
    private int _StaminaNum;
    [ProtoMember(18, IsRequired = false, Name=@"StaminaNum", DataFormat = DataFormat.TwosComplement)]
    public int StaminaNum
    {
      get { return _StaminaNum; }
      set { _StaminaNum = value; }
    }
    private int _PropId;
    /// <summary>
    /// Item rewards come as four fixed id and count pairs in tags 19 to 26 rather than as a list. A
    /// pair left at zero is omitted, so a reader sees only the pairs that were set.
    /// </summary>
    [ProtoMember(19, IsRequired = false, Name=@"PropId", DataFormat = DataFormat.TwosComplement)]
    public int PropId
    {
      get { return _PropId; }
      set { _PropId = value; }
    }
    private int _PropNum;
    [ProtoMember(20, IsRequired = false, Name=@"PropNum", DataFormat = DataFormat.TwosComplement)]
    public int PropNum
    {
      get { return _PropNum; }
      set { _PropNum = value; }
    }
    private int _PropId2;
    [ProtoMember(21, IsRequired = false, Name=@"PropId2", DataFormat = DataFormat.TwosComplement)]
    public int PropId2
    {
      get { return _PropId2; }
      set { _PropId2 = value; }
    }
    private int _PropNum2;
    [ProtoMember(22, IsRequired = false, Name=@"PropNum2", DataFormat = DataFormat.TwosComplement)]
    public int PropNum2
    {
      get { return _PropNum2; }
      set { _PropNum2 = value; }
    }
    private int _PropId3;
    [ProtoMember(23, IsRequired = false, Name=@"PropId3", DataFormat = DataFormat.TwosComplement)]
    public int PropId3
    {
      get { return _PropId3; }
      set { _PropId3 = value; }
    }
    private int _PropNum3;
    [ProtoMember(24, IsRequired = false, Name=@"PropNum3", DataFormat = DataFormat.TwosComplement)]
    public int PropNum3
    {
      get { return _PropNum3; }
      set { _PropNum3 = value; }
    }
    private int _PropId4;
    [ProtoMember(25, IsRequired = false, Name=@"PropId4", DataFormat = DataFormat.TwosComplement)]
    public int PropId4
    {
      get { return _PropId4; }
      set { _PropId4 = value; }
    }
    private int _PropNum4;
    [ProtoMember(26, IsRequired = false, Name=@"PropNum4", DataFormat = DataFormat.TwosComplement)]
    public int PropNum4
    {
      get { return _PropNum4; }
      set { _PropNum4 = value; }
    }
    private byte[] _RewardText;
    /// <summary>
    /// RewardText is raw bytes, written length-prefixed and not decoded here. A null array is
    /// skipped on write, and it stays null after a read when the tag is absent.
    /// </summary>
    [ProtoMember(27, IsRequired = false, Name=@"RewardText", DataFormat = DataFormat.Default)]
    public byte[] RewardText
    {
      get { return _RewardText; }
      set { _RewardText = value; }
    }
    /// <summary>
    /// Holds unknown fields. The object is created only when protobuf-net asks with createIfMissing
    /// true, so it stays null for messages whose tags all match this schema.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
