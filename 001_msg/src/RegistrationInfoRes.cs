/*
 * Carries the daily registration reply: a result code, the progress reached and a repeated list of
 * CSTxResUpdate entries under tag 3. The getter hands out the same list instance every time, so
 * callers read and add to that one list.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// Result of the daily registration with the progress reached and the resources granted.
  /// </summary>
  [Serializable, ProtoContract(Name=@"RegistrationInfoRes")]
  public class RegistrationInfoRes : IExtensible
  {
    public RegistrationInfoRes() {}

    private int _result;
    [ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    private int _registration_progress;
    [ProtoMember(2, IsRequired = false, Name=@"registration_progress", DataFormat = DataFormat.TwosComplement)]
    public int registration_progress
    {
      get { return _registration_progress; }
      set { _registration_progress = value; }
    }
    /// <summary>
    /// Readonly and built with the object, so it is never null; protobuf-net adds decoded items to
    /// it, and an empty list writes nothing.
    /// </summary>
    private readonly List<CSTxResUpdate> _resource_update = new List<CSTxResUpdate>();
    [ProtoMember(3, Name=@"resource_update", DataFormat = DataFormat.Default)]
    public List<CSTxResUpdate> resource_update
    {
      get { return _resource_update; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
