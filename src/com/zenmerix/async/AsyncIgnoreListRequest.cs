/*
 * Declares no fields, so every field met while reading is kept in the extension object and written
 * back unchanged.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AsyncIgnoreListRequest")]
  public class AsyncIgnoreListRequest : global::ProtoBuf.IExtensible
  {
    public AsyncIgnoreListRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
