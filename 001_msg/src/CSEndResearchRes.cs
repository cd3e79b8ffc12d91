/*
 * Declares a response contract: a result that is always written, three optional integers, a
 * repeated CSTxResUpdate list and an optional CSExpUpdate, all mapped by protobuf-net tags.
 * Declaration order differs from tag order, since end_method is tag 6 but is declared before tags
 * 4 and 5. That has no effect on the bytes produced.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace msg
{

    [global::ProtoBuf.ProtoContract(Name = @"CSEndResearchRes")]
    [global::System.Serializable]
    public class CSEndResearchRes : global::ProtoBuf.IExtensible
    {
        public CSEndResearchRes() {}

        private int _result;
      
        /// <summary>
        /// IsRequired forces this field out even at 0, so the result is always on the wire; every
        /// other scalar here is dropped when it is zero.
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

        private int _lvl;
      
        /// <summary>
        /// A lvl of 0 cannot be told apart from an absent field, because the zero default is not
        /// written, and on read the field keeps its own initial 0.
        /// </summary>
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

        private int _end_method;
      
        /// <summary>
        /// Tag 6 here but tag 2 in CSEndResearchReq; tags are per message, so the two end_method
        /// members need not line up.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"end_method", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int end_method
        {
            get {
                return _end_method;
            }
            set {
                _end_method = value;
            }
        }

        private readonly global::System.Collections.Generic.List<global::msg.CSTxResUpdate> _res_updates = new global::System.Collections.Generic.List<global::msg.CSTxResUpdate>();

        [global::ProtoBuf.ProtoMember(4, Name = @"res_updates", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::msg.CSTxResUpdate> res_updates
        {
            get {
                return _res_updates;
            }
        }

        /// <summary>
        /// Left null unless set; a null value emits no tag 5, and readers receive null.
        /// </summary>
        private global::msg.CSExpUpdate _exp_update = null;
      
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"exp_update", DataFormat = global::ProtoBuf.DataFormat.Default)]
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
