/*
 * Protobuf-net message PushObjectRegistration that declares no fields; any wire fields are kept in
 * its extension object and re-emitted.
 */
namespace com.zenmerix.game.push
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PushObjectRegistration")]
  public class PushObjectRegistration : global::ProtoBuf.IExtensible
  {
    public PushObjectRegistration() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
