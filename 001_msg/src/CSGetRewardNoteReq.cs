/*
 * Defines protobuf-net messages for ranking and reward lookups: a rank entry, top-rank and
 * reward-note requests and responses, a reward tier and a generic result-only response. Each type
 * maps properties to numbered tags. Optional members whose value equals their DefaultValue are
 * omitted, so each field initializer must match its DefaultValue for absent fields to read back
 * correctly. The response messages expose get-only lists that deserialization fills by appending.
 */
namespace msg {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"rank_info")]
  public class rank_info : global::ProtoBuf.IExtensible {
    private byte[] _openid;
    private string _nickname = "";
    private string _portait_url = "";
    private int _cup_num;
    /// <summary>
    /// default(int) is 0, which matches DefaultValue(default(int)), so an exp of 0 is not
    /// serialized.
    /// </summary>
    private int _exp = default(int);
    /// <summary>
    /// Tags 1 and 2 are required: cup_num is written even when it is 0; the openid bytes carry no
    /// text encoding.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"openid", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public byte[] openid {
      get { return _openid; }
      set { _openid = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"cup_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int cup_num {
      get { return _cup_num; }
      set { _cup_num = value; }
    }
    /// <summary>
    /// "" matches the initializer, so an empty nickname is omitted and reads back as "".
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string nickname {
      get { return _nickname; }
      set { _nickname = value; }
    }
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"portait_url", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string portait_url {
      get { return _portait_url; }
      set { _portait_url = value; }
    }
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int exp {
      get { return _exp; }
      set { _exp = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// The initializer and DefaultValue are both true, so true is never written and a reader sees
  /// true when the field is absent; changing only one of the two would make an absent field read
  /// differently from what was sent.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSGetTopRankReq")]
  public class CSGetTopRankReq : global::ProtoBuf.IExtensible {
    private bool _get_all = true;
    /// <summary>
    /// Only false produces a tag-1 entry on the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"get_all", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(true)]
    public bool get_all {
      get { return _get_all; }
      set { _get_all = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSGetTopRankRes")]
  public class CSGetTopRankRes : global::ProtoBuf.IExtensible {
    private int _result;
    private int _page_count;
    private int _page_no;
    /// <summary>
    /// Initialized to -1 to match DefaultValue(-1); -1 is then omitted, which also avoids its
    /// ten-byte sign-extended varint, while a rank such as 5 is written.
    /// </summary>
    private int _req_player_rank = -1;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// page_count and page_no are required and always written, even when they are 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"page_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int page_count {
      get { return _page_count; }
      set { _page_count = value; }
    }
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"page_no", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int page_no {
      get { return _page_no; }
      set { _page_no = value; }
    }
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"req_player_rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(-1)]
    public int req_player_rank {
      get { return _req_player_rank; }
      set { _req_player_rank = value; }
    }
    /// <summary>
    /// Two separate rank lists (tags 5 and 6), each with one entry per element; reading into an
    /// existing instance appends to any entries already there.
    /// </summary>
    private readonly global::System.Collections.Generic.List<msg.rank_info> _top_players = new global::System.Collections.Generic.List<msg.rank_info>();
    [global::ProtoBuf.ProtoMember(5, Name=@"top_players", DataFormat=global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg.rank_info> top_players
    {
      get { return _top_players; }
    }

    private readonly global::System.Collections.Generic.List<msg.rank_info> _neighbour_players = new global::System.Collections.Generic.List<msg.rank_info>();
    [global::ProtoBuf.ProtoMember(6, Name=@"neighbour_players", DataFormat=global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg.rank_info> neighbour_players
    {
      get { return _neighbour_players; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSGetRewardNoteReq")]
  public class CSGetRewardNoteReq : global::ProtoBuf.IExtensible {
    private bool _get_all = true;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"get_all", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(true)]
    public bool get_all {
      get { return _get_all; }
      set { _get_all = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// One reward tier: a value and a begin/end rank pair. All three are optional, so a 0 in any of
  /// them is not sent.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"reward_info")]
  public class reward_info : global::ProtoBuf.IExtensible {
    private int _reward_value;
    private int _begin_rank_no;
    private int _end_rank_no;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"reward_value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int reward_value {
      get { return _reward_value; }
      set { _reward_value = value; }
    }
    /// <summary>
    /// Nothing here checks that begin_rank_no is no greater than end_rank_no; both are stored
    /// exactly as set.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"begin_rank_no", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int begin_rank_no {
      get { return _begin_rank_no; }
      set { _begin_rank_no = value; }
    }
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"end_rank_no", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int end_rank_no {
      get { return _end_rank_no; }
      set { _end_rank_no = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSGetRewardNoteRes")]
  public class CSGetRewardNoteRes : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Get-only list, so callers fill it with Add; an empty list writes nothing, and a reader gets
    /// an empty list rather than null.
    /// </summary>
    private readonly global::System.Collections.Generic.List<msg.reward_info> _infos = new global::System.Collections.Generic.List<msg.reward_info>();
    [global::ProtoBuf.ProtoMember(1, Name=@"infos", DataFormat=global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<msg.reward_info> infos
    {
      get { return _infos; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Carries only a required result, which is written even when it is 0, so an empty body never
  /// occurs.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSCommonRes")]
  public class CSCommonRes : global::ProtoBuf.IExtensible {
    private int _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result {
      get { return _result; }
      set { _result = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
