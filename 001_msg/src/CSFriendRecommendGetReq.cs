/*
 * Sends back the RecommendFriend entries the sender currently holds, as one repeated field.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Asks for friend proposals other than the ones already shown.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSFriendRecommendGetReq")]
  public class CSFriendRecommendGetReq : IExtensible
  {
    public CSFriendRecommendGetReq() {}

    /// <summary>
    /// The message owns the list, and it is never null. Leaving it empty sends a message with no
    /// fields.
    /// </summary>
    private readonly List<RecommendFriend> _last_recommend_list = new List<RecommendFriend>();
    [ProtoMember(1, Name=@"last_recommend_list", DataFormat = DataFormat.Default)]
    public List<RecommendFriend> last_recommend_list
    {
      get { return _last_recommend_list; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
