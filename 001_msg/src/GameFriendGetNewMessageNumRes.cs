/*
 * Returns a required result code and an optional new_message_num.
 */
using System;
using ProtoBuf;

namespace msg
{
  [Serializable, ProtoContract(Name=@"GameFriendGetNewMessageNumRes")]
  public class GameFriendGetNewMessageNumRes : IExtensible
  {
    public GameFriendGetNewMessageNumRes() {}
    
    private int _result;
    [ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// A count of 0 is left off the wire and reads back as 0, so a zero count and an absent field
    /// look the same to the reader. A count of 3 is written as the tag plus one byte.
    /// </summary>
    private int _new_message_num = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"new_message_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int new_message_num
    {
      get { return _new_message_num; }
      set { _new_message_num = value; }
    }

    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
