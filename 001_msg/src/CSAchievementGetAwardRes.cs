/*
 * Returns a result code and a diamond balance, both optional varint ints under tags 1 and 2.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Result of an achievement claim with the new diamond balance.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSAchievementGetAwardRes")]
  public class CSAchievementGetAwardRes : IExtensible
  {
    public CSAchievementGetAwardRes() {}

    private int _result;
    [ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// Both fields default to zero. A reply that omits them reads as result 0 and balance 0, and
    /// the reader cannot tell an unset balance from a zero one.
    /// </summary>
    private int _diamond_balance;
    [ProtoMember(2, IsRequired = false, Name=@"diamond_balance", DataFormat = DataFormat.TwosComplement)]
    public int diamond_balance
    {
      get { return _diamond_balance; }
      set { _diamond_balance = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
