/*
 * Contains no declared fields. Any data found on the wire is held in the lazily created extension
 * object and written back when the message is serialized again.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"InitiateInvitationRequest")]
  public class InitiateInvitationRequest : global::ProtoBuf.IExtensible
  {
    public InitiateInvitationRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
