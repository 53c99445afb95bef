/*
 * Declares no fields of its own, so a fresh instance encodes to zero bytes; unknown fields kept
 * from a read are written back.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LurkRequest")]
  public class LurkRequest : global::ProtoBuf.IExtensible
  {
    public LurkRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
