/*
 * Replies to a page request with a result code, the page index and size echoed back, a total page
 * count and the FriendLeagueRankInfo entries of that page. The list type is written fully
 * qualified because this file has no using directive for System.Collections.Generic.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// One page of the friends' league ranking.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSGetLeagueRankRes")]
  public class CSGetLeagueRankRes : IExtensible
  {
    public CSGetLeagueRankRes() {}

    private int _result;
    [ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// The echoed page fields sit at tags 2 and 3, one higher than in the request, because tag 1
    /// holds result here.
    /// </summary>
    private int _page_index;
    [ProtoMember(2, IsRequired = false, Name=@"page_index", DataFormat = DataFormat.TwosComplement)]
    public int page_index
    {
      get { return _page_index; }
      set { _page_index = value; }
    }
    private int _page_friend_count;
    [ProtoMember(3, IsRequired = false, Name=@"page_friend_count", DataFormat = DataFormat.TwosComplement)]
    public int page_friend_count
    {
      get { return _page_friend_count; }
      set { _page_friend_count = value; }
    }
    /// <summary>
    /// total_page is a separate count. Nothing here checks that page_index lies below it or that
    /// friend_info holds at most page_friend_count entries.
    /// </summary>
    private int _total_page;
    [ProtoMember(4, IsRequired = false, Name=@"total_page", DataFormat = DataFormat.TwosComplement)]
    public int total_page
    {
      get { return _total_page; }
      set { _total_page = value; }
    }
    private readonly System.Collections.Generic.List<FriendLeagueRankInfo> _friend_info = new System.Collections.Generic.List<FriendLeagueRankInfo>();
    [ProtoMember(5, Name=@"friend_info", DataFormat = DataFormat.Default)]
    public System.Collections.Generic.List<FriendLeagueRankInfo> friend_info
    {
      get { return _friend_info; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
