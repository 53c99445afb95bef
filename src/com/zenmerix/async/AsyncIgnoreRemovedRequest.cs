/*
 * Carries one AsyncIgnore as field 1 of a protobuf-net message. Fields read from the wire that
 * this class does not declare are kept in an extension store, so they survive a decode and
 * re-encode.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AsyncIgnoreRemovedRequest")]
  public class AsyncIgnoreRemovedRequest : global::ProtoBuf.IExtensible
  {
    public AsyncIgnoreRemovedRequest() {}
    private AsyncIgnore _removed_ignore;
    /// <summary>
    /// Null is the declared default, so an unset removed_ignore is left out of the encoded bytes
    /// entirely.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"removed_ignore", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AsyncIgnore removed_ignore { get { return _removed_ignore; } set { _removed_ignore = value; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
