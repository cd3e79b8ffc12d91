/*
 * Replies with a result code, a log_type code and a repeated list of CSBattleLog entries.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// The battle logs of one kind.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSGetLogListRes")]
  public class CSGetLogListRes : IExtensible
  {
    public CSGetLogListRes() {}

    private int _result;
    [ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// The reply carries log_type, so the receiver can tell which kind of log the list holds
    /// without keeping its request. The meaning of each code value is not defined here.
    /// </summary>
    private int _log_type;
    [ProtoMember(2, IsRequired = false, Name=@"log_type", DataFormat = DataFormat.TwosComplement)]
    public int log_type
    {
      get { return _log_type; }
      set { _log_type = value; }
    }
    /// <summary>
    /// The list is never null. Entries are appended in wire order, and an empty list writes
    /// nothing.
    /// </summary>
    private readonly List<CSBattleLog> _battle_log_list = new List<CSBattleLog>();
    [ProtoMember(3, Name=@"battle_log_list", DataFormat = DataFormat.Default)]
    public List<CSBattleLog> battle_log_list
    {
      get { return _battle_log_list; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
