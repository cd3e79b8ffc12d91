/*
 * Replies with a result code and a repeated list of RecommendFriend entries, the same element type
 * the request sends.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Friend proposals.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSFriendRecommendGetRes")]
  public class CSFriendRecommendGetRes : IExtensible
  {
    public CSFriendRecommendGetRes() {}

    private int _result;
    [ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// The list is getter-only and filled in wire order on read. A reply with no entries leaves it
    /// empty, not null.
    /// </summary>
    private readonly List<RecommendFriend> _recommend_list = new List<RecommendFriend>();
    [ProtoMember(2, Name=@"recommend_list", DataFormat = DataFormat.Default)]
    public List<RecommendFriend> recommend_list
    {
      get { return _recommend_list; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
