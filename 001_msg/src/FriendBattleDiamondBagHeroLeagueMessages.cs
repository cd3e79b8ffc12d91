#pragma warning disable CS1591, CS0612, CS3021
namespace msg
{
  /// <summary>
  /// Carries the answer to a friend battle attack: a status code that is always present, an
  /// optional nested attack record and a diamond cost.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSFriendBattleAttackRes")]
  [global::System.Serializable]
  public class CSFriendBattleAttackRes : global::ProtoBuf.IExtensible
  {
    private int _result;
    /// <summary>
    /// Because the field is required, it is written even when it is 0. Field 1 as a varint gets the
    /// tag byte (1&lt;&lt;3)|0 = 8, so result = 0 goes out as the two bytes 8, 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// When this is null, nothing is written for field 2, and the reader's copy also stays null.
    /// Code that reads attack_info must check for null before it uses it.
    /// </summary>
    private AttackInfo _attack_info;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"attack_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AttackInfo attack_info
    {
      get { return _attack_info; }
      set { _attack_info = value; }
    }
    /// <summary>
    /// A value equal to DefaultValue(0) is not written. A receiver therefore reads 0 both when no
    /// diamonds were consumed and when the field was never sent.
    /// </summary>
    private int _consume_diamonds;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"consume_diamonds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int consume_diamonds
    {
      get { return _consume_diamonds; }
      set { _consume_diamonds = value; }
    }
    /// <summary>
    /// Holds the bytes of any fields with numbers this class does not declare, so that sending the
    /// message on again keeps them. The same pattern appears in every class below.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Passes the slot by ref, so the helper can create and store an extension object on first
    /// demand. With createIfMissing false and no unknown data, the result stays null.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Asks for one page of friend battle entries, optionally filtered by the unread flag. The paging
  /// fields use numbers 10 to 12, leaving a gap after field 1.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSFriendBattleGetFriendsReq")]
  [global::System.Serializable]
  public class CSFriendBattleGetFriendsReq : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// false matches the default, so it is not written; only a true value puts field 1 on the wire.
    /// </summary>
    private bool _unread_only = default(bool);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"unread_only", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(default(bool))]
    public bool unread_only
    {
      get { return _unread_only; }
      set { _unread_only = value; }
    }
    private int _page_index;
    /// <summary>
    /// The wire identity is the number 10, not the property name, so renaming is harmless but
    /// renumbering breaks older peers. Field 10 as a varint has the tag (10&lt;&lt;3)|0 = 80, still
    /// a single byte.
    /// </summary>
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"page_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int page_index
    {
      get { return _page_index; }
      set { _page_index = value; }
    }
    /// <summary>
    /// The initializer and DefaultValue(10) must agree. A page_size of 10 is not written, and the
    /// receiver's fresh instance already holds 10, so it reads 10. A page_size of 0 differs from
    /// the default, so it is written and arrives as 0.
    /// </summary>
    private int _page_size = 10;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"page_size", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(10)]
    public int page_size
    {
      get { return _page_size; }
      set { _page_size = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Returns the page of friend entries and repeats the request's unread_only, page_index and
  /// page_size under the same field numbers, adding total_page as field 12.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSFriendBattleGetFriendsRes")]
  [global::System.Serializable]
  public class CSFriendBattleGetFriendsRes : global::ProtoBuf.IExtensible
  {
    private int _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    private bool _unread_only;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"unread_only", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(default(bool))]
    public bool unread_only
    {
      get { return _unread_only; }
      set { _unread_only = value; }
    }
    /// <summary>
    /// The list has only a getter and is created with the object, so it is never null. When
    /// reading, protobuf-net appends to this existing list. When writing, each element becomes its
    /// own length-delimited entry with tag (3&lt;&lt;3)|2 = 26, and an empty list writes nothing.
    /// </summary>
    private readonly global::System.Collections.Generic.List<FriendBattleInfo> _friends_battle_info = new global::System.Collections.Generic.List<FriendBattleInfo>();
    [global::ProtoBuf.ProtoMember(3, Name=@"friends_battle_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<FriendBattleInfo> friends_battle_info
    {
      get { return _friends_battle_info; }
    }

    private int _page_index;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"page_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int page_index
    {
      get { return _page_index; }
      set { _page_index = value; }
    }
    private int _page_size = 10;
    /// <summary>
    /// Same rule as in the request: 10 is left off the wire and restored by the initializer on the
    /// other side.
    /// </summary>
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"page_size", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(10)]
    public int page_size
    {
      get { return _page_size; }
      set { _page_size = value; }
    }
    private int _total_page;
    /// <summary>
    /// A total_page of 0 is not sent, so a receiver cannot tell "zero pages" from "field absent".
    /// </summary>
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"total_page", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int total_page
    {
      get { return _total_page; }
      set { _total_page = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Reports a recharge count as its only field. The field is required, so it is written even when
  /// the count is 0.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSDiamondRechargeReportReq")]
  [global::System.Serializable]
  public class CSDiamondRechargeReportReq : global::ProtoBuf.IExtensible
  {
    private int _recharge_count;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"recharge_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int recharge_count
    {
      get { return _recharge_count; }
      set { _recharge_count = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  [global::ProtoBuf.ProtoContract(Name=@"CSDiamondRechargeReportRes")]
  [global::System.Serializable]
  public class CSDiamondRechargeReportRes : global::ProtoBuf.IExtensible
  {
    private int _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// Getter-only list of statistic records, filled by appending while reading and never null. An
    /// empty list sends no field 2 at all.
    /// </summary>
    private readonly global::System.Collections.Generic.List<DiamondRechargeStatistic> _recharge_stat = new global::System.Collections.Generic.List<DiamondRechargeStatistic>();
    [global::ProtoBuf.ProtoMember(2, Name=@"recharge_stat", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<DiamondRechargeStatistic> recharge_stat
    {
      get { return _recharge_stat; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Carries one required balance. Negative values are legal for the int, but under TwosComplement
  /// they take ten varint bytes.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSDiamondChangeNotifyReq")]
  [global::System.Serializable]
  public class CSDiamondChangeNotifyReq : global::ProtoBuf.IExtensible
  {
    private int _balance;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"balance", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int balance
    {
      get { return _balance; }
      set { _balance = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Groups three required ints that are always written. Even an all-zero instance takes six bytes:
  /// three one-byte tags (8, 16, 24), each followed by a zero.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"HeroInfo")]
  [global::System.Serializable]
  public class HeroInfo : global::ProtoBuf.IExtensible
  {
    private int _hero_data;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"hero_data", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int hero_data
    {
      get { return _hero_data; }
      set { _hero_data = value; }
    }
    private int _lvl;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"lvl", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int lvl
    {
      get { return _lvl; }
      set { _lvl = value; }
    }
    private int _star;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"star", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int star
    {
      get { return _star; }
      set { _star = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Declares no fields. With no stored extension data, the instance serializes to an empty body,
  /// so the message type alone carries the request.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSBagInfoReq")]
  [global::System.Serializable]
  public class CSBagInfoReq : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Returns the bag snapshot: a required currency amount, the item list, and an optional count of
  /// currency purchases for the day.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSBagInfoRes")]
  [global::System.Serializable]
  public class CSBagInfoRes : global::ProtoBuf.IExtensible
  {
    private int _currency;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"currency", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int currency
    {
      get { return _currency; }
      set { _currency = value; }
    }
    /// <summary>
    /// Read-only list reference: callers add or clear items but cannot replace the list. While
    /// reading, entries are appended to whatever the list already holds.
    /// </summary>
    private readonly global::System.Collections.Generic.List<BagItem> _items = new global::System.Collections.Generic.List<BagItem>();
    [global::ProtoBuf.ProtoMember(2, Name=@"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<BagItem> items
    {
      get { return _items; }
    }

    private int _buy_currency_times_today;
    /// <summary>
    /// Field number 3 here. The same name is field 5 in CSBagCurrencyBuyRes, because each contract
    /// has its own number space.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"buy_currency_times_today", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int buy_currency_times_today
    {
      get { return _buy_currency_times_today; }
      set { _buy_currency_times_today = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Wraps one required bag change record, written as a length-delimited field 1 with tag
  /// (1&lt;&lt;3)|2 = 10.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSUpdateBagNtf")]
  [global::System.Serializable]
  public class CSUpdateBagNtf : global::ProtoBuf.IExtensible
  {
    private CSBagUpdate _bagchange;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"bagchange", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public CSBagUpdate bagchange
    {
      get { return _bagchange; }
      set { _bagchange = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Sends one required int value under field 1.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSRecruitHeroReq")]
  [global::System.Serializable]
  public class CSRecruitHeroReq : global::ProtoBuf.IExtensible
  {
    private int _hero_data;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"hero_data", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int hero_data
    {
      get { return _hero_data; }
      set { _hero_data = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Status is required, and the remaining fields are optional. All the ints default to 0 and are
  /// skipped on the wire when 0, and bag is skipped when null.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSRecruitHeroRes")]
  [global::System.Serializable]
  public class CSRecruitHeroRes : global::ProtoBuf.IExtensible
  {
    private int _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// The explicit default(int) is the same 0 the field would get anyway, and it matches
    /// DefaultValue, so an unsent value reads back as 0.
    /// </summary>
    private int _data = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"data", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int data
    {
      get { return _data; }
      set { _data = value; }
    }
    private int _lvl = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"lvl", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int lvl
    {
      get { return _lvl; }
      set { _lvl = value; }
    }
    private int _star = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"star", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int star
    {
      get { return _star; }
      set { _star = value; }
    }
    private CSBagUpdate _bag;
    /// <summary>
    /// Optional nested bag change, reusing the CSBagUpdate type that CSUpdateBagNtf carries as
    /// required. Null here means field 5 is absent.
    /// </summary>
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"bag", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public CSBagUpdate bag
    {
      get { return _bag; }
      set { _bag = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Has no fields of its own; the message type alone carries the request.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSHeroInfoReq")]
  [global::System.Serializable]
  public class CSHeroInfoReq : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Returns a required status and a list of HeroGrowthInfo records.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSHeroInfoRes")]
  [global::System.Serializable]
  public class CSHeroInfoRes : global::ProtoBuf.IExtensible
  {
    private int _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// Never null. An empty list writes nothing for field 2, and the receiver then sees an empty
    /// list rather than null.
    /// </summary>
    private readonly global::System.Collections.Generic.List<HeroGrowthInfo> _heros = new global::System.Collections.Generic.List<HeroGrowthInfo>();
    [global::ProtoBuf.ProtoMember(2, Name=@"heros", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<HeroGrowthInfo> heros
    {
      get { return _heros; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Names a prop id and a count, both required and so always written, even as 0.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSSalePropReq")]
  [global::System.Serializable]
  public class CSSalePropReq : global::ProtoBuf.IExtensible
  {
    private int _propid;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"propid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int propid
    {
      get { return _propid; }
      set { _propid = value; }
    }
    private int _num;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int num
    {
      get { return _num; }
      set { _num = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Answers a sale. propid and num move to fields 4 and 5 here, unlike fields 1 and 2 in the
  /// request, so peers must match numbers per message, not per name.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSSalePropRes")]
  [global::System.Serializable]
  public class CSSalePropRes : global::ProtoBuf.IExtensible
  {
    private int _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    private int _currency_delta = default(int);
    /// <summary>
    /// A negative delta is written as a sign-extended 64-bit varint. For example, -5 takes ten
    /// bytes after the tag byte 16, while +5 takes one.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"currency_delta", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int currency_delta
    {
      get { return _currency_delta; }
      set { _currency_delta = value; }
    }
    private int _currency = default(int);
    /// <summary>
    /// Zero is not sent, so an absent currency and a currency of 0 read back the same.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"currency", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int currency
    {
      get { return _currency; }
      set { _currency = value; }
    }
    private int _propid;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"propid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int propid
    {
      get { return _propid; }
      set { _propid = value; }
    }
    private int _num;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int num
    {
      get { return _num; }
      set { _num = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Has the same shape and numbers as CSSalePropReq under a different contract name, so the two
  /// are separate message types that must not be swapped.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSDeductPropReq")]
  [global::System.Serializable]
  public class CSDeductPropReq : global::ProtoBuf.IExtensible
  {
    private int _propid;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"propid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int propid
    {
      get { return _propid; }
      set { _propid = value; }
    }
    private int _num;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int num
    {
      get { return _num; }
      set { _num = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Holds only a required status code, always written even when 0.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSDeductPropRes")]
  [global::System.Serializable]
  public class CSDeductPropRes : global::ProtoBuf.IExtensible
  {
    private int _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Has no fields of its own; sending it alone asks for the purchase.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSBagCurrencyBuyReq")]
  [global::System.Serializable]
  public class CSBagCurrencyBuyReq : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Reports a purchase: a required status plus four optional ints. Every optional int is skipped
  /// on the wire when it is 0.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSBagCurrencyBuyRes")]
  [global::System.Serializable]
  public class CSBagCurrencyBuyRes : global::ProtoBuf.IExtensible
  {
    private int _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    private int _currency = default(int);
    /// <summary>
    /// This field uses separate ProtoMember and DefaultValue attribute lines, but the effect is the
    /// same: 0 is not written.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"currency", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int currency
    {
      get { return _currency; }
      set { _currency = value; }
    }
    private int _diamond_balance = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"diamond_balance", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int diamond_balance
    {
      get { return _diamond_balance; }
      set { _diamond_balance = value; }
    }
    private int _multiple = default(int);
    /// <summary>
    /// Read back as 0 when absent, so a receiver cannot tell a missing value from 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"multiple", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int multiple
    {
      get { return _multiple; }
      set { _multiple = value; }
    }
    private int _buy_currency_times_today;
    /// <summary>
    /// Field 5 here but field 3 in CSBagInfoRes. Copying between the two types must go by property,
    /// not by field number.
    /// </summary>
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"buy_currency_times_today", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int buy_currency_times_today
    {
      get { return _buy_currency_times_today; }
      set { _buy_currency_times_today = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Sends a required byte array. It is carried as raw length-delimited bytes and is not decoded to
  /// text here.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSLeagueVisitReq")]
  [global::System.Serializable]
  public class CSLeagueVisitReq : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The getter and setter hand over the array reference itself, so changing the array after
    /// assigning it also changes what this message serializes.
    /// </summary>
    private byte[] _openid;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"openid", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public byte[] openid
    {
      get { return _openid; }
      set { _openid = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Returns a required status and an optional nested ScoutInfo that stays null when field 2 is
  /// absent.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSLeagueVisitRes")]
  [global::System.Serializable]
  public class CSLeagueVisitRes : global::ProtoBuf.IExtensible
  {
    private int _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    private ScoutInfo _scout_info;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"scout_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public ScoutInfo scout_info
    {
      get { return _scout_info; }
      set { _scout_info = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Pairs a resource type with a count, both required, and is used as the element type of
  /// CSLeagueGetAwardInfoRes.award_list.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"LeagueAwardInfo")]
  [global::System.Serializable]
  public class LeagueAwardInfo : global::ProtoBuf.IExtensible
  {
    private int _award_resource_type;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"award_resource_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int award_resource_type
    {
      get { return _award_resource_type; }
      set { _award_resource_type = value; }
    }
    private int _award_resource_count;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"award_resource_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int award_resource_count
    {
      get { return _award_resource_count; }
      set { _award_resource_count = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Has no fields of its own; the reply comes back as CSLeagueGetAwardInfoRes.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSLeagueGetAwardInfoReq")]
  [global::System.Serializable]
  public class CSLeagueGetAwardInfoReq : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Returns the award list together with optional award_time, rank, rank_demote and
  /// season_end_time values. Any of these that are 0 are left off the wire.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CSLeagueGetAwardInfoRes")]
  [global::System.Serializable]
  public class CSLeagueGetAwardInfoRes : global::ProtoBuf.IExtensible
  {
    private int _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// Never null and appended to while reading. Each LeagueAwardInfo becomes a separate field 2
    /// entry with tag 18.
    /// </summary>
    private readonly global::System.Collections.Generic.List<LeagueAwardInfo> _award_list = new global::System.Collections.Generic.List<LeagueAwardInfo>();
    [global::ProtoBuf.ProtoMember(2, Name=@"award_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<LeagueAwardInfo> award_list
    {
      get { return _award_list; }
    }

    private int _award_time;
    /// <summary>
    /// award_time, rank and rank_demote all follow the same rule: 0 is not written and reads back
    /// as 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"award_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int award_time
    {
      get { return _award_time; }
      set { _award_time = value; }
    }
    private int _rank;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int rank
    {
      get { return _rank; }
      set { _rank = value; }
    }
    private int _rank_demote;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"rank_demote", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int rank_demote
    {
      get { return _rank_demote; }
      set { _rank_demote = value; }
    }
    private uint _season_end_time = default(uint);
    /// <summary>
    /// For a uint, TwosComplement is a plain unsigned varint with no sign extension. Values take at
    /// most five bytes; for example, 300 encodes as 0xAC 0x02 after the tag byte 48.
    /// </summary>
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"season_end_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(uint))]
    public uint season_end_time
    {
      get { return _season_end_time; }
      set { _season_end_time = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

}
