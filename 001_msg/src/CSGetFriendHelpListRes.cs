/*
 * protobuf-net response that pairs a required result with a repeated list of FriendHelpInfo
 * entries, two optional daily counters and three paging fields numbered 10 to 12. Optional fields
 * are omitted when they equal their DefaultValue. The list is written as one length-delimited
 * entry per element. page_index and page_friend_count share their names and the default of 10 with
 * the fields in CSGetFriendHelpListReq.
 */
#pragma warning disable 1591

using ProtoBuf;
using System;
using System.Collections.Generic;

namespace msg
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSGetFriendHelpListRes")]
    public class CSGetFriendHelpListRes : IExtensible
    {
        private int _result;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }

        /// <summary>
        /// The list is readonly and has no setter, so callers add entries to the existing list and
        /// deserialization appends to it; an empty list writes nothing.
        /// </summary>
        private readonly System.Collections.Generic.List<FriendHelpInfo> _friend_info = new System.Collections.Generic.List<FriendHelpInfo>();
        [global::ProtoBuf.ProtoMember(2, Name=@"friend_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<FriendHelpInfo> friend_info
        {
            get { return _friend_info; }
        }

        private int _today_awake_able_total_times;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"today_awake_able_total_times", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int today_awake_able_total_times
        {
            get { return _today_awake_able_total_times; }
            set { _today_awake_able_total_times = value; }
        }

        private int _today_already_awake_times;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"today_already_awake_times", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int today_already_awake_times
        {
            get { return _today_already_awake_times; }
            set { _today_already_awake_times = value; }
        }

        private int _page_index = default(int);
        /// <summary>
        /// Tags 10, 11 and 12 still fit in a one-byte key: (10 &lt;&lt; 3) | 0 is 80, below 128,
        /// and only tags from 16 up need two bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"page_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int page_index
        {
            get { return _page_index; }
            set { _page_index = value; }
        }

        /// <summary>
        /// The initializer and DefaultValue are both 10, so a page_friend_count of 10 is omitted
        /// and read back as 10.
        /// </summary>
        private int _page_friend_count = 10;
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"page_friend_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(10)]
        public int page_friend_count
        {
            get { return _page_friend_count; }
            set { _page_friend_count = value; }
        }

        /// <summary>
        /// total_page defaults to 0 and is omitted when 0, so a reader cannot tell an unset value
        /// from an explicit 0.
        /// </summary>
        private int _total_page = default(int);
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"total_page", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
}
#pragma warning restore 1591
