/*
 * Field-less protobuf-net contract. Unrecognised data read from the wire is kept in a lazily
 * created extension object and re-emitted on write.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LobbyEnteredRequest")]
  public class LobbyEnteredRequest : global::ProtoBuf.IExtensible
  {
    public LobbyEnteredRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
