/*
 * Wraps one AsyncIgnoreList under tag 1 instead of holding players directly; a null ignores value
 * is not written, so readers must handle null as well as an empty list.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AsyncIgnoreListContentRequest")]
  public class AsyncIgnoreListContentRequest : global::ProtoBuf.IExtensible
  {
    public AsyncIgnoreListContentRequest() {}
    private AsyncIgnoreList _ignores;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ignores", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AsyncIgnoreList ignores { get { return _ignores; } set { _ignores = value; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
