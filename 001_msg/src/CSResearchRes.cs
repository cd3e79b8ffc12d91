/*
 * Declares a response contract: an always-written result, two integers, three unsigned time-named
 * values, a CSTxResUpdate list, an optional CSExpUpdate and two flags. Tags run 1 to 5 and then 7
 * to 11, and upgrade_time_len (tag 11) is declared before tags 7 to 10. Protobuf-net writes by tag
 * number, so the bytes come out in the order 1, 2, 3, 4, 5, 7, 8, 9, 10, 11. No member uses tag 6,
 * so a field with that tag goes to the extension object.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace msg
{

    [global::ProtoBuf.ProtoContract(Name = @"CSResearchRes")]
    [global::System.Serializable]
    public class CSResearchRes : global::ProtoBuf.IExtensible
    {
        public CSResearchRes() {}

        private int _result;
      
        /// <summary>
        /// Required, so the result is always present; a result of 0 serializes as the two bytes
        /// 0x08 0x00.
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

        private int _data;
      
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"data", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int data
        {
            get {
                return _data;
            }
            set {
                _data = value;
            }
        }

        private int _lvl;
      
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"lvl", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int lvl
        {
            get {
                return _lvl;
            }
            set {
                _lvl = value;
            }
        }

        private uint _upgrade_start_time;
      
        /// <summary>
        /// Unsigned varint, omitted at 0; a value such as 1,000,000 needs three bytes after key
        /// 0x20, and the largest uint needs five.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"upgrade_start_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint upgrade_start_time
        {
            get {
                return _upgrade_start_time;
            }
            set {
                _upgrade_start_time = value;
            }
        }

        private uint _upgrade_end_time;
      
        /// <summary>
        /// Same encoding as upgrade_start_time, under key 0x28; the class stores the two values
        /// independently and relates them in no way.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"upgrade_end_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint upgrade_end_time
        {
            get {
                return _upgrade_end_time;
            }
            set {
                _upgrade_end_time = value;
            }
        }

        private uint _upgrade_time_len;
      
        /// <summary>
        /// Tag 11 encodes as key byte 0x58, which is (11 &lt;&lt; 3) | 0; it is still a single byte
        /// because tags up to 15 fit in one key byte.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"upgrade_time_len", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint upgrade_time_len
        {
            get {
                return _upgrade_time_len;
            }
            set {
                _upgrade_time_len = value;
            }
        }

        /// <summary>
        /// Never null and filled by appending; each element is sent as a length-delimited field
        /// with key 0x3A.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::msg.CSTxResUpdate> _res_updates = new global::System.Collections.Generic.List<global::msg.CSTxResUpdate>();

        [global::ProtoBuf.ProtoMember(7, Name = @"res_updates", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::msg.CSTxResUpdate> res_updates
        {
            get {
                return _res_updates;
            }
        }

        private global::msg.CSExpUpdate _exp_update = null;
      
        /// <summary>
        /// Null by default, in which case no tag 8 is written and the reader leaves the property
        /// null.
        /// </summary>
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

        private bool _instant_finish = false;
      
        /// <summary>
        /// Sent as 0x48 0x01 only when true; false and absent both read back as false.
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"instant_finish", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        public bool instant_finish
        {
            get {
                return _instant_finish;
            }
            set {
                _instant_finish = value;
            }
        }

        private bool _buy_missing_res = false;
      
        /// <summary>
        /// Tag 10 (key 0x50), written only when true.
        /// </summary>
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"buy_missing_res", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        public bool buy_missing_res
        {
            get {
                return _buy_missing_res;
            }
            set {
                _buy_missing_res = value;
            }
        }

        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Stores any field with a tag outside the declared set, such as 6, so it is written back
        /// on the next serialization.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
