/*
 * Serializes no fields directly. It declares a nested enum contract named Domain and routes
 * unknown wire fields into its extension object for round-tripping.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"IdManager")]
  public class IdManager : global::ProtoBuf.IExtensible
  {
    public IdManager() {}
    [global::ProtoBuf.ProtoContract(Name=@"Domain")]
    public enum Domain
    {
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
