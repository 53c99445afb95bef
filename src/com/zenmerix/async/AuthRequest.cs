/*
 * Declares no fields of its own, so anything it receives is held in the protobuf-net extension
 * store and written back out from there.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AuthRequest")]
  public class AuthRequest : global::ProtoBuf.IExtensible
  {
    public AuthRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
