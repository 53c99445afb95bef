/*
 * Protobuf-net message Notification with no declared fields; unknown wire fields are kept in its
 * extension object and written back.
 */
namespace com.zenmerix.game.push
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Notification")]
  public class Notification : global::ProtoBuf.IExtensible
  {
    public Notification() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
