/*
 * Protobuf-net message Device with no declared fields; unknown wire fields are held in its
 * extension object and re-emitted.
 */
namespace com.zenmerix.game.push
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Device")]
  public class Device : global::ProtoBuf.IExtensible
  {
    public Device() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
