/*
 * Declares a response contract with an always-written result, two optional integers and a repeated
 * CSTxResUpdate list, encoded by protobuf-net in tag order 1 to 4.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace msg
{

    [global::ProtoBuf.ProtoContract(Name = @"CSReclaimStatueRes")]
    [global::System.Serializable]
    public class CSReclaimStatueRes : global::ProtoBuf.IExtensible
    {
        public CSReclaimStatueRes() {}

        private int _result;
      
        /// <summary>
        /// Required, so a result of 0 still produces two bytes (0x08 0x00); a negative code takes
        /// eleven bytes counting the key.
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
      
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"data", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
        /// Optional and zero-defaulted: it is omitted when 0, so the receiver cannot tell a 0 from
        /// an absent value.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"build_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
        /// Created once and never replaced; merging a second payload into the same instance adds
        /// its updates after the existing ones.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::msg.CSTxResUpdate> _res_updates = new global::System.Collections.Generic.List<global::msg.CSTxResUpdate>();

        [global::ProtoBuf.ProtoMember(4, Name = @"res_updates", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::msg.CSTxResUpdate> res_updates
        {
            get {
                return _res_updates;
            }
        }

        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Lazily created store for tags this class does not declare.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
