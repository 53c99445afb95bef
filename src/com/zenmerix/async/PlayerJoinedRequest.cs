/*
 * A fieldless protobuf record; only unknown fields held in its extension store ever reach the
 * wire.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerJoinedRequest")]
  public class PlayerJoinedRequest : global::ProtoBuf.IExtensible
  {
    public PlayerJoinedRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
