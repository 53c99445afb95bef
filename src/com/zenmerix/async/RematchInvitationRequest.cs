/*
 * Carries no declared members; the wire form is empty unless the extension store holds fields from
 * an earlier read.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RematchInvitationRequest")]
  public class RematchInvitationRequest : global::ProtoBuf.IExtensible
  {
    public RematchInvitationRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
