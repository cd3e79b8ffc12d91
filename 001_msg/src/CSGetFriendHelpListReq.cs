/*
 * protobuf-net request with two optional paging ints. Each is skipped on the wire when it equals
 * its DefaultValue, so a fresh instance serializes to zero bytes.
 */
#pragma warning disable 1591

using ProtoBuf;
using System;

namespace msg
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSGetFriendHelpListReq")]
    public class CSGetFriendHelpListReq : IExtensible
    {
        private int _page_index = default(int);
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"page_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int page_index
        {
            get { return _page_index; }
            set { _page_index = value; }
        }

        /// <summary>
        /// The initializer and DefaultValue must both stay 10. The serializer omits a value of 10,
        /// and a reader that gets no field 2 keeps the initializer, so both ends agree on 10.
        /// </summary>
        private int _page_friend_count = 10;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"page_friend_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(10)]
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
#pragma warning restore 1591
