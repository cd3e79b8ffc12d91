/*
 * Declares a request contract with two optional integers serialized by protobuf-net; both are
 * omitted at 0, so a fresh instance produces an empty message.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace msg
{

    [global::ProtoBuf.ProtoContract(Name = @"CSSpeedUpResearchReq")]
    [global::System.Serializable]
    public class CSSpeedUpResearchReq : global::ProtoBuf.IExtensible
    {
        public CSSpeedUpResearchReq() {}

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

        private int _use_speedup_seconds;
      
        /// <summary>
        /// Two's-complement varint: 3600 takes two bytes after key 0x10, while a negative count
        /// would take ten.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"use_speedup_seconds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int use_speedup_seconds
        {
            get {
                return _use_speedup_seconds;
            }
            set {
                _use_speedup_seconds = value;
            }
        }

        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Keeps fields with tags other than 1 and 2, so they survive a read and rewrite.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
