/*
 * A record with no declared fields; its encoding holds only whatever unknown fields the extension
 * store retained.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RematchAcceptRequest")]
  public class RematchAcceptRequest : global::ProtoBuf.IExtensible
  {
    public RematchAcceptRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
