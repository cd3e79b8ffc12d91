/*
 * Declares a request contract with an integer, a coordinate pair and a boolean flag, all optional
 * and serialized by protobuf-net; each member is written only when it differs from its default of
 * 0 or false.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace msg
{

    [global::ProtoBuf.ProtoContract(Name = @"CSRemoveObstacleReq")]
    [global::System.Serializable]
    public class CSRemoveObstacleReq : global::ProtoBuf.IExtensible
    {
        public CSRemoveObstacleReq() {}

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

        private int _x;
      
        /// <summary>
        /// Coordinates use two's-complement varints, not zigzag encoding, so (0, 0) writes nothing
        /// and any negative x or y costs ten bytes.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"x", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int x
        {
            get {
                return _x;
            }
            set {
                _x = value;
            }
        }

        private int _y;
      
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"y", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int y
        {
            get {
                return _y;
            }
            set {
                _y = value;
            }
        }

        /// <summary>
        /// Written as varint 1 under key 0x20 only when true; false is skipped, and an absent field
        /// reads back as false.
        /// </summary>
        private bool _buy_missing_res = false;
      
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"buy_missing_res", DataFormat = global::ProtoBuf.DataFormat.Default)]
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
        /// Lets protobuf-net keep fields with tags outside 1 to 4 for a later rewrite.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
