/*
 * Has no serialized fields of its own. It declares the nested enum contract Event and keeps
 * unknown wire fields in its extension object for round-tripping.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GameNotification")]
  public class GameNotification : global::ProtoBuf.IExtensible
  {
    public GameNotification() {}
    [global::ProtoBuf.ProtoContract(Name=@"Event")]
    public enum Event
    {
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
