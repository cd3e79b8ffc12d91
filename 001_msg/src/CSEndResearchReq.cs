/*
 * Declares a request contract with two optional integers and a repeated CSTxResDelta list,
 * serialized by protobuf-net from the attributes; zero integers and an empty list are omitted, so
 * an untouched instance serializes to zero bytes.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace msg
{

    [global::ProtoBuf.ProtoContract(Name = @"CSEndResearchReq")]
    [global::System.Serializable]
    public class CSEndResearchReq : global::ProtoBuf.IExtensible
    {
        public CSEndResearchReq() {}

        private int _data;
      
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"data", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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

        private int _end_method;
      
        /// <summary>
        /// Int with a two's-complement varint: a value of 1 takes one byte after the tag, while any
        /// negative value takes ten because it is sign-extended to 64 bits.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"end_method", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int end_method
        {
            get {
                return _end_method;
            }
            set {
                _end_method = value;
            }
        }

        /// <summary>
        /// Get-only list that the reader fills in wire order; each element is written as its own
        /// length-delimited field with key byte 0x1A.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::msg.CSTxResDelta> _res_deltas = new global::System.Collections.Generic.List<global::msg.CSTxResDelta>();

        [global::ProtoBuf.ProtoMember(3, Name = @"res_deltas", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::msg.CSTxResDelta> res_deltas
        {
            get {
                return _res_deltas;
            }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
