/*
 * Declares a response contract with an always-written result, an optional integer and three
 * optional nested messages of types Research, FreeSpeedUp and CSExpUpdate, each left null until
 * set. Tags jump from 2 to 4, 5 and 6, and research (tag 6) is declared before tags 4 and 5.
 * Protobuf-net still writes them in tag order, and a field with tag 3 goes to the extension
 * object.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace msg
{

    [global::ProtoBuf.ProtoContract(Name = @"CSSpeedUpResearchRes")]
    [global::System.Serializable]
    public class CSSpeedUpResearchRes : global::ProtoBuf.IExtensible
    {
        public CSSpeedUpResearchRes() {}

        private int _result;
      
        /// <summary>
        /// Required: written even at 0, unlike data, which is omitted at 0.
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

        private global::msg.Research _research = null;
      
        /// <summary>
        /// Null means no tag 6 is written; when set, it is a length-delimited nested message with
        /// key 0x32, so readers have to handle null.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(global::msg.Research))]
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"research", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::msg.Research research
        {
            get {
                return _research;
            }
            set {
                _research = value;
            }
        }

        private global::msg.FreeSpeedUp _research_speedup = null;
      
        /// <summary>
        /// Key 0x22 when set; a reader that gets no tag 4 leaves this null.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(global::msg.FreeSpeedUp))]
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"research_speedup", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::msg.FreeSpeedUp research_speedup
        {
            get {
                return _research_speedup;
            }
            set {
                _research_speedup = value;
            }
        }

        private global::msg.CSExpUpdate _exp_update = null;
      
        /// <summary>
        /// Tag 5 with key 0x2A; null by default, and then it is not sent.
        /// </summary>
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
