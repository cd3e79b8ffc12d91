/*
 * Declares a response contract that carries the request's data, x, y and buy_missing_res values
 * under different tags, plus a result that is always written, a CSTxResUpdate list and an optional
 * CSExpUpdate. Tags 5 and 6 belong to no member, so fields carrying them end up in the extension
 * object.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace msg
{

    [global::ProtoBuf.ProtoContract(Name = @"CSRemoveObstacleRes")]
    [global::System.Serializable]
    public class CSRemoveObstacleRes : global::ProtoBuf.IExtensible
    {
        public CSRemoveObstacleRes() {}

        private int _result;
      
        /// <summary>
        /// Required, so it goes out even when 0; all other scalars here are dropped at their
        /// defaults.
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

        private int _x;
      
        /// <summary>
        /// Tag 3 here versus tag 2 in CSRemoveObstacleReq; copying values between the two types has
        /// to go through the properties, because their wire bytes are not interchangeable.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"x", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"y", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int y
        {
            get {
                return _y;
            }
            set {
                _y = value;
            }
        }

        private readonly global::System.Collections.Generic.List<global::msg.CSTxResUpdate> _res_updates = new global::System.Collections.Generic.List<global::msg.CSTxResUpdate>();

        /// <summary>
        /// Tag 7, with key byte 0x3A for each element; the list is never null, and an empty list
        /// means nothing is written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, Name = @"res_updates", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::msg.CSTxResUpdate> res_updates
        {
            get {
                return _res_updates;
            }
        }

        private global::msg.CSExpUpdate _exp_update = null;
      
        /// <summary>
        /// Null unless assigned; a null value emits no tag 8, and the receiver gets null back.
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

        private bool _buy_missing_res = false;
      
        /// <summary>
        /// Tag 9 with key 0x48; only true is written, so the receiver sees false both when the
        /// value was false and when it was absent.
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"buy_missing_res", DataFormat = global::ProtoBuf.DataFormat.Default)]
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
