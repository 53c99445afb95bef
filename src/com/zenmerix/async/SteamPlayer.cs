/*
 * Protobuf-net contract SteamPlayer with no declared fields; unknown wire fields are held in its
 * extension object and re-emitted on serialization.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SteamPlayer")]
  public class SteamPlayer : global::ProtoBuf.IExtensible
  {
    public SteamPlayer() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
