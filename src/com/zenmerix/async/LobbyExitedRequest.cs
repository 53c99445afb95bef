/*
 * Serializes no fields directly. It declares the nested enum contract ExitReason and holds unknown
 * wire fields in its extension object so they round-trip.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LobbyExitedRequest")]
  public class LobbyExitedRequest : global::ProtoBuf.IExtensible
  {
    public LobbyExitedRequest() {}
    [global::ProtoBuf.ProtoContract(Name=@"ExitReason")]
    public enum ExitReason
    {
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
