/*
 * Defines no members to serialize. Only the extension object holds data, namely unrecognised
 * fields from the wire, so they are re-emitted unchanged.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"HotswapTableRequest")]
  public class HotswapTableRequest : global::ProtoBuf.IExtensible
  {
    public HotswapTableRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
