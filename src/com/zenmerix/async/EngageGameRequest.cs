/*
 * Empty protobuf-net contract: instances round-trip unknown fields through the extension store and
 * otherwise serialize to nothing.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EngageGameRequest")]
  public class EngageGameRequest : global::ProtoBuf.IExtensible
  {
    public EngageGameRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
