/*
 * A protobuf record with no declared members; its wire form holds only whatever unknown fields the
 * extension store kept.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"NotificationData")]
  public class NotificationData : global::ProtoBuf.IExtensible
  {
    public NotificationData() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
