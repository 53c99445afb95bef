/*
 * Has no declared payload field; any content read into it stays opaque in the extension store and
 * is written back unchanged.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EmbeddedPayload")]
  public class EmbeddedPayload : global::ProtoBuf.IExtensible
  {
    public EmbeddedPayload() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
