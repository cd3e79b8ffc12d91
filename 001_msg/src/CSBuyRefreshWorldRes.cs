/*
 * Replies to a refresh purchase with a result code, an island type, an optional nested
 * CSRefreshIsland message and a list of CSTxResUpdate entries.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace msg
{
  /// <summary>
  /// The island the refresh brought and the resources spent.
  /// </summary>
  [Serializable, ProtoContract(Name=@"CSBuyRefreshWorldRes")]
  public class CSBuyRefreshWorldRes : IExtensible
  {
    public CSBuyRefreshWorldRes() {}

    private int _result;
    [ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    private int _island_type;
    [ProtoMember(2, IsRequired = false, Name=@"island_type", DataFormat = DataFormat.TwosComplement)]
    public int island_type
    {
      get { return _island_type; }
      set { _island_type = value; }
    }
    /// <summary>
    /// A nested message is written only when it is not null. A reader must check island for null,
    /// for example when a reply carries only a result code.
    /// </summary>
    private CSRefreshIsland _island;
    [ProtoMember(3, IsRequired = false, Name=@"island", DataFormat = DataFormat.Default)]
    public CSRefreshIsland island
    {
      get { return _island; }
      set { _island = value; }
    }
    /// <summary>
    /// res_updates is repeated and never null. An empty list means no resource entries were sent.
    /// </summary>
    private readonly List<CSTxResUpdate> _res_updates = new List<CSTxResUpdate>();
    [ProtoMember(4, Name=@"res_updates", DataFormat = DataFormat.Default)]
    public List<CSTxResUpdate> res_updates
    {
      get { return _res_updates; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
