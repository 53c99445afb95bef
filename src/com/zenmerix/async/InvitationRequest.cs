/*
 * Carries no declared fields. Unrecognised wire data lives in the extension object, which is built
 * on demand, so it round-trips.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"InvitationRequest")]
  public class InvitationRequest : global::ProtoBuf.IExtensible
  {
    public InvitationRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
