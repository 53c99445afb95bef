/*
 * Carries the full Player record of an ignored player who was added; a null added_ignore counts as
 * absent and is skipped when writing.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AsyncIgnoreAddedRequest")]
  public class AsyncIgnoreAddedRequest : global::ProtoBuf.IExtensible
  {
    public AsyncIgnoreAddedRequest() {}
    private com.zenmerix.Player _added_ignore;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"added_ignore", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public com.zenmerix.Player added_ignore { get { return _added_ignore; } set { _added_ignore = value; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
