/*
 * Declares a request contract with two required integers, a repeated CSTxResDelta list and two
 * optional flags. Declaration order puts tag 4 before tag 3, but protobuf-net emits fields by tag
 * number, so reordering members leaves the wire format unchanged.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace msg
{

    [global::ProtoBuf.ProtoContract(Name = @"CSResearchReq")]
    [global::System.Serializable]
    public class CSResearchReq : global::ProtoBuf.IExtensible
    {
        public CSResearchReq() {}

        private int _data;
      
        /// <summary>
        /// Required, so data is written even at 0 (key 0x08, value 0x00), unlike the optional data
        /// members in the other request types.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"data", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
        /// Also required: a lvl of 0 is always on the wire, costing two bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"lvl", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int lvl
        {
            get {
                return _lvl;
            }
            set {
                _lvl = value;
            }
        }

        /// <summary>
        /// Elements go out under key 0x22, one length-delimited field each, after the tag-3 flag
        /// even though the list is declared first.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::msg.CSTxResDelta> _res_deltas = new global::System.Collections.Generic.List<global::msg.CSTxResDelta>();

        [global::ProtoBuf.ProtoMember(4, Name = @"res_deltas", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::msg.CSTxResDelta> res_deltas
        {
            get {
                return _res_deltas;
            }
        }

        private bool _instant_finish = false;
      
        /// <summary>
        /// Written as 0x18 0x01 only when true; a false flag is omitted.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"instant_finish", DataFormat = global::ProtoBuf.DataFormat.Default)]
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
        /// Tag 5; like instant_finish, it is sent only when true.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"buy_missing_res", DataFormat = global::ProtoBuf.DataFormat.Default)]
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
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
