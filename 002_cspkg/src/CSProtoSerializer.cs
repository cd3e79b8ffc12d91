using System;
using System.IO;
using ProtoBuf.Meta;

namespace msg
{
    /// <summary>
    /// The protobuf-net type model of the msg contracts, shared by everything that turns messages
    /// into bytes and back (NetworkManager's packages, LogicalSyncManager's replays).
    /// </summary>
    public sealed class CSProtoSerializer
    {
        private readonly RuntimeTypeModel model;

        public CSProtoSerializer()
        {
            model = RuntimeTypeModel.Create();
        }

        public void Serialize(Stream dest, object value)
        {
            model.Serialize(dest, value);
        }

        /// <summary>
        /// Reads a message of the given type from the stream, merging into value when it is not
        /// null.
        /// </summary>
        public object Deserialize(Stream source, object value, Type type)
        {
            return model.Deserialize(source, value, type);
        }
    }
}
