#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace msg
{

    /// <summary>
    /// Also serves as the element type of collect_mines in CSCollectMineRes, so a change here
    /// alters both messages.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"CSCollectMineItem")]
    [global::System.Serializable]
    public class CSCollectMineItem : global::ProtoBuf.IExtensible
    {
        public CSCollectMineItem() {}

        private int _data;
      
        /// <summary>
        /// Optional with a zero default, so a data of 0 is not written; the reader leaves the field
        /// at 0, which makes zero and absent look the same.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"data", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int data
        {
            get {
                return _data;
            }
            set {
                _data = value;
            }
        }

        private int _build_index;
      
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"build_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int build_index
        {
            get {
                return _build_index;
            }
            set {
                _build_index = value;
            }
        }

        /// <summary>
        /// Unsigned varint: 0 is skipped, 100 takes one byte after the tag, and the largest uint
        /// takes five.
        /// </summary>
        private uint _uncollect_num;
      
        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"uncollect_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint uncollect_num
        {
            get {
                return _uncollect_num;
            }
            set {
                _uncollect_num = value;
            }
        }

        /// <summary>
        /// Keeps fields whose tag matches no member, created lazily on request, so unknown data
        /// survives a read and rewrite.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

  
    [global::ProtoBuf.ProtoContract(Name = @"CSCollectMineReq")]
    [global::System.Serializable]
    public class CSCollectMineReq : global::ProtoBuf.IExtensible
    {
        public CSCollectMineReq() {}
        
        /// <summary>
        /// Get-only and built up front, so a read appends into this same list and it is never null;
        /// an empty list writes nothing.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::msg.CSCollectMineItem> _collect_mines = new global::System.Collections.Generic.List<global::msg.CSCollectMineItem>();

        [global::ProtoBuf.ProtoMember(1, Name = @"collect_mines", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::msg.CSCollectMineItem> collect_mines
        {
            get {
                return _collect_mines;
            }
        }

        /// <summary>
        /// Tag 3 follows tag 1 with no member on tag 2, so an incoming field 2 lands in the
        /// extension object.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::msg.CSTxResDelta> _res_deltas = new global::System.Collections.Generic.List<global::msg.CSTxResDelta>();

        [global::ProtoBuf.ProtoMember(3, Name = @"res_deltas", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::msg.CSTxResDelta> res_deltas
        {
            get {
                return _res_deltas;
            }
        }

        private uint _mine_collect_time;
      
        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"mine_collect_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint mine_collect_time
        {
            get {
                return _mine_collect_time;
            }
            set {
                _mine_collect_time = value;
            }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
