/*
 * Defines the protobuf-net message contracts for home-screen traffic: friend entries for a league
 * ranking and for help, an experience update, and request/response pairs for loading the home,
 * arranging home units, creating a building and ending building construction. Each class pairs a
 * private backing field with a public property whose ProtoMember attribute fixes the wire tag, the
 * encoding, and whether a value equal to its default is written. Requests and responses are
 * separate types and share no state. Responses nest smaller messages, such as CSExpUpdate,
 * resource lists and speed-up records, as length-prefixed submessages. Every class implements
 * IExtensible, so fields with tags it does not declare are kept through a decode and re-encode.
 */
namespace msg
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using ProtoBuf;
    
    
    /// <summary>
    /// One friend's row in a league ranking. Only openid (tag 1) and victory_point (tag 2) are
    /// marked required. Those two are written even when they hold default values, so a
    /// victory_point of 0 still costs a tag on the wire, while every other member is skipped when
    /// it equals its DefaultValue.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="FriendLeagueRankInfo")]
    public class FriendLeagueRankInfo : IExtensible
    {
        
        /// <summary>
        /// Raw bytes, not text; encoded as a length-prefixed bytes field, so any byte values
        /// round-trip. The setter stores the reference it is given, so later changes to the
        /// caller's array are visible here.
        /// </summary>
        private byte[] _openid;
        
        private int _victory_point;
        
        /// <summary>
        /// Starts as the empty string to match DefaultValue("") on the property. A message without
        /// tag 4 therefore decodes to "" rather than null, and an unchanged value is not sent.
        /// </summary>
        private string _nickname = "";
        
        private string _portait_url = "";
        
        private int _friend_type;
        
        private int _exp;
        
        private int _league_rank;
        
        /// <summary>
        /// Unsigned, so with TwosComplement it is a plain varint and can never arrive negative; 0
        /// is the default and is not written.
        /// </summary>
        private uint _last_time_victory_point;
        
        /// <summary>
        /// Held as a uint, not a bool, so any unsigned value survives decoding; readers should not
        /// assume it is limited to 0 or 1.
        /// </summary>
        private uint _is_league_rank_vaild;
        
        private int _attack_wins_this_season;
        
        private int _defend_wins_this_season;
        
        /// <summary>
        /// Filled lazily by Extensible.GetExtensionObject. It stays null until protobuf-net meets a
        /// tag this class does not declare, or until a caller asks for it with createIfMissing set
        /// to true.
        /// </summary>
        private IExtension extensionObject;
        
        /// <summary>
        /// Tag 1 and required. The tag number, not the property name, identifies the field on the
        /// wire, so renaming the property is harmless but changing the number breaks agreement with
        /// the peer.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="openid", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public byte[] openid
        {
            get
            {
                return this._openid;
            }
            set
            {
                this._openid = value;
            }
        }
        
        /// <summary>
        /// TwosComplement writes a negative int as a ten-byte varint: -1 costs ten bytes while 1
        /// costs one. Because the field is required, a value of 0 is still written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired=true, Name="victory_point", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public int victory_point
        {
            get
            {
                return this._victory_point;
            }
            set
            {
                this._victory_point = value;
            }
        }
        
        /// <summary>
        /// Tag 3 is placed before nickname's tag 4 even though the backing fields are declared in
        /// another order. protobuf-net writes members in ascending tag order, so declaration order
        /// has no effect on the bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired=false, Name="friend_type", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int friend_type
        {
            get
            {
                return this._friend_type;
            }
            set
            {
                this._friend_type = value;
            }
        }
        
        [global::ProtoBuf.ProtoMember(4, IsRequired=false, Name="nickname", DataFormat=global::ProtoBuf.DataFormat.Default), DefaultValue("")]
        public string nickname
        {
            get
            {
                return this._nickname;
            }
            set
            {
                this._nickname = value;
            }
        }
        
        [global::ProtoBuf.ProtoMember(5, IsRequired=false, Name="portait_url", DataFormat=global::ProtoBuf.DataFormat.Default), DefaultValue("")]
        public string portait_url
        {
            get
            {
                return this._portait_url;
            }
            set
            {
                this._portait_url = value;
            }
        }
        
        [global::ProtoBuf.ProtoMember(6, IsRequired=false, Name="exp", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int exp
        {
            get
            {
                return this._exp;
            }
            set
            {
                this._exp = value;
            }
        }
        
        [global::ProtoBuf.ProtoMember(7, IsRequired=false, Name="league_rank", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int league_rank
        {
            get
            {
                return this._league_rank;
            }
            set
            {
                this._league_rank = value;
            }
        }
        
        /// <summary>
        /// A uint with DefaultValue((uint)0); the cast makes the default the same type as the
        /// property, so an unchanged 0 compares equal and is skipped.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, IsRequired=false, Name="last_time_victory_point", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(((uint)(0)))]
        public uint last_time_victory_point
        {
            get
            {
                return this._last_time_victory_point;
            }
            set
            {
                this._last_time_victory_point = value;
            }
        }
        
        /// <summary>
        /// Same encoding as last_time_victory_point: plain varint, with 0 left off the wire and
        /// restored from the field's initial state on decode.
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, IsRequired=false, Name="is_league_rank_vaild", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(((uint)(0)))]
        public uint is_league_rank_vaild
        {
            get
            {
                return this._is_league_rank_vaild;
            }
            set
            {
                this._is_league_rank_vaild = value;
            }
        }
        
        /// <summary>
        /// Counts share one pattern: an int default of 0 that is not written, and a negative value,
        /// if ever set, that is sent as ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(10, IsRequired=false, Name="attack_wins_this_season", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int attack_wins_this_season
        {
            get
            {
                return this._attack_wins_this_season;
            }
            set
            {
                this._attack_wins_this_season = value;
            }
        }
        
        /// <summary>
        /// Tag 11 is the highest tag in this class; a new member needs a number above it or one not
        /// used here.
        /// </summary>
        [global::ProtoBuf.ProtoMember(11, IsRequired=false, Name="defend_wins_this_season", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int defend_wins_this_season
        {
            get
            {
                return this._defend_wins_this_season;
            }
            set
            {
                this._defend_wins_this_season = value;
            }
        }
        
        /// <summary>
        /// Explicit interface implementation, so it is reachable only through an IExtensible
        /// reference. protobuf-net calls it to store unknown fields while reading and to write them
        /// back out while serializing.
        /// </summary>
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
    
    /// <summary>
    /// A friend entry for the help feature. Only openid is required, so every other member is
    /// absent from the wire when it equals its default. The flag-like members are ints, not bools.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="FriendHelpInfo")]
    public class FriendHelpInfo : IExtensible
    {
        
        /// <summary>
        /// Same handling as FriendLeagueRankInfo's openid: length-prefixed bytes, and the reference
        /// is stored as given.
        /// </summary>
        private byte[] _openid;
        
        private string _nickname = "";
        
        private string _portait_url = "";
        
        private int _friend_type;
        
        private int _exp;
        
        /// <summary>
        /// Both additions are plain ints; a negative value is allowed by the type and costs ten
        /// bytes under TwosComplement.
        /// </summary>
        private int _attack_addition;
        
        private int _defense_addition;
        
        private int _base_help_cost;
        
        /// <summary>
        /// The three is_* members below are ints defaulting to 0. Any non-zero value is sent
        /// exactly as set, and the type does not restrict it to 1.
        /// </summary>
        private int _is_help_able;
        
        private int _is_help_free;
        
        private int _is_awake_able;

        /// <summary>
        /// A per-day count as its name reads; 0 is the default and is not written.
        /// </summary>
        private int _today_buy_help_times;
        
        private IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="openid", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public byte[] openid
        {
            get
            {
                return this._openid;
            }
            set
            {
                this._openid = value;
            }
        }
        
        [global::ProtoBuf.ProtoMember(2, IsRequired=false, Name="friend_type", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int friend_type
        {
            get
            {
                return this._friend_type;
            }
            set
            {
                this._friend_type = value;
            }
        }
        
        [global::ProtoBuf.ProtoMember(3, IsRequired=false, Name="nickname", DataFormat=global::ProtoBuf.DataFormat.Default), DefaultValue("")]
        public string nickname
        {
            get
            {
                return this._nickname;
            }
            set
            {
                this._nickname = value;
            }
        }
        
        [global::ProtoBuf.ProtoMember(4, IsRequired=false, Name="portait_url", DataFormat=global::ProtoBuf.DataFormat.Default), DefaultValue("")]
        public string portait_url
        {
            get
            {
                return this._portait_url;
            }
            set
            {
                this._portait_url = value;
            }
        }
        
        [global::ProtoBuf.ProtoMember(5, IsRequired=false, Name="exp", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int exp
        {
            get
            {
                return this._exp;
            }
            set
            {
                this._exp = value;
            }
        }
        
        [global::ProtoBuf.ProtoMember(6, IsRequired=false, Name="attack_addition", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int attack_addition
        {
            get
            {
                return this._attack_addition;
            }
            set
            {
                this._attack_addition = value;
            }
        }
        
        [global::ProtoBuf.ProtoMember(7, IsRequired=false, Name="defense_addition", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int defense_addition
        {
            get
            {
                return this._defense_addition;
            }
            set
            {
                this._defense_addition = value;
            }
        }

        /// <summary>
        /// Declared between tags 7 and 8 but carries tag 12. On the wire it comes after
        /// today_buy_help_times (tag 11), because members are written in tag order.
        /// </summary>
        [global::ProtoBuf.ProtoMember(12, IsRequired=false, Name="base_help_cost", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int base_help_cost
        {
            get
            {
                return this._base_help_cost;
            }
            set
            {
                this._base_help_cost = value;
            }
        }

        /// <summary>
        /// Tag 8 is paired with the is_help_able field; the names on attribute and property match,
        /// so the contract name seen by other protobuf tools is the same string.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, IsRequired=false, Name="is_help_able", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int is_help_able
        {
            get
            {
                return this._is_help_able;
            }
            set
            {
                this._is_help_able = value;
            }
        }
        
        [global::ProtoBuf.ProtoMember(9, IsRequired=false, Name="is_help_free", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int is_help_free
        {
            get
            {
                return this._is_help_free;
            }
            set
            {
                this._is_help_free = value;
            }
        }
        
        [global::ProtoBuf.ProtoMember(10, IsRequired=false, Name="is_awake_able", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int is_awake_able
        {
            get
            {
                return this._is_awake_able;
            }
            set
            {
                this._is_awake_able = value;
            }
        }
        
        /// <summary>
        /// Tag 11. Together with base_help_cost at 12, the tags in this class run from 1 to 12 with
        /// no gaps.
        /// </summary>
        [global::ProtoBuf.ProtoMember(11, IsRequired=false, Name="today_buy_help_times", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int today_buy_help_times
        {
            get
            {
                return this._today_buy_help_times;
            }
            set
            {
                this._today_buy_help_times = value;
            }
        }
        
        /// <summary>
        /// Lets unknown tags sent by the peer be held in extensionObject instead of being
        /// discarded.
        /// </summary>
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
    
    #region SC_LoadHome
    /// <summary>
    /// Carries a change and a total with different widths: exp_delta is an int while exp is a long.
    /// It is nested in CSCreateBuildingRes as exp_update and is written there as a length-prefixed
    /// submessage.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="CSExpUpdate")]
    public class CSExpUpdate : IExtensible
    {
        
        /// <summary>
        /// Signed, so a negative delta fits; an int value of 0 is not written.
        /// </summary>
        private int _exp_delta;
        
        /// <summary>
        /// A long, unlike the int exp in CSLoadHomeRes and the friend types; copying this value
        /// into those fields needs an explicit cast in C#.
        /// </summary>
        private long _exp;
        
        private IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="exp_delta", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int exp_delta
        {
            get
            {
                return this._exp_delta;
            }
            set
            {
                this._exp_delta = value;
            }
        }
        
        /// <summary>
        /// DefaultValue(0L) is a long literal matching the property type; an unchanged total of 0
        /// is not sent, and the decoder keeps the field's initial 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired=false, Name="exp", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0L)]
        public long exp
        {
            get
            {
                return this._exp;
            }
            set
            {
                this._exp = value;
            }
        }
        
        /// <summary>
        /// Extension storage works the same way as in the other messages here.
        /// </summary>
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
    
    /// <summary>
    /// Request to load the home. Both members are optional, so an object left untouched serializes
    /// to zero bytes apart from any extension data.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="CSLoadHomeReq")]
    public class CSLoadHomeReq : IExtensible
    {
        /// <summary>
        /// Initialized to the same value as DefaultValue on the property: 16777215, which is
        /// 0xFFFFFF, the low 24 bits set. Because they match, a request left unchanged sends no tag
        /// 1, and a decoder that finds no tag 1 also ends at 16777215. If only one of the two is
        /// edited, a default request is decoded as the other number.
        /// </summary>
        private int _load_flags = 16777215;
        /// <summary>
        /// Defaults to 0; 0 is not written.
        /// </summary>
        private int _reason;
        private IExtension extensionObject;
        
        /// <summary>
        /// Setting load_flags to 0 makes it differ from the default, so tag 1 is written with value
        /// 0. The receiver then reads 0, not 16777215.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="load_flags", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(16777215)]
        public int load_flags
        {
            get
            {
                return this._load_flags;
            }
            set
            {
                this._load_flags = value;
            }
        }
        
        [global::ProtoBuf.ProtoMember(2, IsRequired=false, Name="reason", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int reason
        {
            get
            {
                return this._reason;
            }
            set
            {
                this._reason = value;
            }
        }
        
        /// <summary>
        /// Unknown tags on a request are kept here and re-sent if the same object is serialized
        /// again.
        /// </summary>
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
    
    /// <summary>
    /// Reply to a home load. Only result (tag 1) is required. Scalar members are skipped when they
    /// hold their defaults, lists are skipped when empty, and nested messages are skipped when
    /// null. No member uses tag 7 or 8; fields arriving with those tags land in extensionObject.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="CSLoadHomeRes")]
    public class CSLoadHomeRes : IExtensible
    {
        private int _result;
        /// <summary>
        /// Unlike the request, this starts at 0 with DefaultValue(0), so a reply without tag 15
        /// reads as 0, not as the request's 16777215.
        /// </summary>
        private int _load_flags;
        private int _reason; 

        private string _nickname = "";
        private string _portait_url = "";
        /// <summary>
        /// An int here, while CSExpUpdate.exp is a long.
        /// </summary>
        private int _exp;
        private int _victory_point;
        private int _npc_matchmaking_score;
        private int _resbase_matchmaking_score;
        /// <summary>
        /// Created once and never replaced, so the list is never null and starts empty.
        /// protobuf-net adds decoded items to this instance, and decoding into an object that
        /// already holds items appends to them rather than clearing them.
        /// </summary>
        private readonly List<Resource> _ress = new List<Resource>();
        /// <summary>
        /// Null until set or decoded; a null value writes no tag 17.
        /// </summary>
        private HomeMapInfo _home_map_info;
        private readonly List<Troop> _troops = new List<Troop>();
        private readonly List<Research> _researchs = new List<Research>();
        private readonly List<Hero> _heros = new List<Hero>();
        /// <summary>
        /// An int with default 0, written at tag 12.
        /// </summary>
        private int _next_build_index;
        
        /// <summary>
        /// The three speed-up records are independent nested messages at tags 18, 19 and 20; each
        /// stays null when its tag is absent.
        /// </summary>
        private FreeSpeedUp _building_speedup;
        private FreeSpeedUp _research_speedup;
        private FreeSpeedUp _troop_speedup;

        /// <summary>
        /// Unsigned value at tag 21, the highest tag in the class; 0 is not written.
        /// </summary>
        private uint _daily_count_next_reset_time;
        private IExtension extensionObject;
        
        /// <summary>
        /// Required, so result is written even when it is 0; it is the only member that always
        /// appears on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="result", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get
            {
                return this._result;
            }
            set
            {
                this._result = value;
            }
        }
        
        /// <summary>
        /// Tags 15 and 16 are placed after 14 although the properties sit near the top of the
        /// class; position in source does not affect encoding.
        /// </summary>
        [global::ProtoBuf.ProtoMember(15, IsRequired=false, Name="load_flags", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int load_flags
        {
            get
            {
                return this._load_flags;
            }
            set
            {
                this._load_flags = value;
            }
        }
        
        [global::ProtoBuf.ProtoMember(16, IsRequired=false, Name="reason", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int reason
        {
            get
            {
                return this._reason;
            }
            set
            {
                this._reason = value;
            }
        }
        
        /// <summary>
        /// Tag 2 follows result directly; the string default "" matches the field initializer, so
        /// an absent tag gives "" and not null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired=false, Name="nickname", DataFormat=global::ProtoBuf.DataFormat.Default), DefaultValue("")]
        public string nickname
        {
            get
            {
                return this._nickname;
            }
            set
            {
                this._nickname = value;
            }
        }
        
        [global::ProtoBuf.ProtoMember(3, IsRequired=false, Name="portait_url", DataFormat=global::ProtoBuf.DataFormat.Default), DefaultValue("")]
        public string portait_url
        {
            get
            {
                return this._portait_url;
            }
            set
            {
                this._portait_url = value;
            }
        }
        
        [global::ProtoBuf.ProtoMember(4, IsRequired=false, Name="exp", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int exp
        {
            get
            {
                return this._exp;
            }
            set
            {
                this._exp = value;
            }
        }
        
        [global::ProtoBuf.ProtoMember(5, IsRequired=false, Name="victory_point", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int victory_point
        {
            get
            {
                return this._victory_point;
            }
            set
            {
                this._victory_point = value;
            }
        }
        
        /// <summary>
        /// Both matchmaking scores are ints defaulting to 0 and are sent only when non-zero.
        /// </summary>
        [global::ProtoBuf.ProtoMember(13, IsRequired=false, Name="npc_matchmaking_score", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int npc_matchmaking_score
        {
            get
            {
                return this._npc_matchmaking_score;
            }
            set
            {
                this._npc_matchmaking_score = value;
            }
        }
        
        [global::ProtoBuf.ProtoMember(14, IsRequired=false, Name="resbase_matchmaking_score", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int resbase_matchmaking_score
        {
            get
            {
                return this._resbase_matchmaking_score;
            }
            set
            {
                this._resbase_matchmaking_score = value;
            }
        }
        
        /// <summary>
        /// Repeated fields take neither IsRequired nor DefaultValue. An empty list writes no tag 6,
        /// so a receiver cannot tell an empty list from an absent one. There is no setter; callers
        /// add to the list the getter returns.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, Name="ress", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public List<Resource> ress
        {
            get
            {
                return this._ress;
            }
        }
        
        /// <summary>
        /// A reference type defaulting to null. Setting it to null omits tag 17, and code reading a
        /// decoded reply must check for null before using it.
        /// </summary>
        [global::ProtoBuf.ProtoMember(17, IsRequired=false, Name="home_map_info", DataFormat=global::ProtoBuf.DataFormat.Default), DefaultValue(null)]
        public HomeMapInfo home_map_info
        {
            get
            {
                return this._home_map_info;
            }
            set
            {
                this._home_map_info = value;
            }
        }
        
        /// <summary>
        /// Each Troop is written as its own tag-9 entry; item order in the list is the order on the
        /// wire and after decoding.
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, Name="troops", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public List<Troop> troops
        {
            get
            {
                return this._troops;
            }
        }
        
        /// <summary>
        /// Same list rules as troops: getter only, never null, appended to during decode.
        /// </summary>
        [global::ProtoBuf.ProtoMember(10, Name="researchs", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public List<Research> researchs
        {
            get
            {
                return this._researchs;
            }
        }
        
        /// <summary>
        /// Tag 11 and filled the same way as the other lists.
        /// </summary>
        [global::ProtoBuf.ProtoMember(11, Name="heros", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public List<Hero> heros
        {
            get
            {
                return this._heros;
            }
        }
        
        /// <summary>
        /// Null when the reply has no tag 18; not created automatically on access.
        /// </summary>
        [global::ProtoBuf.ProtoMember(18, IsRequired=false, Name="building_speedup", DataFormat=global::ProtoBuf.DataFormat.Default), DefaultValue(null)]
        public FreeSpeedUp building_speedup
        {
            get
            {
                return this._building_speedup;
            }
            set
            {
                this._building_speedup = value;
            }
        }
        
        [global::ProtoBuf.ProtoMember(19, IsRequired=false, Name="research_speedup", DataFormat=global::ProtoBuf.DataFormat.Default), DefaultValue(null)]
        public FreeSpeedUp research_speedup
        {
            get
            {
                return this._research_speedup;
            }
            set
            {
                this._research_speedup = value;
            }
        }
        
        [global::ProtoBuf.ProtoMember(20, IsRequired=false, Name="troop_speedup", DataFormat=global::ProtoBuf.DataFormat.Default), DefaultValue(null)]
        public FreeSpeedUp troop_speedup
        {
            get
            {
                return this._troop_speedup;
            }
            set
            {
                this._troop_speedup = value;
            }
        }
        
        /// <summary>
        /// Declared after the speed-ups but uses tag 12, between heros (11) and
        /// npc_matchmaking_score (13).
        /// </summary>
        [global::ProtoBuf.ProtoMember(12, IsRequired=false, Name="next_build_index", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int next_build_index
        {
            get
            {
                return this._next_build_index;
            }
            set
            {
                this._next_build_index = value;
            }
        }
        
        /// <summary>
        /// A uint with a (uint)0 default, so the default's type matches the property.
        /// </summary>
        [global::ProtoBuf.ProtoMember(21, IsRequired=false, Name="daily_count_next_reset_time", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(((uint)(0)))]
        public uint daily_count_next_reset_time
        {
            get
            {
                return this._daily_count_next_reset_time;
            }
            set
            {
                this._daily_count_next_reset_time = value;
            }
        }
        
        /// <summary>
        /// Unknown tags in a home reply, including 7 and 8, are stored through this call.
        /// </summary>
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
    #endregion
    #region SC_ArrangeHome

    /// <summary>
    /// Request whose only payload is a list of CSHomeUnit entries; with an empty list it serializes
    /// to nothing.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="CSArrangeHomeReq")]
    public class CSArrangeHomeReq : IExtensible
    {
        
        /// <summary>
        /// Readonly and initialized here, so move_units never returns null and decoding adds to
        /// this same instance.
        /// </summary>
        private readonly List<CSHomeUnit> _move_units = new List<CSHomeUnit>();
        
        private IExtension extensionObject;
        
        /// <summary>
        /// Tag 1 here; the response below uses tag 2 for the same name, because its tag 1 is
        /// result.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name="move_units", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public List<CSHomeUnit> move_units
        {
            get
            {
                return this._move_units;
            }
        }
        
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
    
    /// <summary>
    /// Reply to an arrange request: a required result plus a list of CSHomeUnit entries.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="CSArrangeHomeRes")]
    public class CSArrangeHomeRes : IExtensible
    {
        
        /// <summary>
        /// Required; a result of 0 is still written.
        /// </summary>
        private int _result;
        
        private readonly List<CSHomeUnit> _move_units = new List<CSHomeUnit>();
        
        private IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="result", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get
            {
                return this._result;
            }
            set
            {
                this._result = value;
            }
        }
        
        /// <summary>
        /// Tag 2. Decoding a request's bytes as this type would read the request's tag 1 data as
        /// result, since the numbering differs.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name="move_units", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public List<CSHomeUnit> move_units
        {
            get
            {
                return this._move_units;
            }
        }
        
        /// <summary>
        /// Extension storage as in the other messages.
        /// </summary>
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
    #endregion
    
    #region SC_CreateBuilding
    /// <summary>
    /// Request to create a building. Every member is optional and defaults to 0 or false, so an
    /// untouched request encodes to zero bytes.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="CSCreateBuildingReq")]
    public class CSCreateBuildingReq : IExtensible
    {
        
        /// <summary>
        /// An int at tag 1, defaulting to 0; 0 is not written.
        /// </summary>
        private int _data;
        
        /// <summary>
        /// When x or y is 0 it is not written, and the receiver gets 0 back from the field's
        /// initial value, so 0 costs no bytes.
        /// </summary>
        private int _x;
        
        private int _y;
        
        /// <summary>
        /// Bools use DataFormat.Default and are written as a varint 0 or 1. false is the default,
        /// so only true produces a tag.
        /// </summary>
        private bool _instant_finish;
        
        private bool _buy_missing_res;
        
        /// <summary>
        /// Never null and appended to during decode; an empty list writes no tag 5.
        /// </summary>
        private readonly List<CSTxResDelta> _res_deltas = new List<CSTxResDelta>();
        
        private IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="data", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int data
        {
            get
            {
                return this._data;
            }
            set
            {
                this._data = value;
            }
        }
        
        [global::ProtoBuf.ProtoMember(2, IsRequired=false, Name="x", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int x
        {
            get
            {
                return this._x;
            }
            set
            {
                this._x = value;
            }
        }
        
        [global::ProtoBuf.ProtoMember(3, IsRequired=false, Name="y", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int y
        {
            get
            {
                return this._y;
            }
            set
            {
                this._y = value;
            }
        }
        
        [global::ProtoBuf.ProtoMember(4, IsRequired=false, Name="instant_finish", DataFormat=global::ProtoBuf.DataFormat.Default), DefaultValue(false)]
        public bool instant_finish
        {
            get
            {
                return this._instant_finish;
            }
            set
            {
                this._instant_finish = value;
            }
        }
        
        /// <summary>
        /// Tag 6, while res_deltas, declared after it, has tag 5; on the wire res_deltas comes
        /// first.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired=false, Name="buy_missing_res", DataFormat=global::ProtoBuf.DataFormat.Default), DefaultValue(false)]
        public bool buy_missing_res
        {
            get
            {
                return this._buy_missing_res;
            }
            set
            {
                this._buy_missing_res = value;
            }
        }
        
        /// <summary>
        /// Getter only; fill it by adding to the returned list.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, Name="res_deltas", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public List<CSTxResDelta> res_deltas
        {
            get
            {
                return this._res_deltas;
            }
        }
        
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
    
    /// <summary>
    /// Reply to a create-building request. Only result is required. instant_finish and
    /// buy_missing_res sit at tags 13 and 14 here, not at the request's 4 and 6, so values must be
    /// copied across by name, not by tag.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="CSCreateBuildingRes")]
    public class CSCreateBuildingRes : IExtensible
    {
        
        private int _result;
        
        private int _data;
        
        private int _lvl;
        
        private int _x;
        
        private int _y;
        
        /// <summary>
        /// Defaults to 0 and is sent only when non-zero.
        /// </summary>
        private int _build_index;
        
        private int _statue_property_index;

        /// <summary>
        /// Written at tag 12, between build_end_time (9) and instant_finish (13), although declared
        /// earlier.
        /// </summary>
        private int _boat_index;
        
        /// <summary>
        /// The three build times are unsigned and default to 0; a 0 value is not sent.
        /// </summary>
        private uint _build_start_time;
        
        private uint _build_end_time;
        /// <summary>
        /// Tag 15 is the highest tag in this class.
        /// </summary>
        private uint _build_time_len;
        
        /// <summary>
        /// Readonly list of CSTxResUpdate entries at tag 10; never null and empty until decoded or
        /// filled.
        /// </summary>
        private readonly List<CSTxResUpdate> _res_updates = new List<CSTxResUpdate>();
        
        /// <summary>
        /// A nested CSExpUpdate that stays null when tag 11 is absent.
        /// </summary>
        private CSExpUpdate _exp_update;
        
        /// <summary>
        /// Both bools default to false and are written only when true.
        /// </summary>
        private bool _instant_finish;
        
        private bool _buy_missing_res;
        
        private IExtension extensionObject;
        
        /// <summary>
        /// Required; result is always written, 0 included.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="result", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get
            {
                return this._result;
            }
            set
            {
                this._result = value;
            }
        }
        
        [global::ProtoBuf.ProtoMember(2, IsRequired=false, Name="data", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int data
        {
            get
            {
                return this._data;
            }
            set
            {
                this._data = value;
            }
        }
        
        [global::ProtoBuf.ProtoMember(3, IsRequired=false, Name="lvl", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int lvl
        {
            get
            {
                return this._lvl;
            }
            set
            {
                this._lvl = value;
            }
        }
        
        [global::ProtoBuf.ProtoMember(4, IsRequired=false, Name="x", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int x
        {
            get
            {
                return this._x;
            }
            set
            {
                this._x = value;
            }
        }
        
        [global::ProtoBuf.ProtoMember(5, IsRequired=false, Name="y", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int y
        {
            get
            {
                return this._y;
            }
            set
            {
                this._y = value;
            }
        }
        
        [global::ProtoBuf.ProtoMember(6, IsRequired=false, Name="build_index", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int build_index
        {
            get
            {
                return this._build_index;
            }
            set
            {
                this._build_index = value;
            }
        }
        
        [global::ProtoBuf.ProtoMember(7, IsRequired=false, Name="statue_property_index", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int statue_property_index
        {
            get
            {
                return this._statue_property_index;
            }
            set
            {
                this._statue_property_index = value;
            }
        }
        
        /// <summary>
        /// Tag 8, unsigned varint; with no tag 8 the value stays 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, IsRequired=false, Name="build_start_time", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(((uint)(0)))]
        public uint build_start_time
        {
            get
            {
                return this._build_start_time;
            }
            set
            {
                this._build_start_time = value;
            }
        }
        
        /// <summary>
        /// Tag 12 is placed between tags 8 and 9 in the source; encoding order still follows the
        /// numbers.
        /// </summary>
        [global::ProtoBuf.ProtoMember(12, IsRequired=false, Name="boat_index", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int boat_index
        {
            get
            {
                return this._boat_index;
            }
            set
            {
                this._boat_index = value;
            }
        }
        
        [global::ProtoBuf.ProtoMember(9, IsRequired=false, Name="build_end_time", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(((uint)(0)))]
        public uint build_end_time
        {
            get
            {
                return this._build_end_time;
            }
            set
            {
                this._build_end_time = value;
            }
        }
        
        /// <summary>
        /// Tag 15, a (uint)0 default; like the other times, it is absent when 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(15, IsRequired=false, Name="build_time_len", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(((uint)(0)))]
        public uint build_time_len
        {
            get
            {
                return this._build_time_len;
            }
            set
            {
                this._build_time_len = value;
            }
        }
        
        /// <summary>
        /// Tag 10; no setter, so a decoder or caller fills the existing list.
        /// </summary>
        [global::ProtoBuf.ProtoMember(10, Name="res_updates", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public List<CSTxResUpdate> res_updates
        {
            get
            {
                return this._res_updates;
            }
        }
        
        /// <summary>
        /// A null exp_update omits tag 11; readers must check for null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(11, IsRequired=false, Name="exp_update", DataFormat=global::ProtoBuf.DataFormat.Default), DefaultValue(null)]
        public CSExpUpdate exp_update
        {
            get
            {
                return this._exp_update;
            }
            set
            {
                this._exp_update = value;
            }
        }
        
        /// <summary>
        /// Tag 13 here versus tag 4 in CSCreateBuildingReq.
        /// </summary>
        [global::ProtoBuf.ProtoMember(13, IsRequired=false, Name="instant_finish", DataFormat=global::ProtoBuf.DataFormat.Default), DefaultValue(false)]
        public bool instant_finish
        {
            get
            {
                return this._instant_finish;
            }
            set
            {
                this._instant_finish = value;
            }
        }
        
        /// <summary>
        /// Tag 14 here versus tag 6 in the request.
        /// </summary>
        [global::ProtoBuf.ProtoMember(14, IsRequired=false, Name="buy_missing_res", DataFormat=global::ProtoBuf.DataFormat.Default), DefaultValue(false)]
        public bool buy_missing_res
        {
            get
            {
                return this._buy_missing_res;
            }
            set
            {
                this._buy_missing_res = value;
            }
        }
        
        /// <summary>
        /// Extension storage as elsewhere; unknown tags survive a decode and re-encode of this
        /// reply.
        /// </summary>
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
    #endregion
    #region SC_EndCreateBuilding
    /// <summary>
    /// Request to end a building's construction. Every member is optional, and res_deltas is a
    /// repeated CSTxResDelta list as in CSCreateBuildingReq, but at tag 4 instead of 5.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="CSEndCreateBuildingReq")]
    public class CSEndCreateBuildingReq : IExtensible
    {
        
        /// <summary>
        /// An int at tag 1 with default 0.
        /// </summary>
        private int _data;
        
        private int _build_index;
        
        /// <summary>
        /// A plain int with no range check in this class; any value, negative included, is encoded
        /// as set.
        /// </summary>
        private int _end_method;
        
        private readonly List<CSTxResDelta> _res_deltas = new List<CSTxResDelta>();
        
        private IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="data", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int data
        {
            get
            {
                return this._data;
            }
            set
            {
                this._data = value;
            }
        }
        
        /// <summary>
        /// A build_index of 0 is not written; the receiver recovers it from the default, so 0 and
        /// absent look the same.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired=false, Name="build_index", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int build_index
        {
            get
            {
                return this._build_index;
            }
            set
            {
                this._build_index = value;
            }
        }
        
        /// <summary>
        /// Defaults to 0; only non-zero values appear on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired=false, Name="end_method", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int end_method
        {
            get
            {
                return this._end_method;
            }
            set
            {
                this._end_method = value;
            }
        }
        
        /// <summary>
        /// Tag 4; an empty list writes nothing, and decoded entries are appended to the existing
        /// list.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, Name="res_deltas", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public List<CSTxResDelta> res_deltas
        {
            get
            {
                return this._res_deltas;
            }
        }
        
        /// <summary>
        /// Explicit IExtensible implementation; unknown tags are held in extensionObject through
        /// this call.
        /// </summary>
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    #endregion
}
