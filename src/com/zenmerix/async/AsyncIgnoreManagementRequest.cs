/*
 * Asks for one player to be added to or removed from the ignore list, as an Operation value plus
 * the AsyncIgnore it applies to.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AsyncIgnoreManagementRequest")]
  public class AsyncIgnoreManagementRequest : global::ProtoBuf.IExtensible
  {
    public AsyncIgnoreManagementRequest() {}
    /// <summary>
    /// The enum lacks a zero member, so the field starts at ADD; since ADD is also the declared
    /// default it is never written, a missing tag 1 reads back as ADD, and only REMOVE is sent.
    /// </summary>
    private com.zenmerix.async.AsyncIgnoreManagementRequest.Operation _operation = com.zenmerix.async.AsyncIgnoreManagementRequest.Operation.ADD;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"operation", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(com.zenmerix.async.AsyncIgnoreManagementRequest.Operation.ADD)]
    public com.zenmerix.async.AsyncIgnoreManagementRequest.Operation operation { get { return _operation; } set { _operation = value; } }
    /// <summary>
    /// Nested id wrapper; null counts as absent and is not written.
    /// </summary>
    private AsyncIgnore _ignore;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ignore", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AsyncIgnore ignore { get { return _ignore; } set { _ignore = value; } }
    [global::ProtoBuf.ProtoContract(Name=@"Operation")]
    public enum Operation
    {
      [global::ProtoBuf.ProtoEnum(Name=@"ADD", Value=1)]
      ADD = 1,
      [global::ProtoBuf.ProtoEnum(Name=@"REMOVE", Value=2)]
      REMOVE = 2
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
