/*
 * Field-less protobuf-net contract. Its extension object is built on demand and keeps whatever
 * unknown fields were read, so they round-trip intact.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"InvitationAcceptedRequest")]
  public class InvitationAcceptedRequest : global::ProtoBuf.IExtensible
  {
    public InvitationAcceptedRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
