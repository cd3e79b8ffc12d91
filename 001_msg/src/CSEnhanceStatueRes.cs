/*
 * Declares a response contract with an always-written result, three optional integers, a repeated
 * CSTxResUpdate list and an optional CSExpUpdate. Protobuf-net serializes them in tag order 1 to 6
 * with no gaps, so every tag in that range maps to a member.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace msg
{

    [global::ProtoBuf.ProtoContract(Name = @"CSEnhanceStatueRes")]
    [global::System.Serializable]
    public class CSEnhanceStatueRes : global::ProtoBuf.IExtensible
    {
        public CSEnhanceStatueRes() {}

        private int _result;
      
        /// <summary>
        /// Required field: emitted even when 0, as key 0x08 followed by the varint value.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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

        private int _build_index;
      
        /// <summary>
        /// Optional int, omitted at 0; an index of 300 encodes as key 0x18 plus the two varint
        /// bytes 0xAC 0x02.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"build_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int build_index
        {
            get {
                return _build_index;
            }
            set {
                _build_index = value;
            }
        }

        private int _statue_property_index;
      
        /// <summary>
        /// Same encoding as build_index, under tag 4 with key 0x20; a negative index would cost ten
        /// bytes because of two's-complement sign extension.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"statue_property_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int statue_property_index
        {
            get {
                return _statue_property_index;
            }
            set {
                _statue_property_index = value;
            }
        }

        /// <summary>
        /// Never null; each CSTxResUpdate is written as a separate length-delimited field with key
        /// 0x2A, and an empty list adds nothing.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::msg.CSTxResUpdate> _res_updates = new global::System.Collections.Generic.List<global::msg.CSTxResUpdate>();

        [global::ProtoBuf.ProtoMember(5, Name = @"res_updates", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::msg.CSTxResUpdate> res_updates
        {
            get {
                return _res_updates;
            }
        }

        private global::msg.CSExpUpdate _exp_update = null;
      
        /// <summary>
        /// Optional nested message under tag 6; null means nothing is written, and the reader sees
        /// null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"exp_update", DataFormat = global::ProtoBuf.DataFormat.Default)]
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
        /// <summary>
        /// Gives protobuf-net a place to keep fields with unrecognized tags, allocating it only
        /// when createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
