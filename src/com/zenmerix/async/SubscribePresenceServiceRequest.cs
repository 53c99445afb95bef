/*
 * Protobuf-net message SubscribePresenceServiceRequest that declares no fields; anything read from
 * the wire is kept in its extension object and written out again.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SubscribePresenceServiceRequest")]
  public class SubscribePresenceServiceRequest : global::ProtoBuf.IExtensible
  {
    public SubscribePresenceServiceRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
