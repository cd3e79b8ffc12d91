/*
 * Declares a request contract with two optional integers and a repeated CSTxResDelta list;
 * protobuf-net writes nothing for zeros or an empty list, so a fresh instance yields an empty
 * message.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace msg
{

    [global::ProtoBuf.ProtoContract(Name = @"CSReclaimStatueReq")]
    [global::System.Serializable]
    public class CSReclaimStatueReq : global::ProtoBuf.IExtensible
    {
        public CSReclaimStatueReq() {}

        private int _data;
      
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
      
        /// <summary>
        /// Key byte 0x10 for tag 2; a build_index of 0 is not sent and reads back as 0 from the
        /// field's default.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"build_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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

        /// <summary>
        /// The list reference is read-only, so callers add entries with res_deltas.Add rather than
        /// assigning a new list; deserialization appends in wire order.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::msg.CSTxResDelta> _res_deltas = new global::System.Collections.Generic.List<global::msg.CSTxResDelta>();

        [global::ProtoBuf.ProtoMember(3, Name = @"res_deltas", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::msg.CSTxResDelta> res_deltas
        {
            get {
                return _res_deltas;
            }
        }

        /// <summary>
        /// Holds any fields with tags other than 1 to 3, so they are written back out unchanged.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
