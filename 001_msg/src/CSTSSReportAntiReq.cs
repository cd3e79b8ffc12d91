/*
 * Message carrying an opaque anti-cheat byte payload from client to server; the class only stores
 * and returns it.
 */
using System;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Anti-cheat data that the client reports to the server.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSTSSReportAntiReq")]
  public class CSTSSReportAntiReq : IExtensible
  {
    public CSTSSReportAntiReq() {}

    /// <summary>
    /// The bytes pass through as set. Because the getter returns the same array, changes made to it
    /// after assignment show up in what gets serialized.
    /// </summary>
    private byte[] _anti_data;
    [ProtoMember(1, IsRequired = false, Name=@"anti_data", DataFormat = DataFormat.Default)]
    public byte[] anti_data
    {
      get { return _anti_data; }
      set { _anti_data = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
