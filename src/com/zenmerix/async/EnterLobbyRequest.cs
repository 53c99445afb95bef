/*
 * Declares no fields, so it serializes to an empty message apart from any unknown fields kept in
 * its extension store.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EnterLobbyRequest")]
  public class EnterLobbyRequest : global::ProtoBuf.IExtensible
  {
    public EnterLobbyRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
