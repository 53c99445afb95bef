/*
 * Protobuf-net message SubscribedToObservableGameListRequest with no declared fields; incoming
 * wire fields are kept in the extension object and re-emitted when it is serialized.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SubscribedToObservableGameListRequest")]
  public class SubscribedToObservableGameListRequest : global::ProtoBuf.IExtensible
  {
    public SubscribedToObservableGameListRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
