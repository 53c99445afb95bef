/*
 * Protobuf-net message SubscribeToObservableGameListRequest with no declared fields; incoming wire
 * fields are kept in the extension object and re-emitted when it is serialized.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SubscribeToObservableGameListRequest")]
  public class SubscribeToObservableGameListRequest : global::ProtoBuf.IExtensible
  {
    public SubscribeToObservableGameListRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
