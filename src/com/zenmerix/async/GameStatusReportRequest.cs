/*
 * Its single field is a repeated list of StatusReport submessages in field 1.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GameStatusReportRequest")]
  public class GameStatusReportRequest : global::ProtoBuf.IExtensible
  {
    public GameStatusReportRequest() {}
    /// <summary>
    /// Created once and exposed read-only, so it is never null. Callers add reports to it, and
    /// protobuf-net appends to it when decoding.
    /// </summary>
    private readonly global::System.Collections.Generic.List<com.zenmerix.async.StatusReport> _reports = new global::System.Collections.Generic.List<com.zenmerix.async.StatusReport>();
    [global::ProtoBuf.ProtoMember(1, Name=@"reports", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<com.zenmerix.async.StatusReport> reports { get { return _reports; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
