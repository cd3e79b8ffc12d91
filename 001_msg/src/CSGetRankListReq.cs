/*
 * protobuf-net request with a required string and an optional int whose default is 1.
 */
#pragma warning disable 1591

using ProtoBuf;
using System;

namespace msg
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSGetRankListReq")]
    public class CSGetRankListReq : IExtensible
    {
        private string _openid;
        /// <summary>
        /// The string is written as UTF-8 with a length prefix under tag 1.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"openid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string openid
        {
            get { return _openid; }
            set { _openid = value; }
        }

        /// <summary>
        /// The initializer and DefaultValue are both 1, so 1 is never written and a reader that
        /// sees no field 2 keeps 1; only other values, such as 0, go on the wire.
        /// </summary>
        private int _skip_cache = 1;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"skip_cache", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(1)]
        public int skip_cache
        {
            get { return _skip_cache; }
            set { _skip_cache = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
#pragma warning restore 1591
