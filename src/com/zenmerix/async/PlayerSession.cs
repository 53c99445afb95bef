/*
 * Declares no serialized fields, only a nested enum type; an instance encodes to nothing beyond
 * unknown fields kept from a read.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerSession")]
  public class PlayerSession : global::ProtoBuf.IExtensible
  {
    public PlayerSession() {}
    [global::ProtoBuf.ProtoContract(Name=@"CustLvl1Prefetch")]
    public enum CustLvl1Prefetch
    {
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
