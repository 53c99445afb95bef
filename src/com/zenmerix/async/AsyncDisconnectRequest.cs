/*
 * Has no declared fields; tags read from the stream are stored in the extension object and
 * re-emitted on write.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AsyncDisconnectRequest")]
  public class AsyncDisconnectRequest : global::ProtoBuf.IExtensible
  {
    public AsyncDisconnectRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
