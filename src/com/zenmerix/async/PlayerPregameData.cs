/*
 * Has no declared members, so it serializes empty unless undeclared fields were kept from a
 * previous read.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerPregameData")]
  public class PlayerPregameData : global::ProtoBuf.IExtensible
  {
    public PlayerPregameData() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
