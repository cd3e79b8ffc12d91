/*
 * Carries a rank change: rank, cup and rank_change_flag are required ints written even when 0, and
 * award_list repeats LeagueAwardInfo entries under field 4.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  [Serializable, ProtoContract(Name=@"CSLeagueNotifyRankChangedReq")]
  public class CSLeagueNotifyRankChangedReq : IExtensible
  {
    public CSLeagueNotifyRankChangedReq() {}
    
    private int _rank;
    [ProtoMember(1, IsRequired = true, Name=@"rank", DataFormat = DataFormat.TwosComplement)]
    public int rank
    {
      get { return _rank; }
      set { _rank = value; }
    }
    private int _cup;
    [ProtoMember(2, IsRequired = true, Name=@"cup", DataFormat = DataFormat.TwosComplement)]
    public int cup
    {
      get { return _cup; }
      set { _cup = value; }
    }
    private int _rank_change_flag;
    [ProtoMember(3, IsRequired = true, Name=@"rank_change_flag", DataFormat = DataFormat.TwosComplement)]
    public int rank_change_flag
    {
      get { return _rank_change_flag; }
      set { _rank_change_flag = value; }
    }
    /// <summary>
    /// The read-only list is filled in place on deserialization, and each award is written as its
    /// own length-prefixed field 4 entry. An empty list adds no bytes, and a reader sees an empty
    /// list, never null.
    /// </summary>
    private readonly List<LeagueAwardInfo> _award_list = new List<LeagueAwardInfo>();
    [ProtoMember(4, Name=@"award_list", DataFormat = DataFormat.Default)]
    public List<LeagueAwardInfo> award_list
    {
      get { return _award_list; }
    }

    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
