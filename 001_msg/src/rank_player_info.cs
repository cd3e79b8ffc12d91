/*
 * protobuf-net message for one ranking entry with three required fields, a string and two ints,
 * each written on every serialization.
 */
#pragma warning disable 1591

using ProtoBuf;
using System;

namespace msg
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"rank_player_info")]
    public class rank_player_info : IExtensible
    {
        private string _openid;
        /// <summary>
        /// Written as a UTF-8, length-prefixed string under tag 1.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"openid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string openid
        {
            get { return _openid; }
            set { _openid = value; }
        }

        private int _cups;
        /// <summary>
        /// Encoded as a varint under tag 2, so 150 cups becomes 10 96 01.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"cups", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int cups
        {
            get { return _cups; }
            set { _cups = value; }
        }

        private int _the_rank;
        /// <summary>
        /// the_rank is encoded as a signed varint, so a rank of 1 becomes the two bytes 18 01.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"the_rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int the_rank
        {
            get { return _the_rank; }
            set { _the_rank = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
#pragma warning restore 1591
