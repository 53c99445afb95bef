/*
 * Empty contract for protobuf-net; the explicit interface method hands the library a lazily
 * created store for fields this class does not declare.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DisengageGameRequest")]
  public class DisengageGameRequest : global::ProtoBuf.IExtensible
  {
    public DisengageGameRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
