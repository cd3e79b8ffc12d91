/*
 * Answers an activity query with a result code, the list of ActivityInfo entries and a login
 * count, under tags 1 to 3.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// The running activities and the player's login count.
  /// </summary>
  [Serializable, ProtoContract(Name=@"ActivityInfoRes")]
  public class ActivityInfoRes : IExtensible
  {
    public ActivityInfoRes() {}

    private int _result;
    [ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// The list is created with the object and has no setter, so it is never null. protobuf-net
    /// appends decoded items to it, and an empty list writes nothing.
    /// </summary>
    private readonly List<ActivityInfo> _activitys = new List<ActivityInfo>();
    [ProtoMember(2, Name=@"activitys", DataFormat = DataFormat.Default)]
    public List<ActivityInfo> activitys
    {
      get { return _activitys; }
    }
    private int _login_num;
    [ProtoMember(3, IsRequired = false, Name=@"login_num", DataFormat = DataFormat.TwosComplement)]
    public int login_num
    {
      get { return _login_num; }
      set { _login_num = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
