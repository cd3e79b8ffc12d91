/*
 * Declares the response contract that pairs with CSCollectMineReq: a result code that is always
 * written, the same CSCollectMineItem list, two unsigned time-named values, a CSTxResUpdate list
 * and an optional CSExpUpdate. Members are declared out of tag order, with 9 before 7 and 8, but
 * protobuf-net writes them by tag number, so moving declarations changes nothing on the wire.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace msg
{

    [global::ProtoBuf.ProtoContract(Name = @"CSCollectMineRes")]
    [global::System.Serializable]
    public class CSCollectMineRes : global::ProtoBuf.IExtensible
    {
        public CSCollectMineRes() {}

        private int _result;
      
        /// <summary>
        /// Required, so it is written even when 0: a result of 0 costs two bytes (key 0x08, then
        /// 0x00) instead of none.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get {
                return _result;
            }
            set {
                _result = value;
            }
        }
        
        /// <summary>
        /// Shares its element type with the request list; merging a payload into an existing
        /// instance appends to the items already there.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::msg.CSCollectMineItem> _collect_mines = new global::System.Collections.Generic.List<global::msg.CSCollectMineItem>();

        [global::ProtoBuf.ProtoMember(2, Name = @"collect_mines", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::msg.CSCollectMineItem> collect_mines
        {
            get {
                return _collect_mines;
            }
        }
        private uint _mine_collect_time;
      
        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"mine_collect_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint mine_collect_time
        {
            get {
                return _mine_collect_time;
            }
            set {
                _mine_collect_time = value;
            }
        }

        private uint _mine_display_time;
      
        /// <summary>
        /// Tag 9 is encoded as key byte 0x48, which is (9 &lt;&lt; 3) | 0. Tags 4 to 6 belong to no
        /// member here, so fields with those tags go to the extension object.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"mine_display_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint mine_display_time
        {
            get {
                return _mine_display_time;
            }
            set {
                _mine_display_time = value;
            }
        }

        private readonly global::System.Collections.Generic.List<global::msg.CSTxResUpdate> _res_updates = new global::System.Collections.Generic.List<global::msg.CSTxResUpdate>();

        [global::ProtoBuf.ProtoMember(7, Name = @"res_updates", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::msg.CSTxResUpdate> res_updates
        {
            get {
                return _res_updates;
            }
        }

        /// <summary>
        /// Null by default, and then nothing is written; a receiver that gets no tag 8 sees null,
        /// so readers have to check before use.
        /// </summary>
        private global::msg.CSExpUpdate _exp_update = null;
      
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"exp_update", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(global::msg.CSExpUpdate))]
        public global::msg.CSExpUpdate exp_update
        {
            get {
                return _exp_update;
            }
            set {
                _exp_update = value;
            }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
