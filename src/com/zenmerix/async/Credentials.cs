/*
 * Declares nothing to serialize, so encoding a new instance yields an empty payload; unknown
 * incoming fields are kept in the extension store.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Credentials")]
  public class Credentials : global::ProtoBuf.IExtensible
  {
    public Credentials() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
