/*
 * Protobuf-net contracts for friend lookups: a count of new friend messages, a paged request and
 * reply that list friends' openids, and request and reply pairs that send openids and get back
 * player_detail_info records for friends or strangers. Every request carries required openid and
 * token strings, plus an optional platform that is 1 when absent and a skip_cache flag that is 0
 * when absent. Every reply leads with a required int result at tag 1. Only the serializer links
 * these types, and each class keeps fields it does not declare in its own extension object.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
	/// <summary>
	/// Reply with a required result code and an optional count. The count's initializer and
	/// DefaultValue are both 0, so a zero count is left off the wire and the reader still gets 0.
	/// </summary>
	[global::System.Serializable, ProtoContract(Name=@"GetNewFriendMessageNumRes")]
	public class GetNewFriendMessageNumRes : IExtensible
	{
		private int _result;
		/// <summary>
		/// TwosComplement is plain varint encoding, so a negative result takes ten bytes on the
		/// wire, while 0 to 127 take one.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
		public int result
		{
			get { return _result; }
			set { _result = value; }
		}
		private int _new_message_num = default(int);
		[ProtoMember(2, IsRequired = false, Name=@"new_message_num", DataFormat = DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int new_message_num
		{
			get { return _new_message_num; }
			set { _new_message_num = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
	}
  
	/// <summary>
	/// Paged friend-list request. The paging fields use tags 10 and 11, and the reply uses the same
	/// tags and defaults for its own paging fields.
	/// </summary>
	[global::System.Serializable, ProtoContract(Name=@"CSGetFriendsOpenidReq")]
	public class CSGetFriendsOpenidReq : IExtensible
	{
		private string _openid;
		[ProtoMember(1, IsRequired = true, Name=@"openid", DataFormat = DataFormat.Default)]
		public string openid
		{
			get { return _openid; }
			set { _openid = value; }
		}
		private string _token;
		[ProtoMember(2, IsRequired = true, Name=@"token", DataFormat = DataFormat.Default)]
		public string token
		{
			get { return _token; }
			set { _token = value; }
		}
		/// <summary>
		/// The initializer and DefaultValue(1) must stay equal, because a value equal to the
		/// attribute is not written and a reader with no such field keeps the initializer. With
		/// both at 1, sending 1 omits the field and the receiver still reads 1; if only the
		/// initializer became 2, a sent 1 would arrive as 2.
		/// </summary>
		private int _platform = 1;
		[ProtoMember(3, IsRequired = false, Name=@"platform", DataFormat = DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(1)]
		public int platform
		{
            get { return _platform; }
            set { _platform = value; }
		}
		/// <summary>
		/// An int rather than a bool, so any value can be sent; 0 is the default and is not
		/// written.
		/// </summary>
		private int _skip_cache = default(int);
		[ProtoMember(4, IsRequired = false, Name=@"skip_cache", DataFormat = DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int skip_cache
		{
			get { return _skip_cache; }
			set { _skip_cache = value; }
		}
		/// <summary>
		/// The default 0 is omitted on the wire, so a request for index 0 and a request with no
		/// index decode the same.
		/// </summary>
		private int _page_index = default(int);
		[ProtoMember(10, IsRequired = false, Name=@"page_index", DataFormat = DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int page_index
		{
			get { return _page_index; }
			set { _page_index = value; }
		}
		/// <summary>
		/// Paired like platform: because DefaultValue(10) matches the initializer, a request asking
		/// for 10 items sends no page_size field and the decoded object still starts at 10.
		/// </summary>
		private int _page_size = 10;
		[ProtoMember(11, IsRequired = false, Name=@"page_size", DataFormat = DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(10)]
		public int page_size
		{
			get { return _page_size; }
			set { _page_size = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
	}
  
	/// <summary>
	/// Paged reply in which result, openid and platform are all required, so unlike the request,
	/// platform here has no default of 1.
	/// </summary>
	[global::System.Serializable, ProtoContract(Name=@"CSGetFriendsOpenidRes")]
	public class CSGetFriendsOpenidRes : IExtensible
	{
		private int _result;
		[ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
		public int result
		{
			get { return _result; }
			set { _result = value; }
		}
		private string _openid;
		[ProtoMember(2, IsRequired = true, Name=@"openid", DataFormat = DataFormat.Default)]
		public string openid
		{
			get { return _openid; }
			set { _openid = value; }
		}
		private int _platform;
		[ProtoMember(3, IsRequired = true, Name=@"platform", DataFormat = DataFormat.TwosComplement)]
		public int platform
		{
			get { return _platform; }
			set { _platform = value; }
		}
		/// <summary>
		/// Getter-only list created with the object and never replaced; the serializer adds decoded
		/// strings to it and callers fill it with Add. Each openid is a separate length-delimited
		/// tag 4 entry, and an empty list writes nothing.
		/// </summary>
		private readonly List<string> _friends_openid = new List<string>();
		[ProtoMember(4, Name=@"friends_openid", DataFormat = DataFormat.Default)]
		public List<string> friends_openid
		{
			get { return _friends_openid; }
		}
		private int _page_index = default(int);
		[ProtoMember(10, IsRequired = false, Name=@"page_index", DataFormat = DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int page_index
		{
			get { return _page_index; }
			set { _page_index = value; }
		}
		private int _page_size = 10;
		[ProtoMember(11, IsRequired = false, Name=@"page_size", DataFormat = DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(10)]
		public int page_size
		{
			get { return _page_size; }
			set { _page_size = value; }
		}
		/// <summary>
		/// Tag 12 has no counterpart in the request; a reply with total_page 0 omits it, which is
		/// also what a reader sees when the field is missing.
		/// </summary>
		private int _total_page = default(int);
		[ProtoMember(12, IsRequired = false, Name=@"total_page", DataFormat = DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int total_page
		{
			get { return _total_page; }
			set { _total_page = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
	}
  
	/// <summary>
	/// Detail request: openid, token, platform and skip_cache use the same tags 1 to 4 and defaults
	/// as the friend-list request, and the openids to look up go at tag 5 with no paging.
	/// </summary>
	[global::System.Serializable, ProtoContract(Name=@"CSGetFriendsDetailReq")]
	public class CSGetFriendsDetailReq : IExtensible
	{
		private string _openid;
		[ProtoMember(1, IsRequired = true, Name=@"openid", DataFormat = DataFormat.Default)]
		public string openid
		{
			get { return _openid; }
			set { _openid = value; }
		}
		private string _token;
		[ProtoMember(2, IsRequired = true, Name=@"token", DataFormat = DataFormat.Default)]
		public string token
		{
			get { return _token; }
			set { _token = value; }
		}
		private int _platform = 1;
		[ProtoMember(3, IsRequired = false, Name=@"platform", DataFormat = DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(1)]
		public int platform
		{
            get { return _platform; }
            set { _platform = value; }
		}
		private int _skip_cache = default(int);
		[ProtoMember(4, IsRequired = false, Name=@"skip_cache", DataFormat = DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int skip_cache
		{
			get { return _skip_cache; }
			set { _skip_cache = value; }
		}
		/// <summary>
		/// Because an empty list sends no tag 5 entries, the receiver cannot tell an empty lookup
		/// from one where the field was never filled.
		/// </summary>
		private readonly List<string> _friends_detail_openid = new List<string>();
		[ProtoMember(5, Name=@"friends_detail_openid", DataFormat = DataFormat.Default)]
		public List<string> friends_detail_openid
		{
			get { return _friends_detail_openid; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
	}
  
	/// <summary>
	/// Detail reply with one player_detail_info per entry at tag 4; nothing in this contract ties
	/// the order or count of entries to the requested openids.
	/// </summary>
	[global::System.Serializable, ProtoContract(Name=@"CSGetFriendsDetailRes")]
	public class CSGetFriendsDetailRes : IExtensible
	{
		private int _result;
		[ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
		public int result
		{
			get { return _result; }
			set { _result = value; }
		}
		private string _openid;
		[ProtoMember(2, IsRequired = true, Name=@"openid", DataFormat = DataFormat.Default)]
		public string openid
		{
			get { return _openid; }
			set { _openid = value; }
		}
		private int _platform;
		[ProtoMember(3, IsRequired = true, Name=@"platform", DataFormat = DataFormat.TwosComplement)]
		public int platform
		{
			get { return _platform; }
			set { _platform = value; }
		}
		/// <summary>
		/// Each element is encoded as a length-delimited nested message. The list object is never
		/// replaced, so merging into an existing instance appends to whatever it already holds.
		/// </summary>
		private readonly List<player_detail_info> _friends_detail = new List<player_detail_info>();
		[ProtoMember(4, Name=@"friends_detail", DataFormat = DataFormat.Default)]
		public List<player_detail_info> friends_detail
		{
			get { return _friends_detail; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
	}
  
	/// <summary>
	/// Stranger lookup with the same tags, formats and defaults as CSGetFriendsDetailReq; only the
	/// list name differs, so the encoded bytes of the two are interchangeable.
	/// </summary>
	[global::System.Serializable, ProtoContract(Name=@"CSGetStrangersDetailReq")]
	public class CSGetStrangersDetailReq : IExtensible
	{
		private string _openid;
		[ProtoMember(1, IsRequired = true, Name=@"openid", DataFormat = DataFormat.Default)]
		public string openid
		{
			get { return _openid; }
			set { _openid = value; }
		}
		private string _token;
		[ProtoMember(2, IsRequired = true, Name=@"token", DataFormat = DataFormat.Default)]
		public string token
		{
			get { return _token; }
			set { _token = value; }
		}
		private int _platform = 1;
		[ProtoMember(3, IsRequired = false, Name=@"platform", DataFormat = DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(1)]
		public int platform
		{
            get { return _platform; }
            set { _platform = value; }
		}
		private int _skip_cache = default(int);
		[ProtoMember(4, IsRequired = false, Name=@"skip_cache", DataFormat = DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int skip_cache
		{
			get { return _skip_cache; }
			set { _skip_cache = value; }
		}
		private readonly List<string> _strangers_detail_openid = new List<string>();
		[ProtoMember(5, Name=@"strangers_detail_openid", DataFormat = DataFormat.Default)]
		public List<string> strangers_detail_openid
		{
			get { return _strangers_detail_openid; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
	}
  
	/// <summary>
	/// Same layout as CSGetFriendsDetailRes, so either reply decodes as the other.
	/// </summary>
	[global::System.Serializable, ProtoContract(Name=@"CSGetStrangersDetailRes")]
	public class CSGetStrangersDetailRes : IExtensible
	{
		private int _result;
		[ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
		public int result
		{
			get { return _result; }
			set { _result = value; }
		}
		private string _openid;
		[ProtoMember(2, IsRequired = true, Name=@"openid", DataFormat = DataFormat.Default)]
		public string openid
		{
			get { return _openid; }
			set { _openid = value; }
		}
		private int _platform;
		[ProtoMember(3, IsRequired = true, Name=@"platform", DataFormat = DataFormat.TwosComplement)]
		public int platform
		{
			get { return _platform; }
			set { _platform = value; }
		}
		private readonly List<player_detail_info> _strangers_detail = new List<player_detail_info>();
		[ProtoMember(4, Name=@"strangers_detail", DataFormat = DataFormat.Default)]
		public List<player_detail_info> strangers_detail
		{
			get { return _strangers_detail; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
	}

	/// <summary>
	/// Wire values 1 and 2 with no member for 0, so default(AddFriendMessageType) in C# has no
	/// name.
	/// </summary>
	[ProtoContract(Name=@"AddFriendMessageType")]
	public enum AddFriendMessageType
			{
				
		[ProtoEnum(Name=@"ADD_FRIEND_MESSAGE_TYPE_REQUEST", Value=1)]
				ADD_FRIEND_MESSAGE_TYPE_REQUEST = 1,
				
		[ProtoEnum(Name=@"ADD_FRIEND_MESSAGE_TYPE_RESPONSE", Value=2)]
				ADD_FRIEND_MESSAGE_TYPE_RESPONSE = 2
			}
  
	/// <summary>
	/// Four sources numbered 1 to 4, again with no member for 0.
	/// </summary>
	[ProtoContract(Name=@"AddFriendMessageSource")]
	public enum AddFriendMessageSource
			{
				
		[ProtoEnum(Name=@"ADD_FRIEND_SOURCE_LOG", Value=1)]
				ADD_FRIEND_SOURCE_LOG = 1,
				
		[ProtoEnum(Name=@"ADD_FRIEND_SOURCE_WORLD_MATCH", Value=2)]
				ADD_FRIEND_SOURCE_WORLD_MATCH = 2,
				
		[ProtoEnum(Name=@"ADD_FRIEND_SOURCE_LEAGUE_GROUP", Value=3)]
				ADD_FRIEND_SOURCE_LEAGUE_GROUP = 3,
				
		[ProtoEnum(Name=@"ADD_FRIEND_SOURCE_FRIEND_RECOMMEND", Value=4)]
				ADD_FRIEND_SOURCE_FRIEND_RECOMMEND = 4
			}
  
}
