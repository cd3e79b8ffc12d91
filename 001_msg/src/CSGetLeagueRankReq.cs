/*
 * Asks for one page by index and page size, as two optional ints under tags 1 and 2.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Asks for one page of the friends' league ranking.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSGetLeagueRankReq")]
  public class CSGetLeagueRankReq : IExtensible
  {
    public CSGetLeagueRankReq() {}

    private int _page_index;
    [ProtoMember(1, IsRequired = false, Name=@"page_index", DataFormat = DataFormat.TwosComplement)]
    public int page_index
    {
      get { return _page_index; }
      set { _page_index = value; }
    }
    /// <summary>
    /// Both values default to zero, and zero is not written. The receiver therefore sees a
    /// page_index of 0 and a missing page_index as the same thing.
    /// </summary>
    private int _page_friend_count;
    [ProtoMember(2, IsRequired = false, Name=@"page_friend_count", DataFormat = DataFormat.TwosComplement)]
    public int page_friend_count
    {
      get { return _page_friend_count; }
      set { _page_friend_count = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
