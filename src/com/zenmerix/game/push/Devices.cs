/*
 * Protobuf-net message Devices with no fields, holding the nested Type enum whose wire numbers are
 * GCM = 1 and APNS = 2; no member has the value 0.
 */
namespace com.zenmerix.game.push
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Devices")]
  public class Devices : global::ProtoBuf.IExtensible
  {
    public Devices() {}
    [global::ProtoBuf.ProtoContract(Name=@"Type")]
    public enum Type
    {
      [global::ProtoBuf.ProtoEnum(Name=@"GCM", Value=1)]
      GCM = 1,
      [global::ProtoBuf.ProtoEnum(Name=@"APNS", Value=2)]
      APNS = 2
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
