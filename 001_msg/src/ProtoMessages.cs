/*
 * Declares protobuf-net data contracts for request and response messages covering rank lists, cup
 * updates, crash reports, lottery info and draws with their prop and hero items, and paged friend
 * ranks. Each class only holds properties with get and set, and the ProtoMember tag numbers on
 * them fix the wire layout a serializer reads and writes. Required fields are written even at
 * their default value. Optional scalars are skipped when they equal their DefaultValue and fall
 * back to their field initializer when absent on read. Repeated fields are get-only lists that the
 * deserializer fills in place, and each class keeps a lazily created extension object so unknown
 * tags survive a read-then-write round trip.
 */
namespace msg
{
  /// <summary>
  /// On the wire each field is identified only by its tag number; the Name strings give field names
  /// for schema output and do not change the binary bytes, so renaming a property is harmless but
  /// changing a tag breaks compatibility with existing peers.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSGetRankListRes")]
  public class CSGetRankListRes : global::ProtoBuf.IExtensible
  {
    public CSGetRankListRes() {}
    
    /// <summary>
    /// IsRequired makes the serializer emit this field even when it is zero, so a result of 0 still
    /// appears on the wire rather than being left out.
    /// </summary>
    private int _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// Optional with a DefaultValue of 0, so a begin_rank of 0 is not written and a reader gets 0
    /// back from this initializer. A value of 300 is sent as the key byte 0x10 (tag 2, varint)
    /// followed by 0xAC 0x02.
    /// </summary>
    private int _begin_rank = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"begin_rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int begin_rank
    {
      get { return _begin_rank; }
      set { _begin_rank = value; }
    }
    private int _player_num = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"player_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int player_num
    {
      get { return _player_num; }
      set { _player_num = value; }
    }
    private int _rank_type = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"rank_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int rank_type
    {
      get { return _rank_type; }
      set { _rank_type = value; }
    }
    private int _res_type = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"res_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int res_type
    {
      get { return _res_type; }
      set { _res_type = value; }
    }
    /// <summary>
    /// The list is readonly with only a getter, so deserialization appends decoded rank_player_info
    /// entries to this existing instance instead of replacing it. An empty list writes nothing, and
    /// each element is written as its own length-prefixed sub-message under tag 6.
    /// </summary>
    private readonly global::System.Collections.Generic.List<rank_player_info> _players = new global::System.Collections.Generic.List<rank_player_info>();
    [global::ProtoBuf.ProtoMember(6, Name=@"players", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<rank_player_info> players
    {
      get { return _players; }
    }

    /// <summary>
    /// Starts null and is created only when the extension API asks for it with createIfMissing, so
    /// messages without unknown fields carry no extra buffer.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Explicit interface implementation used by protobuf-net to store and fetch fields whose tags
    /// this contract does not declare. Passing the field by ref lets the helper create and assign
    /// the extension object on first use.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Both members are required, so both are written on every serialization, including a cup of 0.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSUpdateCupReq")]
  public class CSUpdateCupReq : global::ProtoBuf.IExtensible
  {
    public CSUpdateCupReq() {}
    
    /// <summary>
    /// Strings are encoded as a length prefix followed by UTF-8 bytes under tag 1.
    /// </summary>
    private string _openid;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"openid", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string openid
    {
      get { return _openid; }
      set { _openid = value; }
    }
    /// <summary>
    /// TwosComplement uses a plain varint, so a negative cup is sign-extended and takes ten bytes,
    /// while small non-negative values take one or two.
    /// </summary>
    private int _cup;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"cup", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int cup
    {
      get { return _cup; }
      set { _cup = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Pairs a required result with an optional new_rank.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSUpdateCupRes")]
  public class CSUpdateCupRes : global::ProtoBuf.IExtensible
  {
    public CSUpdateCupRes() {}
    
    private int _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// Because 0 is the default and is not transmitted, a reader cannot tell a new_rank of 0 from
    /// one that was never set.
    /// </summary>
    private int _new_rank = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"new_rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int new_rank
    {
      get { return _new_rank; }
      set { _new_rank = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Both fields are required and are always emitted.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSCrashReportReq")]
  public class CSCrashReportReq : global::ProtoBuf.IExtensible
  {
    public CSCrashReportReq() {}
    
    private int _crash_type;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"crash_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int crash_type
    {
      get { return _crash_type; }
      set { _crash_type = value; }
    }
    /// <summary>
    /// An unsigned value with TwosComplement is written as a plain varint of its magnitude, so its
    /// full range fits in at most five bytes and no sign extension occurs.
    /// </summary>
    private uint _crash_time;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"crash_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint crash_time
    {
      get { return _crash_time; }
      set { _crash_time = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// A message with a single required result field.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSCrashReportRes")]
  public class CSCrashReportRes : global::ProtoBuf.IExtensible
  {
    public CSCrashReportRes() {}
    
    private int _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Every field is optional with a default of 0, so a PropItem whose members are all 0 encodes to
  /// zero bytes. It still counts as one element of a containing list, because each list item is
  /// written as its own length-prefixed entry.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PropItem")]
  public class PropItem : global::ProtoBuf.IExtensible
  {
    public PropItem() {}
    
    private int _PropId = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"PropId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int PropId
    {
      get { return _PropId; }
      set { _PropId = value; }
    }
    private int _PropNum = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"PropNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int PropNum
    {
      get { return _PropNum; }
      set { _PropNum = value; }
    }
    /// <summary>
    /// Typed as int rather than bool, so any integer can travel here, and only 0 is omitted from
    /// the wire.
    /// </summary>
    private int _isTransform = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"isTransform", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int isTransform
    {
      get { return _isTransform; }
      set { _isTransform = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Same layout as PropItem: three optional ints under tags 1 to 3, each skipped when 0.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"HeroItem")]
  public class HeroItem : global::ProtoBuf.IExtensible
  {
    public HeroItem() {}
    
    private int _HeroId = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"HeroId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int HeroId
    {
      get { return _HeroId; }
      set { _HeroId = value; }
    }
    private int _HeroLvl = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"HeroLvl", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int HeroLvl
    {
      get { return _HeroLvl; }
      set { _HeroLvl = value; }
    }
    private int _HeroStar = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"HeroStar", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int HeroStar
    {
      get { return _HeroStar; }
      set { _HeroStar = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Has no declared fields, so an instance without extension data serializes to an empty byte
  /// sequence.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSLotteryInfoReq")]
  public class CSLotteryInfoReq : global::ProtoBuf.IExtensible
  {
    public CSLotteryInfoReq() {}
    
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSLotteryInfoRes")]
  public class CSLotteryInfoRes : global::ProtoBuf.IExtensible
  {
    public CSLotteryInfoRes() {}
    
    /// <summary>
    /// Required, so the count is written even when it is 0.
    /// </summary>
    private int _LotteryCount;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"LotteryCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int LotteryCount
    {
      get { return _LotteryCount; }
      set { _LotteryCount = value; }
    }
    /// <summary>
    /// The four ulong fields are required and each is written as an unsigned varint that can take
    /// up to ten bytes for large values.
    /// </summary>
    private ulong _CurrencyStartTime;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"CurrencyStartTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong CurrencyStartTime
    {
      get { return _CurrencyStartTime; }
      set { _CurrencyStartTime = value; }
    }
    private ulong _CurrencyEndTime;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"CurrencyEndTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong CurrencyEndTime
    {
      get { return _CurrencyEndTime; }
      set { _CurrencyEndTime = value; }
    }
    private ulong _DiamondStartTime;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"DiamondStartTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong DiamondStartTime
    {
      get { return _DiamondStartTime; }
      set { _DiamondStartTime = value; }
    }
    private ulong _DiamondEndTime;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"DiamondEndTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong DiamondEndTime
    {
      get { return _DiamondEndTime; }
      set { _DiamondEndTime = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// All three selectors are required ints with no range checks here, so any integer, including a
  /// negative one, is accepted and sent as written.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSLotteryReq")]
  public class CSLotteryReq : global::ProtoBuf.IExtensible
  {
    public CSLotteryReq() {}
    
    private int _IsFree;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"IsFree", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int IsFree
    {
      get { return _IsFree; }
      set { _IsFree = value; }
    }
    private int _OneOrTen;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"OneOrTen", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int OneOrTen
    {
      get { return _OneOrTen; }
      set { _OneOrTen = value; }
    }
    private int _CurrencyOrDiamond;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"CurrencyOrDiamond", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int CurrencyOrDiamond
    {
      get { return _CurrencyOrDiamond; }
      set { _CurrencyOrDiamond = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSLotteryRes")]
  public class CSLotteryRes : global::ProtoBuf.IExtensible
  {
    public CSLotteryRes() {}
    
    /// <summary>
    /// Tag 1 is the only required field in this response; every other member is optional or
    /// repeated.
    /// </summary>
    private int _Result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Result
    {
      get { return _Result; }
      set { _Result = value; }
    }
    /// <summary>
    /// Tag numbers, not declaration order, define the layout: props sits at tag 7 although it is
    /// declared before the scalar fields tagged 2 to 6.
    /// </summary>
    private readonly global::System.Collections.Generic.List<PropItem> _props = new global::System.Collections.Generic.List<PropItem>();
    [global::ProtoBuf.ProtoMember(7, Name=@"props", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PropItem> props
    {
      get { return _props; }
    }

    /// <summary>
    /// Filled in place during deserialization like the other get-only lists, with HeroItem entries
    /// read from tag 8.
    /// </summary>
    private readonly global::System.Collections.Generic.List<HeroItem> _heros = new global::System.Collections.Generic.List<HeroItem>();
    [global::ProtoBuf.ProtoMember(8, Name=@"heros", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<HeroItem> heros
    {
      get { return _heros; }
    }

    /// <summary>
    /// Uses the same PropItem element type as props but a separate tag 9, so the two lists stay
    /// apart on the wire and must not be merged when reading.
    /// </summary>
    private readonly global::System.Collections.Generic.List<PropItem> _presents = new global::System.Collections.Generic.List<PropItem>();
    [global::ProtoBuf.ProtoMember(9, Name=@"presents", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PropItem> presents
    {
      get { return _presents; }
    }

    /// <summary>
    /// In CSLotteryInfoRes this count is required at tag 1, but here it is optional at tag 2, so a
    /// count of 0 is left out of this response.
    /// </summary>
    private int _LotteryCount = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"LotteryCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int LotteryCount
    {
      get { return _LotteryCount; }
      set { _LotteryCount = value; }
    }
    /// <summary>
    /// These four time fields are numbered 3 to 6 here but 2 to 5 in CSLotteryInfoRes, so copying
    /// values between the two types must match them by property name, not by tag.
    /// </summary>
    private ulong _CurrencyStartTime = default(ulong);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"CurrencyStartTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(ulong))]
    public ulong CurrencyStartTime
    {
      get { return _CurrencyStartTime; }
      set { _CurrencyStartTime = value; }
    }
    private ulong _CurrencyEndTime = default(ulong);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"CurrencyEndTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(ulong))]
    public ulong CurrencyEndTime
    {
      get { return _CurrencyEndTime; }
      set { _CurrencyEndTime = value; }
    }
    private ulong _DiamondStartTime = default(ulong);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"DiamondStartTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(ulong))]
    public ulong DiamondStartTime
    {
      get { return _DiamondStartTime; }
      set { _DiamondStartTime = value; }
    }
    private ulong _DiamondEndTime = default(ulong);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"DiamondEndTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(ulong))]
    public ulong DiamondEndTime
    {
      get { return _DiamondEndTime; }
      set { _DiamondEndTime = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Only rank_type is required; the paging fields fall back to their initializers when absent.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSGetFriendRankReq")]
  public class CSGetFriendRankReq : global::ProtoBuf.IExtensible
  {
    public CSGetFriendRankReq() {}
    
    private int _rank_type;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"rank_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int rank_type
    {
      get { return _rank_type; }
      set { _rank_type = value; }
    }
    /// <summary>
    /// A page_index of 0 is the default and is not written.
    /// </summary>
    private int _page_index = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"page_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int page_index
    {
      get { return _page_index; }
      set { _page_index = value; }
    }
    /// <summary>
    /// Initializer and DefaultValue must stay equal: a value of 10 is not sent, and the reader
    /// restores 10 from this initializer. If the two disagreed, a sender using 10 would omit the
    /// field and a reader would see the initializer's value instead.
    /// </summary>
    private int _page_friend_count = (int)10;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"page_friend_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue((int)10)]
    public int page_friend_count
    {
      get { return _page_friend_count; }
      set { _page_friend_count = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Pairs a required result and rank_type with a repeated friend list and optional paging fields.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSGetFriendRankRes")]
  public class CSGetFriendRankRes : global::ProtoBuf.IExtensible
  {
    public CSGetFriendRankRes() {}
    
    private int _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    private int _rank_type;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"rank_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int rank_type
    {
      get { return _rank_type; }
      set { _rank_type = value; }
    }
    /// <summary>
    /// Each FriendRankInfo is appended to this readonly list as it is decoded from tag 3.
    /// </summary>
    private readonly global::System.Collections.Generic.List<FriendRankInfo> _friend_info = new global::System.Collections.Generic.List<FriendRankInfo>();
    [global::ProtoBuf.ProtoMember(3, Name=@"friend_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<FriendRankInfo> friend_info
    {
      get { return _friend_info; }
    }

    /// <summary>
    /// Optional with a default of 0, so a count of 0 is not sent.
    /// </summary>
    private int _remain_friend_battle_times_today = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"remain_friend_battle_times_today", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int remain_friend_battle_times_today
    {
      get { return _remain_friend_battle_times_today; }
      set { _remain_friend_battle_times_today = value; }
    }
    /// <summary>
    /// The paging fields use tags 7 to 9 in this response, while the request carries page_index and
    /// page_friend_count at tags 2 and 3, so the two messages' tags are not interchangeable.
    /// </summary>
    private int _page_index = default(int);
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"page_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int page_index
    {
      get { return _page_index; }
      set { _page_index = value; }
    }
    /// <summary>
    /// Same initializer and DefaultValue pairing as the request, so an unset page size reads back
    /// as 10 on both sides.
    /// </summary>
    private int _page_friend_count = (int)10;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"page_friend_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue((int)10)]
    public int page_friend_count
    {
      get { return _page_friend_count; }
      set { _page_friend_count = value; }
    }
    /// <summary>
    /// Optional and omitted when 0, so an absent total_page reads back as 0.
    /// </summary>
    private int _total_page = default(int);
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"total_page", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int total_page
    {
      get { return _total_page; }
      set { _total_page = value; }
    }
    /// <summary>
    /// Holds unknown-tag data for this message, created lazily like the other contracts' extension
    /// objects.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
