/*
 * Declares no members. Its extension object, created only when requested, keeps any unrecognised
 * wire fields for round-tripping.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LobbyContentRequest")]
  public class LobbyContentRequest : global::ProtoBuf.IExtensible
  {
    public LobbyContentRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
